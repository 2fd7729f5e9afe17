/*
 * Flashes a light repeatedly while enabled. After Interval seconds, Update starts a coroutine that
 * drives the intensity along a curve for Duration seconds, then restarts the wait.
 * LightningStarted keeps a single flash running at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Lightning : MonoBehaviour {

    public Light targetLight;
    public float Interval;
    public float Duration;
    public float startIntensity;
    public float endIntensity;

    public AnimationCurve curve;


    private bool doLightning = false;
    private float startTime;
    private bool LightningStarted;

    private float intensityDiff;

    void OnEnable() {
        doLightning = true;
        startTime = Time.time;
        LightningStarted = false;
        // Cached as end minus start, so a curve value of 0 gives startIntensity and 1 gives
        // endIntensity.
        intensityDiff = endIntensity - startIntensity;
    }

    void OnDisable() {
        doLightning = false;
    }

    // Update is called once per frame
    void Update() {

        if (doLightning && !LightningStarted) {
            if(Time.time > startTime + Interval) {
                StartCoroutine(LightningFlash());
                LightningStarted = true;
            }
        }
    }

    IEnumerator LightningFlash() {
        float sTime = Time.time;
        while(Time.time < (sTime+Duration)) {
            // Fraction of the flash elapsed; with start 0, end 4 and a curve value of 0.5, the
            // intensity is 2.
            float curTime = (Time.time - sTime) / Duration;
            float modifier = intensityDiff * curve.Evaluate(curTime);
            targetLight.intensity = startIntensity + modifier;

            yield return new WaitForEndOfFrame();
        }

        EndLightning();

        yield return 0;
    }

    void EndLightning() {
        // The timer restarts from the end of the flash, so flashes are Duration plus Interval
        // apart.
        startTime = Time.time;
        LightningStarted = false;
    }
}
