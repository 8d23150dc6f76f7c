/*
 * Runs a cauldron that holds one liquid element at a time, changed by pouring bottles or dropping
 * salt, and infuses gas matter lowered into it on an object holder. Update compares currentElement
 * with setElement each frame and lets SetElement push any change into the particles, base
 * material, target light color and sounds, so other code only needs to assign currentElement. The
 * holder counts as inside when it sinks below infusedTransform, which captures currentMatter and
 * lets Update start the Infusion coroutine. Infusion reads the same holderIsIn, currentElement and
 * currentMatter fields while it waits, so Update and the coroutine cooperate through them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CauldronBehavior : MonoBehaviour
{
    //ESSENTIALS
    public ParticleSystem particles1, particles2, particles3;
    private ParticleSystem.MainModule particles1Main, particles2Main, particles3Main;

    public MeshRenderer baseMR;

    public Light cauldronLight;
    public Color lightToGet;
    /// <summary>
    /// currentElement is what the cauldron should show; setElement is what SetElement last applied,
    /// and a mismatch between them triggers a refresh in Update.
    /// </summary>
    public Element currentElement, setElement;
    GameManager gm;
    Hand hand;

    public Transform infusedTransform;

    public ObjectHolder holder;
    public Matter currentMatter;
    public bool holderIsIn;

    [Header("Audio")]
    public AudioSource enterSound;
    public AudioSource exitSound, fizzingSound, bubblingSound, noxSound;

    private Bottle currentBottle;

    /// <summary>
    /// Current and goal light colors kept as RGB vectors so Vector3.Lerp and Vector3.Distance can
    /// blend and compare them.
    /// </summary>
    public Vector3 cCV, cGV;

    bool triggerOnce;
    public bool isTargeted;

    //INFUSING
    public float baseIntensity, bonusIntensity;
    float currentTime;

    public float transformationTime;

    public bool isInfusing;

    [Header("PitchEvolving")]
    public float minPitch, maxPitch;
    float pitchIncrement;
    /// <summary>
    /// GameManager is looked up before SetElement runs, since SetElement compares against gm.nox;
    /// calling SetElement here also makes setElement match currentElement, so no fizzing sound
    /// plays on the first frame.
    /// </summary>
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
        hand = FindObjectOfType<Hand>();
        currentElement = gm.water;
        particles1Main = particles1.main;
        particles2Main = particles2.main;
        particles3Main = particles3.main;

        SetElement();
        // Captured after setup so cursor hover can add bonusIntensity on top and later restore
        // exactly this value.
        baseIntensity = cauldronLight.intensity;

        StartCoroutine("EvolvePitch");
    }

    //SETTINGS ELEMENTS
    private void Update()
    {
        // Fires once per change: SetElement copies currentElement into setElement, so the next
        // frame sees them equal again.
        if (currentElement != setElement)
        {
            SetElement();
            fizzingSound.Play();
        }

        if (currentElement == gm.nox)
        {
            noxSound.volume = 0.2f;
        }
        else noxSound.volume = 0;

        //CHECKATCH
        if (holder.transform.position.y < infusedTransform.position.y)
        {
            // Only the crossing of the height threshold acts, so the enter sound plays once per
            // dip; the holder's collider stays off while it is inside, and the held matter is read
            // only at the moment of entry.
            if (!holderIsIn)
            {
                enterSound.Play();
                holderIsIn = true;
                holder.col.enabled = false;
                if (holder.holdsObject)
                {
                    currentMatter = holder.heldObject.GetComponent<Matter>();
                }
            }
        }
        else
        {
            // Leaving clears currentMatter and holderIsIn, and a running Infusion watches
            // holderIsIn to end early.
            if (holderIsIn)
            {
                exitSound.Play();
                holderIsIn = false;
                holder.col.enabled = true;
                currentMatter = null;
            }
        }

        //LIGHT
        if (cauldronLight.color != lightToGet)
        {
            cGV = new Vector3(lightToGet.r, lightToGet.g, lightToGet.b);
            // Lerp by Time.deltaTime moves the color that fraction of the remaining gap each
            // frame, about 1.7% at 60 fps, so it slows near the goal; the snap below ends the
            // approach once within 0.01.
            cCV = Vector3.Lerp(cCV, cGV, Time.deltaTime);
            if (Vector3.Distance(cCV, cGV) < .01f)
            {
                cCV = cGV;
            }
            cauldronLight.color = new Color(cCV.x, cCV.y, cCV.z);
        }

        #region POUR LIQUIDS


        //Targeted
        if (isTargeted && Input.GetMouseButtonUp(0) && hand.holdsObject && hand.heldObject.isBottle)
        {
            // A pour happens on mouse release while the cursor is over the cauldron and the hand
            // holds a bottle; an unfilled bottle does nothing.
            currentBottle = hand.heldObject.GetComponent<Bottle>();
            if (currentBottle.isFilled)
            {
                // Mixing rules: water takes on whatever is poured; pureum turns to nox only when
                // nox is poured; nox becomes water or pureum when those are poured and stays nox
                // otherwise; any other element becomes water, pureum or, for anything else, nox,
                // and stays unchanged when the same element is poured.
                currentBottle.emptyingSound.Play();

                //Poured in water
                if (currentElement == gm.water)
                {
                    currentElement = currentBottle.element;
                }

                //Poured in pureum
                else if (currentElement == gm.pureum)
                {
                    if (currentBottle.element == gm.nox)
                    {
                        currentElement = gm.nox;
                    }
                    else
                    {
                        currentElement = gm.pureum;
                    }
                }

                //poured in nox
                else if (currentElement == gm.nox)
                {
                    if (currentBottle.element == gm.water)
                    {
                        currentElement = gm.water;
                    }
                    else if (currentBottle.element == gm.pureum)
                    {
                        currentElement = gm.pureum;
                    }
                    else currentElement = gm.nox;
                }

                //Poured into nothing
                else if (currentBottle.element != currentElement)
                {
                    if (currentBottle.element == gm.water)
                    {
                        currentElement = gm.water;
                    }
                    else if (currentBottle.element == gm.pureum)
                    {
                        currentElement = gm.pureum;
                    }
                    else currentElement = gm.nox;
                }


                // Every pour empties the bottle and resets it to water, whatever the result in the
                // cauldron.
                currentBottle.isFilled = false;
                currentBottle.element = gm.water;
            }            
        }
        #endregion

        #region INFUSION
        if (holderIsIn)
        {
            if (holder.holdsObject && !isInfusing)
            {
                // Gas is only infused in a non-water cauldron, and isInfusing keeps a second
                // Infusion from starting while one runs.
                if (currentMatter.state == MatterState.gas)
                {
                    if (currentElement != gm.water)
                    {
                        StartCoroutine("Infusion");
                    }
                }

                else if(currentMatter.state == MatterState.salt)
                {
                    // Salt is consumed on contact: the object is destroyed, the holder emptied and
                    // the cauldron turned nox, which SetElement applies on the next frame.
                    print("Salt Detected");
                    Destroy(holder.heldObject.gameObject);
                    currentElement = gm.nox;
                    holder.holdsObject = false;
                    currentMatter = null;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Applies setElement's look: the element's water material color drives all three particle
    /// systems and the light target, while the base renderer takes the element's own material; the
    /// nox sound plays through SoundManager whenever the applied element is nox.
    /// </summary>
    void SetElement()
    {
        setElement = currentElement;

        particles1Main.startColor = setElement.waterMaterial.color;
        particles2Main.startColor = setElement.waterMaterial.color;
        particles3Main.startColor = setElement.waterMaterial.color;

        baseMR.material = setElement.material;
        lightToGet = setElement.waterMaterial.color;

        if (setElement == gm.nox)
        {
            SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, 0.8f);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Cursor")
        {
            isTargeted = true;
            // Hover adds bonusIntensity to the intensity captured in Start; OnTriggerExit restores
            // that base value.
            cauldronLight.intensity = baseIntensity + bonusIntensity;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Cursor")
        {
            isTargeted = false;
            cauldronLight.intensity = baseIntensity;
        }
    }

    /// <summary>
    /// Runs in stages while the matter stays in the cauldron: a main wait, an infusion, a 5 s grace
    /// period, an over-infusion step, a further short wait and a final switch of the matter to nox.
    /// The main wait is the product of both manipulation factors split into 20 checks, so factors 2
    /// and 3 give 6 s checked every 0.3 s. Each check ends the run when the holder leaves or the
    /// cauldron turns to water; other element changes do not stop it.
    /// </summary>
    IEnumerator Infusion()
    {
        isInfusing = true;
        
        currentTime = currentElement.manipulationFactor * currentMatter.element.manipulationFactor;

        for (int i = 0; i < 20; i++)
        {
            yield return new WaitForSeconds(currentTime / 20);

            if (!holderIsIn)
            {
                isInfusing = false;
                StopCoroutine("Infusion");
            }

            if(currentElement == gm.water)
            {
                isInfusing = false;
                StopCoroutine("Infusion");
            }
        }

        if (holderIsIn)
        {
            // Matter that was already infused is reset and infused with nox instead of the
            // cauldron's element.
            if (currentMatter.isInfused)
            {
                currentMatter.Desinfuse();
                currentMatter.Infuse(gm.nox);
                SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, 0.8f);
            }
            else
            {
                currentMatter.Infuse(currentElement);
                if (currentElement == gm.nox)
                {
                    SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, 0.8f);
                }
            }
        }

        print("Beyond correct infusing time !");

        // Grace period: five one-second checks before over-infusion sets in.
        for (int j = 0; j < 5; j++)
        {
            yield return new WaitForSeconds(1);

            if (!holderIsIn)
            {
                isInfusing = false;
                StopCoroutine("Infusion");
            }

            if (currentElement == gm.water)
            {
                isInfusing = false;
                StopCoroutine("Infusion");
            }
        }

        print("Beyond noxing time !");
        if (holderIsIn)
        {
            // After the grace period, matter infused with anything but nox is stripped and its
            // element set to nox, matter infused with nox is re-infused with nox, and uninfused
            // matter ends the run.
            if (currentMatter.isInfused)
            {
                if (currentMatter.infusedElement != gm.nox)
                {
                    currentMatter.Desinfuse();
                    currentMatter.element = gm.nox;
                    SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, 0.8f);
                }
                else
                {
                    currentMatter.Desinfuse();
                    currentMatter.Infuse(gm.nox);
                    SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, 0.8f);
                }
            }
            else
            {
                isInfusing = false;
                StopCoroutine("Infusion");
            }
        }

        // WaitForSeconds(0) resumes on a later frame, so this is a short wait of about 100 frames
        // with the same exit checks.
        for (int k = 0; k < 100; k++)
        {
            yield return new WaitForSeconds(0);

            if (!holderIsIn)
            {
                isInfusing = false;
                StopCoroutine("Infusion");
            }

            if (currentElement == gm.water)
            {
                isInfusing = false;
                StopCoroutine("Infusion");
            }
        }

        if (holderIsIn)
        {
            // Last stage: matter whose element is still not nox is stripped of its infusion and
            // set to nox.
            if (currentMatter.element != gm.nox)
            {
                currentMatter.Desinfuse();
                currentMatter.element = gm.nox;
            }
            else
            {
                isInfusing = false;
                StopCoroutine("Infusion");
            }
        }

        isInfusing = false;
    }

    /// <summary>
    /// Glides the bubbling pitch toward a random target in [minPitch, maxPitch] over 50 steps of
    /// 0.2 s, 10 s in all, then starts itself again for a new target; going from 1.0 to a target of
    /// 1.5 gives steps of 0.01.
    /// </summary>
    IEnumerator EvolvePitch()
    {
        pitchIncrement = (Random.Range(minPitch, maxPitch) - bubblingSound.pitch) / 50;
        for (int i = 0; i<50; i++)
        {
            bubblingSound.pitch += pitchIncrement;
            yield return new WaitForSeconds(.2f);
        }
        StartCoroutine("EvolvePitch");
    }
}
