/*
 * Spins its object continuously about one chosen local axis at speed degrees per second.
 */
using UnityEngine;

public class Plateau : MonoBehaviour {

    private bool visible;

    public enum Axis { X, Y, Z };
    public Axis axis = new Axis();
    public float speed = 10.0f;

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the rotation per second
    /// stays constant whatever the frame rate.
    /// </summary>
    private void FixedUpdate() {
            if (axis == Axis.Z) {
                transform.Rotate(Vector3.forward, speed * Time.deltaTime);
            }
            if (axis == Axis.X) {
                transform.Rotate(Vector3.right, speed * Time.deltaTime);
            }
            if (axis == Axis.Y) {
                transform.Rotate(Vector3.up, speed * Time.deltaTime);
            }
    }

    void OnBecameVisible() {
        visible = true;
    }

    void OnBecameInvisible() {
        visible = false;
    }

}
