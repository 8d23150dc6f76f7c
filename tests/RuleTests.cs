/*
 * Checks GameManager.MixElements against a fixed table of element pairs. The manager is built in
 * memory, with nine Element assets that each get only a name and a score. Every check uses
 * Assert.Same, so it passes only when the exact instance stored on the manager comes back.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    /// <summary>
    /// Creates a bare ScriptableObject instance, not loaded from any asset, with only its name and
    /// score set.
    /// </summary>
    static Element Make(string name, int score)
    {
        Element e = ScriptableObject.CreateInstance<Element>();
        e.name = name;
        e.score = score;
        return e;
    }

    /// <summary>
    /// Puts a GameManager on a fresh GameObject and fills all nine element fields; scores range
    /// from 0 for Water to 3 for Nox.
    /// </summary>
    static GameManager Manager()
    {
        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.water = Make("Water", 0);
        gm.pyrite = Make("Pyrite", 1);
        gm.aquarine = Make("Aquarine", 1);
        gm.sulfur = Make("Sulfur", 1);
        gm.malleon = Make("Malleon", 2);
        gm.toxid = Make("Toxid", 2);
        gm.hedrox = Make("Hedrox", 2);
        gm.nox = Make("Nox", 3);
        gm.pureum = Make("Pureum", 2);
        return gm;
    }

    [Fact]
    public void MixElementsFollowsTheScoreRules()
    {
        GameManager gm = Manager();
        // Nox (3) with Pureum (2) gives Pureum, not the higher-scored Nox.
        Assert.Same(gm.pureum, gm.MixElements(gm.nox, gm.pureum, false));
        Assert.Same(gm.water, gm.MixElements(gm.water, gm.water, false));
        Assert.Same(gm.sulfur, gm.MixElements(gm.water, gm.sulfur, false));
        Assert.Same(gm.aquarine, gm.MixElements(gm.aquarine, gm.water, false));
        // Two score-1 elements give the score-2 Malleon; sulfur with pyrite gives Hedrox, and
        // aquarine with sulfur gives Toxid.
        Assert.Same(gm.malleon, gm.MixElements(gm.pyrite, gm.aquarine, false));
        Assert.Same(gm.hedrox, gm.MixElements(gm.sulfur, gm.pyrite, false));
        Assert.Same(gm.toxid, gm.MixElements(gm.aquarine, gm.sulfur, false));
        Assert.Same(gm.pyrite, gm.MixElements(gm.pyrite, gm.pyrite, false));
        Assert.Same(gm.toxid, gm.MixElements(gm.water, gm.toxid, false));
        // Pyrite (1) with Malleon (2) gives Nox (3).
        Assert.Same(gm.nox, gm.MixElements(gm.pyrite, gm.malleon, false));
        Assert.Same(gm.nox, gm.MixElements(gm.malleon, gm.hedrox, false));
        // With the flag true, the Malleon and Hedrox pair gives Pureum instead of the Nox from the
        // line above.
        Assert.Same(gm.pureum, gm.MixElements(gm.malleon, gm.hedrox, true));
        Assert.Same(gm.nox, gm.MixElements(gm.nox, gm.pyrite, true));
    }
}
