using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts a scene of the example host and drives it with the host's own commands.
/// </summary>
public abstract class Lab : IDisposable
{
    protected static readonly List<string> sounds = new List<string>();
    protected Host host;
    int errorsBefore;

    static Lab()
    {
        new Host("Results");
        AudioSource.played += source => sounds.Add(source.clip.name);
    }

    protected void Start(string scene = "Main", int seed = 1)
    {
        sounds.Clear();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "lab-tests-" + Guid.NewGuid());
        host = new Host(scene, seed);
        errorsBefore = Engine.errors;
    }

    protected void Do(params string[] commands) => host.Do(commands);

    protected static T Get<T>(string name) where T : Component => Host.Find(name).GetComponent<T>();

    protected static Hand Hand => Get<Hand>("Hand");

    /// <summary>Takes a whole matter from a barrel, grinds it with the given handle turns and takes the result.</summary>
    protected Matter Grind(string barrel, int turns)
    {
        Do("aim " + barrel, "click");
        return GrindHeld(turns);
    }

    /// <summary>Grinds the matter in the hand with the given handle turns and takes the result.</summary>
    protected Matter GrindHeld(int turns)
    {
        Do("aim GrinderIn", "click", "aim GrinderButton", "click");
        for (int i = 0; i < turns; i++)
        {
            Do("aim GrinderHandle", "click", "wait 0.5");
        }
        Do("aim GrinderButton", "click", "aim GrinderOut", "click");
        return Hand.heldObject.GetComponent<Matter>();
    }

    /// <summary>Fills Bottle1 on the filler with drops tinted by a salt of the barrel's element.</summary>
    protected Bottle FillBottle(string barrel, int turns)
    {
        Grind(barrel, turns);
        Do("aim FilterHolder", "click", "aim ShelfBottle1", "click", "aim FillerHolder", "click", "aim WaterValve", "hold 3", "wait 3");
        return Get<Bottle>("Bottle1");
    }

    public void Dispose()
    {
        // A script's exception is logged and counted, as the engine does: none is expected.
        Assert.Equal(errorsBefore, Engine.errors);
    }
}
