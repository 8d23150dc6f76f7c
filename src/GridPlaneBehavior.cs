/*
 * Toggles the grid plane open or closed when its hovered mesh is clicked, playing a slide
 * animation and sound. It highlights its meshes while the cursor trigger overlaps them. The plane
 * moves only while the valve is closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridPlaneBehavior : MonoBehaviour
{
	public bool isOpen;
	public bool animPlaying;

	private Animator localAnim;
	private GridValveBehavior valve;

	public AudioSource slidingSound;
	public Hand hand;
	public float animationTime;

	public bool isTargeted;
	public List<MeshRenderer> mrs;
	public float bonusEmission;
	private Color baseColor;
	private Color newColor;



	// Use this for initialization
	void Start()
	{
		localAnim = GetComponent<Animator>();
		valve = FindObjectOfType<GridValveBehavior>();
		hand = FindObjectOfType<Hand>();
		baseColor = mrs[0].material.color;
		// The highlight is the first mesh's color scaled by bonusEmission converted to gamma
		// space.
		newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);
	}

	// Update is called once per frame
	void Update()
	{
		if (isTargeted)
		{
			if (Input.GetMouseButtonUp(0) && !animPlaying)
			{

				// GridValveBehavior refuses to turn while the plane is open, so the two interlock.
				if (valve.state == ValveState.closed)
				{

					if (!isOpen)
					{
						isOpen = true;
					}
					else
					{
						isOpen = false;
					}

					localAnim.SetBool("isOpen", isOpen);
					StartCoroutine("AnimationTime");
				}
				else
				{
					hand.errorSound.Play();
				}
			}
		}
	}

	IEnumerator AnimationTime()
	{
		slidingSound.Play();
		// Blocks further clicks until animationTime has passed.
		animPlaying = true;
		yield return new WaitForSeconds(animationTime);
		animPlaying = false;
	}

	void OnTriggerEnter(Collider other)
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

	void OnTriggerExit(Collider other)
	{
		if(other.tag == "Cursor")
		{
			isTargeted = false;
			foreach (MeshRenderer mr in mrs)
			{
				mr.material.color = baseColor;
			}
		}
	}
}
