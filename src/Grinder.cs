/*
 * Runs a grinding station as a four-step state machine (open, loaded, grinding, result) that is
 * polled every frame. Matter placed on the taking palette's ObjectHolder loads the grinder. A
 * GrinderButton press sets buttonPressed, which starts grinding. GrinderHandle.turns is then
 * compared with a target count taken from the element. A second press makes a copy of the object,
 * with its new salt or whole state and possibly the nox element, on the result palette and
 * destroys the input. Each state enables only the colliders the player may use, and the grinder
 * reopens once the result is taken away.
 */
using UnityEngine;

public class Grinder : MonoBehaviour
{
    public Animator localAnim;
    public CursorBehavior cursor;
    public GrinderState state;
    public Collider takingPaletteCollider;
    public ObjectHolder takingPaletteHolder;
    public Collider resultPaletteCollider;
    public ObjectHolder resultPaletteHolder;
    public Collider buttonCollider;
    public bool buttonPressed;
    public Collider handleCollider;
    public GrinderHandle handle;
    /// <summary>
    /// Target count for the current load, copied from the element's manipulationFactor when
    /// grinding starts and compared with GrinderHandle.turns each frame.
    /// </summary>
    public int correctHandleTurns;
    public Matter currentMatter;
    public GameObject currentObject;
    private GameManager gm;
    private HeldObject held;
    /// <summary>
    /// True once the handle has reached the target count; it decides whether the output is salt or
    /// whole.
    /// </summary>
    private bool salted;
    /// <summary>
    /// True once the grind has spoiled the matter (the input was already salt, or the handle went
    /// past the target). It also keeps the nox sound to one play per spoiling.
    /// </summary>
    private bool noxed;

    // Start is called before the first frame update
    void Start()
    {
        // At first only the taking palette takes input; the button, handle and result colliders
        // are switched on as the states advance.
        gm = FindObjectOfType<GameManager>();
        state = GrinderState.open;
        takingPaletteCollider.enabled = true;
        resultPaletteCollider.enabled = false;
        buttonCollider.enabled = false;
        handleCollider.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (takingPaletteHolder.holdsObject)
        {
            // Caches the palette's current object so the loaded state can reach it through held
            // even after it is swapped.
            if(held != takingPaletteHolder.heldObject)
            {
                held = takingPaletteHolder.heldObject;
            }
        }
        if(state == GrinderState.open)
        {
            if (takingPaletteHolder.holdsObject)
            {
                if (takingPaletteHolder.heldObject.isMatter)
                {
                    state = GrinderState.loaded;
                    // The isMatter flag is set by Matter.Start, so a Matter component is expected
                    // on any object that passes this check.
                    currentMatter = held.gameObject.GetComponent<Matter>();
                    currentObject = currentMatter.gameObject;
                    buttonCollider.enabled = true;
                }
            }
        }

        else if(state == GrinderState.loaded)
        {
            if (!takingPaletteHolder.holdsObject)
            {
                state = GrinderState.open;
                buttonCollider.enabled = false;
            }
            else
            {
                // Re-read every frame while loaded, so a swapped input is followed until grinding
                // starts.
                currentMatter = held.gameObject.GetComponent<Matter>();
                currentObject = currentMatter.gameObject;
                if (!takingPaletteHolder.heldObject.isMatter)
                {
                    state = GrinderState.open;
                    buttonCollider.enabled = false;
                }
                else if (buttonPressed)
                {
                    // buttonPressed is cleared here; otherwise the same press would also end the
                    // grind on the next frame. Closing the taking palette locks the input in
                    // place.
                    correctHandleTurns = currentMatter.element.manipulationFactor;
                    noxed = false;
                    salted = false;
                    buttonPressed = false;
                    state = GrinderState.grinding;
                    handleCollider.enabled = true;
                    takingPaletteCollider.enabled = false;
                    localAnim.SetTrigger("close");
                }
            }

        }

        else if (state == GrinderState.grinding)
        {
            // Example with a target of 3 on whole matter: 2 turns leave it whole, 3 make it salt,
            // and a 4th makes it salt with the nox element. Matter that was already salt is
            // spoiled at 3 or fewer turns.
            if (handle.turns < correctHandleTurns)
            {
                salted = false;
                if (currentMatter.state == MatterState.salt)
                {
                    if (!noxed)
                    {
                        SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, 0.8f);
                        noxed = true;
                    }
                }
                else
                {
                    // Clears noxed only while the count is at or under the target, so a spoil
                    // caused by overturning stays set, because turns keep rising until
                    // ResetGrinder.
                    noxed = false;
                }
            }
            else if (handle.turns == correctHandleTurns)
            {
                salted = true;
                if (currentMatter.state == MatterState.salt)
                {
                    if (!noxed)
                    {
                        SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, 0.8f);
                        noxed = true;
                    }
                }
                else
                {
                    noxed = false;
                }
            }
            else if (handle.turns > correctHandleTurns)
            {
                salted = true;
                if (!noxed)
                {
                    SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, 0.8f);
                    noxed = true;
                }
            }
            
            



            // The second button press ends the grind. The handle count is reset and the button and
            // handle are disabled before the result palette is opened.
            if(buttonPressed)
            {
                buttonPressed = false;
                handle.ResetGrinder();
                handleCollider.enabled = false;
                buttonCollider.enabled = false;
                localAnim.SetTrigger("openResult");
                state = GrinderState.result;

                resultPaletteCollider.enabled = true;
                cursor.detects = false;
                // State and element are written to the input before it is copied, so the copy
                // carries the ground result.
                if (salted)
                {
                    currentMatter.state = MatterState.salt;
                }
                else
                {
                    currentMatter.state = MatterState.whole;
                }

                if(noxed)
                {
                    currentMatter.element = gm.nox;
                }
                // The result is a fresh copy of the input. The taking palette's original is
                // destroyed afterwards.
                resultPaletteHolder.heldObject = Instantiate(currentObject).GetComponent<HeldObject>();
                resultPaletteHolder.holdsObject = true;
                // Infused input always gives a nox-element result; the copy's own Matter.Start
                // clears its infusion.
                if (currentMatter.isInfused)
                {
                    currentMatter.Desinfuse();
                    resultPaletteHolder.heldObject.GetComponent<Matter>().element = gm.nox;
                }
                Destroy(takingPaletteHolder.heldObject.gameObject);
                takingPaletteHolder.RemoveObject();
            }
        }

        else if (state == GrinderState.result)
        {
            // Waits until the player lifts the result off the palette, then returns every collider
            // to its starting layout for the next load.
            if(!resultPaletteHolder.holdsObject)
            {
                state = GrinderState.open;
                localAnim.SetTrigger("open");
                takingPaletteCollider.enabled = true;
                resultPaletteCollider.enabled = false;
                resultPaletteHolder.holdsObject = false;
                resultPaletteHolder.isTargeted = false;
                cursor.detects = false;
                buttonCollider.enabled = false;
                handleCollider.enabled = false;
            }
        }
    }
}
