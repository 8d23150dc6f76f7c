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
