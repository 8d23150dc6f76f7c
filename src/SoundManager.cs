/*
 * Plays pooled one-shot sounds and drives mood audio from the crystal ball's odds. Awake publishes
 * Instance and fills a queue of child objects that each carry an AudioSource. Each PlaySound
 * variant starts a coroutine that takes one object from the queue, gives it a random clip, volume
 * and pitch from a Sound, plays it and requeues it afterwards. Start turns the crystal ball's
 * maxOdds into scale factors once. Update uses them for ambiance and heartbeat volume, and
 * FixedUpdate uses them for the chance of a random positional sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public Sound noxSound;
    public Sound phasingSound;
    public Sound victorySound;
    public Sound valveClick;
    public List<Sound> randomSounds;
    public List<Vector3> randomSoundPositions;
    public int randomSoundDelay;
    public float randomSoundThreshold;
    private float randomSoundActualThreshold;
    public float randomSoundRand;
    public float randomSoundMaxOdds;
    private float randomSoundMultiplier;
    private float randomSoundOdds;
    private int randomSoundCount;
    public AudioSource ambiance;
    public float ambianceBaseVolume;
    public float ambianceMaxChaosVolumeBonus;
    private float ambianceMultiplier;

    public AudioSource heartBeat;
    public float heartBeatThreshold;
    public float maxHeartBeatVolume;
    private int heartBeatIntThreshold;
    private float heartBeatMultiplier;

    public Queue<GameObject> receptaclePool;
    private GameObject templateReceptacle;
    private GameObject newReceptacle;

    private void Start()
    {
        // At odds equal to maxOdds the ambiance reaches ambianceBaseVolume plus
        // ambianceMaxChaosVolumeBonus. At zero odds it stays at the base volume.
        ambianceMultiplier = ambianceMaxChaosVolumeBonus / CrystalBallBehavior.Instance.maxOdds;

        // The heartbeat is silent up to the rounded threshold and then rises linearly to
        // maxHeartBeatVolume at maxOdds. With maxOdds 100 and heartBeatThreshold 0.7 it starts
        // above 70, and odds of 85 give half of maxHeartBeatVolume.
        heartBeatIntThreshold = Mathf.RoundToInt(CrystalBallBehavior.Instance.maxOdds * heartBeatThreshold);
        heartBeatMultiplier = maxHeartBeatVolume / (CrystalBallBehavior.Instance.maxOdds - heartBeatIntThreshold);
        heartBeat.volume = 0f;

        randomSoundActualThreshold = randomSoundThreshold * CrystalBallBehavior.Instance.maxOdds;
        randomSoundMultiplier = randomSoundMaxOdds / (CrystalBallBehavior.Instance.maxOdds - randomSoundActualThreshold);
    }

    /// <summary>
    /// Awake sets Instance and builds the pool before any Start runs, so other scripts can play
    /// sounds from their own Start.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        receptaclePool = new Queue<GameObject>();
        // The template is a bare child object holding only an AudioSource. Clones of it form the
        // pool, and the template itself is never queued.
        templateReceptacle = new GameObject();
        templateReceptacle.transform.parent = transform;
        templateReceptacle.AddComponent<AudioSource>();

        FillReceptaclePool();
    }
    private void Update()
    {
        ambiance.volume = ambianceBaseVolume + CrystalBallBehavior.Instance.odds * ambianceMultiplier;

        if (CrystalBallBehavior.Instance.odds > heartBeatIntThreshold)
        {
            heartBeat.volume = (CrystalBallBehavior.Instance.odds - heartBeatIntThreshold) * heartBeatMultiplier;
        }
        else
        {
            heartBeat.volume = 0f;
        }
    }

    private void FixedUpdate()
    {
        // The chance of a sound on each check is roughly randomSoundOdds / randomSoundRand, since
        // the roll is a float in [0, randomSoundRand]. It runs from 0 at the threshold to
        // randomSoundMaxOdds at maxOdds, and no sound plays below the threshold.
        randomSoundOdds = (CrystalBallBehavior.Instance.odds - randomSoundActualThreshold) * randomSoundMultiplier;
        // A roll happens once every randomSoundDelay + 1 fixed steps. With a delay of 49 and a
        // 0.02 s fixed step, that is about once a second.
        randomSoundCount++;
        if (randomSoundCount > randomSoundDelay)
        {
            randomSoundCount = 0;
            float _odds = Random.Range(0, randomSoundRand);
            if (_odds < randomSoundOdds)
            {
                PlayRandomSound();
            }
        }
    }

    public void PlayRandomSound()
    {
        // The sound and the position are chosen independently, so any sound can play at any listed
        // position, blended half 2D and half 3D.
        Sound chosenSound = randomSounds[Random.Range(0, randomSounds.Count)];
        Vector3 chosenPosition = randomSoundPositions[Random.Range(0, randomSoundPositions.Count)];
        PlaySoundAtPosition(chosenSound, chosenPosition, 0.5f);
    }
    public void FillReceptaclePool()
    {
        // The pool is filled once with 50 receptacles, so at most 50 pooled sounds can play at the
        // same time.
        for (int i = 0; i < 50; i++)
        {
            GameObject newReceptacle = Instantiate(templateReceptacle, transform);
            receptaclePool.Enqueue(newReceptacle);
        }
    }

    public void PlaySound(Sound _sound)
    {
        StartCoroutine(PlaySoundCoroutine(_sound));
    }
    public void PlaySound(Sound _sound, float pitch)
    {
        StartCoroutine(PlaySoundCoroutine(_sound, pitch));
    }
    public void PlaySoundAtPosition(Sound _sound, Vector3 position, float space)
    {
        StartCoroutine(PlaySoundAtPositionCoroutine(_sound, position, space));
    }
    public IEnumerator PlaySoundCoroutine(Sound _sound)
    {
        GameObject _receptacle = receptaclePool.Dequeue();
        AudioSource source = _receptacle.GetComponent<AudioSource>();
        // A spatial blend of 0 makes this a 2D sound, so the receptacle's position has no effect.
        source.spatialBlend = 0;

        source.enabled = true;
        source.clip = _sound.clips[Random.Range(0, _sound.clips.Count)];
        source.volume = Random.Range(_sound.minVolume, _sound.maxVolume);
        source.pitch = Random.Range(_sound.minPitch, _sound.maxPitch);
        source.Play();
        // The receptacle is only disabled and re-queued after the clip has played, at its pitch.
        yield return new WaitForSeconds(source.clip.length / source.pitch);
        source.enabled = false;

        receptaclePool.Enqueue(_receptacle);
    }
    public IEnumerator PlaySoundAtPositionCoroutine(Sound _sound, Vector3 position, float space)
    {
        GameObject _receptacle = receptaclePool.Dequeue();
        AudioSource source = _receptacle.GetComponent<AudioSource>();
        // Position matters here because a spatialBlend above 0 mixes in 3D positioning. The random
        // sounds use 0.5 and the nox sounds use 0.8.
        _receptacle.transform.position = position;
        source.spatialBlend = space;

        source.enabled = true;
        source.clip = _sound.clips[Random.Range(0, _sound.clips.Count)];
        source.volume = Random.Range(_sound.minVolume, _sound.maxVolume);
        source.pitch = Random.Range(_sound.minPitch, _sound.maxPitch);
        source.Play();
        // Dividing by pitch gives the real play time: a 2 s clip at pitch 2 frees the receptacle
        // after 1 s.
        yield return new WaitForSeconds(source.clip.length / source.pitch);
        source.enabled = false;

        receptaclePool.Enqueue(_receptacle);
    }
    public IEnumerator PlaySoundCoroutine(Sound _sound, float pitch)
    {
        GameObject _receptacle = receptaclePool.Dequeue();
        AudioSource source = _receptacle.GetComponent<AudioSource>();
        source.spatialBlend = 0;

        source.enabled = true;
        source.clip = _sound.clips[Random.Range(0, _sound.clips.Count)];
        source.volume = Random.Range(_sound.minVolume, _sound.maxVolume);
        // The caller's pitch replaces the Sound's pitch range, while the clip and volume are still
        // random.
        source.pitch = pitch;
        source.Play();
        yield return new WaitForSeconds(source.clip.length / source.pitch);
        source.enabled = false;

        receptaclePool.Enqueue(_receptacle);
    }
}
