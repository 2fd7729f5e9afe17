/*
 * Flips a target object between active and inactive on request, and ignores the request while the
 * character switch is in transition.
 */
using UnityEngine;

public class ButtonRequestHandler : MonoBehaviour {

    public CharacterSwitch characterSwitch;

    public void TurnOnOff(Transform affected) {
        if(characterSwitch.inTransition) {
            return;
        }
        affected.gameObject.SetActive(!affected.gameObject.activeInHierarchy);
    }
}
