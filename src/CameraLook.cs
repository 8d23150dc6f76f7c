/*
 * Handles first-person mouse look plus footstep audio. LateUpdate turns the camera from
 * accumulated mouse movement. Update plays one footstep each time other code sets steps to 1,
 * cycling through three sources.
 */
using UnityEngine;

public class CameraLook : MonoBehaviour
{

    public static CameraLook Instance;
    public float mouseSensitivity = 100.0f;
    public float clampAngle = 80.0f;

    public Transform handTransform;
    public Animator localAnim;

    private float rotY = 0.0f;
    private float rotX = 0.0f;


    [Header("Audio")]
    public AudioSource step1;
    public AudioSource step2;
    public AudioSource step3;

    public int steps;
    int i;

    public bool pulled;

    void Awake()
    {
        // Set in Awake so other scripts can reach this component through Instance from their
        // Start.
        Instance = this;
    }

    void Start()
    {

        // The cursor is hidden and confined to the window, and the starting angles seed the
        // accumulated rotation so the first look frame does not snap.
        Cursor.visible = false;
        Vector3 rot = transform.localRotation.eulerAngles;
        rotY = rot.y;
        localAnim = GetComponent<Animator>();
        rotX = rot.x;
        Cursor.lockState = CursorLockMode.Confined;
    }

    void Update()
    {
        if (steps == 1)
        {
            // i cycles 1, 2, 3 to play step1, step2 and step3 in turn, each with a small random
            // pitch; steps is cleared so one request gives exactly one footstep.
            i++;
            if (i == 1)
            {
                step1.pitch = 1 + Random.Range(-0.07f, 0.07f);
                step1.Play();
            }
            else if (i == 2)
            {
                step2.pitch = 1 + Random.Range(-0.07f, 0.07f);
                step2.Play();
            }
            else
            {
                step3.pitch = 1 + Random.Range(-0.07f, 0.07f);
                step3.Play();
                i = 0;
            }
            steps = 0;
        }
    }

    void LateUpdate()
    {
        // Mouse look is ignored for the first 2 seconds after load and while pulled is set. The
        // mouse axes hold this frame's movement, so they are read once every frame.
        if (Time.timeSinceLevelLoad > 2 && !pulled)
        {
            float mouseX = Input.GetAxis("Mouse X");
            float mouseY = -Input.GetAxis("Mouse Y");

            // For example, mouseX 0.5, sensitivity 100 and deltaTime 0.02 add 1 degree of yaw.
            rotY += mouseX * mouseSensitivity * Time.deltaTime;
            rotX += mouseY * mouseSensitivity * Time.deltaTime;

            // Pitch is clamped to ±clampAngle, yaw is unbounded and roll stays zero; the result is
            // set as the world rotation.
            rotX = Mathf.Clamp(rotX, -clampAngle, clampAngle);

            Quaternion localRotation = Quaternion.Euler(rotX, rotY, 0.0f);
            transform.rotation = localRotation;
        }
    }
}
