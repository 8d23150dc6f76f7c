/*
 * Drives the post-processing mood from CrystalBallBehavior.Instance.odds. Every 20 fixed steps it
 * scales chromatic aberration, vignette and saturation with the odds, and every phasingDelay fixed
 * steps it rolls for a random phasing burst. Start copies the settings from the profile into
 * fields; later code edits those fields and assigns them back to the profile after each change.
 * The Phase coroutine takes over the same fields while isPhasing is true, which holds back the
 * refresh in FixedUpdate, and it restores the captured values when it ends. Ambient occlusion 0.8
 * and grain 0.18 are the resting values that Phase ramps from and returns to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;

public class AmbianceManager : MonoBehaviour
{

    public PostProcessingProfile ppp;
    public ChromaticAberrationModel.Settings chromaticSettings;
    public VignetteModel.Settings vignetteSettings;
    public ColorGradingModel.Settings colorSettings;
    public AmbientOcclusionModel.Settings occlusionSettings;
    public GrainModel.Settings grainSettings;

    public float maxChromatic;
    public float maxVignette;
    public float maxSaturation;
    public float baseSaturation;
    public float baseVignette;

    /// <summary>
    /// Scale per unit of odds, so each effect reaches its max when odds equals maxOdds; for
    /// example, maxVignette 0.4 over maxOdds 100 gives 0.004 per unit.
    /// </summary>
    private float chromaticMultiplier;
    private float vignetteMultiplier;
    private float saturationMultiplier;

    public GameObject monster;

    /// <summary>
    /// Fixed-step counter for the refresh. It keeps counting during a phase, so the refresh runs on
    /// the first fixed step after the phase ends.
    /// </summary>
    private int increment;


    private int phasingIncrement;
    private float rand;
    [Header("Phasing")]
    bool isPhasing;
    public float maxPhasingOdds;
    public float maxPhasing; // seuil aléatoire
    public int phasingDelay;
    float phasingOdds;
    float phasingOddsMultiplier;
    public int phasingFrames; // durée du phasing

    public float phasingMaxVignette;
    public float phasingMaxAberration;
    public float phasingMaxSaturation;
    public float phasingMaxOcclusion;
    public float phasingMaxGrain;


    /// <summary>
    /// Offsets per frame: each max divided by phasingFrames, so phasingFrames steps of one offset
    /// add up to that max.
    /// </summary>
    private float phasingVignetteMultiplier;
    private float phasingAberrationMultiplier;
    private float phasingSaturationMultiplier;
    private float phasingOcclusionMultiplier;
    private float phasingGrainMultiplier;

    /// <summary>
    /// Captured when Phase starts, so the ramp builds on whatever the odds-driven values were and
    /// returns to them.
    /// </summary>
    private float phasingBaseVignette;
    private float phasingBaseSaturation;
    private float phasingBaseAberration;

    // Use this for initialization
    void Start()
    {
        chromaticMultiplier = maxChromatic / CrystalBallBehavior.Instance.maxOdds;
        vignetteMultiplier = maxVignette / CrystalBallBehavior.Instance.maxOdds;
        saturationMultiplier = maxSaturation / CrystalBallBehavior.Instance.maxOdds;
        colorSettings = ppp.colorGrading.settings;
        chromaticSettings = ppp.chromaticAberration.settings;
        vignetteSettings = ppp.vignette.settings;
        occlusionSettings = ppp.ambientOcclusion.settings;
        grainSettings = ppp.grain.settings;
        // Resting values for occlusion and grain; Phase adds to these same constants and resets to
        // them.
        occlusionSettings.intensity = .8f;
        grainSettings.intensity = .18f;
        ppp.ambientOcclusion.settings = occlusionSettings;
        ppp.grain.settings = grainSettings;

        phasingOddsMultiplier = maxPhasingOdds / CrystalBallBehavior.Instance.maxOdds;
        phasingVignetteMultiplier = phasingMaxVignette / phasingFrames;
        phasingAberrationMultiplier = phasingMaxAberration / phasingFrames;
        phasingSaturationMultiplier = phasingMaxSaturation / phasingFrames;
        phasingOcclusionMultiplier = phasingMaxOcclusion / phasingFrames;
        phasingGrainMultiplier = phasingMaxGrain / phasingFrames;

    }

    void FixedUpdate()
    {
        increment++;
        phasingOdds = phasingOddsMultiplier * CrystalBallBehavior.Instance.odds;
        if (increment >= 20 && isPhasing == false)
        {
            increment = 0;
            // For example, chromaticMultiplier 0.01 and odds 50 give an intensity of 0.5; vignette
            // and saturation add the same kind of term to their base values.
            chromaticSettings.intensity = chromaticMultiplier * CrystalBallBehavior.Instance.odds;
            vignetteSettings.intensity = baseVignette + vignetteMultiplier * CrystalBallBehavior.Instance.odds;
            colorSettings.basic.saturation = baseSaturation + saturationMultiplier * CrystalBallBehavior.Instance.odds;
            ppp.colorGrading.settings = colorSettings;
            ppp.chromaticAberration.settings = chromaticSettings;
            ppp.vignette.settings = vignetteSettings;
        }

        

        phasingIncrement++;
        if (phasingIncrement >= phasingDelay)
        {
            // Capped so that odds above maxOdds cannot push the chance past maxPhasingOdds.
            phasingOdds = phasingOddsMultiplier * CrystalBallBehavior.Instance.odds;
            if (phasingOdds > maxPhasingOdds)
            {
                phasingOdds = maxPhasingOdds;
            }
            phasingIncrement = 0;
            // A phase can start only when this roll is below phasingOdds, so the chance is about
            // phasingOdds / maxPhasing; with maxPhasing 1 and phasingOdds 0.2, about one roll in
            // five passes this test.
            rand = Random.Range(0.0f, maxPhasing);
            Debug.Log(rand + " / " + phasingOdds);
            // A phase also needs odds above a third of maxOdds, no phase already running and the
            // monster inactive in the hierarchy.
            if (rand < phasingOdds && CrystalBallBehavior.Instance.odds > (CrystalBallBehavior.Instance.maxOdds / 3f) && isPhasing == false && (!monster.activeInHierarchy))
            {
                StartCoroutine("Phase");
            }
        }
    }

    IEnumerator Phase()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.phasingSound);
        print("Phasing !");
        phasingBaseVignette = vignetteSettings.intensity;
        phasingBaseSaturation = colorSettings.basic.saturation;
        phasingBaseAberration = chromaticSettings.intensity;
        isPhasing = true;
        // Ramps up over phasingFrames/2 frames with a double step. For example, phasingFrames 60
        // and phasingMaxVignette 0.3 give 0.005 per step, so the vignette offset climbs 0, 0.01 …
        // 0.29 over 30 frames.
        for (int i = 0; i < phasingFrames/2; i++)
        {
            
            vignetteSettings.intensity = phasingBaseVignette + phasingVignetteMultiplier * i * 2;
            ppp.vignette.settings = vignetteSettings;

            chromaticSettings.intensity = phasingBaseAberration + phasingAberrationMultiplier * i * 2;
            ppp.chromaticAberration.settings = chromaticSettings;

            colorSettings.basic.saturation = phasingBaseSaturation + phasingSaturationMultiplier * i * 2;
            ppp.colorGrading.settings = colorSettings;

            occlusionSettings.intensity = 0.8f + phasingOcclusionMultiplier * i * 2;
            ppp.ambientOcclusion.settings = occlusionSettings;

            grainSettings.intensity = 0.18f + phasingGrainMultiplier * i * 2;
            ppp.grain.settings = grainSettings;

            yield return new WaitForEndOfFrame();
        }
        // Ramps down over the full phasingFrames with a single step, from the full max offset to
        // one step above base, so falling takes twice as long as rising.
        for (int i = phasingFrames; i > 0; i--)
        {
            vignetteSettings.intensity = phasingBaseVignette + phasingVignetteMultiplier * i;
            ppp.vignette.settings = vignetteSettings;

            chromaticSettings.intensity = phasingBaseAberration + phasingAberrationMultiplier * i;
            ppp.chromaticAberration.settings = chromaticSettings;

            colorSettings.basic.saturation = phasingBaseSaturation + phasingSaturationMultiplier * i;
            ppp.colorGrading.settings = colorSettings;

            occlusionSettings.intensity = 0.8f + phasingOcclusionMultiplier * i;
            ppp.ambientOcclusion.settings = occlusionSettings;

            grainSettings.intensity = 0.18f + phasingGrainMultiplier * i;
            ppp.grain.settings = grainSettings;

            yield return new WaitForEndOfFrame();
        }

        // Puts back the exact captured values and resting constants, since the down loop stops one
        // step short of them.
        vignetteSettings.intensity = phasingBaseVignette;
        ppp.vignette.settings = vignetteSettings;

        chromaticSettings.intensity = phasingBaseAberration;
        ppp.chromaticAberration.settings = chromaticSettings;

        colorSettings.basic.saturation = phasingBaseSaturation;
        ppp.colorGrading.settings = colorSettings;

        occlusionSettings.intensity = .8f;
        ppp.ambientOcclusion.settings = occlusionSettings;

        grainSettings.intensity = .18f;
        ppp.grain.settings = grainSettings;


        // Cleared last, so FixedUpdate's refresh and new phase rolls resume only once the settings
        // are restored.
        isPhasing = false;

    }
}
