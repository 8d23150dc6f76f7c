/*
 * Moves a water drop straight down at 3 units per second by overwriting its velocity every frame.
 * ChangeMaterial applies the element's material when it is called.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    private float speed;
    private Rigidbody rb;
    public Element element;
    private MeshRenderer mr;


    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        mr = GetComponent<MeshRenderer>();
        speed = 3f;
    }

    void Update()
    {
        rb.velocity = new Vector3(0, -speed, 0);
    }

    public void ChangeMaterial()
    {
        mr.material = element.waterMaterial;
    }
}
