/*
 * Tints water drops that pass through with an element loaded from salt. When a drop arrives while
 * the holder has salt matter, GetElement consumes the salt and charges the filter for charge
 * drops. Each later drop is mixed with the loaded element until count reaches zero, and then the
 * filter reverts to water. A held bottle takes the drop as water instead, bypassing the charge.
 * Update keeps the filter colour, the remains hum and the nox hum in step with the loaded element.
 */
using UnityEngine;

public class WaterFilter : MonoBehaviour
{
    private GameManager gm;
    public Element currentElement;
    public ObjectHolder holder;
    public int count;
    public int charge;
    public MeshRenderer filterMeshRenderer;
    public AudioSource fizzingSound;
    public AudioSource remainsSound;
    public float remainsVolume;
    public AudioSource noxSound;

    private Water currentWater;
    private Matter currentMatter;
    private Bottle currentBottle;

    void Start()
    {
        gm = FindObjectOfType<GameManager>();
        currentElement = gm.water;
        count = 0;
    }
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Water")
        {
            currentWater = other.GetComponent<Water>();

            if (holder.holdsObject)
            {
                if (holder.heldObject.isMatter)
                {
                    currentMatter = holder.heldObject.GetComponent<Matter>();
                    currentBottle = null;
                    if (currentMatter.state == MatterState.salt)
                    {
                        // The drop that consumes the salt falls through to the tinting step below,
                        // so it is tinted at once and uses up one charge.
                        GetElement();
                    }
                }
                else
                {
                    currentMatter = null;
                    currentBottle = holder.heldObject.GetComponent<Bottle>();
                    if (currentBottle.isFilled)
                    {
                        if (currentBottle.element != currentWater.element)
                        {
                            currentBottle.element = gm.MixElements(currentBottle.element, gm.water, false);
                        }
                    }
                    else
                    {
                        currentBottle.isFilled = true;
                        currentBottle.element = gm.water;
                    }
                    Destroy(currentWater.gameObject);
                    // Returning here keeps a drop caught by the bottle from using a charge.
                    return;
                }
            }

            if (currentElement != gm.water && count > 0)
            {
                ChangeWater();
                currentWater.ChangeMaterial();
                count--;
                // With a charge of 3, three drops are tinted: count goes 3, 2, 1, 0, and the
                // filter turns back to water after the third.
                if (count <= 0)
                {
                    currentElement = gm.water;
                }
            }
        }
    }
    private void Update()
    {
        if(filterMeshRenderer.material.color != currentElement.particleColor)
        {
            filterMeshRenderer.material.color = currentElement.particleColor;
        }

        if(currentElement != gm.water && remainsSound.volume != remainsVolume)
        {
            remainsSound.volume = remainsVolume;
        }
        else if (currentElement == gm.water && remainsSound.volume != 0f)
        {
            remainsSound.volume = 0f;
        }

        if (currentElement == gm.nox)
        {
            noxSound.volume = 0.2f;
        }
        else
        {
            noxSound.volume = 0;
        }
    }

    private void GetElement()
    {
        // Salt loads onto an unloaded water or pureum filter, or tops up the same element. Any
        // other pairing, such as a filter loaded with one element meeting salt of another, turns
        // the filter nox.
        if (currentElement == gm.water ||currentElement == gm.pureum ||currentElement == holder.heldObject.GetComponent<Matter>().element)
        {
            currentElement = holder.heldObject.GetComponent<Matter>().element;
        }
        else
        {
            currentElement = gm.nox;
            SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, .8f);
        }

        fizzingSound.Play();
        // count is reset to the full charge rather than added to, even when topping up.
        count = charge;
        Destroy(holder.heldObject.gameObject);
        holder.holdsObject = false;
    }

    private void ChangeWater()
    {
        currentWater.element = gm.MixElements(currentWater.element, currentElement, false);
    }
}
