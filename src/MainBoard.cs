/*
 * Builds a random six-part recipe and writes it on the board. Two draws without replacement come
 * from a pool of pyrite, aquarine and sulfur. Malleon, hedrox and toxid are then added, and four
 * more draws empty the pool. The stored and displayed order is element1, infused1, element2,
 * infused2, element3, infused3.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class MainBoard : MonoBehaviour
{
    public Element element1;
    public Element element2;
    public Element element3;

    public Element infusedElement1;
    public Element infusedElement2;
    public Element infusedElement3;

    private GameManager gm;

    public TextMeshPro element1Text;
    public TextMeshPro element2Text;
    public TextMeshPro element3Text;

    public TextMeshPro infusedElementText1;
    public TextMeshPro infusedElementText2;
    public TextMeshPro infusedElementText3;

    /// <summary>
    /// Drawn from and emptied in Start; both lists are appended to, so they are expected to start
    /// empty.
    /// </summary>
    public List<Element> possibleElement;
    public List<Element> correctRecipe;

    // Start is called before the first frame update
    void Start()
    {
        gm = FindObjectOfType<GameManager>();

        possibleElement.Add(gm.pyrite);
        possibleElement.Add(gm.aquarine);
        possibleElement.Add(gm.sulfur);
        // Random.Range with int arguments excludes the upper bound, so the index always lies in
        // the list. Remove then takes out that same element, so no element is picked twice.
        element1 = possibleElement[Random.Range(0, possibleElement.Count)];
        possibleElement.Remove(element1);


        infusedElement1 = possibleElement[Random.Range(0, possibleElement.Count)];
        possibleElement.Remove(infusedElement1);

        // The one first-pool element not drawn stays in the pool, so it can still turn up as
        // element2, element3 or a later infusion.
        possibleElement.Add(gm.malleon);
        possibleElement.Add(gm.hedrox);
        possibleElement.Add(gm.toxid);

        element2 = possibleElement[Random.Range(0, possibleElement.Count)];
        possibleElement.Remove(element2);

        element3 = possibleElement[Random.Range(0, possibleElement.Count)];
        possibleElement.Remove(element3);

        infusedElement2 = possibleElement[Random.Range(0, possibleElement.Count)];
        possibleElement.Remove(infusedElement2);

        infusedElement3 = possibleElement[Random.Range(0, possibleElement.Count)];
        possibleElement.Remove(infusedElement3);


        // This order is the recipe order kept in correctRecipe for later comparison.
        correctRecipe.Add(element1);
        correctRecipe.Add(infusedElement1);
        correctRecipe.Add(element2);
        correctRecipe.Add(infusedElement2);
        correctRecipe.Add(element3);
        correctRecipe.Add(infusedElement3);



        // The commas make the three base texts read as one list on the board.
        element1Text.text = element1.name + ",";
        element2Text.text = element2.name + ",";
        element3Text.text = element3.name;

        infusedElementText1.text = infusedElement1.name + "-infused";
        infusedElementText2.text = infusedElement2.name + "-infused";
        infusedElementText3.text = infusedElement3.name + "-infused";


    }
}
