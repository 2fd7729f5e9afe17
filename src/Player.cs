/*
 * Handles the player's shooting, zoom state and lock-on targeting. SetData takes the equipped
 * weapon from the Database using the customization index, loads stats, configures WeaponFunctions
 * and then initialises the CharacterSwitch. FireWeapon casts a ray through the screen centre and
 * kills the hit enemy according to the mission type. It then makes nearby tracked NPCs react and
 * spends explosive rounds. While the player is zoomed, FixedUpdate periodically checks which
 * GangMember is under the crosshair and keeps targetEnemy, the UI and the tutorial in step.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class Player : MonoBehaviour {
    public FirstPersonController playerController;
    public TouchLook m_touchLook;
    public Camera mainCam;
    public CharacterSwitch switchController;
    public WeaponFunctions weaponFunctions;
    public PlayerState playerState;
    public int weaponID;
    public Weapon myWeapon;
    public Database.CharacterStats myCharacter;
    public Character animationCharacter;

    public PlayerCustomization myCustomization;
    public PlayerCustomization NightCustomization;

    public LayerMask LockOnLayers;
    public LayerMask IgnoreLayers;

    private LayerMask LayerGround;

    public GangMember targetEnemy;
    public bool isRotating;
    private int lockOnCounter;
    private bool firing;
    private float fireStart;

    public Transform PSDustPrefab;
    public Transform PSExplotionPrefab;

    float currentBodyArmor;
    float maxBodyArmor;

    public int explosiveRounds;

    public enum PlayerState {
        Normal,
        Zoomed
    }

    void Start() {
        // Fields left unassigned in the Inspector fall back to components on the same object.
        if(playerController == null) {
            playerController = GetComponent<FirstPersonController>();
        }

        if(switchController == null) {
            switchController = GetComponent<CharacterSwitch>();
        }
    }

    public void SetData() {
        weaponID = 0;
        SetWeapon();

        myCharacter = Database.instance.GetPlayerStats();

        weaponFunctions.SetData();

        // NameToLayer gives a layer number, not a mask, and CheckLockOn compares it with the hit
        // object's layer number.
        LayerGround = LayerMask.NameToLayer("Default");

        switchController.Init();
    }

    public void SetZoomState(bool zoomed) {
        if(zoomed) {
            playerState = PlayerState.Zoomed;
        }
        else {
            playerState = PlayerState.Normal;
        }
    }

    public void SetWeapon() {
        myWeapon = Database.instance.Weapons[myCustomization.EquippedWeapon];

        // Resetting fireStart to -1 places the last shot far in the past, so the new weapon does
        // not inherit the old cooldown.
        fireStart = -1;

        myCustomization.SetWeapon(myWeapon.myIndex);
    }

    void Update() {
        // Holding Space calls FireWeapon every frame, so the FireRate check inside it sets the
        // real rate of fire.
        if(Input.GetKey(KeyCode.Space)) {
            FireWeapon();
        }

        if(GameManager.instance.GameStarted) {
            FireLogic();
        }
    }

    private void FireLogic() {

    }

    private void FixedUpdate() {
        if(playerState == PlayerState.Zoomed) {
            // The counter goes 0, 1, 2, 3 and then resets, so lock-on is checked on every fourth
            // FixedUpdate while zoomed.
            if(lockOnCounter > 2) {
                lockOnCounter = 0;
                CheckLockOn();
            }
            else {
                lockOnCounter++;
            }
        }
    }

    public void ForceQuitMovement() {
        playerController.ForceQuitMovement();
    }

    public void Reload() {
        if(myWeapon.CurrentClip == myWeapon.ClipSize) {
            return;
        }
    }

    public void ReloadComplete() {
        myWeapon.CurrentClip = myWeapon.ClipSize;
    }

    public void FireWeapon() {
        // With FireRate 0.5 and the last shot at 10.0, the next shot fires only once Time.time
        // passes 10.5.
        if(Time.time > (fireStart + myWeapon.FireRate)) {
            if(myWeapon.audio != null) {
                myWeapon.audio.Play();
            }
            weaponFunctions.GiveRecoil();

            RaycastHit hit;
            if(Physics.Raycast(mainCam.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2)), out hit, Mathf.Infinity)) {
                // A hit counts as an enemy if either the collider or its root has the Enemy tag,
                // while the NPC component is always looked up on the root.
                if(hit.collider.gameObject.CompareTag("Enemy") || hit.collider.transform.root.CompareTag("Enemy")) {

                    weaponFunctions.showHitmarker();

                    // Daily missions kill a DailyGangmember and other missions a GangMember.
                    // Killing a GangMember flagged willCommitCrime also completes the level event.
                    if(LevelManager.instance.DailyMission) {
                        DailyGangmember npc = hit.collider.transform.root.GetComponent<DailyGangmember>();
                        if(npc != null) {
                            npc.KillNPC(hit.point);
                        }
                    }
                    else {
                        GangMember npc = hit.collider.transform.root.GetComponent<GangMember>();
                        if(npc != null) {
                            npc.KillNPC(hit.point);
                            if(npc.willCommitCrime) {
                                LevelManager.instance.CompleteEvent();
                            }
                        }
                    }
                }
                else {

                    // An untagged collider under a DailyGangmember still kills it, and a collider
                    // named Base HumanHead marks the kill as a headshot for scoring.
                    if(hit.collider.transform.root.GetComponent<DailyGangmember>()) {
                        bool head = false;
                        if(hit.collider.gameObject.name == "Base HumanHead") {
                            head = true;
                        }
                        hit.collider.transform.root.GetComponent<DailyGangmember>().KillNPC(hit.point, head);
                        weaponFunctions.showHitmarker();
                    }
                    else {
                        Instantiate(PSDustPrefab, hit.point, Quaternion.identity);
                    }
                }
            }

            // Runs even when the raycast missed; then there is no impact and every NPC freezes.
            foreach(Transform NPC in ObjectiveManager.instance.NPCs) {
                // An NPC within the square root of 20, about 4.47 units, of the impact, and facing
                // it (positive dot product with its forward), changes behaviour. Every other NPC
                // freezes. Each tracked NPC needs a GangMember component.
                if(hit.collider != null && (hit.point - NPC.transform.position).sqrMagnitude <= 20 && Vector3.Dot(NPC.transform.TransformDirection(Vector3.forward), (hit.point - NPC.transform.position)) > 0) {
                    NPC.GetComponent<GangMember>().ChangeBehaviour();
                }
                else {
                    NPC.GetComponent<GangMember>().Freeze();
                }
            }

            // The shot counts in campaign stats whether or not it hit anything.
            LevelManager.instance.campaignStats.ShotsFired++;
            fireStart = Time.time;


            // Explosive rounds apply only while a wave is active; each shot that hits something
            // spends one and kills every tracked member within the same 20 squared-distance radius.
            if(WaveManager.instance.currSettings && hit.collider != null) {
                if(explosiveRounds > 0) {
                    explosiveRounds--;

                    Instantiate(PSExplotionPrefab, hit.point, Quaternion.Euler(-90, 0, 0));

                    // A member already killed by the direct hit returns early from its own dead
                    // check, so it does not score twice.
                    foreach(DailyGangmember member in WaveManager.instance.currSettings.gangmemberTracker) {
                        if((hit.point - member.transform.position).sqrMagnitude <= 20) {
                            weaponFunctions.showHitmarker();
                            member.KillNPC(hit.point);
                        }
                    }
                }
            }
        }
    }

    public void StartFiring() {
        firing = true;
    }

    public void StopFiring() {
        firing = false;
        // Stopping fire also drops the zoom.
        weaponFunctions.ResetZoom();
    }

    public void CheckLockOn() {
        RaycastHit hit;

        int x = Screen.width / 2;
        int y = Screen.height / 2;

        Ray ray = mainCam.ScreenPointToRay(new Vector3(x, y));
        // A hit on the ground layer clears the target. A hit on any other layer sets the target
        // only if its root has a GangMember; otherwise the current target is kept.
        LayerMask layerMask = LockOnLayers | IgnoreLayers;

        Debug.DrawRay(ray.origin, ray.direction, Color.green);
        if(Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask)) {
            if(hit.transform.gameObject.layer != LayerGround) {
                GangMember npc = hit.collider.transform.root.GetComponent<GangMember>();
                if(npc != null) {
                    SetTarget(npc);
                }
            }
            else {
                ResetTarget();
            }
        }
        else {
            ResetTarget();
        }
    }

    public void ResetTarget() {
        // With no current target this returns at once and leaves the UI state as it is.
        if(targetEnemy == null) {
            return;
        }
        targetEnemy.animationCharacter.SetTargetted(false);
        UIManager.instance.targettedNPC = null;
        if(UIManager.instance.ScannedTarget != null) {
            UIManager.instance.ScannedTarget.SetActive(false);
        }
        targetEnemy = null;
    }

    public void SetTarget(GangMember target) {
        // The old target is cleared first so its highlight and the scanned marker reset before the
        // new one is set, even when the new target is the same NPC.
        if(targetEnemy != null) {
            ResetTarget();
        }

        targetEnemy = target;
        UIManager.instance.targettedNPC = target;
        if(UIManager.instance.ScannedTarget != null) {
            UIManager.instance.ScannedTarget.SetActive(true);
        }

        // The on-character targeted highlight is used only outside daily missions, though the UI
        // marker is shown in both.
        if(!LevelManager.instance.DailyMission) {
            targetEnemy.animationCharacter.SetTargetted(true);
        }

        if(TutorialManager.instance != null) {
            TutorialManager.instance.LockOn();
        }
    }

    public void AdjustSpawnRotation(Transform spawn) {
        m_touchLook.ForceRotation(spawn.eulerAngles);
    }
}
