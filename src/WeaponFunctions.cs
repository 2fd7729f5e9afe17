/*
 * Runs the scoped-view mechanics for the player's weapon: zoom, camera sway, a breath meter and
 * recoil. SetData or Init copies sway, recoil and zoom values from the player's current weapon.
 * While the player is zoomed, Update drifts the camera toward random sway targets. Holding breath
 * stills the sway but drains the meter, and running out forces a doubled sway. GiveRecoil is
 * called by Player on each shot; it costs breath and sets a recoil sway target. ZoomWeapon and
 * ResetZoom tween the field of view and camera depth, and report the zoom state to Player and the
 * UI.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WeaponFunctions : MonoBehaviour {
    public Camera mainCam;
    public CharacterSwitch switchController;
    public Player thePlayer;

    //sway behaviour
    float currentSwayspeed;
    Vector2 swayAmount;
    Vector2 swayTowards;
    public Quaternion def;
    Quaternion currentRot;
    public float weaponSway;

    //hit anim
    public Image hitMarker;

    [Header("Weapon settings")]
    public float swaySpeed = 10;
    public float maxSway = 5;

    //breath mechanic
    [Space(10)]
    public Image breathImage;
    public bool holdBreath;
    /// <summary>
    /// breathLeft runs from 0 to 100. breathCOPY is the snapshot NewSwayTo reads, and it is
    /// refreshed only while breathAfectsSway is set, so clearing that flag freezes breath's effect
    /// at its last value.
    /// </summary>
    private float breathLeft = 100f;
    private float breathCOPY = 100f;
    [Tooltip("lower debreathspeed for more lung capacity")]
    public float debreathSpeed = 10;
    public float breathRecoverSpeed = 10;

    public bool breathAfectsSway = true;
    public float efectedAmount = 1;

    //zoom function
    [Space(10)]
    public float maxZoom;
    public float fovZoomed;
    public float zoomSpeed;
    public bool zoomedIn;

    //recoil
    [Space(10)]
    public float currentRecoil;

    /// <summary>
    /// fovZoomed here is the equipped scope's zoomLevel, while SetData reads it from the Database
    /// scope at the same index.
    /// </summary>
    public void Init() {
        holdBreath = false;
        zoomedIn = false;
        fovZoomed = thePlayer.myWeapon.allmyScopes[thePlayer.myWeapon.equipedScope].zoomLevel;
        weaponSway = thePlayer.myWeapon.SwayGravity;
        swaySpeed = thePlayer.myWeapon.SwaySpeed;
        currentRecoil = thePlayer.myWeapon.RecoilPower;
    }

    public void SetData() {
        fovZoomed = Database.instance.Scopes[thePlayer.myWeapon.equipedScope].zoomLevel;

        swaySpeed = thePlayer.myWeapon.SwaySpeed;
        
        weaponSway = thePlayer.myWeapon.SwayGravity;
        currentRecoil = thePlayer.myWeapon.RecoilPower;
    }

    private void Update() {
        if(!GameManager.instance.GameStarted) {
            return;
        }
        if(breathAfectsSway){
            breathCOPY = breathLeft;
        }
        if(zoomedIn) {
            breathImage.fillAmount = breathLeft / 100f;
            Vector2 swayCalc = WeaponVectorSway();

            //breathing
            if(holdBreath) {
                swayTowards = new Vector2(0, 0);
                // At debreathSpeed 10, a full meter lasts about 9.9 seconds before reaching 1 and
                // forcing the breath out.
                breathLeft -= debreathSpeed * Time.deltaTime;

                if(breathLeft <= 1) {
                    holdBreath = false;
                    // When the breath is forced out, the new sway target is doubled.
                    swayTowards = NewSwayTo() * 2;
                }
            }


            Quaternion target = Quaternion.Euler((def.x + swayCalc.x), (def.y + swayCalc.y), def.z);
            // Slerp clamps its factor to 1, and Time.time × swaySpeed passes 1 early in play, so
            // the camera takes the target each frame. The visible easing comes from the lerp in
            // WeaponVectorSway.
            mainCam.transform.localRotation = Quaternion.Slerp(mainCam.transform.localRotation, target, Time.time * (swaySpeed));
        }

        // Breath recovers whenever it is not held, whether zoomed or not, and the clamp below
        // keeps it within 0 to 100 after a shot's 20-point cost.
        if(!holdBreath) {
            if(breathLeft < 100) {
                breathLeft += breathRecoverSpeed * Time.deltaTime;
            }
        }
        breathLeft = Mathf.Clamp(breathLeft,0f,100f);
        currentRot = transform.rotation;
    }

    public void ZoomWeapon() {
        // Zoom requests are ignored during a point switch, so the zoom state does not change while
        // the transition cameras are swapped.
        if(switchController.inTransition) {
            return;
        }
        if(zoomedIn) {
            // Zooming out restores a 60-degree field of view and local z of 0, the values
            // CharacterSwitch.Init also sets. Zooming in tweens to fovZoomed and local z of 5.
            mainCam.DOFieldOfView(60, zoomSpeed);
            mainCam.transform.DOLocalMoveZ(0, zoomSpeed);
            holdBreath = false;
        }
        else {
            mainCam.DOFieldOfView(fovZoomed, zoomSpeed);
            mainCam.transform.DOLocalMoveZ(5, zoomSpeed);
        }
        zoomedIn = !zoomedIn;
        thePlayer.SetZoomState(zoomedIn);
        UIManager.instance.ToggleZoom(zoomedIn);
    }

    public void ResetZoom() {

        if(zoomedIn) {
            mainCam.DOFieldOfView(60, zoomSpeed);
            mainCam.transform.DOLocalMoveZ(0, zoomSpeed);
            holdBreath = false;
            zoomedIn = false;
            thePlayer.SetZoomState(zoomedIn);
            UIManager.instance.ToggleZoom(zoomedIn);
        }
    }

    //get a specific sway
    public Vector2 WeaponVectorSway() {
        swayAmount = Vector2.Lerp(swayAmount, swayTowards, currentSwayspeed * Time.deltaTime);

        if(!holdBreath) {
            // A new random target is drawn once the sway comes within 0.5 of the current one.
            // While breath is held, the target stays at zero.
            if(Mathf.Abs(Vector2.Distance(swayAmount, swayTowards)) < 0.5f) {
                swayTowards = NewSwayTo();
            }
        }

        return swayAmount;
    }

    //gets a new direction to sway towards
    private Vector2 NewSwayTo() {
        // Lower breath makes the sway faster and wider. For example, with breathCOPY 50 and
        // swaySpeed 10 the speed is 15 and the radius is weaponSway + 0.5.
        currentSwayspeed = swaySpeed * (1 + ((100 - breathCOPY)/100));
        Vector3 swayCalc = Random.insideUnitSphere * (weaponSway + ((100 - breathCOPY)/100));
        return new Vector2(swayCalc.x, swayCalc.y);
    }

    public void GiveRecoil() {
        holdBreath = false;
        // Recoil breaks a held breath and sets a fast sway toward an x offset of minus
        // currentRecoil. New random targets take over once the sway gets within 0.5 of it.
        breathLeft -= 20;
        currentSwayspeed = 20;
        swayTowards = new Vector2(-currentRecoil, 0);
    }

    public void showHitmarker() {
        // The marker turns white over 0.1 seconds, then the coroutine fades it to clear over 0.5
        // seconds.
        hitMarker.DOColor(Color.white, .1f);
        StartCoroutine(clearHitmarker());
    }

    IEnumerator clearHitmarker() {
        yield return new WaitForSeconds(.1f);
        hitMarker.DOColor(Color.clear, .5f);
    }
}
