using UnityEngine;

/// <summary>
/// The example host's stand-in for the plunger rope's animation: while the rope is on, the cauldron's
/// holder hangs lowered.
/// </summary>
public class RopeAnimation : MonoBehaviour
{
    public Animator rope;
    public Transform holder;
    public float upY, downY;

    void Update()
    {
        Vector3 position = holder.position;
        position.y = rope.GetBool("isOn") ? downY : upY;
        holder.position = position;
    }
}

/// <summary>
/// The example host's stand-in for the victory text's animation, whose end calls
/// GameManager.LoadResults as the scene's animation event does.
/// </summary>
public class VictoryTextAnimation : MonoBehaviour
{
    public float length;
    float shown;

    void Update()
    {
        if (GameManager.Instance.victorious && shown < length)
        {
            shown += Time.deltaTime;
            if (shown >= length)
            {
                GameManager.Instance.LoadResults();
            }
        }
    }
}

/// <summary>
/// The example host's stand-in for the intro camera's walking animation: while its animator runs, the
/// camera background's red channel turns non-zero for one frame every stepInterval, as the animation's
/// steps do for Stepper.
/// </summary>
public class CameraWalkAnimation : MonoBehaviour
{
    public Animator cameraAnim;
    public Camera cam;
    public float stepInterval;
    float walked;

    void Update()
    {
        Color background = cam.backgroundColor;
        background.r = 0;
        if (cameraAnim.speed > 0)
        {
            walked += Time.deltaTime;
            if (walked >= stepInterval)
            {
                walked -= stepInterval;
                background.r = 1;
            }
        }
        cam.backgroundColor = background;
    }
}
