/*
 * Shows one scope and one silencer model on a weapon and hides the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponAttachments : MonoBehaviour {

    public List<GameObject> Scopes = new List<GameObject>();
    public List<GameObject> Silencers = new List<GameObject>();

    /// <summary>
    /// Each list is handled on its own; an index outside the list, such as -1, hides every entry in
    /// that list.
    /// </summary>
    public void SetAttachments(int _scope, int _silencer) {
        for (int i = 0; i < Scopes.Count; i++) {
            if (i == _scope) {
                Scopes[i].SetActive(true);
            }
            else {
                Scopes[i].SetActive(false);
            }
        }

        for (int i = 0; i < Silencers.Count; i++) {
            if (i == _silencer) {
                Silencers[i].SetActive(true);
            }
            else {
                Silencers[i].SetActive(false);
            }
        }
    }
}
