/*
 * Toggles a lever when clicked while the cursor is over it, driving the lever and rope animators
 * through the same "isOn" flag with a slightly varied sound, and brightens its renderers while the
 * cursor hovers.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlundgerLever : MonoBehaviour
{
    public Animator leverAnim, ropeAnim;
    public bool isOn;

    public AudioSource leverSound;

    public bool isTargeted;
    public List<MeshRenderer> mrs;
    public float bonusEmission;

    Color baseColor, newColor;

    void Start()
    {
        baseColor = mrs[0].material.color;
        // The hover color is the first renderer's color scaled by bonusEmission converted to gamma
        // space; on exit every renderer gets that first renderer's color back.
        newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);
    }

    void Update()
    {
        if (isTargeted && Input.GetMouseButtonUp(0))
        {
            if (isOn)
            {
                isOn = false;
            }
            else
            {
                isOn = true;
            }

            leverAnim.SetBool("isOn", isOn);
            ropeAnim.SetBool("isOn", isOn);
            // Pitch varies between 0.9 and 1.1 on each click.
            leverSound.pitch = 1 + Random.Range(-0.1f, 0.1f);
            leverSound.Play();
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
