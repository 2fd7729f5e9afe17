/*
 * Casts a ray from the screen centre through this object's camera and spawns a dust effect at the
 * first hit point; a miss spawns nothing.
 */
using UnityEngine;
using DG.Tweening;

public class ShootScript : MonoBehaviour {
    private Camera thisCamera;

    public Transform PSDustPrefab;

    private void Start() {
        thisCamera = GetComponent<Camera>();
    }

    public void ShootWeapon() {
        RaycastHit hit;
        if(Physics.Raycast(thisCamera.ScreenPointToRay(new Vector2 (Screen.width/2, Screen.height/2)), out hit, Mathf.Infinity)) {
            Instantiate(PSDustPrefab, hit.point, Quaternion.identity);
        }
    }
}
