/*
 * Runs the extractor lever, which can be pulled only while all three doors are closed and the
 * extractor has a recipe; a pull flips isOn after a short animation. Update converts each change
 * of isOn into one change of activated and one ToggleParticles call. ToggleParticles starts or
 * stops three smoke effects tinted by the held matters, pulses lights for infused matters, locks
 * or unlocks the door colliders and sets the smoke volume. The press button also starts Toggle to
 * switch the lever back, and reads activated to decide whether to show itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtractorLever : MonoBehaviour
{
    public Animator leverAnim;
    public Transform leverTransform;

    #region Particles
    public ParticleSystem particles1;
    /// <summary>
    /// MainModule is a struct handle, cached here so that setting startColor later writes through
    /// to the particle system.
    /// </summary>
    private ParticleSystem.MainModule particles1Main;
    public ParticleSystem particles2;
    private ParticleSystem.MainModule particles2Main;
    public ParticleSystem particles3;
    private ParticleSystem.MainModule particles3Main;
    #endregion

    public Collider door1Col;
    public Collider door2Col;
    public Collider door3Col;

    public ObjectHolder holder1;
    public ObjectHolder holder2;
    public ObjectHolder holder3;

    public ExtractorDoor door1;
    public ExtractorDoor door2;
    public ExtractorDoor door3;

    public AudioSource smokeSound1;
    public AudioSource smokeSound2;
    public AudioSource smokeSound3;
    public float smokeVolume;

    private ExtractorBehavior extractor;

    public AudioSource leverSound;
    
    private Collider col;

    public bool isOn;
    public bool activated;
    /// <summary>
    /// False while Toggle's wait runs, so repeated clicks on the lever cannot stack toggles.
    /// </summary>
    private bool canToggle;

    public bool isTargeted;

    [Header("Emission")]
    public List<MeshRenderer> mrs;
    public float bonusEmission;
    Color baseColor;
    Color newColor;

    public List<Light> extractorLights;
    public List<Animator> extractorAnims;

    private void Awake()
    {
        col = GetComponent<Collider>();
        extractor = FindObjectOfType<ExtractorBehavior>();

        particles1Main = particles1.main;
        particles2Main = particles2.main;
        particles3Main = particles3.main;

        // Starts disabled, so the lever cannot be targeted until Update finds all doors closed and
        // a recipe ready.
        col.enabled = false;
    }

    private void Start()
    {
        canToggle = true;
        // Calling the off branch here reads no holders; it stops the particles, unlocks the door
        // colliders and mutes the smoke at start.
        ToggleParticles(false);

        baseColor = mrs[0].material.color;
        newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);
    }

    void Update()
    {
        #region CheckDoors

        // Counts closed doors, and any open door disables the lever's collider for this frame; for
        // example, doors 1 and 3 closed with door 2 open gives closedDoors 2 and the collider off.
        int closedDoors = 0;
        if (door1.isOpen)
        {
            col.enabled = false;
        }
        else
        {
            closedDoors++;
        }

        if (door2.isOpen)
        {
            col.enabled = false;
        }
        else
        {
            closedDoors++;
        }

        if (door3.isOpen)
        {
            col.enabled = false;
        }
        else
        {
            closedDoors++;
        }

        // With all three doors closed but no recipe, the collider keeps whatever state it already
        // had.
        if(closedDoors == 3)
        {
            if (extractor.hasRecipe)
            {
                col.enabled = true;
            }
        }
        #endregion

        if (isTargeted)
        {
            if (Input.GetMouseButtonUp(0))
            {
                if (canToggle)
                {
                    StartCoroutine("Toggle");
                }
            }
        }

        // activated lags isOn by at most one frame and lets ToggleParticles run once per change
        // instead of every frame.
        if (isOn)
        {
            if (!activated)
            {
                activated = true;
                ToggleParticles(activated);
            }
        }
        else
        {
            if (activated)
            {
                activated = false;
                ToggleParticles(activated);
            }
        }
    }

    /// <summary>
    /// The on branch reads the Matter on every holder's held object, so all three holders must hold
    /// such an object. Lights for matters that are not infused keep their previous color.
    /// </summary>
    void ToggleParticles(bool on)
    {
        if (on)
        {
            particles1.Play();
            particles1Main.startColor = holder1.heldObject.GetComponent<Matter>().element.particleColor;
            particles2.Play();
            particles2Main.startColor = holder2.heldObject.GetComponent<Matter>().element.particleColor;
            particles3.Play();
            particles3Main.startColor = holder3.heldObject.GetComponent<Matter>().element.particleColor;

            if (holder1.heldObject.GetComponent<Matter>().isInfused)
            {
                extractorLights[0].color = holder1.heldObject.GetComponent<Matter>().infusedElement.particleColor;
                extractorAnims[0].SetBool("pulses", true);
            }

            if (holder2.heldObject.GetComponent<Matter>().isInfused)
            {
                extractorLights[1].color = holder2.heldObject.GetComponent<Matter>().infusedElement.particleColor;
                extractorAnims[1].SetBool("pulses", true);
            }

            if (holder3.heldObject.GetComponent<Matter>().isInfused)
            {
                extractorLights[2].color = holder3.heldObject.GetComponent<Matter>().infusedElement.particleColor;
                extractorAnims[2].SetBool("pulses", true);
            }

            // Door colliders stay locked while the extractor runs, so no door can be opened
            // mid-extraction.
            door1Col.enabled = false;
            door2Col.enabled = false;
            door3Col.enabled = false;

            smokeSound1.volume = smokeVolume;
            smokeSound2.volume = smokeVolume;
            smokeSound3.volume = smokeVolume;
        }
        else
        {
            particles1.Stop();
            particles2.Stop();
            particles3.Stop();

            // Switching off stops only the pulse animations, and the lights keep their last color.
            extractorAnims[0].SetBool("pulses", false);
            extractorAnims[1].SetBool("pulses", false);
            extractorAnims[2].SetBool("pulses", false);

            door1Col.enabled = true;
            door2Col.enabled = true;
            door3Col.enabled = true;

            smokeSound1.volume = 0;
            smokeSound2.volume = 0;
            smokeSound3.volume = 0;
        }
    }

    /// <summary>
    /// Toggles relative to the current isOn, so the button's call turns an on lever off, while a
    /// lever click turns an off lever on.
    /// </summary>
    public IEnumerator Toggle()
    {
        leverSound.pitch = 1 + Random.Range(-0.1f, 0.1f);
        leverSound.Play();

        canToggle = false;
        if (isOn)
        {
            leverAnim.SetBool("isOn", false);
        }
        else
        {
            // Door colliders are locked as soon as the lever is pulled on rather than after the
            // wait, so no door can be clicked during the animation.
            leverAnim.SetBool("isOn", true);
            door1Col.enabled = false;
            door2Col.enabled = false;
            door3Col.enabled = false;

            
        }
        // The lever's own collider is off for the 0.8-second wait and re-enabled afterwards; the
        // next Update disables it again if any door is open.
        col.enabled = false;
        yield return new WaitForSeconds(0.8f);
     
        // isOn flips only after the wait, so the particles start once the lever animation has
        // played.
        if (isOn)
        {
            isOn = false;
        }
        else
        {
            isOn = true;
        }
        col.enabled = true;

        canToggle = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Cursor")
        {
            isTargeted = true;
            foreach (MeshRenderer mr in mrs)
            {
                mr.material.color = newColor;
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Cursor")
        {
            isTargeted = false;
            foreach (MeshRenderer mr in mrs)
            {
                mr.material.color = baseColor;
            }
        }
    }

}
