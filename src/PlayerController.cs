using UnityEngine;

/// <summary>
/// Moves the player's rigidbody with the movement axes along the camera's facing on the floor, while
/// canMove is set. The camera's walk animation follows, and every stepDistance walked asks
/// CameraLook for a footstep.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    public bool canMove = true;
    public Animator cameraAnim;
    public Rigidbody rb;
    public float speed;
    public float stepDistance;
    private float walked;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (canMove)
        {
            Vector3 forward = CameraLook.Instance.transform.forward;
            Vector3 right = CameraLook.Instance.transform.right;
            forward.y = 0;
            right.y = 0;
            rb.velocity = (forward.normalized * Input.GetAxis("Vertical") + right.normalized * Input.GetAxis("Horizontal")) * speed;

            cameraAnim.SetBool("isWalking", rb.velocity != Vector3.zero);
            walked += rb.velocity.magnitude * Time.deltaTime;
            if (walked >= stepDistance)
            {
                walked = 0;
                CameraLook.Instance.steps = 1;
            }
        }
    }
}
