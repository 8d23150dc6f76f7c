/*
 * Builds a six-entry recipe from the three held matters once all three holders are filled and all
 * three doors are shut, and compares it with the main board's recipe when asked. Update polls
 * holders and doors each frame; it creates the recipe on entering that state and clears it when
 * any holder empties or any door opens, so hasRecipe tracks whether currentRecipe is filled.
 * CheckRecipe is called by the press button and passes the verdict to the palette.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExtractorBehavior : MonoBehaviour
{
    public ObjectHolder holder1;
    public ObjectHolder holder2;
    public ObjectHolder holder3;
    public Matter matter1;
    public Matter matter2;
    public Matter matter3;
    public ExtractorDoor door1;
    public ExtractorDoor door2;
    public ExtractorDoor door3;

    /// <summary>
    /// Filled in holder order, each matter adding its element and then its infused element, giving
    /// [m1.element, m1.infused, m2.element, m2.infused, m3.element, m3.infused].
    /// </summary>
    public List<Element> currentRecipe;

    public bool hasRecipe;

    public MainBoard mainBoard;
    public ExtractorPaletteBehavior palette;

    private void Start()
    {
        mainBoard = FindObjectOfType<MainBoard>();
        palette = FindObjectOfType<ExtractorPaletteBehavior>();
    }

    private void Update()
    {
        if(holder1.holdsObject && holder2.holdsObject && holder3.holdsObject && !door1.isOpen && !door2.isOpen && !door3.isOpen)
        {
            if (!hasRecipe)
            {
                CreateRecipe();
            }
        }
        else
        {
            if (hasRecipe)
            {
                RemoveRecipe();
            }
            
        }
    }

    /// <summary>
    /// Update calls this only while hasRecipe is false, so it runs once for each filled-and-closed
    /// state, and RemoveRecipe's Clear keeps a later state from appending to old entries.
    /// </summary>
    void CreateRecipe()
    {
        hasRecipe = true;

        matter1 = holder1.heldObject.GetComponent<Matter>();
        matter2 = holder2.heldObject.GetComponent<Matter>();
        matter3 = holder3.heldObject.GetComponent<Matter>();

        currentRecipe.Add(matter1.element);
        currentRecipe.Add(matter1.infusedElement);
        currentRecipe.Add(matter2.element);
        currentRecipe.Add(matter2.infusedElement);
        currentRecipe.Add(matter3.element);
        currentRecipe.Add(matter3.infusedElement);
    }

    void RemoveRecipe()
    {
        hasRecipe = false;
        currentRecipe.Clear();
    }

    public void CheckRecipe()
    {
        if (RecipeIsCorrect())
        {
            palette.OpenVictory();
        }
        else
        {
            palette.OpenDefeat();
        }
    }

    public bool RecipeIsCorrect()
    {
        // Compares position by position, so the same three matters placed in different holders do
        // not match. Both lists need at least six entries for this indexing.
        if (currentRecipe[0] == mainBoard.correctRecipe[0] && currentRecipe[1] == mainBoard.correctRecipe[1] && currentRecipe[2] == mainBoard.correctRecipe[2] && currentRecipe[3] == mainBoard.correctRecipe[3] && currentRecipe[4] == mainBoard.correctRecipe[4] && currentRecipe[5] == mainBoard.correctRecipe[5])
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
