/*
 * Shows a random tip each time it is enabled; the list needs at least one entry, since Range(0, 0)
 * gives index 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LoadingScreenTip : MonoBehaviour {

    public Text textContainer;
    public List<string> LoadingTips = new List<string>();

    void OnEnable()
    {
        textContainer.text = LoadingTips[UnityEngine.Random.Range(0, LoadingTips.Count)];
    }
}
