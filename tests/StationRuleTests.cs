/*
 * Covers the edge rules of the stations: liquid combinations in the cauldron, regrinding, the
 * order of the recipe check, mixing salts in the filter, the furnace interlock, and how skulls and
 * the crystal ball's odds interact. Several tests set fields directly on scene objects before a
 * click, so a single input step isolates one rule.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and error paths that the stations rest on.
/// </summary>
public class StationRuleTests : Lab
{
    /// <summary>
    /// Reads a public GameManager field by its exact name through reflection, so the lowercase
    /// names in the cases table must match field names. A missing field makes GetField return null
    /// and the call throw.
    /// </summary>
    static Element E(string name) => (Element)typeof(GameManager).GetField(name).GetValue(GameManager.Instance);

    [Fact]
    public void PouringFollowsTheLiquidRulesAndNeedsAFilledBottle()
    {
        Start();
        CauldronBehavior cauldron = Get<CauldronBehavior>("Cauldron");
        // The first click fills the cauldron with Water, and pouring an unfilled bottle leaves it
        // unchanged.
        Do("aim Cauldron", "click");
        Assert.Equal("Water", cauldron.currentElement.name);
        Do("aim ShelfBottle1", "click", "aim Cauldron", "click");
        Assert.Equal("Water", cauldron.currentElement.name);

        Bottle bottle = Get<Bottle>("Bottle1");
        // Each row gives the cauldron liquid, then the bottle element, then the expected liquid
        // after pouring.
        string[,] cases =
        {
            { "water", "toxid", "Toxid" }, { "pureum", "nox", "Nox" }, { "pureum", "sulfur", "Pureum" },
            { "nox", "water", "Water" }, { "nox", "pureum", "Pureum" }, { "nox", "sulfur", "Nox" },
            { "toxid", "water", "Water" }, { "toxid", "pureum", "Pureum" }, { "toxid", "sulfur", "Nox" }, { "toxid", "toxid", "Toxid" },
        };
        for (int i = 0; i < cases.GetLength(0); i++)
        {
            // The aim stays on the cauldron from the earlier step, so each click pours straight
            // into it.
            cauldron.currentElement = E(cases[i, 0]);
            bottle.isFilled = true;
            bottle.element = E(cases[i, 1]);
            Do("click");
            Assert.Equal(cases[i, 2], cauldron.currentElement.name);
            // Every pour empties the bottle and resets its element to Water.
            Assert.False(bottle.isFilled);
            Assert.Equal("Water", bottle.element.name);
        }
    }

    [Fact]
    public void RegrindingSaltGivesNoxAtTheRightTurnCount()
    {
        Start();
        Grind("BarrelPyrite", 1);
        // One turn gives whole pyrite, and grinding that held result one more turn gives Nox salt.
        Matter result = GrindHeld(1);
        Assert.Equal(MatterState.salt, result.state);
        Assert.Equal("Nox", result.element.name);
    }

    [Fact]
    public void TheRecipeIsCheckedSampleBySampleInOrder()
    {
        Start();
        Do("wait 0.1");
        ExtractorBehavior extractor = Get<ExtractorBehavior>("Extractor");
        extractor.currentRecipe.AddRange(Get<MainBoard>("Board").correctRecipe);
        Assert.True(extractor.RecipeIsCorrect());
        // These three reversals turn a b c d e f into c d a b e f. Each element stays paired with
        // its infusion, but the first two samples swap places, and the check then fails.
        extractor.currentRecipe.Reverse(0, 4);
        extractor.currentRecipe.Reverse(0, 2);
        extractor.currentRecipe.Reverse(2, 2);
        Assert.False(extractor.RecipeIsCorrect());
    }

    [Fact]
    public void ASecondSaltOfAnotherElementTurnsTheFilterNox()
    {
        Start();
        // Two turns give an Aquarine salt, which tints the filter Aquarine. Ground pyrite added
        // next turns it Nox, with the nox sound.
        Grind("BarrelAquarine", 2);
        Do("aim FilterHolder", "click", "aim WaterValve", "hold 0.4", "wait 1");
        WaterFilter filter = Get<WaterFilter>("Filter");
        Assert.Equal("Aquarine", filter.currentElement.name);
        Grind("BarrelPyrite", 1);
        Do("aim FilterHolder", "click", "aim WaterValve", "hold 0.4", "wait 1");
        Assert.Equal("Nox", filter.currentElement.name);
        Assert.Contains("nox", sounds);
    }

    [Fact]
    public void TheValveRefusesToTurnWithTheHatchOpenAndABottleIsExtractedOrTurnsNox()
    {
        Start();
        // With the hatch open, a 2 s hold leaves the valve closed and sounds exactly one error.
        Do("aim Hatch", "click", "wait 1", "aim FurnaceValve", "hold 2");
        Assert.Equal(ValveState.closed, Get<GridValveBehavior>("FurnaceValve").state);
        Assert.Single(sounds.FindAll(s => s == "error"));

        Bottle bottle = Get<Bottle>("Bottle1");
        // A filled bottle on the grid is emptied and leaves Water residue, and the bottle hanging
        // above turns Nox.
        bottle.isFilled = true;
        Do("aim ShelfBottle1", "click", "aim GridHolder", "click", "aim Hatch", "click", "wait 1");
        Do("aim ShelfBottle2", "click", "aim FurnaceHolder", "click", "aim FurnaceValve", "hold 1.5", "wait 1.5");
        Assert.False(bottle.isFilled);
        Assert.Equal("Water", Get<SaltGrid>("SaltGrid").residueElement.name);
        Assert.Equal("Nox", Get<Bottle>("Bottle2").element.name);
    }

    [Fact]
    public void AGlassProtectedSkullAddsNoOdds()
    {
        Start();
        Do("wait 0.1");
        CrystalBallBehavior ball = CrystalBallBehavior.Instance;
        // Three skulls and odds of 30 are set so that a skull's effect on the odds can be seen.
        ball.skullCount = 3;
        ball.odds = 30;
        Get<ExtractorPaletteBehavior>("ExtractorPalette").OpenDefeat();
        Do("aim PaletteHolder", "click", "aim ShelfGlass", "click", "wait 5");
        float odds = ball.odds;
        Do("wait 2");
        // On the glass shelf the odds stay flat over 2 s, the skull's sound is at 0.01 volume, and
        // its particles are off.
        Assert.Equal(odds, ball.odds);
        HeldObject skull = Get<ObjectHolder>("ShelfGlass").heldObject;
        Assert.Equal(0.01f, skull.GetComponent<AudioSource>().volume);
        Assert.False(skull.corruptingPS.activeSelf);
        Do("aim ShelfGlass", "click", "aim ShelfSkull1", "click", "wait 2");
        odds = ball.odds;
        Do("wait 2");
        // On a skull shelf the odds rise by 3 over 2 s, and the sound and particles come back.
        Assert.Equal(odds + 3, ball.odds);
        Assert.Equal(0.3f, skull.GetComponent<AudioSource>().volume);
        Assert.True(skull.corruptingPS.activeSelf);
    }

    [Fact]
    public void WhenEveryHolderIsFullASkullReplacesMatterAndNeverABottleNorASkull()
    {
        Start();
        Do("wait 0.1");
        Get<ExtractorPaletteBehavior>("ExtractorPalette").OpenDefeat();
        // Skull, pyrite and pyrite fill the three non-bottle shelves, and the final aim at nothing
        // leaves the hand empty.
        Do("aim PaletteHolder", "click", "aim ShelfSkull1", "click", "aim BarrelPyrite", "click", "aim ShelfSkull2", "click");
        Do("aim BarrelPyrite", "click", "aim ShelfGlass", "click", "aim");
        // Odds of 100 held for 20 s let skulls replace both pieces of matter while the two bottles
        // stay.
        CrystalBallBehavior.Instance.odds = 100;
        Do("wait 20");
        Assert.True(Get<ObjectHolder>("ShelfBottle1").heldObject.isBottle);
        Assert.True(Get<ObjectHolder>("ShelfBottle2").heldObject.isBottle);
        Assert.All(new[] { "ShelfSkull1", "ShelfSkull2", "ShelfGlass" }, name => Assert.True(Get<ObjectHolder>(name).heldObject.isSkull));
        // Only bottles and skulls are left, so no third skull comes.
        Assert.Equal(2, CrystalBallBehavior.Instance.skullCount);
    }
}
