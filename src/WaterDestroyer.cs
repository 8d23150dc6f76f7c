using UnityEngine;

public class WaterDestroyer : MonoBehaviour
{
    /// <summary>
    /// Water is destroyed here, as the valve makes new drops.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Water")
        {
            Destroy(other.gameObject);
        }
    }
}
