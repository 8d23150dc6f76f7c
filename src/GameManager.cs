/*
 * Holds the scene's element assets and run results and defines the mixing rules other scripts
 * call, through a static Instance set in Awake. Start loads saved data, applies the master volume
 * and resets GameResults. Update records the time since level load. Victory and LoadResults end a
 * run.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	public static GameManager Instance = null;

	// AUDIO SETTINGS
	public int volume; //master volume variable between 0 and 10

	// GAME RESULTS
	public Animator victoryText;
	public bool victorious;
	public float timeInGame;
	public float growlVolume;
	public Element baseElement;

	// FRIENDLY REMINDER HELPER VARIABLE
	public bool wasd;


	//ELEMENTS
	public Element water;
	public Element pyrite;
	public Element aquarine;
	public Element sulfur;
	public Element malleon;
	public Element toxid;
	public Element hedrox;
	public Element nox;
	public Element pureum;

	//Helper Variable
	int addScore;
	int i;

	void Awake()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		DataManager.Instance.Load(true, true);
		// Maps the 0–10 setting onto listener volume, e.g. 7 gives 0.7.
		AudioListener.volume = 0.1f * volume;
		victorious = false;
		GameResults.dead = false;
		GameResults.victorious = false;
		GameResults.timeInGame = 0;
	}

	// Update is called once per frame
	void Update()
	{
		GameResults.timeInGame = Time.timeSinceLevelLoad;
	}

	public void Victory()
	{
		victoryText.SetTrigger("show");
		SoundManager.Instance.PlaySound(SoundManager.Instance.victorySound);
		victorious = true;
		GameResults.victorious = true;
	}

	/// <summary>
	/// Pureum in either input wins. Otherwise the sum of the two scores decides: 0 gives water, 1
	/// the non-water input, 2 the pair table below, 4 pureum if canPureum and neither input is nox,
	/// and any other sum nox.
	/// </summary>
	public Element MixElements(Element e1, Element e2, bool canPureum)
	{

		if (e1 == pureum | e2 == pureum)
		{
			return pureum;
		}
		addScore = e1.score + e2.score;
		if (addScore == 0)
		{
			return water;
		}
		else if (addScore == 1)
		{
			if (e1 == water)
			{
				return e2;
			}
			else
			{
				return e1;
			}

		}
		else if (addScore == 2)
		{
			// For a sum of 2, pyrite with aquarine gives malleon in either order, pyrite with
			// sulfur gives hedrox, aquarine with sulfur gives toxid, and matching pairs keep
			// themselves.
			if (e1 == pyrite)
			{
				if (e2 == pyrite)
				{
					return pyrite;
				}
				else if (e2 == aquarine)
				{
					return malleon;
				}
				else
				{
					return hedrox;
				}
			}
			else if (e1 == aquarine)
			{
				if (e2 == pyrite)
				{
					return malleon;
				}
				else if (e2 == aquarine)
				{
					return aquarine;
				}
				else
				{
					return toxid;
				}
			}
			else if (e1 == sulfur)
			{
				if (e2 == pyrite)
				{
					return hedrox;
				}
				else if (e2 == aquarine)
				{
					return toxid;
				}
				else
				{
					return sulfur;
				}
			}
			else if (e1 == toxid || e2 == toxid)
			{
				return toxid;
			}
			else if (e1 == malleon || e2 == malleon)
			{
				return malleon;
			}
			else if (e1 == hedrox || e2 == hedrox)
			{
				return hedrox;
			}
			return e2;
		}
		else if (addScore == 4)
		{
			if (canPureum)
			{
				if (e1 == nox)
				{
					return nox;
				}
				else if (e2 == nox)
				{
					return nox;
				}
				else
				{
					return pureum;
				}
			}
			else
			{
				return nox;
			}
		}
		else
		{
			return nox;
		}
	}

	public Element RandomNoNox()
	{
		// The integer overload excludes the upper bound, drawing 0 to 5 for the six branches that
		// follow.
		i = Random.Range(0, 6);
		if (i == 0)
		{
			return pyrite;
		}
		else if (i == 1)
		{
			return aquarine;
		}
		else if (i == 2)
		{
			return sulfur;
		}
		else if (i == 3)
		{
			return hedrox;
		}
		else if (i == 4)
		{
			return malleon;
		}
		else if (i == 5)
		{
			return toxid;
		}
		else
		{
			return pureum;
		}

	}

	public void LoadResults()
	{
		// Data is saved before the Results scene replaces this one.
		DataManager.Instance.Save(true);
		SceneManager.LoadScene("Results");
	}


}
