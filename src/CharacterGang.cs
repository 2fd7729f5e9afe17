/*
 * Animates one gang character model on behalf of GangMember by turning its calls into Animator
 * parameters, ragdoll toggles, prop visibility, detail-mesh swaps and material changes. OnEnable
 * caches the trigger hashes and starts the model at low detail with physics off. curState records
 * which activity is playing. SetSurrender saves that state in prevState so ResetValues can return
 * to it after a surrender. FixedUpdate picks new idle and cheer variants at random intervals.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterGang : Character {

    public SkinnedMeshRenderer HighDetailMesh;
    public SkinnedMeshRenderer LowDetailMesh;

    public Material UnscannedMaterial;
    public Material ScannedMaterial;
    public Material TargettedMaterial;
    public Material NightMaterial;

    public Rigidbody Pelvis;
    public BoxCollider myCollider;
    public BoxCollider HitCollider;

    /// <summary>
    /// Every entry must be assigned, because both ragdoll methods set isKinematic on each element.
    /// </summary>
    public Rigidbody[] myRagdoll = new Rigidbody[11];
    /// <summary>
    /// SetItems toggles these props. SmallWeights entries must be non-null, but BigWeights may be
    /// missing.
    /// </summary>
    public List<GameObject> SmallWeights = new List<GameObject>();
    public GameObject BigWeights;
    public GameObject Knife;

    /// <summary>
    /// Animator parameter hashes for the triggers, filled in OnEnable.
    /// </summary>
    private int StartNewActivity;
    private int IsKnifeStabing;
    private int IsStabbed;
    private int IsTaunting;
    private animState prevState;

    /// <summary>
    /// Filler reroll timer. Each time it expires, a new random delay of 2.5 to 15 s starts.
    /// </summary>
    private float changeFillerStart;
    private float changeCooldown;

    // Use this for initialization
    public override void OnEnable() {
        // Each enable starts the model at low detail and animator-driven, with no activity
        // recorded.
        HighDetailMesh.gameObject.SetActive(false);
        LowDetailMesh.gameObject.SetActive(true);
        DisableRagdoll();

        StartNewActivity = Animator.StringToHash("StartNewActivity");
        IsKnifeStabing = Animator.StringToHash("IsKnifeStabing");
        IsStabbed = Animator.StringToHash("IsStabbed");
        IsTaunting = Animator.StringToHash("IsTaunting");

        curState = animState.Other;

        changeFillerStart = Time.time;
        changeCooldown = UnityEngine.Random.Range(2.5f, 15f);
    }

    public override void FixedUpdate() {
        // Only Idle, IdleAndTalking and Cheer are rerolled. They are rerolled without newActivity,
        // so only their variant parameters change and no StartNewActivity trigger fires. Exercise
        // and Dance keep their pick, and the timer restarts whatever the state.
        if (changeFillerStart + changeCooldown < Time.time) {
            if (curState == animState.Idle || curState == animState.IdleAndTalking || curState == animState.Cheer) {
                SetFiller(curState);
            }
            changeFillerStart = Time.time;
            changeCooldown = UnityEngine.Random.Range(2.5f, 15f);
        }
    }

    public override void DisableRagdoll() {
        foreach (Rigidbody rb in myRagdoll) {
            // Kinematic bodies follow the animated bones, and the box collider stands in while the
            // animator runs.
            rb.isKinematic = true;
        }

        myCollider.enabled = true;
        animator.enabled = true;
    }

    public override void EnableRagdoll() {
        // Physics takes over here: the animator and box collider are turned off so the bodies move
        // freely.
        foreach (Rigidbody rb in myRagdoll) {
            rb.isKinematic = false;
        }

        myCollider.enabled = false;
        animator.enabled = false;
    }

    public override void GetShot(Vector3 point) {
        // Pushes the pelvis along the line from the hit point toward the character's root with a
        // fixed force of 7500.
        Pelvis.AddForceAtPosition((transform.position - point).normalized * 7500, point);
    }

    public override void SetWalkSpeed(float speed) {
        animator.SetFloat("MovingSpeed", speed);
    }

    public override void SetWalking(float speed) {
        // Each action first hides all props; only SetFiller's Exercise case shows them again.
        SetItems(false);
        animator.SetFloat("AnimationSpeed", 1);
        animator.SetFloat("MovingSpeed", speed);
        animator.SetBool("IsMoving", true);
        animator.SetTrigger(StartNewActivity);
        // Walking is not a filler, so FixedUpdate stops rerolling and ResetValues skips SetFiller.
        curState = animState.Other;
    }

    public override void SetProvoking() {
        SetItems(false);
        animator.SetFloat("AnimationSpeed", 1);
        animator.SetTrigger(IsTaunting);
    }

    public override void SetShanking() {
        SetItems(false);
        // The stab plays at half speed, and the knife is shown after the other props are hidden.
        animator.SetFloat("AnimationSpeed", 0.5f);
        animator.SetTrigger(IsKnifeStabing);
        Knife.SetActive(true);
    }

    public override void GetShanked() {
        SetItems(false);
        animator.SetFloat("AnimationSpeed", 1);
        animator.SetTrigger(IsStabbed);
    }

    public override void SetSurrender(bool isTrue) {
        SetItems(false);
        animator.SetBool("IsSurrendering", isTrue);
        // prevState keeps the state from before the surrender, so standing up or surrendering again
        // does not overwrite what ResetValues restores.
        if (curState != animState.Surrendering && curState != animState.StandingUp) {
            prevState = curState;
        }
        if (isTrue) {
            animator.SetFloat("AnimationSpeed", 1);
            // Coming from StandingUp, only the speed flips back to 1 and no new StartNewActivity
            // trigger is fired.
            if (curState != animState.StandingUp) {
                animator.SetTrigger(StartNewActivity);
            }
            curState = animState.Surrendering;
        } else {
            // A speed of -1 plays the surrender backwards as the stand-up.
            animator.SetFloat("AnimationSpeed", -1);
            curState = animState.StandingUp;
        }
    }

    public override void ResetValues() {
        // Undoes the -1 speed set for standing up.
        animator.SetFloat("AnimationSpeed", 1);
        curState = prevState;
        // Only filler states are reapplied, and they are reapplied without newActivity.
        if (curState > animState.StandingUp) {
            SetFiller(curState);
        }
    }

    /// <summary>
    /// Sets variant parameters for each state: IdleID 1–4 for Idle and 5–6 for IdleAndTalking,
    /// ExercicesID 1–5, DanceId fixed at 5 for Dance and 1–2 for Cheer. The integer Random.Range
    /// excludes its upper bound. The idle states use the locomotion setup at MovingSpeed 0. Other,
    /// Surrendering and StandingUp only hide props and set curState.
    /// </summary>
    public override void SetFiller(animState toState, bool newActivity = false) {
        SetItems(false);
        curState = toState;
        switch (curState) {
            case animState.Idle:
                animator.SetFloat("MovingSpeed", 0);
                animator.SetBool("IsMoving", true);
                animator.SetInteger("IdleID", UnityEngine.Random.Range(1, 5));
                if (newActivity) {
                    animator.SetTrigger(StartNewActivity);
                }
                break;
            case animState.IdleAndTalking:
                animator.SetFloat("MovingSpeed", 0);
                animator.SetBool("IsMoving", true);
                animator.SetInteger("IdleID", UnityEngine.Random.Range(5, 7));
                if (newActivity) {
                    animator.SetTrigger(StartNewActivity);
                }
                break;
            case animState.Exercise:
                animator.SetBool("IsMoving", false);
                int exercice = UnityEngine.Random.Range(1, 6);
                animator.SetInteger("ExercicesID", exercice);
                if (newActivity) {
                    animator.SetTrigger(StartNewActivity);
                }
                // Exercise 4 shows only the big weights, 3 and 5 show only the small ones, and the
                // others show none.
                if (exercice == 4) {
                    SetItems(false, true);
                } else if (exercice == 3 || exercice == 5) {
                    SetItems(true, true);
                } else {
                    SetItems(false);
                }
                break;
            case animState.Dance:
                animator.SetBool("IsMoving", false);
                animator.SetInteger("DanceId", 5);
                if (newActivity) {
                    animator.SetTrigger(StartNewActivity);
                }
                break;
            case animState.Cheer:
                animator.SetBool("IsMoving", false);
                animator.SetInteger("DanceId", UnityEngine.Random.Range(1, 3));
                if (newActivity) {
                    animator.SetTrigger(StartNewActivity);
                }
                break;
        }
    }

    public void SetItems(bool state, bool diffState = false) {
        // diffState gives the big weights the opposite of state; for example, SetItems(false,
        // true) hides the small weights and shows the big ones.
        bool bigState = (diffState) ? !state : state;
        foreach (GameObject weight in SmallWeights) {
            weight.SetActive(state);
        }
        if (BigWeights != null) {
            BigWeights.SetActive(bigState);
        }
    }

    public override void SetPlayerState(int state) {
        animator.SetInteger("PlayerState", state);
    }

    /// <summary>
    /// true shows the high-detail mesh and hides the low one.
    /// </summary>
    public override void SetLOD(bool state) {
        HighDetailMesh.gameObject.SetActive(state);
        LowDetailMesh.gameObject.SetActive(!state);
    }

    public override void BecameVisible(bool isTrue) {
        // Only a zoomed player gets high detail for visible characters; otherwise low detail is
        // forced whatever isTrue is.
        if (GameManager.instance.player.playerState == Player.PlayerState.Zoomed) {
            if (HighDetailMesh.gameObject.activeSelf == isTrue) {
                return;
            }
            HighDetailMesh.gameObject.SetActive(isTrue);
            LowDetailMesh.gameObject.SetActive(!isTrue);
        } else {
            HighDetailMesh.gameObject.SetActive(false);
            LowDetailMesh.gameObject.SetActive(true);
        }
    }

    public override void SetTargetted(bool isTrue) {
        // Only the high-detail mesh changes here, and clearing the target applies
        // UnscannedMaterial.
        Material newMaterial = (isTrue) ? TargettedMaterial : UnscannedMaterial;
        HighDetailMesh.material = newMaterial;
    }

    public override void SetNight(bool isTrue) {
        // Night applies to both meshes, and false applies UnscannedMaterial.
        Material newMaterial = (isTrue) ? NightMaterial : UnscannedMaterial;
        LowDetailMesh.material = newMaterial;
        HighDetailMesh.material = newMaterial;
    }
}
