/*
 * Shows the grid's residue element as a coloured smudge with sound. Each frame it takes the
 * element's smudgeColor at full opacity and writes it to the smudge material. Water and pureum
 * instead reset the material to noColor. The smudge sound switches on when a coloured smudge is
 * applied and off for water. A nox residue also unmutes a separate nox hum.
 */
using UnityEngine;

public class SmudgeMarks : MonoBehaviour
{
    public Material smudgeMaterial;
    public Element element;
    private GameManager gm;
    public Color noColor;
    private Color currentColor;
    public AudioSource smudgeSound;
    public float smudgeVolume;
    public AudioSource noxSound;

    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // element is used before any check, so it must be assigned before the first Update;
        // SaltGrid sets it every frame.
        currentColor = element.smudgeColor;
        currentColor.a = 1f;
        if(element != gm.water)
        {
            if(element != gm.pureum)
            {
                // The colour and smudge sound are written only when the colour differs, so an
                // unchanged element costs only a comparison.
                if (smudgeMaterial.color != currentColor)
                {
                    smudgeMaterial.color = currentColor;
                    if (smudgeSound.volume != smudgeVolume)
                    {
                        smudgeSound.volume = smudgeVolume;
                    }
                }
            }
            else if(smudgeMaterial.color != noColor)
            {
                smudgeMaterial.color = noColor;
            }
            
        }
        else
        {
            if (smudgeMaterial.color != noColor)
            {
                smudgeMaterial.color = noColor;
            }
            if(smudgeSound.volume != 0)
            {
                smudgeSound.volume = 0;
            }
        }
        // The nox hum is set every frame, independent of the colour branches above.
        if(element == gm.nox)
        {
            noxSound.volume = 0.2f;
        }
        else
        {
            noxSound.volume = 0;
        }

    }
}
