/*
 * Counts clicks on the grinder handle. Each left-click release while the handle is hovered and not
 * already mid-turn triggers the turn animation, raises turns by one and unmutes the grinding sound
 * for turnDelay seconds. The Grinder reads turns and calls ResetGrinder when a grind ends. Hover
 * highlighting works as on the button, through triggers with the "Cursor" tag.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrinderHandle : MonoBehaviour
{
    public int turns;
    public float turningRate;
    public Animator anim;

    [Header("Audio")]
    public AudioSource grindingSound;
    public float grindingVolume;

    private bool turning;
    /// <summary>
    /// Lock-out time per turn: with 0.5, clicks within half a second of the last counted turn are
    /// ignored.
    /// </summary>
    public float turnDelay;
    private float turnTime;
    public bool isTargeted;
    public List<MeshRenderer> mrs;
    public float bonusEmission;
    private Color baseColor;
    private Color newColor;

    // Start is called before the first frame update
    void Start()
    {
        turns = 0;
        transform.rotation = Quaternion.identity;
        baseColor = mrs[0].material.color;
        newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);
        // The sound is controlled through its volume: muted here and raised only during a turn.
        grindingSound.volume = 0;
        }

    // Update is called once per frame
    void Update()
    {
        // isTargeted is not cleared on a click, so the player can keep turning while hovering.
        if (isTargeted && Input.GetMouseButtonUp(0) && !turning)
        {
            grindingSound.volume = grindingVolume;
            anim.SetTrigger("turn");
            turning = true;
            turnTime = 0;
            turns++;
        }
        if (turning)
        {
            turnTime += Time.deltaTime;
            // Ends the turn once the delay has passed, which re-enables clicks and mutes the
            // sound.
            if(turnTime >= turnDelay)
            {
                turnTime = 0;
                turning = false;
                grindingSound.volume = 0;
            }
        }
    }

    public void ResetGrinder()
    {
        // Called by the Grinder when a grind ends; it zeroes the count and drops the highlight.
        turns = 0;
        isTargeted = false;
        foreach (MeshRenderer mr in mrs)
        {
            mr.material.color = baseColor;
        }
    }
    private void OnTriggerEnter(Collider other)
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
