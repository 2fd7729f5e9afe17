/*
 * Holds a normal and a highlighted material as inspector data for other code.
 */
using UnityEngine;

public class MaterialData : MonoBehaviour {

    public Material NormalMat;
    public Material HighlightedMat;

}
