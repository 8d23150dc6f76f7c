using UnityEngine;

public class WaterDestroyer : MonoBehaviour
{
    /// <summary>
    /// Water is deactivated here, not destroyed.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Water")
        {
            other.gameObject.SetActive(false);
        }
    }
}
