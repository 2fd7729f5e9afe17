/*
 * Gives the CoverBoxes layer its own camera cull distance, leaving every other layer at the far
 * clip plane.
 */
using UnityEngine;

public class LayerDistance : MonoBehaviour {

    public float CoverObjects = 30;

    void Start() {
        var cam = GetComponent<Camera>();
        float[] distances = new float[32];
        distances[LayerMask.NameToLayer("CoverBoxes")] = CoverObjects;
        cam.layerCullDistances = distances;

    }	
}
