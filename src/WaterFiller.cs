/*
 * Fills or mixes a held bottle with water drops that enter this trigger. Update caches the Bottle
 * of whatever non-matter object the holder has. It clears the cache when the holder is empty or
 * holds matter, and OnTriggerEnter then uses that cached bottle. Drops are destroyed only when a
 * bottle is held; otherwise they pass through.
 */
using UnityEngine;

public class WaterFiller : MonoBehaviour
{
    public ObjectHolder holder;
    public HeldObject heldObject;
    private GameManager gm;
    private Bottle currentBottle;
    public bool hasBottle;
    private Water currentWater;

    private void Start()
    {
        gm = FindObjectOfType<GameManager>();
    }
    private void Update()
    {
        if (holder.holdsObject)
        {
            heldObject = holder.heldObject;
            if (!heldObject.isMatter)
            {
                // The bottle is fetched only on the first frame an object is held, since hasBottle
                // stays true until the holder empties or takes matter.
                if (!hasBottle)
                {
                    hasBottle = true;
                    currentBottle = heldObject.GetComponent<Bottle>();
                }
            }
            else
            {
                hasBottle = false;
                currentBottle = null;
                heldObject = null;
            }
        }
        else
        {
            hasBottle = false;
            currentBottle = null;
            heldObject = null;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Water")
        {
            currentWater = other.GetComponent<Water>();
            if (hasBottle)
            {
                if (currentBottle.isFilled)
                {
                    // A drop of the bottle's own element changes nothing, but it is still consumed
                    // below.
                    if(currentBottle.element != currentWater.element)
                    {
                        // The nox sound plays only when a mix turns the bottle into nox.
                        bool wasNotNox = true;
                        if(currentBottle.element == gm.nox)
                        {
                            wasNotNox = false;
                        }
                        currentBottle.element = gm.MixElements(currentBottle.element, currentWater.element, false);
                        if(currentBottle.element == gm.nox && wasNotNox)
                        {
                            // A blend of 0.8 makes the nox sound mostly 3D at the bottle's
                            // position.
                            SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, currentBottle.transform.position, 0.8f);
                        }
                    }
                }
                else
                {
                    // An empty bottle takes the drop's element directly, without mixing.
                    currentBottle.isFilled = true;
                    currentBottle.element = currentWater.element;
                    if (currentBottle.element == gm.nox)
                    {
                        SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, currentBottle.transform.position, 0.8f);
                    }
                }
                Destroy(currentWater.gameObject);
            }
        }
    }
}
