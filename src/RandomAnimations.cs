/*
 * Every 4 to 16 seconds, picks animationID 0, 1 or 2 on the animator and fires its startAnimation
 * trigger, then schedules the next switch.
 */
using UnityEngine;

public class RandomAnimations : MonoBehaviour {
    public Animator myAnimator;
    private int StartNewActivity;

    public void OnEnable() {
        StartNewActivity = Animator.StringToHash("startAnimation");
        // Cancelling first stops repeated enabling from running two timers at once.
        CancelInvoke("SwitchAnimation");
        Invoke("SwitchAnimation", Random.Range(4f, 16f)); 
    }

    void SwitchAnimation() {
        int animNum = Random.Range(0, 3);
        myAnimator.SetInteger("animationID", animNum);
        myAnimator.SetTrigger(StartNewActivity);

        Invoke("SwitchAnimation", Random.Range(4f, 16f)); 
    }
}
