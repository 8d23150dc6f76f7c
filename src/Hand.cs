/*
 * Carries whatever object the player holds: each frame it marks that object as held and moves it
 * to the hand's position.
 */
using UnityEngine;

public class Hand : MonoBehaviour
{
    public HeldObject heldObject;
    public bool holdsObject;
    public Transform cameraTransform;

    public AudioSource catchSound, putSound, bottlePutSound, emptyBottleCatchSound, fullBottleCatchSound, errorSound;

    // Update is called once per frame
    void Update()
    {
        if (holdsObject)
        {
            // HeldObject uses isHeld to copy the hand's rotation, so position here and rotation
            // there keep the object aligned with the hand.
            if(!heldObject.isHeld)
            {
                heldObject.isHeld = true;
            }

            if(heldObject.transform.position != transform.position)
            {
                heldObject.transform.position = transform.position;
            }
        }
    }

    public void RemoveObject()
    {
        // Destroys the held GameObject only when holdsObject is set; heldObject and holdsObject
        // are not changed here.
        if (holdsObject)
        {
            Destroy(heldObject.gameObject);
        }
    }
}
