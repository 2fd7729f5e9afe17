using UnityEngine;

public class Character : MonoBehaviour {

    /// <summary>
    /// Filler states must stay after StandingUp and in this order: GangMember.SetFiller maps
    /// FillerType to Idle + index (Idle = 3 … Cheer = 7), and ResetValues treats anything above
    /// StandingUp as a filler.
    /// </summary>
    public enum animState {
        Other,
        Surrendering,
        StandingUp,
        Idle,
        IdleAndTalking,
        Exercise,
        Dance,
        Cheer
    }

    public Animator animator;
    /// <summary>
    /// Read by GangMember to time standing up after a surrender, and saved and restored around a
    /// surrender.
    /// </summary>
    public animState curState;

    // Use this for initialization
    public virtual void OnEnable () {

    }
	
	public virtual void FixedUpdate () {
		
	}

    public virtual void EnableRagdoll() {

    }

    public virtual void DisableRagdoll() {

    }

    public virtual void GetShot(Vector3 point) {

    }

    public virtual void SetWalkSpeed(float speed) {

    }

    public virtual void SetWalking(float speed) {

    }

    public virtual void SetProvoking() {

    }

    public virtual void SetShanking() {

    }

    public virtual void GetShanked() {

    }

    public virtual void SetSurrender(bool isTrue) {

    }

    public virtual void ResetValues() {

    }

    /// <summary>
    /// When newActivity is true, the subclass fires the StartNewActivity trigger so the animator
    /// leaves its current clip.
    /// </summary>
    public virtual void SetFiller(animState toState, bool newActivity = false) {

    }

    public virtual void SetPlayerState(int state) {

    }

    public virtual void SetLOD(bool state) {

    }

    public virtual void BecameVisible(bool isTrue) {

    }

    public virtual void SetTargetted(bool isTrue) {

    }

    public virtual void SetNight(bool isTrue) {

    }
}
