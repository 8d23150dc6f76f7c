using UnityEngine;

/// <summary>
/// A place where the object in the hand is set down and taken back. Clicking a targeted holder puts
/// the hand's object on it when it is empty, or gives its object to an empty hand. The held object
/// is kept at the holder's position each frame, so it follows a holder that moves.
/// </summary>
public class ObjectHolder : MonoBehaviour
{
    public bool holdsObject;
    public HeldObject heldObject;
    public bool glassProtected;
    public Collider col;
    public bool isTargeted;
    private Hand hand;

    void Awake()
    {
        col = GetComponent<Collider>();
    }

    void Start()
    {
        hand = FindObjectOfType<Hand>();
    }

    void Update()
    {
        if (isTargeted && Input.GetMouseButtonUp(0))
        {
            if (!holdsObject && hand.holdsObject)
            {
                heldObject = hand.heldObject;
                holdsObject = true;
                heldObject.holder = this;
                heldObject.isHeld = false;
                hand.heldObject = null;
                hand.holdsObject = false;
                if (heldObject.isBottle)
                {
                    hand.bottlePutSound.Play();
                }
                else
                {
                    hand.putSound.Play();
                }
            }
            else if (holdsObject && !hand.holdsObject)
            {
                hand.heldObject = heldObject;
                hand.holdsObject = true;
                RemoveObject();
                if (!hand.heldObject.isBottle)
                {
                    hand.catchSound.Play();
                }
                else if (hand.heldObject.GetComponent<Bottle>().isFilled)
                {
                    hand.fullBottleCatchSound.Play();
                }
                else
                {
                    hand.emptyBottleCatchSound.Play();
                }
            }
        }

        if (holdsObject && heldObject.transform.position != transform.position)
        {
            heldObject.transform.position = transform.position;
        }
    }

    /// <summary>
    /// Empties the holder without destroying its object.
    /// </summary>
    public void RemoveObject()
    {
        holdsObject = false;
        heldObject = null;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Cursor")
        {
            isTargeted = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Cursor")
        {
            isTargeted = false;
        }
    }
}
