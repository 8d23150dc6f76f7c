/*
 * Plays footstep sounds while the camera's background red channel is non-zero, at most one every
 * 0.2 s. Each step comes from either a normal or a rug set of AudioSources, chosen by the rugs
 * flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stepper : MonoBehaviour
{
    public Camera cam;
    private CameraLook camLook;
    private float basePitch;
    public List<AudioSource> normalSteps;
    public List<AudioSource> rugSteps;
    public bool rugs;

    private bool canStep = true;

    private void Start()
    {
        camLook = FindObjectOfType<CameraLook>();
        basePitch = normalSteps[0].pitch;
    }
    IEnumerator Step()
    {
        // isRugs remembers which list the source came from, so it goes back there even if rugs
        // changes mid-step.
        bool isRugs = false;
        canStep = false;

        AudioSource chosenStep;
        if (!rugs)
        {
            chosenStep = normalSteps[Random.Range(0, normalSteps.Count)];
            // The chosen source leaves its list for 0.4 s, so the next step, 0.2 s later, cannot
            // restart a source that is still playing.
            normalSteps.Remove(chosenStep);
        }
        else
        {
            isRugs = true;

            chosenStep = rugSteps[Random.Range(0, rugSteps.Count)];
            rugSteps.Remove(chosenStep);
        }

        chosenStep.pitch = basePitch + Random.Range(-.07f, .07f);
        chosenStep.Play();
        yield return new WaitForSeconds(.2f);
        canStep = true;
        yield return new WaitForSeconds(.2f);
        if (!isRugs)
        {
            normalSteps.Add(chosenStep);
        }
        else
        {
            rugSteps.Add(chosenStep);
        }
    }

    void Update()
    {
        if(cam.backgroundColor.r != 0 && canStep)
        {
            print("Stepping");
            if (camLook != null)
            {
                camLook.localAnim.speed = 1;
            }
            StartCoroutine("Step");
        }
    }
}
