/*
 * Fires random lightning. Each time the timer passes a random threshold, the light jumps to
 * StartIntensity and DOTween fades it to zero, a random bolt visual plays, and a thunder clip may
 * follow. The first strike comes after one second; later gaps are drawn from 0 to MaxTimeTrigger.
 */
using UnityEngine;
using DG.Tweening;
using DigitalRuby.ThunderAndLightning;

public class LightningTweened : MonoBehaviour {

    private float currentTime;
    private Light light;
    private AudioSource aSource;

    public AudioClip[] SoundClips;
    public LightningBoltPrefabScriptBase[] LightningVisual;

    public float MaxTimeTrigger = 10f;
    public float StartIntensity = 10f;

    private float triggerTime = 1.0f;

    // Use this for initialization
    void Start() {
        light = GetComponent<Light>();
        aSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update() {
        currentTime += Time.deltaTime;

        if(currentTime > triggerTime) {
            // Draws the next gap before resetting the timer; Random.value spans 0 to 1, so gaps
            // range up to MaxTimeTrigger.
            triggerTime = Random.value * MaxTimeTrigger;
            light.intensity = StartIntensity;
            float fadeTime = Random.value;
            light.DOIntensity(0f, fadeTime);
            if (fadeTime > 0.3) {
                // Thunder plays only for fades longer than 0.3 s, delayed by one minus the fade: a
                // 0.8 s fade plays the sound 0.2 s later.
                Invoke("PlaySound", 1f - fadeTime);
            }
            ShowVisuals();
            currentTime = 0f;
        }

    }

    void PlaySound() {
        if (aSource != null && SoundClips.Length > 0) {
            // Picks a random index. The integer Range leaves out Length, so it stays inside the
            // array.
            aSource.PlayOneShot(SoundClips[Random.Range(0, SoundClips.Length)]);
        }
    }

    void ShowVisuals() {
        if (LightningVisual != null && LightningVisual.Length > 0) {
            LightningVisual[Random.Range(0, LightningVisual.Length)].CallLightning();
        }
    }

}
