/*
 * Shows a bottle's liquid based on fields that other scripts set. Each frame it keeps the content
 * renderer on the current element's water material. It plays the nox hum at 0.2 volume only while
 * the element is the game manager's nox. It shows or hides the content when isFilled changes.
 * Start gives the bottle the plain water element and leaves it empty.
 */
using UnityEngine;

public class Bottle : MonoBehaviour
{
    public Element element;
    public GameObject content;
    public MeshRenderer contentMr;
    public bool isFilled;
    public bool contentAppears;
    public Animator anim;
    private GameManager gm;
    public AudioSource noxSound;
    private AudioSource fillingSound;
    public AudioSource emptyingSound;

    private int elementReference;

    void Start()
    {
        anim = GetComponent<Animator>();
        gm = FindObjectOfType<GameManager>();
        element = gm.water;
        isFilled = false;
        contentAppears = true;
        fillingSound = GetComponentInChildren<AudioSource>();
    }

    void Update()
    {
        if (contentMr.sharedMaterial != element.waterMaterial)
        {
            contentMr.material = element.waterMaterial;
        }

        if (element == GameManager.Instance.nox)
        {
            noxSound.volume = 0.2f;
        }
        else
        {
            noxSound.volume = 0f;
        }

        // contentAppears records what is shown, so each block fires once per change. Start leaves
        // it true while isFilled is false, so the first frame hides the content.
        if (isFilled && !contentAppears)
        {
            fillingSound.Play();
            anim.SetBool("isFilled", true);
            contentAppears = true;
            content.SetActive(true);
            
        }
        if(!isFilled && contentAppears)
        {
            anim.SetBool("isFilled", false);
            contentAppears = false;
            content.SetActive(false);
        }
    }
}
