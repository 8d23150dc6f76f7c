/*
 * Provides the grinder's clickable button. The button is shown only while the Grinder is loaded or
 * grinding. A left-click release while the cursor is over it sets grinder.buttonPressed, and the
 * Grinder clears that flag once it has acted. Hover is tracked by trigger contact with a collider
 * tagged "Cursor", which brightens every listed renderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrinderButton : MonoBehaviour
{
    public Animator localAnim;
    public Grinder grinder;
    public AudioSource pressSound;
    public bool isTargeted;
    /// <summary>
    /// All renderers share the colour read from the first entry, so the list must hold at least one
    /// renderer.
    /// </summary>
    public List<MeshRenderer> mrs;
    public float bonusEmission;
    private Color baseColor;
    private Color newColor;

    // Start is called before the first frame update
    void Start()
    {
        localAnim.SetBool("isHidden", true);
        baseColor = mrs[0].material.color;
        // Highlight colour is the base colour multiplied by
        // Mathf.LinearToGammaSpace(bonusEmission).
        newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);
    }

    // Update is called once per frame
    void Update()
    {
        // In the open and result states the button plays its hidden animation.
        if(grinder.state == GrinderState.loaded || grinder.state == GrinderState.grinding)
        {
            localAnim.SetBool("isHidden", false);
        }
        else
        {
            localAnim.SetBool("isHidden", true);
        }
        if (isTargeted && Input.GetMouseButtonUp(0))
        {
            pressSound.Play();
            localAnim.SetTrigger("press");
            grinder.buttonPressed = true;
            // Clearing isTargeted means a further press needs the cursor to leave and re-enter,
            // because OnTriggerEnter fires only on a new contact.
            isTargeted = false;
            foreach (MeshRenderer mr in mrs)
            {
                mr.material.color = baseColor;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Cursor")
        {
            isTargeted = true;
            foreach(MeshRenderer mr in mrs)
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
