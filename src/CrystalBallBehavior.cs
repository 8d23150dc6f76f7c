/*
 * Tracks a rising danger score for the room and turns it into warning particles, skull spawns and
 * finally a monster. AddOdds runs every oddsDelay until the game is won, summing points for each
 * nox-tainted object, candle that has gone out and exposed skull into odds, capped at maxOdds.
 * SpawnSkulls runs every skullDelay and rolls against odds to place skulls on empty holders, or
 * over replaceable items, up to three; with three skulls and high odds it activates the monster.
 * Instance is set in Awake so other code can reach the ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrystalBallBehavior : MonoBehaviour
{
    public static CrystalBallBehavior Instance;

    public float odds, maxOdds;
    public bool monsterCanSpawn;

    //PARAMETERS
    [Header("Parameters")]
    public float oddsDelay, pureumReduction;

    //PARTICLES
    [Header("Particles Management")]
    public ParticleSystem particles;
    ParticleSystem.MainModule particlesMain;
    public float maxLifeTime;

    //OBJECTS
    [Header("Objects")]
    SmudgeMarks smudgeMarks;
    public float smudgePoints;

    CauldronBehavior cauldron;
    public float cauldronPoints;

    FloorGridManager floorGrid;
    public float gridPoints;

    WaterFilter waterFilter;
    public float filterPoints;

    GameManager gm;
    //MATTER
    [Header("Matter")]
    Matter[] matters;
    public float matterPoints;

    Bottle[] bottles;
    public float bottlePoints;

    //SKULLS
    [Header("Skulls")]
    public int skullCount;
    public GameObject skull;
    public List<ObjectHolder> possibleHolders;
    List<ObjectHolder> availableHolders;
    public float skullDelay;
    public float skullPoints;


    //CANDLES
    [Header("Candles")]
    CandleBehavior[] candles;
    public float candlePoints;

    //MONSTER
    [Header("Monster")]
    public GameObject monster;

    //CODE
    float oddsToAdd;

    //HELD OBJECTS
    List<HeldObject> skulls;

    ObjectHolder chosenHolder;


    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Rebuilds the list of empty holders from possibleHolders on each call, so spawning sees
    /// current occupancy.
    /// </summary>
    void UpdateHolders()
    {
        availableHolders = new List<ObjectHolder>();
        foreach (ObjectHolder oH in possibleHolders)
        {
            if (!oH.holdsObject)
            {
                availableHolders.Add(oH);
            }
        }
    }

    /// <summary>
    /// A skull may replace what a full holder holds, unless it is a bottle or a skull.
    /// </summary>
    bool IsReplaceable(ObjectHolder holder)
    {
        return !holder.heldObject.isBottle && !holder.heldObject.isSkull;
    }

    void Start()
    {
        gm = FindObjectOfType<GameManager>();

        smudgeMarks = FindObjectOfType<SmudgeMarks>();
        cauldron = FindObjectOfType<CauldronBehavior>();
        floorGrid = FindObjectOfType<FloorGridManager>();
        waterFilter = FindObjectOfType<WaterFilter>();

        candles = FindObjectsOfType<CandleBehavior>();
        bottles = FindObjectsOfType<Bottle>();

        particlesMain = particles.main;
        // Zero lifetime hides the particles until odds first pass the display threshold in
        // AddOdds.
        particlesMain.startLifetime = 0;

        skulls = new List<HeldObject>();

        skullCount = 0;

        StartCoroutine("AddOdds");
        StartCoroutine("SpawnSkulls");
    }

    IEnumerator AddOdds()
    {
        // Points are recounted from zero each tick and then added to odds, so odds grow by the
        // current total every oddsDelay and never fall in this method; a nox cauldron plus one nox
        // bottle adds cauldronPoints + bottlePoints per tick.
        oddsToAdd = 0;

        if (smudgeMarks.element == gm.nox)
        {
            oddsToAdd += smudgePoints;
            print("Smudge++");
        }
        if(cauldron.currentElement == gm.nox)
        {
            oddsToAdd += cauldronPoints;
            print("Cauldron++");
        }
        if (floorGrid.emittedElement == gm.nox)
        {
            if (floorGrid.isEmitting)
            {
                oddsToAdd += gridPoints;
                print("Floorgrid++");
            }           
        }
        if (waterFilter.currentElement == gm.nox)
        {
            oddsToAdd += filterPoints;
            print("Filter++");
        }
        foreach(Bottle bottle in bottles)
        {
            if (bottle.element == gm.nox)
            {
                oddsToAdd += bottlePoints;
                print("Bottle++");
            }
        }
        // Matter is looked up anew each tick, so objects created after Start are counted too.
        matters = FindObjectsOfType<Matter>();
        foreach(Matter matter in matters)
        {
            if(matter.element == gm.nox)
            {
                oddsToAdd += matterPoints;
                print("Matter++");
            }
        }
        foreach(CandleBehavior candle in candles)
        {
            // Only candles lit at least once and now out count, so candles never lit add nothing.
            if(candle.hasBeenLitOnce)
            {
                if (!candle.isIgnited)
                {
                    oddsToAdd += candlePoints;
                    print("Candle++");
                }
            }
            
        }

        // A skull adds points when carried or when sitting on a holder without glass protection;
        // one behind glass adds nothing.
        foreach(HeldObject skull in skulls)
        {
            if (skull.isHeld)
            {
                oddsToAdd += skullPoints;
            }
            else
            {
                if (skull.holder.glassProtected)
                {
                    continue;
                }
                else
                {
                    oddsToAdd += skullPoints;
                }
            }
        }



        odds += oddsToAdd;
        // Particles show only above a fifteenth of maxOdds, with lifetime proportional to odds:
        // maxOdds 150 and maxLifeTime 4 give a threshold of 10 and a lifetime of 2 at odds 75.
        if(odds > maxOdds / 15)
        {
            particlesMain.startLifetime = maxLifeTime / maxOdds * odds;
            particlesMain.startSize = 0.5f;
        }
        else
        {
            particlesMain.startLifetime = 0;
            particlesMain.startSize = 0;
        }

        if(odds >= maxOdds)
        {
            odds = maxOdds;
        }

        yield return new WaitForSeconds(oddsDelay);
        // Once the game is won the loop ends and the particles are hidden.
        if (!GameManager.Instance.victorious)
        {
            StartCoroutine("AddOdds");
        }
        else
        {
            particlesMain.startLifetime = 0;
            particlesMain.startSize = 0;
        }
    }

    IEnumerator SpawnSkulls()
    {
        yield return new WaitForSeconds(skullDelay);
        // Rolls only above a quarter of maxOdds; the draw over [0, maxOdds] then succeeds with
        // chance about odds/maxOdds, e.g. 40% at odds 40 of 100.
        if(odds > maxOdds / 4)
        {
            float chosenValue = Random.Range(0f, maxOdds);
            if(chosenValue < odds)
            {
                UpdateHolders();
                // An empty holder is preferred; the new skull is parented to the holder and linked
                // back to it so AddOdds can read the holder's glass protection.
                if(availableHolders.Count >= 1 && skullCount < 3)
                {
                    print("spawning skull !");
                    chosenHolder = availableHolders[Random.Range(0, availableHolders.Count)];
                    chosenHolder.heldObject = Instantiate(skull, chosenHolder.transform).GetComponent<HeldObject>();
                    skullCount += 1;
                    chosenHolder.holdsObject = true;
                    chosenHolder.heldObject.holder = chosenHolder;
                }
                else if(availableHolders.Count < 1 && skullCount < 3 && possibleHolders.Exists(IsReplaceable))
                {
                    // Draws holders until one holds neither a bottle nor a skull, so bottles are
                    // never replaced and skulls are never replaced by a skull.
                    while (chosenHolder == null || !IsReplaceable(chosenHolder))
                    {
                        chosenHolder = possibleHolders[Random.Range(0, possibleHolders.Count)];
                    }
                    Destroy(chosenHolder.heldObject.gameObject);
                    chosenHolder.heldObject = null;
                   
                    chosenHolder.heldObject = Instantiate(skull, chosenHolder.transform).GetComponent<HeldObject>();
                    skullCount += 1;
                    chosenHolder.holdsObject = true;
                    chosenHolder.heldObject.holder = chosenHolder;

                }
                else if(skullCount >= 3)
                {
                    // With three skulls a successful roll instead activates the monster, when odds
                    // exceed 40% of maxOdds and monsterCanSpawn is set.
                    if (odds > maxOdds / 2.5f)
                    {
                        if (monsterCanSpawn)
                        {
                            monster.SetActive(true);
                            
                        }
                    }
                }
                else
                {
                    print("No available holder...");
                }
            }
            // Gathers skull HeldObjects for AddOdds scoring, each once.
            foreach (HeldObject heldObject in FindObjectsOfType<HeldObject>())
            {
                if (heldObject.isSkull && !skulls.Contains(heldObject))
                {
                    skulls.Add(heldObject);
                }
            }
        }
        // Restarts itself, so the check repeats every skullDelay for the life of the object.
        StartCoroutine("SpawnSkulls");
    }
}
