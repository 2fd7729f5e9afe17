/*
 * Forwards the renderer's visibility callbacks to the assigned Character so it can swap detail
 * meshes.
 */
using UnityEngine;

public class LODCharacter : MonoBehaviour {

    public Character myCharacter;

    private void OnBecameInvisible() {
        myCharacter.BecameVisible(false);
    }

    private void OnBecameVisible() {
        myCharacter.BecameVisible(true);
    }
}
