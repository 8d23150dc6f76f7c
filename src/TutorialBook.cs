/*
 * Opens a tutorial book overlay when the player releases the left mouse button on the targeted
 * object. It closes on any left release or Escape. While the book is open the player cannot move,
 * the camera animation and mouse look are frozen, and the rigidbody is stopped. Closing restores
 * them, with mouse sensitivity set back to 100. The cursor trigger highlights every material of
 * every listed renderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialBook : MonoBehaviour
{
    public GameObject book;
    public AudioSource bookOpening;
    public AudioSource bookClosing;
    public AudioSource catchSound;
    private bool open;
    public bool isTargeted;
    public List<MeshRenderer> mrs;
    public float bonusEmission;
    private Color[] baseColor, newColor;

    private void Start()
    {
        book.SetActive(false);

        int i = 0;
        foreach (MeshRenderer mr in mrs)
        {
            // The arrays are sized to the total material count across all renderers, so one colour
            // is kept per material rather than per renderer.
            i += mr.materials.Length;
        }
        baseColor = new Color[i];
        newColor = new Color[i];
        // Colours are cached from every renderer's materials, in the order the highlight walks them.
        i = 0;
        foreach (MeshRenderer mr in mrs)
        foreach(Material m in mr.materials){
            baseColor[i] = m.color;
            newColor[i] = baseColor[i] * Mathf.LinearToGammaSpace(bonusEmission);
            i++;
        }
    }

    void Update()
    {
        // Opening and closing sit in separate branches, so the release that opens the book is not
        // also read as a close in the same frame. The next release closes it.
        if (!open)
        {
            if (isTargeted && Input.GetMouseButtonUp(0))
            {
                OpenBook();
            }
        }
        else
        {
            if(Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Escape))
            {
                CloseBook();
            }
        }
    }


    private void OpenBook()
    {
        open = true;
        book.SetActive(true);

        // The sounds only start if the opening clip isn't already playing, so rapid toggling
        // doesn't restart it.
        if (!bookOpening.isPlaying)
        {
            bookOpening.Play();
            catchSound.Play();
        }

        PlayerController.Instance.canMove = false;
        PlayerController.Instance.cameraAnim.speed = 0f;
        PlayerController.Instance.rb.velocity = Vector3.zero;
        CameraLook.Instance.mouseSensitivity = 0f;
    }
    private void CloseBook()
    {
        open = false;
        book.SetActive(false);

        if (!bookClosing.isPlaying)
        {
            bookClosing.Play();
            catchSound.Play();
        }

        PlayerController.Instance.canMove = true;
        PlayerController.Instance.cameraAnim.speed = 1f;
        CameraLook.Instance.mouseSensitivity = 100f;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Cursor")
        {
            isTargeted = true;

            // i runs across every renderer's materials, as in Start.
            int i = 0;
            foreach (MeshRenderer mr in mrs)
            {
                foreach(Material m in mr.materials)
                {
                    m.color = newColor[i];
                    i++;
                }
            }
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Cursor")
        {
            isTargeted = false;

            int i = 0;
            foreach (MeshRenderer mr in mrs)
            {
                foreach (Material m in mr.materials)
                {
                    m.color = baseColor[i];
                    i++;
                }
            }
        }
    }
}
