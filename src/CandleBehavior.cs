/*
 * Models a candle that is lit by holding the left mouse button on it. lightPoints is a 0–100
 * gauge: Increase raises it one point per tick and Decrease lowers it, and the two coroutines
 * restart each other by name depending on beingClicked. Reaching 100 sets isOn and reaching 0
 * clears it, and Update starts Ignite or Extinguish whenever isOn and isIgnited disagree; those
 * ramp the particle lifetime and light intensity over 100 steps. Feeble flickers the light when
 * the gauge runs low, and a Monster trigger puts the flame out at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CandleBehavior : MonoBehaviour
{

    public ParticleSystem particle;
    public ParticleSystem.MainModule particleMM;
    public float flameLifetime;
    public Light flameLight;
    public float lightIntensity;
    public float flameDelay;
    public bool isOn;
    public bool isIgnited;
    public bool whiteAnimActivated;
    public bool hasBeenLitOnce;
    public float decreasingDelay;
    public float increasingDelay;
    public int lightPoints;
    public bool beingClicked;
    public bool increasing;
    float flameIncrementDelay;
    float flameIncrementLifetime;
    float flameIncrementIntensity;
    public Transform circleTransform;
    public Transform candleTargetTransform;
    float newSize;
    public bool startsAtZero;

    [Header("Audio")]
    public AudioSource fireSound;
    public AudioSource extinguishSound;
    public AudioSource scratchSound;
    public AudioSource matchLightSound;

    public bool hasFixedLightPoints;

    Animator localAnim;

    public bool canDecrease;

    bool feebling;
    bool feeblingUp;

    public bool isTargeted;
    public List<MeshRenderer> mrs;
    public float bonusEmission;
    Color baseColor;
    Color newColor;

    void Start()
    {
        particleMM = particle.main;
        // One hundredth of each value, so the 100-step loops in Ignite and Extinguish span the
        // full delay, lifetime and intensity; for example, flameDelay 2 gives a 0.02 s step.
        flameIncrementDelay = flameDelay / 100;
        flameIncrementLifetime = flameLifetime / 100;
        flameIncrementIntensity = lightIntensity / 100;
        if (startsAtZero == false)
        {
            // Random start from 50 to 99, because the int overload of Random.Range excludes its
            // max.
            lightPoints = 50 + Random.Range(0, 50);
        }
        beingClicked = false;
        increasing = false;
        baseColor = mrs[0].material.color;
        newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);
        localAnim = GetComponent<Animator>();

    }

    void Update()
    {
        if (isTargeted && Input.GetMouseButton(0))
        {
            beingClicked = true;
        }
        else
        {
            beingClicked = false;
            // Releasing before the candle has ignited throws the gauge away, so lighting needs one
            // unbroken hold.
            if (isIgnited == false)
            {
                lightPoints = 0;
            }
        }

        if (isTargeted)
        {
            // The target circle grows with the gauge: 50 points give scale 0.5 and 100 give 1.
            newSize = lightPoints * 0.01f;
            circleTransform.localScale = new Vector3(newSize, newSize, 0.001f);
            candleTargetTransform.localScale = new Vector3(1, 1, 0.001f);
        }
        else
        {
            circleTransform.localScale = Vector3.zero;
            candleTargetTransform.localScale = Vector3.zero;
        }

        if (hasBeenLitOnce == false && isIgnited == true)
        {
            hasBeenLitOnce = true;
        }


        // Until some candle finishes Ignite, isLit is forced true; after that it follows whether
        // the gauge is above zero.
        if (whiteAnimActivated == true)
        {
            if (lightPoints > 0 && localAnim.GetBool("isLit") == false)
            {
                localAnim.SetBool("isLit", true);
            }
            if (lightPoints < 1 && localAnim.GetBool("isLit") == true)
            {
                localAnim.SetBool("isLit", false);
            }
        }
        else
        {
            localAnim.SetBool("isLit", true);
        }


        if (canDecrease == true)
        {
            // `increasing` records which loop runs, and only that loop is stopped, so a running
            // Ignite, Extinguish or Feeble goes on.
            if (beingClicked == false && increasing == true)
            {
                StopCoroutine("Increase");
                StartCoroutine("Decrease");
            }
            if (beingClicked == true && increasing == false)
            {
                StopCoroutine("Decrease");
                StartCoroutine("Increase");
            }
        }
        else if (beingClicked == true && increasing == false)
        {
            StopCoroutine("Decrease");
            StartCoroutine("Increase");
        }


        if (hasFixedLightPoints == true)
        {
            // Pinned every frame after the loop logic, above the 100 at which Increase stops
            // counting, so such a candle stays full and Decrease's ticks are undone the next
            // frame.
            lightPoints = 200;
        }

        if (isOn == true && isIgnited == false)
        {
            // Ignite sets isIgnited at once, so this starts a single Ignite; Extinguish clears it
            // at once in the same way.
            StartCoroutine("Ignite");
        }
        if (isOn == false && isIgnited == true)
        {
            StartCoroutine("Extinguish");
        }
    }

    IEnumerator Decrease()
    {
        // Marks which loop is current for Update. Each tick changes the gauge by at most one
        // point, then starts the next tick of whichever loop matches beingClicked.
        increasing = false;
        yield return new WaitForSeconds(decreasingDelay);

        // At zero the gauge stays put and isOn is cleared, which makes Update start Extinguish.
        if (lightPoints <= 0)
        {
            if (isOn == true)
            {
                isOn = false;
            }
        }
        else
        {
            lightPoints--;
        }

        // Below 5 points a Feeble flicker starts, unless one is already running.
        if (lightPoints < 5 && feebling == false)
        {
            StartCoroutine("Feeble");
        }

        if (beingClicked == false)
        {
            StartCoroutine("Decrease");
        }
        else
        {
            StartCoroutine("Increase");
        }
    }

    IEnumerator Increase()
    {
        increasing = true;
        yield return new WaitForSeconds(increasingDelay);

        // At 100 the gauge stops and isOn is set, which makes Update start Ignite; the match sound
        // plays only on that change.
        if (lightPoints >= 100)
        {
            if (isOn == false)
            {
                isOn = true;
                matchLightSound.Play();
            }
        }
        else
        {
            lightPoints++;
            // Scratch sounds mark points 5 and 50 on the way up.
            if (lightPoints == 5)
            {
                scratchSound.pitch = 1 + Random.Range(-0.1f, 0.1f);
                scratchSound.Play();
            }
            if (lightPoints == 50)
            {
                scratchSound.pitch = 1 + Random.Range(-0.1f, 0.1f);
                scratchSound.Play();
            }
        }

        if (beingClicked == false)
        {
            StartCoroutine("Decrease");
        }
        else
        {
            StartCoroutine("Increase");
        }
    }

    public IEnumerator Ignite()
    {
        print("igniting");
        fireSound.Play();
        isIgnited = true;
        for (int i = 0; i < 100; i++)
        {
            print("Ignite increment");

            particleMM.startLifetime = flameIncrementLifetime * i;
            // Intensity rises from its current value, then snaps to lightIntensity after the loop.
            flameLight.intensity += flameIncrementIntensity;
            yield return new WaitForSeconds(flameIncrementDelay);
        }
        particleMM.startLifetime = flameLifetime;
        flameLight.intensity = lightIntensity;
        print("igniting finished");
        // Only now does Update switch this candle between Increase and Decrease on its own, and
        // every candle in the scene starts following its gauge for the lit animation.
        canDecrease = true;
        foreach (CandleBehavior cb in Object.FindObjectsOfType<CandleBehavior>())
        {
            cb.whiteAnimActivated = true;
        }

    }
    public IEnumerator Extinguish()
    {
        // Cleared first, so Update stops switching loops for this candle as soon as it goes out.
        canDecrease = false;
        fireSound.Stop();
        extinguishSound.Play();
        isIgnited = false;
        for (int i = 0; i < 100; i++)
        {
            particleMM.startLifetime = flameLifetime - flameIncrementLifetime * i;
            flameLight.intensity -= flameIncrementIntensity;
            yield return new WaitForSeconds(flameIncrementDelay);
        }
        particleMM.startLifetime = 0;
        flameLight.intensity = 0;
    }
    public IEnumerator Feeble()
    {
        feebling = true;
        // Runs at most 80 steps, moving the light down to lightIntensity/1.5 and back up one
        // increment at a time; for example, intensity 3 with an increment of 0.03 takes about 34
        // steps to fall from 3 to 2. It stops early once isOn is false.
        for (int i = 0; i < 80; i++)
        {
            if (isOn == true)
            {
                if (feeblingUp == false)
                {
                    if (flameLight.intensity > lightIntensity / 1.5f)
                    {
                        flameLight.intensity -= flameIncrementIntensity;
                    }
                    else
                    {
                        feeblingUp = true;
                    }
                }
                else
                {
                    if (flameLight.intensity < lightIntensity)
                    {
                        flameLight.intensity += flameIncrementIntensity;
                    }
                    else
                    {
                        feeblingUp = false;
                    }
                }
            }
            else
            {
                break;
            }

            yield return new WaitForSeconds(flameIncrementDelay);
        }
        feebling = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Cursor")
        {
            isTargeted = true;
            foreach (MeshRenderer mr in mrs)
            {
                if (isIgnited)
                {
                    // An ignited candle gets a third of the bonus, so its highlight is weaker than
                    // an unlit one's.
                    newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission / 3);
                }
                else
                {
                    newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);
                }
                mr.material.color = newColor;
            }
        }
        if (other.tag == "Monster")
        {
            // A monster puts out any candle with a nonzero gauge at once, with no sound or ramp;
            // clearing isOn and isIgnited together keeps Update from starting Extinguish.
            if (lightPoints != 0)
            {
                isOn = false;
                isIgnited = false;
                lightPoints = 0;
                particleMM.startLifetime = 0;
                flameLight.intensity = 0;
            }
        }
    }
    void OnTriggerExit(Collider other)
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
