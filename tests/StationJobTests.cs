/*
 * Runs each station of the laboratory through scripted input: the filter, cauldron, grinder,
 * furnace, extractor and recipe board. The tests use the FillBottle and Grind helpers to prepare
 * ingredients, and the local Extract method to run a whole extraction. They then read element
 * names and state fields from the scene objects and the sounds that played. Order matters within
 * each test, because every step starts from where the hand and stations were left.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The stations (jobs 10 to 15).
/// </summary>
public class StationJobTests : Lab
{
    [Fact]
    public void ASaltOnTheFilterTintsTheDropsThatFillTheBottle()
    {
        Start();
        // The bottle takes the Aquarine tint while the filter itself stays Water, and the fizzing
        // sound plays.
        Bottle bottle = FillBottle("BarrelAquarine", 2);
        Assert.True(bottle.isFilled);
        Assert.Equal("Aquarine", bottle.element.name);
        Assert.Equal("Water", Get<WaterFilter>("Filter").currentElement.name);
        Assert.Contains("fizzing", sounds);
    }

    [Fact]
    public void PouringChangesTheLiquidAndGasLoweredInIsInfused()
    {
        Start();
        // Clicking the empty cauldron fills it with Water.
        Do("aim Cauldron", "click");
        Assert.Equal("Water", Get<CauldronBehavior>("Cauldron").currentElement.name);
        FillBottle("BarrelAquarine", 2);
        // Pouring the filled bottle sets the cauldron to Aquarine and empties the bottle.
        Do("aim FillerHolder", "click", "aim Cauldron", "click");
        Assert.Equal("Aquarine", Get<CauldronBehavior>("Cauldron").currentElement.name);
        Assert.False(Get<Bottle>("Bottle1").isFilled);

        Do("aim ShelfBottle1", "click", "aim BarrelGas", "click");
        Matter gas = Hand.heldObject.GetComponent<Matter>();
        // The gas is lowered for 2.5 s, raised, and given 1 s more. It ends up infused with the
        // cauldron's Aquarine while keeping its own Water element.
        Do("aim CauldronHolder", "click", "aim PlungerLever", "click", "wait 2.5", "click", "wait 1");
        Assert.True(gas.isInfused);
        Assert.Equal("Aquarine", gas.infusedElement.name);
        Assert.Equal("Water", gas.element.name);

        Do("aim CauldronHolder", "click", "aim ShelfSkull1", "click");
        Grind("BarrelPyrite", 1);
        // Whole pyrite lowered into the Aquarine cauldron turns the liquid Nox within 0.5 s.
        Do("aim CauldronHolder", "click", "aim PlungerLever", "click", "wait 0.5");
        Assert.Equal("Nox", Get<CauldronBehavior>("Cauldron").currentElement.name);
    }

    [Fact]
    public void GasLeftTooLongInTheCauldronTurnsNox()
    {
        Start();
        FillBottle("BarrelAquarine", 2);
        Do("aim FillerHolder", "click", "aim Cauldron", "click", "aim ShelfBottle1", "click", "aim BarrelGas", "click");
        Matter gas = Hand.heldObject.GetComponent<Matter>();
        // Left lowered for 9.5 s, compared with the 2.5 s above, the gas turns Nox and is not
        // infused.
        Do("aim CauldronHolder", "click", "aim PlungerLever", "click", "wait 9.5");
        Assert.Equal("Nox", gas.element.name);
        Assert.False(gas.isInfused);
    }

    [Fact]
    public void HandleTurnsAgainstTheManipulationFactorDecideTheResult()
    {
        Start();
        // The turn count decides the result: 1 turn leaves whole Aquarine, 2 turns give Aquarine
        // salt, and 3 turns give Nox salt.
        Matter whole = Grind("BarrelAquarine", 1);
        Assert.Equal(MatterState.whole, whole.state);
        Assert.Equal("Aquarine", whole.element.name);
        Do("aim Trash", "click");
        Matter salt = Grind("BarrelAquarine", 2);
        Assert.Equal(MatterState.salt, salt.state);
        Assert.Equal("Aquarine", salt.element.name);
        Do("aim Trash", "click");
        Matter nox = Grind("BarrelAquarine", 3);
        Assert.Equal(MatterState.salt, nox.state);
        Assert.Equal("Nox", nox.element.name);
        Do("wait 0.1");
        // Once the result is taken, the grinder is back in its open state.
        Assert.Equal(GrinderState.open, Get<Grinder>("Grinder").state);
    }

    [Fact]
    public void TheFurnaceBakesTheSaltAndTransformsWhatHangsAboveIt()
    {
        Start();
        Grind("BarrelPyrite", 1);
        Do("aim Hatch", "click", "wait 1", "aim GridHolder", "click", "aim Hatch", "click", "wait 1");
        Do("aim BarrelGas", "click");
        Matter gas = Hand.heldObject.GetComponent<Matter>();
        // Holding the valve for 1.5 s opens it; while it is open, clicking the hatch only sounds
        // an error.
        Do("aim FurnaceHolder", "click", "aim FurnaceValve", "hold 1.5");
        Assert.Equal(ValveState.open, Get<GridValveBehavior>("FurnaceValve").state);
        Do("aim Hatch", "click");
        Assert.Contains("error", sounds);
        Assert.False(Get<GridPlaneBehavior>("Hatch").isOpen);
        // After 3 s of heat, the hanging gas becomes Pyrite, and the grid residue and the smudge
        // marks both become Nox.
        Do("wait 3");
        Assert.Equal("Pyrite", gas.element.name);
        Assert.Equal("Nox", Get<SaltGrid>("SaltGrid").residueElement.name);
        Assert.Equal("Nox", Get<SmudgeMarks>("Smudge").element.name);
    }

    [Fact]
    public void TheRightRecipeGivesThePearlAndTheVictoryAndAWrongOneASkull()
    {
        Start();
        // A wrong recipe puts a skull on the palette and no victory. A right one puts a pearl
        // there and plays the victory sound.
        Extract(correct: false);
        Assert.True(Get<ObjectHolder>("PaletteHolder").heldObject.isSkull);
        Assert.False(GameManager.Instance.victorious);

        Start();
        Extract(correct: true);
        Assert.True(Get<ObjectHolder>("PaletteHolder").heldObject.isPearl);
        Assert.True(GameManager.Instance.victorious);
        Assert.Contains("victory", sounds);
        // Taking the pearl ends the laboratory scene within 3 s and sets the static victory
        // result.
        Do("aim PaletteHolder", "click", "wait 3");
        Assert.Null(Host.Find("GameManager"));
        Assert.True(GameResults.victorious);
    }

    /// <summary>Seals three gas samples behind the doors, made to match the board or not, and checks them.</summary>
    void Extract(bool correct)
    {
        MainBoard board = Get<MainBoard>("Board");
        for (int i = 1; i <= 3; i++)
        {
            Do("aim Door" + i, "click", "wait 1", "aim BarrelGas", "click");
            Matter sample = Hand.heldObject.GetComponent<Matter>();
            Do("aim Sample" + i, "click", "aim Door" + i, "click", "wait 1");
            // Sample i takes recipe entries 2i-2 and 2i-1 as its element and infusion, so sample 2
            // uses entries 2 and 3. The wrong variant infuses a sample with its own element.
            sample.element = board.correctRecipe[2 * i - 2];
            sample.Infuse(correct ? board.correctRecipe[2 * i - 1] : sample.element);
        }
        Do("aim ExtractorLever", "click", "wait 1", "aim ExtractorButton", "click", "wait 1");
        // The lever reads as not activated again after the button is pressed.
        Assert.False(Get<ExtractorLever>("ExtractorLever").activated);
    }

    [Fact]
    public void TheBoardShowsARecipeOfSixDistinctElements()
    {
        // A fixed seed makes the random recipe repeatable.
        Start(seed: 7);
        Do("wait 0.1");
        MainBoard board = Get<MainBoard>("Board");
        Assert.Equal(6, board.correctRecipe.Distinct().Count());
        Assert.DoesNotContain(GameManager.Instance.nox, board.correctRecipe);
        // The first element is one of the three score-1 elements, and the board's texts mirror its
        // fields, with infusions suffixed "-infused".
        Assert.Contains(board.element1.name, new[] { "Pyrite", "Aquarine", "Sulfur" });
        Assert.Equal(board.infusedElement2.name + "-infused", Get<TMPro.TextMeshPro>("InfusedText2").text);
        Assert.Equal(board.element3.name, Get<TMPro.TextMeshPro>("Element3Text").text);
    }
}
