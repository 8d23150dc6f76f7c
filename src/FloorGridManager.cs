/*
 * Drives the grid's emission and merging while the valve is open. Update polls the shared
 * GridValveBehavior state: it starts the self-restarting Emit coroutine when the valve opens,
 * stops emission when it closes, and sets the furnace and nox loop volumes. Each Emit cycle lets
 * the SaltGrid bake or extract, then picks the emitted element by mixing the grid's current and
 * residue elements. While emitting, an object in the holder starts Merge, which waits and then
 * changes that object's element through MergeObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FloorGridManager : MonoBehaviour
{
	//Behaviour
	public Color currentColor;
	public ParticleSystem gridParticles;
	public float emittingTime;

	private GridValveBehavior valve;
	private ParticleSystem.MainModule particlesMain;
	private SaltGrid saltGrid;
	private GameManager gm;
	private int timer;
	public bool isEmitting;

	public AudioSource smokeSound, noxSound, furnaceSound;
	public float smokeVolume;

	[Header("Merging")]
	public Element emittedElement;
	public ObjectHolder holder;
	bool isMerging;
	CrystalBallBehavior crystalBall;

	[Header("Particle Properties")]
	public float particlesLifeTime;
	public Color baseColor;


	//Merging
	public float mergingTime;
	public float mergingCooldown;
	public Matter currentMatter;


	// Use this for initialization
	void Start()
	{
		smokeSound.volume = 0;
		particlesMain = gridParticles.main;
		valve = FindObjectOfType<GridValveBehavior>();
		saltGrid = FindObjectOfType<SaltGrid>();
		gm = FindObjectOfType<GameManager>();
		crystalBall = FindObjectOfType<CrystalBallBehavior>();
		emittedElement = gm.water;
		isMerging = false;
	}

	// Update is called once per frame
	void Update()
	{
		// isEmitting keeps a second Emit loop from starting; Emit sets it before its first yield.
		if (valve.state == ValveState.open && !isEmitting)
		{
			StartCoroutine("Emit");
			smokeSound.volume = smokeVolume;
		}
		if (valve.state == ValveState.closed && isEmitting)
		{
			StopEmitting();
		}
		if (isEmitting)
		{
			furnaceSound.volume = 0.1f;
			if (holder.holdsObject && !isMerging)
			{
				StartCoroutine("Merge");
			}

			if (emittedElement == gm.nox)
			{
				noxSound.volume = 0.2f;
			}
			else
			{
				noxSound.volume = 0;
			}

		}
		else
		{
			furnaceSound.volume = 0;
			noxSound.volume = 0;
		}

	}

	public IEnumerator Emit()
	{
		if (saltGrid.canBake)
		{
			saltGrid.StartCoroutine("BakeMatter");
		}

		if (saltGrid.canExtract)
		{
			saltGrid.ExtractBottle();
		}

		isEmitting = true;
		particlesMain.startLifetime = particlesLifeTime;
		// canPureum is false, so a score sum of 4 gives nox; the emission is pureum only when one
		// input already is.
		emittedElement = gm.MixElements(saltGrid.currentElement, saltGrid.residueElement, false);
		particlesMain.startColor = emittedElement.particleColor;
		if (emittedElement == gm.pureum)
		{
			// This runs once per Emit cycle, so odds drop again on each restart while pureum keeps
			// being emitted.
			crystalBall.odds -= crystalBall.pureumReduction;
		}

		// Splitting emittingTime into 100 waits lets a closed valve stop emission within about a
		// hundredth of a cycle.
		for (int i = 0; i < 100; i++)
		{
			yield return new WaitForSeconds(emittingTime / 100);
			if (valve.state == ValveState.closed)
			{
				StopEmitting();
				yield break;
			}
		}
		if (valve.state == ValveState.open)
		{
			// Restarting re-runs the bake, extract and mix steps, so the emitted element follows
			// changes in the grid.
			StartCoroutine("Emit");
		}
		else
		{
			StopEmitting();
		}

	}
	IEnumerator Merge()
	{
		isMerging = true;
		if (holder.heldObject.isMatter)
		{
			mergingTime = holder.heldObject.GetComponent<Matter>().element.manipulationFactor +  emittedElement.manipulationFactor;
		}
		else
		{
			mergingTime = 1;
		}
		print("merging");
		// The loop waits 11 times, so the total is 1.1 × mergingTime: factors 2 and 1 give
		// mergingTime 3 and a 3.3 s wait.
		for (int i = 0; i <= 10; i++)
		{
			yield return new WaitForSeconds(mergingTime / 10);
			print("tic");
			if (!holder.holdsObject)
			{
				isMerging = false;
				StopCoroutine("Merge");
			}
		}

		if (holder.holdsObject)
		{
			MergeObject();
			// isMerging stays true through the cooldown, so Update cannot start another merge
			// until it ends.
			yield return new WaitForSeconds(mergingCooldown);
			isMerging = false;

			print("Merging Complete");
		}
		else
		{
			isMerging = false;
			StopCoroutine("Merge");
		}
	}

	void MergeObject()
	{
		bool playSound = true;
		if (holder.heldObject.isMatter)
		{
			// Already-nox objects suppress the nox sound in the mixing and bottle branches.
			if (holder.heldObject.GetComponent<Matter>().element == gm.nox)
			{
				playSound = false;
			}

			currentMatter = holder.heldObject.GetComponent<Matter>();
			if (currentMatter.state == MatterState.salt)
			{
				currentMatter.element = gm.nox;
				SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, 0.8f);
			}
			else
			{
				// canPureum is true here, so a score sum of 4 can turn held matter into pureum.
				currentMatter.element = gm.MixElements(currentMatter.element, emittedElement, true);
				if (currentMatter.element == gm.nox && playSound)
				{
					SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, 0.8f);
				}
			}



		}
		else if (holder.heldObject.isBottle)
		{

			if (holder.heldObject.GetComponent<Bottle>().element == gm.nox)
			{
				playSound = false;
			}

			// Any bottle holding an element becomes nox; an empty bottle is left unchanged.
			if (holder.heldObject.GetComponent<Bottle>().element != null)
			{
				holder.heldObject.GetComponent<Bottle>().element = gm.nox;
				if (playSound)
				{
					SoundManager.Instance.PlaySoundAtPosition(SoundManager.Instance.noxSound, transform.position, 0.8f);
				}
			}
		}
	}
	public void StopEmitting()
	{
		smokeSound.volume = 0;
		isEmitting = false;
		particlesMain.startLifetime = 0;
	}
}
