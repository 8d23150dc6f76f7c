/*
 * Turns the valve while the hovered handle is held and flips its shared state between open and
 * closed once enough turns are counted. FloorGridManager reads that state to start and stop
 * emission. Turning is blocked while the grid plane is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridValveBehavior : MonoBehaviour
{

	public int turns, currentTurn, previousTurn, turnsToChange;
	public float turningRate;
	public ValveState state;
	CursorBehavior cursor;
	GridPlaneBehavior gridPlane;
	SaltGrid saltGrid;
	Hand hand;
	public AudioSource turningSound;
	public float turningVolume;
	bool waitForUp;
	bool playedError;

	public bool isTargeted;
	public List<MeshRenderer> mrs;
	public float bonusEmission;
	Color baseColor;
	Color newColor;
	// Use this for initialization
	void Start()
	{
		state = ValveState.closed;
		turns = 0;
		cursor = FindObjectOfType<CursorBehavior>();
		gridPlane = FindObjectOfType<GridPlaneBehavior>();
		saltGrid = FindObjectOfType<SaltGrid>();
		hand = FindObjectOfType<Hand>();
		baseColor = mrs[0].material.color;
		newColor = baseColor * Mathf.LinearToGammaSpace(bonusEmission);
	}

	// Update is called once per frame
	void Update()
	{
		previousTurn = currentTurn;
		// eulerAngles.y lies in 0–360, so this rounds to 0 below half a turn and 1 above it. A
		// full revolution changes it twice, so turns counts half-turns.
		currentTurn = Mathf.RoundToInt(transform.localRotation.eulerAngles.y / 360);

		if(currentTurn != previousTurn)
		{
			turns++;
		}

		if (isTargeted)
		{
			// After a state change the button must be released before turning resumes, so holding
			// through the click does not start reversing at once.
			if (waitForUp)
			{
				if (Input.GetMouseButtonUp(0))
				{
					waitForUp = false;
				}
			}

			else if (Input.GetMouseButton(0))
			{
				if (!gridPlane.isOpen)
				{
					// A closed valve turns one way and an open one the other, by turningRate
					// degrees each frame.
					if (state == ValveState.closed)
					{
						turningSound.volume = turningVolume;
						transform.Rotate(0, turningRate, 0);
					}
					else
					{
						turningSound.volume = turningVolume;
						transform.Rotate(0, -turningRate, 0);
					}
				}
				else
				{
					// playedError limits the error sound to once until the cursor leaves the
					// valve.
					if (!playedError)
					{
						hand.errorSound.Play();
						playedError = true;
					}
				}
			}
			else
			{
				turningSound.volume = 0;
			}
		}
		else
		{
			turningSound.volume = 0;
			if (playedError)
			{
				playedError = false;
			}
		}

		if (turns >= turnsToChange)
		{
			if (state == ValveState.closed)
			{
				SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.valveClick, transform.position, 0.8f);
				state = ValveState.open;
				// Reset zeroes turns, so counting restarts for the next change.
				Reset();
			}
			else
			{
				SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.valveClick, transform.position, 0.8f);
				state = ValveState.closed;
				Reset();
			}
		}
	}
	public void Reset()
	{
		turningSound.volume = 0;
		turns = 0;
		waitForUp = true;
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
