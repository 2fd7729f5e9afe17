using UnityEngine;

/// <summary>
/// Turns the player with one-finger drags. The rotation it applies is its own, so other code sets
/// it through ForceRotation; when enabled again it starts from the player's rotation.
/// </summary>
public class TouchLook : MonoBehaviour
{
    [Tooltip("degrees per dragged pixel at sensitivity 1")]
    public float speed = 0.1f;
    public float zoomedSenstivity = 1;
    public float maxPitch = 80;

    private Vector3 lookRotation;

    void OnEnable()
    {
        lookRotation = transform.eulerAngles;
    }

    public void ForceRotation(Vector3 euler)
    {
        lookRotation = euler;
        transform.eulerAngles = lookRotation;
    }

    void Update()
    {
        if (!GameManager.instance.GameStarted || Input.touchCount != 1)
            return;

        Touch touch = Input.GetTouch(0);
        if (touch.phase != TouchPhase.Moved)
            return;

        float sensitivity = speed * Account.instance.AimingSensitivity;
        if (GameManager.instance.player.playerState == Player.PlayerState.Zoomed)
            sensitivity *= zoomedSenstivity;

        // Pitch is kept in -180..180 so the clamp works for looking up as well as down.
        float pitch = (lookRotation.x > 180 ? lookRotation.x - 360 : lookRotation.x) - touch.deltaPosition.y * sensitivity;
        lookRotation.x = Mathf.Clamp(pitch, -maxPitch, maxPitch);
        lookRotation.y += touch.deltaPosition.x * sensitivity;
        transform.eulerAngles = lookRotation;
    }
}
