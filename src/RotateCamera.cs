/*
 * Makes this object follow rotateToThis's rotation every frame, either by copying it or by easing
 * each Euler angle toward it.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour {
    public Transform rotateToThis;
    public bool slerpOn;
    public float slerpSpeed;

    float startTime;
    float journeyLength;

    public void CalcDistance() {
        startTime = Time.time;
        journeyLength = Quaternion.Angle(transform.rotation, rotateToThis.rotation);
    }

    private void Update() {
        if(!rotateToThis) {
            return;
        }
        if(!enabled) {
            return;
        }

        // LerpAngle takes the shorter way around each axis. At 60 fps the factor 20 × deltaTime is
        // about 0.33, which closes about a third of the remaining angle per frame. Once the angles
        // match exactly, the else branch copies the rotation outright.
        if(slerpOn && transform.eulerAngles != rotateToThis.transform.eulerAngles) {
            float x = Mathf.LerpAngle(transform.eulerAngles.x, rotateToThis.transform.eulerAngles.x, 20* Time.deltaTime);
            float y = Mathf.LerpAngle(transform.eulerAngles.y, rotateToThis.transform.eulerAngles.y, 20 * Time.deltaTime);
            float z = Mathf.LerpAngle(transform.eulerAngles.z, rotateToThis.transform.eulerAngles.z, 20 * Time.deltaTime);

            transform.eulerAngles = new Vector3(x, y, z);
        }
        else {
            transform.rotation = rotateToThis.rotation;
        }

    }
}
