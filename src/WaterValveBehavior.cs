/*
 * Turns the valve and releases water while the cursor is over it and the left mouse button is
 * held. Update rotates the valve by turningRate degrees per frame and raises the turning and water
 * sounds. Generate is started once in Start. Whenever isGenerating is set it spawns a drop of
 * plain water under the spawn point, then waits waterDelay seconds and starts itself again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterValveBehavior : MonoBehaviour
{
    public float turningRate;
    public bool isGenerating;
    public Transform waterSpawnPoint;
    public GameObject waterPrefab;
    public Transform waterRotator;
    private GameManager gm;
    public AudioSource turningSound;
    public AudioSource waterSound;
    public float turningVolume;
    public float waterVolume;

    public bool isTargeted;
    public List<MeshRenderer> mrs;
    public float bonusEmission;
    private Color baseColor, newColor;

    public float waterDelay;

    private Water lastGeneratedWater;

    void Start()
    {
        gm = FindObjectOfType<GameManager>();
        StartCoroutine("Generate");
        baseColor = mrs[0].material.color;
        // While the valve is targeted, all renderers share the first renderer's brightened colour.
        newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);
    }
    private void Update()
    {
        if (isTargeted && Input.GetMouseButton(0))
        {
            turningSound.volume = turningVolume;
            waterSound.volume = waterVolume;
            transform.Rotate(0f,turningRate,0f);
            isGenerating = true;
        }
        else
        {
            turningSound.volume = 0f;
            waterSound.volume = 0f;
            isGenerating = false;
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
    IEnumerator Generate()
    {
        // isGenerating is checked once per waterDelay, so a press shorter than the delay may spawn
        // no drop.
        if (isGenerating)
        {
            // The drop is parented to the spawn point and takes waterRotator's rotation.
            Water water = Instantiate(waterPrefab, waterSpawnPoint.position, waterRotator.rotation, waterSpawnPoint).GetComponent<Water>();
            water.element = gm.water;
            lastGeneratedWater = water;
        }
        yield return new WaitForSeconds(waterDelay);
        StartCoroutine("Generate");
    }
}
