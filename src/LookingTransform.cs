using UnityEngine;

/// <summary>
/// Re-aims every frame, so it keeps facing a moving target.
/// </summary>
public class LookingTransform : MonoBehaviour
{
    public Transform lookedTransform;
    public Transform playerTransform;

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(lookedTransform);
    }
}
