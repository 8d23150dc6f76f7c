/*
 * Drives the menu, intro cinematic and laboratory scenes with scripted input steps such as key,
 * wait, mouse, walk, aim and click. It then checks which scene objects exist, which sounds played,
 * what the save file holds, and what the static GameResults carry. Each test restarts a scene with
 * Start, so state carried between tests lives only on disk or in static fields.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Menu and scenes, and the player (jobs 1 to 9 and 20).
/// </summary>
public class SceneJobTests : Lab
{
    [Fact]
    public void MenuArrowsMoveTheHighlightAndReturnOnCreditsLoadsTheIntro()
    {
        Start("Menu");
        // A single DownArrow moves the highlight from Credits to Quit.
        Do("wait 0.5", "key DownArrow");
        Assert.False(Get<MenuButton>("Credits").selected);
        Assert.True(Get<MenuButton>("Quit").selected);
        // UpArrow returns to Credits. The intro counts as loaded when a CinematicManager object
        // exists 2.1 s after Return.
        Do("key UpArrow", "key Return", "wait 2.1");
        Assert.NotNull(Host.Find("CinematicManager"));
    }

    [Fact]
    public void MenuQuitSavesAndQuits()
    {
        Start("Menu");
        Do("key DownArrow", "key Return", "wait 0.2");
        Assert.True(Host.quit);
        // Quitting writes the current volume, 7, into save.txt under persistentDataPath.
        Assert.Contains("volume 7", File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.txt")));
    }

    [Fact]
    public void IntroLoadsTheLaboratoryAfterItsSequenceOrWhenSkipped()
    {
        Start("Cinematic");
        // The floor step sounds by 8.1 s, and nothing sounds in the next 1.8 s. At 9.9 s the intro
        // is still loaded, and by 10.1 s the laboratory's GameManager exists.
        Do("wait 8.1");
        Assert.Contains("floorStep1", sounds);
        sounds.Clear();
        Do("wait 1.8");
        Assert.Empty(sounds);
        Assert.NotNull(Host.Find("CinematicManager"));
        Do("wait 0.2");
        Assert.NotNull(Host.Find("GameManager"));

        Start("Cinematic");
        // Return pressed at 0.5 s skips the sequence, and the laboratory appears within 2 s.
        Do("wait 0.5", "key Return", "wait 2");
        Assert.NotNull(Host.Find("GameManager"));
    }

    [Fact]
    public void ResultsAreSavedAndReadBackOnTheNextLoad()
    {
        Start();
        Do("wait 1.5");
        // The statics are reset after saving, so the asserts after Load pass only if the values
        // were read back from the file.
        GameResults.dead = true;
        GameManager.Instance.LoadResults();
        Do("wait 0.1");
        Assert.Null(Host.Find("GameManager"));
        GameResults.dead = false;
        GameResults.timeInGame = 0;

        host = new Host("Menu");
        DataManager.Instance.Load(true, true);
        Assert.True(GameResults.dead);
        // About 1.5 s passed before the save, so the stored time must exceed 1.
        Assert.True(GameResults.timeInGame > 1);
        Assert.Equal(7, DataManager.Instance.volume);
    }

    [Fact]
    public void LookTurnsTheCameraAfterTwoSecondsWithPitchClamped()
    {
        Start();
        // Mouse movement in the first moments is ignored, so yaw stays 0.
        Do("mouse 10 0");
        Assert.Equal(0, Host.Find("Camera").transform.rotation.eulerAngles.y, 3);
        // After 2 s, a move of 10 turns the yaw to 20 degrees. A vertical move of -100 stops at a
        // pitch of 80 degrees.
        Do("wait 2", "mouse 10 -100");
        Vector3 angles = Host.Find("Camera").transform.rotation.eulerAngles;
        Assert.Equal(20, angles.y, 3);
        Assert.Equal(80, angles.x, 3);
    }

    [Fact]
    public void WalkingMovesAlongTheFacingWithStepsAndTheBookFreezesIt()
    {
        Start();
        // Walking forward for 1 s moves the player about 2 units along z, checked to one decimal,
        // and plays a step sound.
        Do("walk 0 1 1");
        Assert.Equal(2, Host.Find("Player").transform.position.z, 1);
        Assert.Contains("step1", sounds);

        Do("aim TutorialBook", "click");
        Assert.True(Host.Find("BookPage").activeSelf);
        // With the book open, sideways input leaves x at 0 and mouse sensitivity drops to 0.
        Do("walk 1 0 1");
        Assert.Equal(0, Host.Find("Player").transform.position.x, 3);
        Assert.Equal(0, CameraLook.Instance.mouseSensitivity);

        // Escape closes the page, and the same walk then moves the player about 2 units along x.
        Do("key Escape", "walk 1 0 1");
        Assert.False(Host.Find("BookPage").activeSelf);
        Assert.Equal(2, Host.Find("Player").transform.position.x, 1);
    }

    [Fact]
    public void TheCursorEntersWhatItAimsAtAndEntersAgainOnAFreshHover()
    {
        Start();
        Do("aim Trash");
        TrashBehavior trash = Get<TrashBehavior>("Trash");
        Assert.True(trash.isTargeted);
        // A targeted object is tinted away from gray.
        Assert.NotEqual(Color.gray, trash.mrs[0].material.color);
        // Clearing both flags by hand simulates a fresh hover; within 0.1 s the cursor targets the
        // trash again.
        trash.isTargeted = false;
        Get<CursorBehavior>("Cursor").detects = false;
        Do("wait 0.1");
        Assert.True(trash.isTargeted);
        // Aiming at nothing untargets the trash and restores gray.
        Do("aim");
        Assert.False(trash.isTargeted);
        Assert.Equal(Color.gray, trash.mrs[0].material.color);
    }

    [Fact]
    public void BarrelsGiveMatterAndTakeTheSameWholeMatterBack()
    {
        Start();
        Do("aim BarrelSulfur", "click");
        Matter matter = Hand.heldObject.GetComponent<Matter>();
        Assert.Equal("Sulfur", matter.element.name);
        // Clicking a barrel of another element leaves the held matter in hand.
        Do("aim BarrelPyrite", "click");
        Assert.Same(matter.thisHeldObject, Hand.heldObject);
        Do("aim BarrelSulfur", "click");
        // Returning matter to its own barrel empties the hand and destroys the matter, which
        // Unity's == reports as null.
        Assert.False(Hand.holdsObject);
        Assert.True(matter == null);
    }

    [Fact]
    public void MatterWithoutAnElementTakesTheBaseElement()
    {
        Start();
        Do("aim BarrelGas", "click", "wait 0.1");
        Assert.Same(GameManager.Instance.baseElement, Hand.heldObject.GetComponent<Matter>().element);
    }

    [Fact]
    public void HoldersTakeAndGiveObjectsWithTheMatchingSounds()
    {
        Start();
        Do("aim ShelfBottle1", "click");
        Assert.Equal("Bottle1", Hand.heldObject.name);
        Do("aim ShelfSkull1", "click");
        Assert.Equal("Bottle1", Get<ObjectHolder>("ShelfSkull1").heldObject.name);
        Do("aim BarrelPyrite", "click", "aim ShelfBottle1", "click", "aim ShelfBottle1", "click");
        // Bottles and matter use different catch and put sounds, in this order: bottle take,
        // bottle put, matter take, matter put, bottle take.
        Assert.Equal(new[] { "emptyBottleCatch", "bottlePut", "catch", "put", "catch" }, sounds.FindAll(s => s.Contains("atch") || s.Contains("ut")));
        Do("wait 0.1");
        // One frame after pickup, the held object sits exactly at the hand's position.
        Assert.Equal(Host.Find("Hand").transform.position, Hand.heldObject.transform.position);
    }

    [Fact]
    public void TrashThrowsMatterAwayAndRefusesBottles()
    {
        Start();
        // Matter is thrown away with a throw sound; a bottle stays in hand and sounds an error.
        Do("aim BarrelPyrite", "click", "aim Trash", "click");
        Assert.False(Hand.holdsObject);
        Assert.Contains("throw", sounds);
        Do("aim ShelfBottle1", "click", "aim Trash", "click");
        Assert.True(Hand.holdsObject);
        Assert.Contains("error", sounds);
    }

    [Fact]
    public void TheTutorialBookOpensOnClickAndClosesOnClick()
    {
        Start();
        Do("aim TutorialBook");
        // The ribbon renderer at index 1 is highlighted while the book is aimed at.
        MeshRenderer ribbon = Get<TutorialBook>("TutorialBook").mrs[1];
        Assert.NotEqual(Color.white, ribbon.material.color);
        Do("click");
        Assert.False(PlayerController.Instance.canMove);
        Do("click");
        Assert.True(PlayerController.Instance.canMove);
        Assert.False(Host.Find("BookPage").activeSelf);
        // Closing the book restores mouse sensitivity to 100.
        Assert.Equal(100, CameraLook.Instance.mouseSensitivity);
        Do("aim");
        Assert.Equal(Color.white, ribbon.material.color);
    }
}
