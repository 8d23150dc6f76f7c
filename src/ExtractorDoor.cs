/*
 * Makes a clickable hatch that opens or closes on mouse release while the cursor overlaps it, and
 * highlights its meshes while hovered. The Open and Close coroutines play the animation and
 * disable this collider and the holder's collider during a one-second wait. Only after that wait
 * do they commit isOpen, so the extractor and lever see the new state once the animation time has
 * passed. canChange ignores further clicks until the running coroutine finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExtractorDoor : MonoBehaviour
{
    public bool isOpen;
    public Animator localAnim;
    public Collider thisCol;
    public Collider holderCol;
    private CursorBehavior cursor;
    public AudioSource clickSound;

    public bool isTargeted;

    [Header("Emission")]
    public List<MeshRenderer> mrs;
    public float bonusEmission;

    Color baseColor;
    Color newColor;

    /// <summary>
    /// False while Open or Close is waiting, so a second click cannot start an overlapping
    /// coroutine.
    /// </summary>
    private bool canChange = true;

    private void Start()
    {
        cursor = FindObjectOfType<CursorBehavior>();
        baseColor = mrs[0].material.color;
        newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);
    }
    void Update()
    {

        if (isTargeted)
        {
            if (Input.GetMouseButtonUp(0))
            {
                if(canChange)
                {
                    if(isOpen)
                    {
                        clickSound.Play();
                        StartCoroutine("Close");

                        // Clears the hover highlight at the moment of the click, since the
                        // coroutine also drops isTargeted.
                        foreach (var mr in mrs)
                        {
                            mr.material.color = baseColor;
                        }
                    }
                    else
                    {
                        clickSound.Play();
                        StartCoroutine("Open");

                        foreach (var mr in mrs)
                        {
                            mr.material.color = baseColor;
                        }
                    }
                }
                
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Cursor")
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

    /// <summary>
    /// isOpen turns true only after the wait, so during the animation the extractor and lever still
    /// treat the door as closed.
    /// </summary>
    IEnumerator Open()
    {
        canChange = false;
        cursor.detects = false;
        isTargeted = false;
        thisCol.enabled = false;
        holderCol.enabled = false;

        localAnim.SetBool("isOpen", true);

        yield return new WaitForSeconds(1f);
        isOpen = true;

        thisCol.enabled = true;
        holderCol.enabled = true;
        canChange = true;
    }

    /// <summary>
    /// holderCol is disabled again after the wait, so after closing, the holder's collider stays
    /// off until the next Open re-enables it.
    /// </summary>
    IEnumerator Close()
    {
        canChange = false;
        cursor.detects = false;
        isTargeted = false;
        thisCol.enabled = false;
        localAnim.SetBool("isOpen", false);
        holderCol.enabled = false;
        yield return new WaitForSeconds(1f);
        isOpen = false;

        thisCol.enabled = true;
        holderCol.enabled = false;
        canChange = true;
    }

}
