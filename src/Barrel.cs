/*
 * Lets the player take a fresh copy of baseObject by releasing the left mouse button while the
 * cursor touches the barrel. Matching matter in state 0 can be given back to the barrel the same
 * way. The scene's Hand tracks what is held and supplies the sounds, and hovering tints every
 * listed renderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class Barrel : MonoBehaviour
{

    public GameObject baseObject;
    GameObject givenObject;
    HeldObject givenObjectScript;
    Hand hand;

    AudioSource catchSound;
    AudioSource putSound;

    public bool isTargeted;
    public List<MeshRenderer> mrs;
    public float bonusEmission;
    Color baseColor;
    Color newColor;

    // Use this for initialization
    void Start()
    {
        hand = FindObjectOfType<Hand>();
        givenObject = baseObject;
        givenObjectScript = baseObject.GetComponent<HeldObject>();
        catchSound = hand.catchSound;
        putSound = hand.putSound;
        baseColor = mrs[0].material.color;
        // Highlight tint: the first renderer's colour scaled by bonusEmission converted to gamma
        // space. Hover and exit apply this tint or that same base colour to all renderers.
        newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);
    }

    // Update is called once per frame
    void Update()
    {
        if (isTargeted && Input.GetMouseButtonUp(0))
        {
            if (!hand.holdsObject)
            {
                catchSound.Play();
                hand.RemoveObject();
                // A new instance is made on each take; RemoveObject runs first so the hand drops
                // whatever it had before.
                hand.heldObject = Instantiate(givenObject).GetComponent<HeldObject>();
                hand.holdsObject = true;
            }
            else if (hand.heldObject.isMatter && hand.heldObject.GetComponent<Matter>().element == givenObject.GetComponent<Matter>().element && hand.heldObject.GetComponent<Matter>().state == 0)
            {
                // Reached only when the hand already holds something: matter whose element equals
                // this barrel's and whose state is 0 is taken back, and the hand is emptied.
                hand.RemoveObject();
                hand.holdsObject = false;
                putSound.Play();
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Cursor")
        {
            isTargeted = true;
            foreach (MeshRenderer mr in mrs)
            {
                mr.material.color = newColor;
            }
        }
    }

    void OnTriggerExit(Collider other)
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
