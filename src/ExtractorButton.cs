/*
 * Controls the extractor's press button. The button stays hidden and unclickable until the lever
 * is activated and the extractor holds a recipe, and it highlights while the cursor overlaps it.
 * On mouse release it plays its feedback, starts the lever's Toggle coroutine to switch the lever
 * back, and has the extractor check the recipe.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExtractorButton : MonoBehaviour
{
    public Animator localAnim;

    public CursorBehavior cursor;

    public ExtractorBehavior extractor;

    private ExtractorLever lever;

    private Collider col;

    public AudioSource pressSound;

    private ExtractorPaletteBehavior palette;

    public bool isTargeted;

    [Header("Emission")]
    public List<MeshRenderer> mrs;
    public float bonusEmission;
    Color baseColor;
    Color newColor;

    private void Awake()
    {
        col = GetComponent<Collider>();
        lever = FindObjectOfType<ExtractorLever>();
        palette = FindObjectOfType<ExtractorPaletteBehavior>();
    }
    private void Start()
    {
        baseColor = mrs[0].material.color;
        // The highlight scales the first renderer's starting color by bonusEmission converted to
        // gamma space; for example, bonusEmission 2 gives a factor of about 1.37.
        newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);

        localAnim.SetBool("isHidden", true);
    }
    
    void Update()
    {
        if (lever.activated)
        {
            // The collider's enabled state doubles as a shown flag, so the animator is set only on
            // the transition and not every frame.
            if(extractor.hasRecipe && col.enabled == false)
            {
                col.enabled = true;
                localAnim.SetBool("isHidden", false);

            }
        }
        else
        {
            // Once the lever is off, the button hides whether or not a recipe exists.
            if (col.enabled == true)
            {
                col.enabled = false;
                localAnim.SetBool("isHidden", true);
            }
        }

        if (isTargeted)
        {
            if (Input.GetMouseButtonUp(0))
            {
                pressSound.Play();
                localAnim.SetTrigger("press");

                // Dropping isTargeted stops further presses until the cursor enters the trigger
                // again.
                isTargeted = false;
                cursor.detects = false;
                foreach (MeshRenderer mr in mrs)
                {
                    mr.material.color = baseColor;
                }

                // Once Toggle flips the lever off, the lever's next Update clears activated, and
                // this Update then hides the button.
                lever.StartCoroutine("Toggle");
                extractor.CheckRecipe();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Cursor")
        {
            isTargeted = true;

            foreach (MeshRenderer mr in mrs)
            {
                mr.material.color = newColor;
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Cursor")
        {
            isTargeted = false;
            
            foreach (MeshRenderer mr in mrs)
            {
                mr.material.color = baseColor;
            }
        }
    }
}
