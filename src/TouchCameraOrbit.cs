/*
 * Turns a one-finger drag into rotation. A vertical drag tilts this object about its own X axis,
 * clamped between 20 and 88 degrees. A horizontal drag adds to a spin speed h, which turns the
 * weapon dealer's current weapon model around the world Y axis. h decays every frame, so the model
 * keeps turning briefly after the finger lifts. Touches in the bottom fifth or the top eleventh of
 * the screen are ignored.
 */
using UnityEngine;

public class TouchCameraOrbit : MonoBehaviour
{
    public float           horizontalSpeed = 1.0f;
    public float           verticalSpeed = 1.0f;
    public int              MaxSMoveSpeed = 4;
    float                 h = 0.0f;
    float                 v = 0.0f;
    Vector3               delta = Vector3.zero;
    Vector3               lastPos = Vector3.zero;

    public WeaponDealer   wd;

    float                 lastHorizontal = -1;

    float newHorizontal = 0;


    void OnEnable()
    {
        // Reference width in pixels that the horizontal speed is scaled against.
        float newWidth = 1200;
        // On screens 1200 wide or wider the divider is 1 or less, which the clamp holds at 1 for
        // speed 1. On a 600-wide screen the divider is 2, giving 0.5 at speed 1.
        float newDivider = newWidth / Screen.width;
        newHorizontal = Mathf.Clamp((horizontalSpeed / newDivider), 0.25f, 1);
    }

    void Update()
    {
        // Nothing in the update runs while the weapon dealer menu panel is active, including the
        // spin decay.
        if (MenuManager.instance.WeaponDealerMenu.activeSelf)
        {
            return;
        }
        float deadTouch = Screen.height / 5f;
        // h shrinks to 90% once per frame, so the glide time depends on the frame rate.
        h = h * 0.9f;
        wd.curWep.WeaponModel.transform.Rotate(0, h, 0, Space.World);

        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.position.y < deadTouch)
            {

            }
            else if (touch.position.y > Screen.height - Screen.height/11)
            {

            }
            else
            {
                if (touch.phase == TouchPhase.Moved)
                {
                    delta = touch.deltaPosition;

                    // Each axis of the drag delta is clamped to ±MaxSMoveSpeed pixels. With the
                    // default 4, a 30-pixel jump tilts the same as a 4-pixel move.
                    if (delta.y > MaxSMoveSpeed)
                    {
                        delta.y = MaxSMoveSpeed;
                    }
                    if (delta.y < -MaxSMoveSpeed)
                    {
                        delta.y = -MaxSMoveSpeed;
                    }
                    if (delta.x > MaxSMoveSpeed)
                    {
                        delta.x = MaxSMoveSpeed;
                    }
                    if (delta.x < -MaxSMoveSpeed)
                    {
                        delta.x = -MaxSMoveSpeed;
                    }

                    // Only the sign of the horizontal delta counts. Each moving frame adds
                    // newHorizontal × deltaTime × 100 to h, for example 0.5 × 0.016 × 100 = 0.8
                    // degrees per frame.
                    h = h + (newHorizontal * (Time.deltaTime * 100 * Mathf.Sign(delta.x)));
                    v = verticalSpeed * delta.y;
                    transform.Rotate(-v, 0, 0, Space.Self);
                    lastHorizontal = Mathf.Sign(delta.y);
                }
            }
        }

        // eulerAngles.x is reported in 0 to 360, so a tilt past 0 such as -5 reads as 355. That
        // fails the first check and snaps to 88 in the second.
        if (transform.eulerAngles.x < 20)
        {
            transform.eulerAngles = new Vector3(20, transform.rotation.eulerAngles.y, 0);
        }

        if (transform.eulerAngles.x > 88)
        {
            transform.eulerAngles = new Vector3(88, transform.rotation.eulerAngles.y, 0);
        }    
    }
}
