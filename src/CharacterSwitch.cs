/*
 * Moves the player between the child points of the objective set's ViewPoints transform, stepping
 * forward or backward and wrapping at both ends. Init fills the point array and must run before
 * SwitchCharacter uses it. The spawn point's index becomes the starting point. Each switch sets
 * inTransition, which blocks further switches as well as zoom and toggle requests until Update
 * clears it. With camera blending on, switchCam stands in while its position lerps toward mainCam,
 * and then mainCam and touchLook take over again.
 */
using DG.Tweening;
using UnityEngine;

public class CharacterSwitch : MonoBehaviour {
    [Header("main/other settings")]
    public TouchLook touchLook;
    public Player thePlayer;
    public Camera mainCam;
    public Camera switchCam;

    Quaternion def;
    Quaternion currentRot;
    public Transform viewPoints;

    private int currTowerIndex;
    private Transform[] watchTower;

    float startTime;
    float journeyLength;

    public bool inTransition;

    [Header("Character switch variables")]
    public bool useCameraSlerp = true;
    public float cameraLerpSpeed = 1;

    private void OnEnable() {
        thePlayer = FindObjectOfType(typeof(Player)) as Player;
    }

    public void Init() {
        
        viewPoints = LevelManager.instance.currentObjectiveSet.ViewPoints;
        def = mainCam.transform.localRotation;

        watchTower = new Transform[viewPoints.childCount];
        for(int i = 0; i < viewPoints.childCount; i++) {

            watchTower[i] = viewPoints.GetChild(i);
            // If no child matches the spawn, the index keeps its earlier value.
            if(LevelManager.instance.currentObjectiveSet.PlayerSpawn == watchTower[i]) {
                currTowerIndex = i;
            }

        }
        SwitchCharacter(0);

        // Putting switchCam on mainCam after the first switch leaves nothing to blend, so that
        // transition ends on the first Update after the game starts.
        switchCam.transform.position = mainCam.transform.position;
        mainCam.fieldOfView = 60;
        mainCam.transform.localPosition = new Vector3(mainCam.transform.localPosition.x, mainCam.transform.localPosition.y, 0);
        
        touchLook.zoomedSenstivity = 1;
    }

    public void SwitchCharacter(int side) {
        if(inTransition) {
            return;
        }
        // With 4 points, index 3 plus 1 wraps to 0 and index 0 minus 1 wraps to 3.
        currTowerIndex += side;

        if(currTowerIndex > viewPoints.childCount - 1) {
            currTowerIndex = 0;
        }
        else if(currTowerIndex < 0) {
            currTowerIndex = viewPoints.childCount - 1;
        }

        if(useCameraSlerp) {
            mainCam.enabled = false;
            switchCam.enabled = true;
            touchLook.enabled = false;
            startTime = Time.unscaledTime;
            journeyLength = Vector3.Distance(switchCam.transform.position, mainCam.transform.position);
        }

        inTransition = true;

        thePlayer.transform.position = watchTower[currTowerIndex].transform.position;

        thePlayer.transform.LookAt(viewPoints);
        thePlayer.transform.eulerAngles = new Vector3(0, thePlayer.transform.eulerAngles.y, 0);
    }

    private void Update() {
        if(!GameManager.instance.GameStarted) {
            return;
        }
        if(inTransition && useCameraSlerp) {

            // The factor grows with unscaled time, so Time.timeScale has no effect. At
            // cameraLerpSpeed 1 it reaches 1 after one second, which places switchCam on mainCam.
            float distCovered = (Time.unscaledTime - startTime) * cameraLerpSpeed;
            switchCam.transform.position = Vector3.Lerp(switchCam.transform.position, mainCam.transform.position, distCovered);

            float dist = Vector3.Distance(switchCam.transform.position, mainCam.transform.position);
            // Within 0.2 units the blend ends and switchCam takes mainCam's angles.
            if(dist < 0.2) {
                inTransition = false;
                switchCam.transform.eulerAngles = mainCam.transform.eulerAngles;
                touchLook.enabled = true;
                mainCam.enabled = true;
                switchCam.enabled = false;
            }

        }
        else if(inTransition && !useCameraSlerp) {
            // Without blending, the transition ends on the first Update that sees it, after the
            // player is re-aimed at ViewPoints with only its yaw kept.
            thePlayer.transform.LookAt(viewPoints);
            thePlayer.transform.eulerAngles = new Vector3(0, thePlayer.transform.eulerAngles.y, 0);
            inTransition = false;
        }

        currentRot = transform.rotation;
    }
}
