/*
 * Eases this object's local position back to where it sat when enabled, moving 5 units per second
 * each physics step. While it moves, the linear and angular velocity of the attached rigidbody are
 * damped toward zero at 2 per second.
 */
using UnityEngine;

public class CharacterCamera : MonoBehaviour
{
    public Transform thisCamera;
    public enum CamState { Normal, Cover };
    public CamState camState;

    public Transform NormalPoint, CoverPoint;

    bool inAnimation;

    Vector3 lastPos;
    Vector3 lastRot;

    Vector3 desiredPosition;
    bool inLerp;

    float startTime;
    float journeyLength;

    Vector3 startPos;

    Transform target;

    public Rigidbody myRigidbody;

    private void OnEnable()
    {
        desiredPosition = transform.localPosition;
    }


    private void FixedUpdate()
    {
        if (transform.localPosition != desiredPosition)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, desiredPosition, 5f * Time.deltaTime);
            myRigidbody.velocity = Vector3.MoveTowards(myRigidbody.velocity, Vector3.zero, 2f * Time.deltaTime);
            myRigidbody.angularVelocity = Vector3.MoveTowards(myRigidbody.angularVelocity, Vector3.zero, 2f * Time.deltaTime);

            // A squared distance above 4 means more than 2 units away. For example, 3 units gives
            // 9, so the position snaps to x 0 with the stored y and z.
            if ((transform.localPosition - desiredPosition).sqrMagnitude > 4)
            {
                if (target == null)
                {
                    target = GameManager.instance.player.transform;
                }

                transform.localPosition = new Vector3(0, desiredPosition.y, desiredPosition.z);
            }
        }
    }

}
