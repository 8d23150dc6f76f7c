using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One sound asset. SoundManager plays one of its clips at random, with a volume and a pitch drawn
/// between the bounds.
/// </summary>
[CreateAssetMenu]
public class Sound : ScriptableObject
{
    public List<AudioClip> clips;
    public float minVolume;
    public float maxVolume;
    public float minPitch;
    public float maxPitch;
}
