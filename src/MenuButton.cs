/*
 * Drives one entry of a vertical keyboard menu. Buttons are linked through aboveButton and
 * belowButton. Only the selected button reacts: arrow keys pass selection to a neighbour, and
 * Return runs the action for its ButtonType. Selection is shown by fading the text colour toward
 * highlightColor and turning on particles; deselection fades back to the starting colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MenuButton : MonoBehaviour
{
    public TextMeshPro highlightedText;
    public Color highlightColor;
    private Color baseColor;
    public GameObject highlightParticles;

    public bool firstButton;
    public bool selected;

    public MenuButton aboveButton;
    public MenuButton belowButton;

    public ButtonType type;

    private MenuManager menuManager;

    /// <summary>
    /// Per-step colour change shared by FadeIn and FadeOut.
    /// </summary>
    private Color increment;

    // Start is called before the first frame update
    void Start()
    {
        menuManager = FindObjectOfType<MenuManager>();
        baseColor = highlightedText.color;
        if (firstButton)
        {
            // The first button is selected at once, so keys already work during the 3 s wait. The
            // highlight then fades in over 2 s in 100 steps, and particles start 1 s after the
            // fade begins.
            StartCoroutine("InitialActivation");
        }
        else
        {
            Unselect();
        }
    }

    private IEnumerator InitialActivation()
    {
        selected = true;
        yield return new WaitForSeconds(3);
        StartCoroutine(FadeIn(2, 100));
        yield return new WaitForSeconds(1);
        highlightParticles.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (selected)
        {
            if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                // The current button is unselected before the neighbour is selected, so one key
                // release moves the selection by only one step.
                Unselect();
                belowButton.Select();
            }

            else if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                Unselect();
                aboveButton.Select();
            }

            else if(Input.GetKeyUp(KeyCode.Return))
            {
                Activate();
            }                
        }
    }

    public void Activate()
    {
        print("Activating !");
        if(type == ButtonType.credits)
        {
            Unselect();
            // The credits action runs the EndMenu coroutine on the MenuManager itself. Button
            // types other than credits and quit do nothing.
            menuManager.StartCoroutine("EndMenu");
        }

        else if(type == ButtonType.quit)
        {
            StartCoroutine("WaitAndQuit");
        }
    }

    private IEnumerator WaitAndQuit()
    {
        // Saves before quitting, then waits 0.1 s before calling Application.Quit.
        DataManager.Instance.Save(false);
        yield return new WaitForSeconds(0.1f);
        Application.Quit();
    }

    private IEnumerator WaitAndSelect()
    {
        StartCoroutine(FadeIn(0.2f, 10));
        // selected is set only at the end of the frame, after every Update has run. That way the
        // arrow release that moved the selection here is not handled again by this button in the
        // same frame.
        yield return new WaitForEndOfFrame();
        selected = true;
        highlightParticles.SetActive(true);
    }

    public void Select()
    {
        StartCoroutine("WaitAndSelect");
    }

    public void Unselect()
    {
        selected = false;
        highlightParticles.SetActive(false);
        StartCoroutine(FadeOut(0.2f, 10));
    }

    private IEnumerator FadeIn(float time, int iterations)
    {

        // Splits the gap to the target colour into equal steps: FadeIn(0.2f, 10) adds a tenth of
        // the gap every 0.02 s.
        increment = (highlightColor - highlightedText.color) / iterations;
        for (int i = 0; i < iterations; i++)
        {
            highlightedText.color += increment;
            yield return new WaitForSeconds(time/iterations);
        }
    }

    private IEnumerator FadeOut(float time, int iterations)
    {

        increment = (baseColor - highlightedText.color) / iterations;
        for (int i = 0; i < iterations; i++)
        {
            highlightedText.color += increment;
            yield return new WaitForSeconds(time / iterations);
        }
    }
}
