/*
 * Builds the scenes in code: Register maps each scene name to a builder through Add, which prints
 * the scene name before building. The builders create objects through the small helpers and then
 * set the scripts' fields to each other. Laboratory lays the main level out station by station
 * along x, with managers at the origin, the player near it, and prefab objects parked at y -50 and
 * registered with Engine.Prefab. Stations mostly stand at z 10 and their holders at z 12 or 14,
 * each with its own box collider.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// Builds each scene's objects in code, wired as the scripts read their fields, in place of the
/// engine's scene files. Every clickable object stands at its own place, so that aiming at one
/// enters only it.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Called from Host's static constructor before any scene loads. The "Main" name builds the
    /// laboratory, and "Results" builds nothing, so loading it only prints its name.
    /// </summary>
    public static void Register()
    {
        Add("Menu", Menu);
        Add("Cinematic", Cinematic);
        Add("Main", Laboratory);
        Add("Results", () => { });
    }

    /// <summary>
    /// Registering the same name again replaces the earlier builder. The name is printed before
    /// building, so it appears ahead of anything the build prints.
    /// </summary>
    static void Add(string name, Action build)
    {
        Engine.scenes[name] = () =>
        {
            Console.WriteLine("scene: " + name);
            build();
        };
    }

    // HELPERS
    static GameObject Obj(string name, float x, float y, float z, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// A child placed exactly on its parent, so aiming at the parent also covers it.
    /// </summary>
    static GameObject Child(string name, GameObject parent) => Obj(name, parent.transform.position.x, parent.transform.position.y, parent.transform.position.z, parent);

    /// <summary>
    /// A cube collider with sides of the given length; it is also what the cursor's box must meet
    /// for an object to be reached.
    /// </summary>
    static Collider Box(GameObject g, float size)
    {
        Collider col = g.AddComponent<Collider>();
        col.size = new Vector3(size, size, size);
        return col;
    }

    /// <summary>
    /// The clip is 44100 samples on one channel at 44100 Hz, one second long, named so the host's
    /// sound line shows which source played.
    /// </summary>
    static AudioSource Audio(GameObject g, string clip)
    {
        AudioSource source = g.AddComponent<AudioSource>();
        source.clip = AudioClip.Create(clip, 44100, 1, 44100, false);
        return source;
    }

    static Material Mat(string name, Color color) => new Material { name = name, color = color };

    /// <summary>
    /// Returns a new list holding the one renderer, for the scripts' renderer-list fields; its
    /// material is named after the object.
    /// </summary>
    static List<MeshRenderer> Renderers(GameObject g, Color color)
    {
        MeshRenderer mr = g.AddComponent<MeshRenderer>();
        mr.material = Mat(g.name, color);
        return new List<MeshRenderer> { mr };
    }

    /// <summary>
    /// The particle system lives on its own child at the parent's position.
    /// </summary>
    static ParticleSystem Particles(string name, GameObject parent) => Child(name, parent).AddComponent<ParticleSystem>();

    /// <summary>
    /// Each sound gets one one-second clip named after it, with volume drawn between 0.5 and 0.8
    /// and pitch between 0.9 and 1.1.
    /// </summary>
    static Sound MakeSound(string name)
    {
        Sound sound = ScriptableObject.CreateInstance<Sound>();
        sound.name = name;
        sound.clips.Add(AudioClip.Create(name, 44100, 1, 44100, false));
        sound.minVolume = 0.5f;
        sound.maxVolume = 0.8f;
        sound.minPitch = 0.9f;
        sound.maxPitch = 1.1f;
        return sound;
    }

    /// <summary>
    /// Both the asset name and elementName carry the name, and the water material gets "Water"
    /// appended. The smudge colour scales the colour by a half, so Water's (0.2, 0.4, 1) gives 0.1,
    /// 0.2, 0.5 for red, green and blue.
    /// </summary>
    static Element MakeElement(string name, int score, int manipulationFactor, Color color)
    {
        Element e = ScriptableObject.CreateInstance<Element>();
        e.name = name;
        e.elementName = name;
        e.score = score;
        e.manipulationFactor = manipulationFactor;
        e.material = Mat(name, color);
        e.waterMaterial = Mat(name + "Water", color);
        e.particleColor = color;
        e.smudgeColor = color * 0.5f;
        return e;
    }

    /// <summary>
    /// Each holder is its own object with a 0.6 box so the cursor can reach it; glassProtected
    /// stays false unless asked for.
    /// </summary>
    static ObjectHolder Holder(string name, float x, float y, float z, bool glassProtected = false)
    {
        GameObject g = Obj(name, x, y, z);
        Box(g, 0.6f);
        ObjectHolder holder = g.AddComponent<ObjectHolder>();
        holder.glassProtected = glassProtected;
        return holder;
    }

    /// <summary>
    /// Sets both sides of the link, holder to object and object to holder, then moves the object
    /// onto the holder.
    /// </summary>
    static void Place(HeldObject held, ObjectHolder holder)
    {
        holder.holdsObject = true;
        holder.heldObject = held;
        held.holder = holder;
        held.transform.position = holder.transform.position;
    }

    // MENU AND CINEMATIC
    static void Menu()
    {
        // The menu's animator sits on the manager's own object.
        MenuManager manager = Obj("MenuManager", 0, 0, 0).AddComponent<MenuManager>();
        manager.menuAnim = manager.gameObject.AddComponent<Animator>();
        Obj("DataManager", 0, 0, 0).AddComponent<DataManager>().volume = 7;
        // Credits sits at y 1 and Quit at y -1, both at z 5.
        MenuButton credits = MenuEntry("Credits", 1, ButtonType.credits);
        MenuButton quit = MenuEntry("Quit", -1, ButtonType.quit);
        credits.firstButton = true;
        // Each button is both above and below the other, so moving up or down from either lands on
        // the other one.
        credits.aboveButton = credits.belowButton = quit;
        quit.aboveButton = quit.belowButton = credits;
    }

    /// <summary>
    /// The text starts grey and holds the button's name; highlightColor is the white it shows when
    /// highlighted. The highlight particles start inactive.
    /// </summary>
    static MenuButton MenuEntry(string name, float y, ButtonType type)
    {
        GameObject g = Obj(name, 0, y, 5);
        MenuButton button = g.AddComponent<MenuButton>();
        button.type = type;
        button.highlightedText = Child(name + "Text", g).AddComponent<TextMeshPro>();
        button.highlightedText.text = name;
        button.highlightedText.color = Color.gray;
        button.highlightColor = Color.white;
        button.highlightParticles = Child(name + "Particles", g);
        button.highlightParticles.SetActive(false);
        return button;
    }

    static void Cinematic()
    {
        CinematicManager cinematic = Obj("CinematicManager", 0, 0, 0).AddComponent<CinematicManager>();
        cinematic.blackScreenAnim = Obj("BlackScreen", 0, 0, 0).AddComponent<Animator>();
        GameObject camera = Obj("CinematicCamera", 0, 0, 0);
        cinematic.cameraAnim = camera.AddComponent<Animator>();
        // The stepper, its camera and its four step sources all sit on the cinematic camera, two
        // sources per surface.
        Stepper stepper = camera.AddComponent<Stepper>();
        stepper.cam = camera.AddComponent<Camera>();
        stepper.normalSteps.Add(Audio(camera, "floorStep1"));
        stepper.normalSteps.Add(Audio(camera, "floorStep2"));
        stepper.rugSteps.Add(Audio(camera, "rugStep1"));
        stepper.rugSteps.Add(Audio(camera, "rugStep2"));
        // While the camera animator's speed is above zero, this marks a step in the camera
        // background's red channel every 0.5 s for the stepper.
        CameraWalkAnimation walk = camera.AddComponent<CameraWalkAnimation>();
        walk.cameraAnim = cinematic.cameraAnim;
        walk.cam = stepper.cam;
        walk.stepInterval = 0.5f;
        cinematic.cinematicAnim = Obj("Cinematic", 0, 0, 0).AddComponent<Animator>();
        // Speeds and delays of the cinematic manager, read in seconds or as animator speeds by its
        // own code.
        cinematic.screenSpeed = 0.5f;
        cinematic.screenEndSpeed = 1;
        cinematic.cameraSpeed = 0.2f;
        cinematic.initialDelay = 2;
        cinematic.stopDelay = 6;
    }

    // THE LABORATORY
    static void Laboratory()
    {
        GameManager gm = Obj("GameManager", 0, 0, 0).AddComponent<GameManager>();
        gm.volume = 7;
        gm.growlVolume = 0.3f;
        // Each element gets a score and a manipulation factor; water scores 0, and Pureum shares
        // Hedrox's values but is white.
        gm.water = MakeElement("Water", 0, 1, new Color(0.2f, 0.4f, 1));
        gm.pyrite = MakeElement("Pyrite", 1, 1, new Color(1, 0.8f, 0.2f));
        gm.aquarine = MakeElement("Aquarine", 1, 2, new Color(0.2f, 1, 0.8f));
        gm.sulfur = MakeElement("Sulfur", 1, 3, new Color(1, 1, 0.2f));
        gm.malleon = MakeElement("Malleon", 2, 2, new Color(0.6f, 0.4f, 0.2f));
        gm.toxid = MakeElement("Toxid", 2, 3, new Color(0.4f, 1, 0.2f));
        gm.hedrox = MakeElement("Hedrox", 2, 1, new Color(1, 0.4f, 0.2f));
        gm.nox = MakeElement("Nox", 3, 3, new Color(0.3f, 0, 0.3f));
        gm.pureum = MakeElement("Pureum", 2, 1, Color.white);
        // Water is the element the game starts from.
        gm.baseElement = gm.water;
        GameObject victoryText = Obj("VictoryText", 0, 3, 8);
        gm.victoryText = victoryText.AddComponent<Animator>();
        // After the game becomes victorious, this counts 3 seconds of frames and then calls
        // LoadResults once.
        victoryText.AddComponent<VictoryTextAnimation>().length = 3;
        // This DataManager keeps its default volume, unlike the menu's, which is set to 7.
        Obj("DataManager", 0, 0, 0).AddComponent<DataManager>();

        SoundManager sounds = Obj("SoundManager", 0, 0, 0).AddComponent<SoundManager>();
        sounds.noxSound = MakeSound("nox");
        sounds.phasingSound = MakeSound("phasing");
        sounds.victorySound = MakeSound("victory");
        sounds.valveClick = MakeSound("valveClick");
        sounds.randomSounds.Add(MakeSound("creak"));
        sounds.randomSounds.Add(MakeSound("whisper"));
        // A single position, so every random sound plays from the same point.
        sounds.randomSoundPositions.Add(new Vector3(0, 2, 20));
        sounds.randomSoundDelay = 100;
        sounds.randomSoundThreshold = 0.5f;
        // Delay, threshold, randomness range and maximum odds for random sounds, used as the sound
        // manager's own code reads them.
        sounds.randomSoundRand = 100;
        sounds.randomSoundMaxOdds = 20;
        // Ambiance and heartbeat are plain sources on the manager's object; their volumes grow
        // from a base by bonuses set here.
        sounds.ambiance = Audio(sounds.gameObject, "ambiance");
        sounds.ambianceBaseVolume = 0.2f;
        sounds.ambianceMaxChaosVolumeBonus = 0.5f;
        sounds.heartBeat = Audio(sounds.gameObject, "heartBeat");
        sounds.heartBeatThreshold = 0.7f;
        sounds.maxHeartBeatVolume = 0.8f;

        // The monster's box stands over both candles: the host's stand-in for it coming to them.
        GameObject monster = Obj("Monster", 41, 1, 10);
        monster.tag = "Monster";
        Box(monster, 2.8f);
        // Starts inactive, so it takes no part until its scripts switch it on.
        monster.SetActive(false);

        // THE PLAYER
        GameObject player = Obj("Player", 0, 1, 0);
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.rb = player.AddComponent<Rigidbody>();
        controller.speed = 2;
        controller.stepDistance = 0.8f;
        GameObject camera = Obj("Camera", 0, 2.6f, 0, player);
        controller.cameraAnim = camera.AddComponent<Animator>();
        CameraLook look = camera.AddComponent<CameraLook>();
        look.step1 = Audio(camera, "step1");
        look.step2 = Audio(camera, "step2");
        look.step3 = Audio(camera, "step3");
        // The looking script sits on the monster and is given the camera and the player to read.
        LookingTransform looking = monster.AddComponent<LookingTransform>();
        looking.lookedTransform = camera.transform;
        looking.playerTransform = player.transform;
        GameObject handObject = Obj("Hand", 0.3f, 2.3f, 0.5f, camera);
        Hand hand = handObject.AddComponent<Hand>();
        hand.cameraTransform = camera.transform;
        look.handTransform = hand.transform;
        hand.catchSound = Audio(handObject, "catch");
        hand.putSound = Audio(handObject, "put");
        hand.bottlePutSound = Audio(handObject, "bottlePut");
        hand.emptyBottleCatchSound = Audio(handObject, "emptyBottleCatch");
        hand.fullBottleCatchSound = Audio(handObject, "fullBottleCatch");
        hand.errorSound = Audio(handObject, "error");
        // The "Cursor" tag is what the host's aim command searches for; its 0.2 box is small
        // enough to meet one target at a time.
        GameObject cursor = Obj("Cursor", 0, 2.6f, 1, camera);
        cursor.tag = "Cursor";
        Box(cursor, 0.2f);
        CursorBehavior cursorBehavior = cursor.AddComponent<CursorBehavior>();

        // PREFABS
        GameObject drop = Obj("Drop", 0, -50, 0);
        drop.tag = "Water";
        drop.AddComponent<Water>();
        drop.AddComponent<Rigidbody>();
        drop.AddComponent<MeshRenderer>();
        Box(drop, 0.1f);
        Engine.Prefab(drop);
        // The skull carries a growl source and a corruption child; the crystal ball and the
        // extractor palette both hold this same prefab.
        GameObject skull = Obj("Skull", 0, -50, 0);
        Audio(skull, "growl");
        HeldObject skullHeld = skull.AddComponent<HeldObject>();
        skullHeld.isSkull = true;
        skullHeld.corruptingPS = Child("Corruption", skull);
        Engine.Prefab(skull);
        GameObject pearl = Obj("Pearl", 0, -50, 0);
        HeldObject pearlHeld = pearl.AddComponent<HeldObject>();
        pearlHeld.isPearl = true;
        pearlHeld.pearlSound = Audio(pearl, "pearl");
        Engine.Prefab(pearl);

        // BARRELS AND SHELVES
        Barrel(gm, "BarrelPyrite", -10, gm.pyrite, MatterState.whole);
        Barrel(gm, "BarrelAquarine", -8, gm.aquarine, MatterState.whole);
        Barrel(gm, "BarrelSulfur", -6, gm.sulfur, MatterState.whole);
        Barrel(gm, "BarrelGas", -4, null, MatterState.gas);
        ObjectHolder shelf1 = Holder("ShelfBottle1", -10, 3, 14);
        ObjectHolder shelf2 = Holder("ShelfBottle2", -8, 3, 14);
        Place(Bottle("Bottle1", gm), shelf1);
        Place(Bottle("Bottle2", gm), shelf2);
        // Both bottle shelves, two empty skull shelves and one glass-protected shelf form the
        // crystal ball's list of possible skull spots.
        List<ObjectHolder> skullHolders = new List<ObjectHolder> { shelf1, shelf2, Holder("ShelfSkull1", -6, 3, 14), Holder("ShelfSkull2", -4, 3, 14), Holder("ShelfGlass", -2, 3, 14, true) };

        // WATER
        GameObject valve = Obj("WaterValve", 2, 10, 10);
        Box(valve, 0.6f);
        WaterValveBehavior valveBehavior = valve.AddComponent<WaterValveBehavior>();
        valveBehavior.turningRate = 10;
        // The spawn point also serves as the water's rotator, so both fields name one transform at
        // x 0, straight above the filter, filler and destroyer.
        valveBehavior.waterSpawnPoint = Obj("WaterSpawn", 0, 10, 10).transform;
        valveBehavior.waterRotator = valveBehavior.waterSpawnPoint;
        valveBehavior.waterPrefab = drop;
        valveBehavior.turningSound = Audio(valve, "valveTurning");
        valveBehavior.waterSound = Audio(valve, "waterFlow");
        valveBehavior.turningVolume = 0.5f;
        valveBehavior.waterVolume = 0.5f;
        valveBehavior.mrs = Renderers(valve, Color.gray);
        valveBehavior.bonusEmission = 2;
        valveBehavior.waterDelay = 0.3f;
        // Filter, filler and destroyer are stacked below the spawn at y 8, 6 and 4, with holders
        // at z 12 so they do not overlap their machines.
        GameObject filterObject = Obj("Filter", 0, 8, 10);
        Box(filterObject, 0.6f);
        WaterFilter filter = filterObject.AddComponent<WaterFilter>();
        filter.holder = Holder("FilterHolder", 0, 8, 12);
        // Charge 3 is the filter's starting value as its own code counts it.
        filter.charge = 3;
        filter.filterMeshRenderer = filterObject.AddComponent<MeshRenderer>();
        filter.fizzingSound = Audio(filterObject, "fizzing");
        filter.remainsSound = Audio(filterObject, "remains");
        filter.remainsVolume = 0.3f;
        filter.noxSound = Audio(filterObject, "filterNox");
        GameObject fillerObject = Obj("Filler", 0, 6, 10);
        Box(fillerObject, 0.6f);
        fillerObject.AddComponent<WaterFiller>().holder = Holder("FillerHolder", 0, 6, 12);
        // Box returns the collider, so the destroyer script goes on the collider's game object.
        Box(Obj("Destroyer", 0, 4, 10), 0.6f).gameObject.AddComponent<WaterDestroyer>();

        // CAULDRON
        GameObject cauldronObject = Obj("Cauldron", 6, 2, 10);
        Box(cauldronObject, 0.8f);
        CauldronBehavior cauldron = cauldronObject.AddComponent<CauldronBehavior>();
        cauldron.particles1 = Particles("Bubbles1", cauldronObject);
        cauldron.particles2 = Particles("Bubbles2", cauldronObject);
        cauldron.particles3 = Particles("Bubbles3", cauldronObject);
        cauldron.baseMR = cauldronObject.AddComponent<MeshRenderer>();
        cauldron.cauldronLight = cauldronObject.AddComponent<Light>();
        cauldron.bonusIntensity = 0.5f;
        // The infused point is a child of the cauldron, one unit above it.
        cauldron.infusedTransform = Obj("InfusedPoint", 6, 3, 10, cauldronObject).transform;
        // The holder starts at y 4, the rope's up height, so it does not move until the rope
        // animator's isOn is set.
        cauldron.holder = Holder("CauldronHolder", 6, 4, 12);
        cauldron.enterSound = Audio(cauldronObject, "enter");
        cauldron.exitSound = Audio(cauldronObject, "exit");
        cauldron.fizzingSound = Audio(cauldronObject, "cauldronFizzing");
        cauldron.bubblingSound = Audio(cauldronObject, "bubbling");
        cauldron.noxSound = Audio(cauldronObject, "cauldronNox");
        cauldron.minPitch = 0.8f;
        cauldron.maxPitch = 1.2f;
        GameObject leverObject = Obj("PlungerLever", 8, 2, 10);
        Box(leverObject, 0.6f);
        PlundgerLever lever = leverObject.AddComponent<PlundgerLever>();
        lever.leverAnim = leverObject.AddComponent<Animator>();
        // The rope's script reads its animator's isOn flag each frame and sets the cauldron
        // holder's height: 2 while on, 4 while off.
        GameObject rope = Obj("Rope", 6, 5, 12);
        lever.ropeAnim = rope.AddComponent<Animator>();
        RopeAnimation ropeAnimation = rope.AddComponent<RopeAnimation>();
        ropeAnimation.rope = lever.ropeAnim;
        ropeAnimation.holder = cauldron.holder.transform;
        ropeAnimation.upY = 4;
        ropeAnimation.downY = 2;
        lever.leverSound = Audio(leverObject, "lever");
        lever.mrs = Renderers(leverObject, Color.gray);
        lever.bonusEmission = 2;

        // GRINDER
        GameObject grinderObject = Obj("Grinder", 12, 2, 10);
        Grinder grinder = grinderObject.AddComponent<Grinder>();
        grinder.localAnim = grinderObject.AddComponent<Animator>();
        grinder.cursor = cursorBehavior;
        grinder.takingPaletteHolder = Holder("GrinderIn", 12, 2, 12);
        grinder.takingPaletteCollider = grinder.takingPaletteHolder.GetComponent<Collider>();
        grinder.resultPaletteHolder = Holder("GrinderOut", 14, 2, 12);
        grinder.resultPaletteCollider = grinder.resultPaletteHolder.GetComponent<Collider>();
        GameObject buttonObject = Obj("GrinderButton", 12, 4, 10);
        // Box returns the collider, which serves as the grinder's button collider and as the
        // button's own box.
        grinder.buttonCollider = Box(buttonObject, 0.6f);
        GrinderButton button = buttonObject.AddComponent<GrinderButton>();
        button.localAnim = buttonObject.AddComponent<Animator>();
        button.grinder = grinder;
        button.pressSound = Audio(buttonObject, "press");
        button.mrs = Renderers(buttonObject, Color.gray);
        button.bonusEmission = 2;
        GameObject handleObject = Obj("GrinderHandle", 14, 2, 10);
        grinder.handleCollider = Box(handleObject, 0.6f);
        grinder.handle = handleObject.AddComponent<GrinderHandle>();
        grinder.handle.anim = handleObject.AddComponent<Animator>();
        grinder.handle.grindingSound = Audio(handleObject, "grinding");
        grinder.handle.grindingVolume = 0.5f;
        // The handle's turn delay, 0.5, and its renderer list let it react to turning and
        // highlighting.
        grinder.handle.turnDelay = 0.5f;
        grinder.handle.mrs = Renderers(handleObject, Color.gray);
        grinder.handle.bonusEmission = 2;

        // FURNACE
        GameObject hatch = Obj("Hatch", 18, 2, 10);
        Box(hatch, 0.6f);
        hatch.AddComponent<Animator>();
        GridPlaneBehavior gridPlane = hatch.AddComponent<GridPlaneBehavior>();
        gridPlane.slidingSound = Audio(hatch, "sliding");
        // The hatch's slide takes one second of animation, and the furnace valve changes after two
        // turns.
        gridPlane.animationTime = 1;
        gridPlane.mrs = Renderers(hatch, Color.gray);
        gridPlane.bonusEmission = 2;
        GameObject furnaceValve = Obj("FurnaceValve", 20, 2, 10);
        Box(furnaceValve, 0.6f);
        GridValveBehavior gridValve = furnaceValve.AddComponent<GridValveBehavior>();
        gridValve.turnsToChange = 2;
        gridValve.turningRate = 10;
        gridValve.turningSound = Audio(furnaceValve, "furnaceValveTurning");
        gridValve.turningVolume = 0.5f;
        gridValve.mrs = Renderers(furnaceValve, Color.gray);
        gridValve.bonusEmission = 2;
        // The grid's holder is at z 14, clear of the grid at z 12; baking takes a delay of 3.
        SaltGrid saltGrid = Obj("SaltGrid", 18, 1, 12).AddComponent<SaltGrid>();
        saltGrid.holder = Holder("GridHolder", 18, 1, 14);
        saltGrid.bakeDelay = 3;
        GameObject smudgeObject = Obj("Smudge", 18, 0, 12);
        SmudgeMarks smudge = saltGrid.smudge = smudgeObject.AddComponent<SmudgeMarks>();
        smudge.element = gm.water;
        // The smudge starts with water and a fully transparent black material.
        smudge.smudgeMaterial = Mat("Smudge", new Color(0, 0, 0, 0));
        smudge.smudgeSound = Audio(smudgeObject, "smudge");
        smudge.smudgeVolume = 0.3f;
        smudge.noxSound = Audio(smudgeObject, "smudgeNox");
        GameObject floorObject = Obj("FurnaceFloor", 20, 0, 12);
        FloorGridManager floor = floorObject.AddComponent<FloorGridManager>();
        floor.gridParticles = Particles("FurnaceParticles", floorObject);
        floor.emittingTime = 8;
        floor.smokeSound = Audio(floorObject, "smoke");
        floor.smokeVolume = 0.4f;
        floor.noxSound = Audio(floorObject, "furnaceNox");
        floor.furnaceSound = Audio(floorObject, "furnace");
        // The furnace holder sits at y 4 over the floor, away from the grid holder.
        floor.holder = Holder("FurnaceHolder", 20, 4, 14);
        // Particle lifetime 2, merging cooldown 1 and emitting time 8 are the furnace floor's
        // timings in seconds.
        floor.particlesLifeTime = 2;
        floor.mergingCooldown = 1;

        // EXTRACTOR
        ExtractorBehavior extractor = Obj("Extractor", 26, 0, 10).AddComponent<ExtractorBehavior>();
        ExtractorDoor[] doors = new ExtractorDoor[3];
        ObjectHolder[] samples = new ObjectHolder[3];
        for (int i = 0; i < 3; i++)
        {
            samples[i] = Holder("Sample" + (i + 1), 24 + 2 * i, 2, 12);
            // Sample colliders start disabled, so the cursor cannot reach a sample until its door
            // enables holderCol.
            samples[i].GetComponent<Collider>().enabled = false;
            GameObject doorObject = Obj("Door" + (i + 1), 24 + 2 * i, 2, 10);
            doors[i] = doorObject.AddComponent<ExtractorDoor>();
            doors[i].localAnim = doorObject.AddComponent<Animator>();
            doors[i].thisCol = Box(doorObject, 0.6f);
            doors[i].holderCol = samples[i].GetComponent<Collider>();
            doors[i].clickSound = Audio(doorObject, "doorClick");
            doors[i].mrs = Renderers(doorObject, Color.gray);
            doors[i].bonusEmission = 2;
        }
        // The extractor and its lever are given the same three holders and doors, so both work on
        // one set.
        extractor.holder1 = samples[0];
        extractor.holder2 = samples[1];
        extractor.holder3 = samples[2];
        extractor.door1 = doors[0];
        extractor.door2 = doors[1];
        extractor.door3 = doors[2];
        GameObject extractorLever = Obj("ExtractorLever", 30, 2, 10);
        Box(extractorLever, 0.6f);
        ExtractorLever pull = extractorLever.AddComponent<ExtractorLever>();
        pull.leverAnim = extractorLever.AddComponent<Animator>();
        pull.leverTransform = extractorLever.transform;
        pull.particles1 = Particles("Smoke1", samples[0].gameObject);
        pull.particles2 = Particles("Smoke2", samples[1].gameObject);
        pull.particles3 = Particles("Smoke3", samples[2].gameObject);
        pull.door1Col = doors[0].thisCol;
        pull.door2Col = doors[1].thisCol;
        pull.door3Col = doors[2].thisCol;
        pull.holder1 = samples[0];
        pull.holder2 = samples[1];
        pull.holder3 = samples[2];
        pull.door1 = doors[0];
        pull.door2 = doors[1];
        pull.door3 = doors[2];
        pull.smokeSound1 = Audio(samples[0].gameObject, "extractorSmoke");
        pull.smokeSound2 = Audio(samples[1].gameObject, "extractorSmoke");
        pull.smokeSound3 = Audio(samples[2].gameObject, "extractorSmoke");
        pull.smokeVolume = 0.4f;
        pull.leverSound = Audio(extractorLever, "extractorLever");
        pull.mrs = Renderers(extractorLever, Color.gray);
        pull.bonusEmission = 2;
        // Lights and animators are added to the sample objects in order, so index 0 belongs to the
        // first sample.
        foreach (ObjectHolder sample in samples)
        {
            pull.extractorLights.Add(sample.gameObject.AddComponent<Light>());
            pull.extractorAnims.Add(sample.gameObject.AddComponent<Animator>());
        }
        GameObject extractorButton = Obj("ExtractorButton", 30, 4, 10);
        Box(extractorButton, 0.6f);
        ExtractorButton check = extractorButton.AddComponent<ExtractorButton>();
        check.localAnim = extractorButton.AddComponent<Animator>();
        // The button is given the shared cursor behaviour and the extractor it checks.
        check.cursor = cursorBehavior;
        check.extractor = extractor;
        check.pressSound = Audio(extractorButton, "extractorPress");
        check.mrs = Renderers(extractorButton, Color.gray);
        check.bonusEmission = 2;
        GameObject paletteObject = Obj("ExtractorPalette", 32, 2, 10);
        paletteObject.AddComponent<Animator>();
        ExtractorPaletteBehavior palette = paletteObject.AddComponent<ExtractorPaletteBehavior>();
        palette.holder = Holder("PaletteHolder", 32, 2, 12);
        // The palette is given the same skull and pearl prefabs that were registered above.
        palette.skull = skull;
        palette.pearl = pearl;
        GameObject boardObject = Obj("Board", 26, 6, 10);
        MainBoard board = boardObject.AddComponent<MainBoard>();
        // The six board texts are children placed at the board's own position.
        board.element1Text = Child("Element1Text", boardObject).AddComponent<TextMeshPro>();
        board.element2Text = Child("Element2Text", boardObject).AddComponent<TextMeshPro>();
        board.element3Text = Child("Element3Text", boardObject).AddComponent<TextMeshPro>();
        board.infusedElementText1 = Child("InfusedText1", boardObject).AddComponent<TextMeshPro>();
        board.infusedElementText2 = Child("InfusedText2", boardObject).AddComponent<TextMeshPro>();
        board.infusedElementText3 = Child("InfusedText3", boardObject).AddComponent<TextMeshPro>();

        // TRASH, CANDLES, TUTORIAL
        GameObject trashObject = Obj("Trash", 36, 1, 10);
        Box(trashObject, 0.6f);
        trashObject.AddComponent<Animator>();
        TrashBehavior trash = trashObject.AddComponent<TrashBehavior>();
        trash.throwSound = Audio(trashObject, "throw");
        trash.downSound = Audio(trashObject, "down");
        trash.mrs = Renderers(trashObject, Color.gray);
        trash.bonusEmission = 2;
        TutorialManager tutorial = Obj("TutorialManager", 0, 0, 0).AddComponent<TutorialManager>();
        // Candle1 starts normally and Candle2 starts at zero; the two hold-click hints stand 1
        // above each candle.
        tutorial.candles.Add(Candle("Candle1", 40, false));
        tutorial.candles.Add(Candle("Candle2", 42, true));
        tutorial.holdClicks.Add(Obj("HoldClickHint1", 40, 2, 10));
        tutorial.holdClicks.Add(Obj("HoldClickHint2", 42, 2, 10));
        tutorial.hasHoldClicks = true;
        tutorial.lightCandlesAnim = Obj("LightCandlesHint", 0, 3, 8).AddComponent<Animator>();
        tutorial.playerTransform = player.transform;
        GameObject bookObject = Obj("TutorialBook", 46, 1, 10);
        Box(bookObject, 0.6f);
        TutorialBook book = bookObject.AddComponent<TutorialBook>();
        // The open book's page is a camera child at the cursor's spot.
        book.book = Obj("BookPage", 0, 2.6f, 1, camera);
        book.bookOpening = Audio(bookObject, "bookOpening");
        book.bookClosing = Audio(bookObject, "bookClosing");
        book.catchSound = Audio(bookObject, "bookCatch");
        book.mrs = Renderers(bookObject, Color.gray);
        // The first renderer's materials are replaced by a cover and pages pair, and the ribbon's
        // renderer is added as a second entry.
        book.mrs[0].materials = new[] { Mat("Cover", Color.gray), Mat("Pages", Color.white) };
        book.mrs.Add(Renderers(Child("BookRibbon", bookObject), Color.white)[0]);
        book.bonusEmission = 2;

        // DANGER AND AMBIANCE
        GameObject ball = Obj("CrystalBall", 4, 2, 14);
        CrystalBallBehavior crystalBall = ball.AddComponent<CrystalBallBehavior>();
        crystalBall.maxOdds = 100;
        crystalBall.monsterCanSpawn = true;
        crystalBall.oddsDelay = 2;
        crystalBall.pureumReduction = 10;
        crystalBall.particles = Particles("BallParticles", ball);
        crystalBall.maxLifeTime = 4;
        // Points per event as the crystal ball adds them to its odds; maxOdds caps them at 100,
        // and Pureum reduces them by 10.
        crystalBall.smudgePoints = 2;
        crystalBall.cauldronPoints = 3;
        crystalBall.gridPoints = 2;
        crystalBall.filterPoints = 2;
        crystalBall.matterPoints = 1;
        crystalBall.bottlePoints = 1;
        crystalBall.skull = skull;
        crystalBall.possibleHolders = skullHolders;
        crystalBall.skullDelay = 5;
        crystalBall.skullPoints = 3;
        crystalBall.candlePoints = 1;
        crystalBall.monster = monster;
        AmbianceManager ambiance = Obj("AmbianceManager", 0, 0, 0).AddComponent<AmbianceManager>();
        // Host's Format shows this profile's members instead of its name, because its type is in
        // the UnityEngine.PostProcessing namespace.
        ambiance.ppp = ScriptableObject.CreateInstance<PostProcessingProfile>();
        ambiance.maxChromatic = 1;
        ambiance.maxVignette = 0.5f;
        ambiance.maxSaturation = -0.5f;
        ambiance.baseSaturation = 1;
        ambiance.baseVignette = 0.2f;
        ambiance.monster = monster;
        ambiance.maxPhasingOdds = 20;
        ambiance.maxPhasing = 100;
        // Phasing runs for 40 frames, with a delay of 250 and maximum odds of 20, as the ambiance
        // manager's code reads them.
        ambiance.phasingDelay = 250;
        ambiance.phasingFrames = 40;
        ambiance.phasingMaxVignette = 0.4f;
        ambiance.phasingMaxAberration = 1;
        ambiance.phasingMaxSaturation = -0.5f;
        ambiance.phasingMaxOcclusion = 0.5f;
        ambiance.phasingMaxGrain = 0.5f;
    }

    /// <summary>
    /// Each barrel hands out copies of its matter prefab. The barrel's colour is its element's
    /// particle colour, or grey with no element.
    /// </summary>
    static void Barrel(GameManager gm, string name, float x, Element element, MatterState state)
    {
        GameObject g = Obj(name, x, 1, 10);
        Box(g, 0.6f);
        Barrel barrel = g.AddComponent<Barrel>();
        barrel.mrs = Renderers(g, element == null ? Color.gray : element.particleColor);
        barrel.bonusEmission = 2;

        // The name drops "Barrel": "BarrelPyrite" gives "PyriteMatter" and "BarrelGas" gives
        // "GasMatter"; the object waits at y -50.
        GameObject matterObject = Obj(name.Replace("Barrel", "") + "Matter", 0, -50, 0);
        matterObject.AddComponent<HeldObject>();
        Matter matter = matterObject.AddComponent<Matter>();
        matter.element = element;
        matter.state = state;
        matter.wholeObject = Child("Whole", matterObject);
        matter.wholeMR = matter.wholeObject.AddComponent<MeshRenderer>();
        matter.saltsObject = Child("Salts", matterObject);
        // The matter starts whole: the salts object and its two renderers stay inactive until the
        // matter script changes state.
        matter.saltsObject.SetActive(false);
        matter.saltsMRs.Add(Child("Salt1", matter.saltsObject).AddComponent<MeshRenderer>());
        matter.saltsMRs.Add(Child("Salt2", matter.saltsObject).AddComponent<MeshRenderer>());
        matter.infusedParticles = Particles("InfusedParticles", matterObject);
        matter.infusedSound = Audio(matterObject, "infused");
        matter.noxSound = Audio(matterObject, "matterNox");
        matter.minPitch = 0.8f;
        matter.maxPitch = 1.2f;
        // baseObject is set from the prefab registration's return value.
        barrel.baseObject = Engine.Prefab(matterObject);
    }

    static HeldObject Bottle(string name, GameManager gm)
    {
        // The bottle starts at the origin; Place moves it onto its shelf.
        GameObject g = Obj(name, 0, 0, 0);
        // The filling source has no field pointing to it; it is only found on the object.
        Audio(g, "filling");
        HeldObject held = g.AddComponent<HeldObject>();
        held.isBottle = true;
        g.AddComponent<Animator>();
        Bottle bottle = g.AddComponent<Bottle>();
        // The liquid is a child object with its own renderer, which the bottle script shows and
        // colours.
        bottle.content = Child(name + "Content", g);
        bottle.contentMr = bottle.content.AddComponent<MeshRenderer>();
        bottle.noxSound = Audio(g, "bottleNox");
        bottle.emptyingSound = Audio(g, "emptying");
        return held;
    }

    static CandleBehavior Candle(string name, float x, bool startsAtZero)
    {
        GameObject g = Obj(name, x, 1, 10);
        Box(g, 0.6f);
        g.AddComponent<Animator>();
        CandleBehavior candle = g.AddComponent<CandleBehavior>();
        candle.particle = Particles(name + "Flame", g);
        candle.flameLifetime = 1;
        candle.flameLight = g.AddComponent<Light>();
        // The light starts dark, at intensity 0, and lightIntensity 2 is the value the candle
        // script raises it toward.
        candle.flameLight.intensity = 0;
        candle.lightIntensity = 2;
        candle.flameDelay = 1;
        // The candle fades with a 0.5 delay per step and brightens with a 0.02 delay per step,
        // after a flame delay of 1.
        candle.decreasingDelay = 0.5f;
        candle.increasingDelay = 0.02f;
        // The circle and target transforms are children on the candle's own position.
        candle.circleTransform = Child(name + "Circle", g).transform;
        candle.candleTargetTransform = Child(name + "Target", g).transform;
        candle.startsAtZero = startsAtZero;
        candle.fireSound = Audio(g, "fire");
        candle.extinguishSound = Audio(g, "extinguish");
        candle.scratchSound = Audio(g, "scratch");
        candle.matchLightSound = Audio(g, "matchLight");
        candle.mrs = Renderers(g, Color.gray);
        candle.bonusEmission = 2;
        return candle;
    }
}
