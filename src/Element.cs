/*
 * Stores one element's settings as a ScriptableObject asset: name, score, materials, colors and
 * the manipulation factor used in infusion timing.
 */
using UnityEngine;
[CreateAssetMenu]
public class Element : ScriptableObject
{
    //SET UP
    public string elementName;

    //GAMEPLAY
    public int score;
    public Material waterMaterial;
    public Color particleColor;
    public Color smudgeColor;
    public Material material;
    public int manipulationFactor;

}
