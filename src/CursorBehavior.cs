using UnityEngine;

/// <summary>
/// The "Cursor"-tagged trigger in front of the camera that every clickable object reacts to.
/// Setting detects to false asks for a fresh hover: the collider is switched off for one frame and
/// back on, so the object under the cursor is entered again.
/// </summary>
public class CursorBehavior : MonoBehaviour
{
    public bool detects = true;
    private Collider col;

    void Awake()
    {
        col = GetComponent<Collider>();
    }

    void Update()
    {
        if (!detects)
        {
            if (col.enabled)
            {
                col.enabled = false;
            }
            else
            {
                col.enabled = true;
                detects = true;
            }
        }
    }
}
