/*
 * Base movement for NPCs. A subclass sets startPos, endPos, startTime and journeyLength and calls
 * UpdateMoveLogic each frame. MoveNPC then steps toward endPos at MoveSpeed, turns to face it,
 * reports progress in fracJourney and calls UpdatePoint on arrival.
 */
using UnityEngine;

public class NPC : MonoBehaviour {
    public Character animationCharacter;

    public float MoveSpeed = 1.5f;

    private int updateCounter = 0;
    private Player player;

    public Node fromPoint;
    public Node toPoint;

    protected Vector3 startPos = Vector3.zero;
    protected Vector3 endPos = Vector3.zero;
    protected float startTime;
    protected float journeyLength;
    protected float fracJourney;

    private Quaternion targetRotation;
    private float rotateSpeed = 3;
    private bool completed;

    public Transform healthBarPoint;
    public Transform lockOnPoint;

    public bool visible = true;

    public virtual void UpdateMoveLogic() {
        // Equal start and end means no leg is set, so the next point is requested at once.
        if (endPos == startPos) {
            UpdatePoint();
        } else if (endPos != startPos) {
            MoveNPC();
        }
    }

    private void FixedUpdate() {
        if (!GameManager.instance.GameStarted) {
            return;
        }
    }
    
    private void MoveNPC() {
        // fracJourney comes from elapsed time, not actual position: 2 s at 1.5 over 6 units gives
        // 0.5.
        float distCovered = (Time.time - startTime) * MoveSpeed;

        fracJourney = distCovered / journeyLength;
        transform.position = Vector3.MoveTowards(transform.position, endPos, MoveSpeed * Time.deltaTime);
        // Being within 0.1 units, compared squared, counts as arrival.
        if ((transform.position - endPos).sqrMagnitude < 0.1f * 0.1f) {
            UpdatePoint();
        }

        if (transform.position != endPos) {
            targetRotation = Quaternion.LookRotation(endPos - transform.position);
            float step = Mathf.Min(rotateSpeed * Time.deltaTime, 1);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, step);
        }
    }

    public virtual void UpdatePoint(Node _startPoint = null) {
    }

    private void OnBecameVisible() {
        visible = true;
    }

    private void OnBecameInvisible() {
        visible = false;
    }
}
