/*
 * Sets the rotation of a pickable object and, for skulls, controls their growl and corruption
 * effect. The object takes its rotation from the Hand while held, from its ObjectHolder when
 * placed, and otherwise from the identity rotation. Type flags such as isMatter are read by
 * holders and stations to decide what they accept.
 */
using UnityEngine;

public class HeldObject : MonoBehaviour
{
    public bool isHeld;
    public ObjectHolder holder;
    private Hand hand;
    public bool isMatter, isSkull, isBottle, isPearl;

    public GameObject corruptingPS;

    private AudioSource growl;
    public AudioSource pearlSound;

    // Start is called before the first frame update
    void Start()
    {
        if(isSkull)
        {
            // Only skulls look up their growl source, so CheckGrowl does nothing for an object
            // whose isSkull flag is false.
            growl = GetComponentInChildren<AudioSource>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(hand == null)
        {
            // Found lazily and retried while null, so a Hand that appears after this object starts
            // is still picked up.
            hand = FindObjectOfType<Hand>();
        }
        if(isHeld)
        {
            transform.rotation = hand.transform.rotation;
        }
        else if(holder != null)
        {
            transform.rotation = holder.transform.rotation;
        }
        else
        {
            transform.rotation = Quaternion.identity;
        }
        if(isSkull)
        {
            CheckGrowl();
        }
    }

    public void CheckGrowl()
    {
        if(growl != null)
        {
            if(isHeld)
            {
                // A skull in hand growls at the global volume.
                growl.volume = GameManager.Instance.growlVolume;
            }
            else if (holder != null)
            {
                // A glass-protected holder nearly silences the skull and hides its corruption
                // particles; corruptingPS must be assigned for every skull.
                if (holder.glassProtected)
                {
                    corruptingPS.SetActive(false);
                    growl.volume = 0.01f;
                }
                else
                {
                    corruptingPS.SetActive(true);
                    growl.volume = GameManager.Instance.growlVolume;
                }
            }
            else
            {
                // A skull lying loose, with neither a hand nor a holder, is treated like an
                // unprotected one.
                corruptingPS.SetActive(true);
                growl.volume = GameManager.Instance.growlVolume;
            }
        }
    }
}
