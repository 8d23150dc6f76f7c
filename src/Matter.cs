/*
 * Keeps a piece of matter's look and sound in line with its fields. Each frame it gives the
 * element's material to the whole mesh and every salt mesh. It also shows the whole or the salt
 * object to match state and hums while the element is nox. Other code (the Grinder, SaltGrid) only
 * assigns element and state, and Update applies the change on the next frame. Infuse and Desinfuse
 * switch the infusion particles and the sound, whose pitch drifts in a repeating coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Matter : MonoBehaviour
{
    public GameObject saltsObject, wholeObject;
    public MeshRenderer wholeMR;
    public List<MeshRenderer> saltsMRs;

    public ParticleSystem infusedParticles;
    /// <summary>
    /// A MainModule is a handle onto the particle system, so setting startColor on this copy
    /// changes the live particles.
    /// </summary>
    public ParticleSystem.MainModule infusedParticlesMain;
    public Element infusedElement;
    public bool isInfused;

    public Element element;
    public HeldObject thisHeldObject;

    public MatterState state;
    public bool wholeAppears;

    public AudioSource infusedSound, noxSound;

    [Header("PitchEvolving")]
    public float minPitch;
    public float maxPitch;
    private float pitchIncrement;


    // Start is called before the first frame update
    void Start()
    {
        thisHeldObject = GetComponent<HeldObject>();
        if(thisHeldObject != null)
        {
            thisHeldObject.isMatter = true;
        }
        else
        {
            thisHeldObject.isMatter = false;
        }

        infusedParticlesMain = infusedParticles.main;

        // Every matter starts uninfused, including copies made by Instantiate, such as the
        // Grinder's result.
        Desinfuse();
    }

    // Update is called once per frame
    void Update()
    {
        if(element == null)
        {
            // Null elements fall back to the game's base element.
            SetElement(GameManager.Instance.baseElement);
        }
        else if(element == GameManager.Instance.nox)
        {
            noxSound.volume = 0.12f;
        }
        else
        {
            noxSound.volume = 0;
        }
        // Compares against sharedMaterial so that any element assigned from outside is re-applied
        // on the next frame.
        if (element != null && wholeMR.sharedMaterial != element.material)
        {
            SetElement(element);
        }

        // wholeAppears records which mesh is showing, so SetActive is called only when the state
        // changes.
        if (state == MatterState.whole && !wholeAppears)
        {
            wholeObject.SetActive(true);
            saltsObject.SetActive(false);
            wholeAppears = true;
        }

        if (state == MatterState.salt && wholeAppears)
        {
            wholeObject.SetActive(false);
            saltsObject.SetActive(true);
            wholeAppears = false;
        }

    }

    public void SetElement(Element _element)
    {
        element = _element;
        wholeMR.material = element.material;
        foreach (MeshRenderer mr in saltsMRs)
        {
            mr.material = element.material;
        }
    }

    /// <summary>
    /// The parameter hides the element field, so only infusedElement changes; the matter's own
    /// element is kept.
    /// </summary>
    public void Infuse(Element element)
    {
        infusedParticles.gameObject.SetActive(true);
        infusedParticlesMain.startColor = element.particleColor;
        infusedElement = element;
        isInfused = true;
        if(infusedSound != null)
        {
            infusedSound.volume = 0.09f;
        }
        // Started by name so that Desinfuse can stop it with StopCoroutine("EvolvePitch").
        StartCoroutine("EvolvePitch");
    }

    public void Desinfuse()
    {
        infusedParticles.gameObject.SetActive(false);
        infusedParticlesMain.startColor = Color.gray;
        infusedElement = null;
        isInfused = false;
        if (infusedSound != null)
        {
            infusedSound.volume = 0;
        }
        StopCoroutine("EvolvePitch");
    }

    private IEnumerator EvolvePitch()
    {
        // Picks a random target pitch and reaches it in 50 steps of 0.2 s (10 s). From pitch 1.0
        // to a target of 1.5 each step adds 0.01. The routine then restarts itself with a new
        // target.
        pitchIncrement = (Random.Range(minPitch, maxPitch) - infusedSound.pitch)/50;
        for (int i = 0; i < 50; i++)
        {
            infusedSound.pitch += pitchIncrement;
            yield return new WaitForSeconds(0.2f);
        }
        StartCoroutine("EvolvePitch");
    }
}
