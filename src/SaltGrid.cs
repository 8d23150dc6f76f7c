/*
 * Runs the salt grid station. Its holder accepts input only while the grid plane is open. A held
 * matter allows baking and any other object allows extraction, and those flags are recomputed
 * every frame. BakeMatter, a timed coroutine, turns the matter to nox. ExtractBottle empties a
 * bottle and sets the residue from its contents. The residue element is pushed to SmudgeMarks
 * every frame, which draws it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SaltGrid : MonoBehaviour
{
    public ObjectHolder holder;
    public HeldObject currentHeldObject;
    public Matter currentMatter;
    public Element currentElement;
    private Collider col;
    private GridPlaneBehavior grid;
    private GridValveBehavior valve;
    /// <summary>
    /// Element left on the grid; it starts as water and is mirrored into smudge.element each frame.
    /// </summary>
    public Element residueElement;
    private GameManager gm;
    public SmudgeMarks smudge;
    public bool canBake, canExtract;

    [Header("Object Baking")]
    public float bakeDelay;

    [Header("Bottle Extraction")]
    public Bottle currentBottle;

    // Start is called before the first frame update
    void Start()
    {
        grid = FindObjectOfType<GridPlaneBehavior>();
        col = holder.GetComponent<Collider>();
        valve = FindObjectOfType<GridValveBehavior>();
        gm = FindObjectOfType<GameManager>();
        residueElement = gm.water;
        currentElement = gm.water;
    }

    // Update is called once per frame
    void Update()
    {
        if(smudge.element != residueElement)
        {
            smudge.element = residueElement;
        }
        // The holder's collider is enabled only while the grid is open.
        if (col.enabled != grid.isOpen)
        {
            col.enabled = grid.isOpen;
        }
        if (holder.holdsObject)
        {
            if (currentHeldObject != holder.heldObject)
            {
                currentHeldObject = holder.heldObject;
            }
            // Any held object without the matter flag counts as extractable, so ExtractBottle
            // expects it to carry a Bottle.
            if (currentHeldObject.isMatter)
            {
                canBake = true;
                canExtract = false;
            }

            else
            {
                canExtract = true;
                canBake = false;
            }
        }

        // References are cleared only when the grid is open and empty; while the grid is closed
        // the previous object and matter stay recorded.
        if (!holder.holdsObject && grid.isOpen)
        {
            currentHeldObject = null;
            currentMatter = null;
            canBake = false;
            canExtract = false;
        }


    }

    public IEnumerator BakeMatter()
    {
        SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, 0.8f);
        currentMatter = currentHeldObject.gameObject.GetComponent<Matter>();
        // Salt records its own element as currentElement, while whole matter records nox.
        if (currentMatter.state == MatterState.salt)
        {
            currentElement = currentMatter.element;
        }
        else
        {
            currentElement = gm.nox;
        }
        // The matter is changed only after bakeDelay, and the nox sound plays at the start.
        yield return new WaitForSeconds(bakeDelay);
        currentMatter.element = gm.nox;
        if (currentMatter.isInfused)
        {
            currentMatter.Desinfuse();
        }
        if(residueElement == gm.pureum)
        {
            residueElement = gm.water;
        }
        // After the bake the residue on the grid becomes nox.
        residueElement = gm.nox;
        if (residueElement == gm.pureum)
        {
            residueElement = gm.water;
        }
    }

    public void ExtractBottle()
    {
        currentBottle = holder.heldObject.GetComponent<Bottle>();
        // Water and pureum bottles leave water as the element and the residue; any other content
        // leaves nox.
        if(currentBottle.element == gm.water || currentBottle.element == gm.pureum)
        {
            currentElement = gm.water;
            residueElement = gm.water;
        }
        else
        {
            currentElement = gm.nox;
            residueElement = gm.nox;
        }
        // The bottle is emptied and the reference dropped, so each call handles only the bottle
        // held at that moment.
        currentBottle.isFilled = false;
        currentBottle = null;
    }
}
