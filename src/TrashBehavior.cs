/*
 * Lets the player throw away a held matter or pearl by releasing the left mouse button while the
 * cursor is over the bin. A held bottle or skull plays the hand's error sound instead, and other
 * objects are ignored. The cursor's trigger sets isTargeted and brightens the bin's renderers.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrashBehavior : MonoBehaviour
{
    private Hand hand;
    private Animator anim;
    private CrystalBallBehavior crystalBall;

    public AudioSource throwSound;
    public AudioSource downSound;

    public bool isTargeted;
    public List<MeshRenderer> mrs;
    public float bonusEmission;
    private Color baseColor, newColor;

    void Start()
    {
        hand = FindObjectOfType<Hand>();
        anim = GetComponent<Animator>();
        crystalBall = FindObjectOfType<CrystalBallBehavior>();
        baseColor = mrs[0].material.color;
        // Every renderer is tinted from the first renderer's colour, multiplied by bonusEmission
        // converted to gamma space. On exit each one is restored to that same first colour.
        newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);
    }

    void Update()
    {
        if (isTargeted && Input.GetMouseButtonUp(0) && hand.holdsObject)
        {
            if (hand.heldObject.isMatter || hand.heldObject.isPearl)
            {
                anim.SetTrigger("throw");
                hand.RemoveObject();
                // The hand's holdsObject is cleared here as well, so the next release finds
                // nothing to throw.
                hand.holdsObject = false;
                hand.putSound.Play();
                throwSound.pitch = Random.Range(.95f, 1.05f);
                throwSound.Play();
                downSound.Play();
            }
            else
            {
                if(hand.heldObject.isBottle || hand.heldObject.isSkull)
                {
                    hand.errorSound.Play();
                }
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
