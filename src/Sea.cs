/*
 * Rocks an object back and forth around one local axis for as long as it is enabled, using a
 * looping DOTween rotation.
 */
using UnityEngine;
using DG.Tweening;

public class Sea : MonoBehaviour
{
    private Tween tween;
    private Sequence sequence;
    private Vector3 startAngles;

    public enum Axis {X,Y,Z};
    public Axis axis = Axis.Z;
    public int amount = -2;
    public float length = 0.5f;
    public AnimationCurve ease;

    void Awake()
    {
        // Captured once, so each enable restarts from the same pose.
        startAngles = transform.localEulerAngles;
    }

    void OnEnable()
    {
        // Offsets by -amount, then the relative yoyo tween turns by 2*amount and back, so the
        // object swings evenly about the start. E.g. amount -2 on Z: start at z+2, turn to z-2,
        // repeat forever.
        if(axis == Axis.Z) transform.localEulerAngles = new Vector3(startAngles.x, startAngles.y, startAngles.z - amount);
        if(axis == Axis.X) transform.localEulerAngles = new Vector3(startAngles.x - amount, startAngles.y, startAngles.z);
        if(axis == Axis.Y) transform.localEulerAngles = new Vector3(startAngles.x, startAngles.y - amount, startAngles.z);

        if(axis == Axis.Z) tween = transform.DORotate( new Vector3(0,0,amount*2), length ).SetRelative().SetLoops( -1, LoopType.Yoyo ).SetEase(ease);
        if(axis == Axis.X) tween = transform.DORotate( new Vector3(amount*2,0,0), length ).SetRelative().SetLoops( -1, LoopType.Yoyo ).SetEase(ease);
        if(axis == Axis.Y) tween = transform.DORotate( new Vector3(0,amount*2,0), length ).SetRelative().SetLoops( -1, LoopType.Yoyo ).SetEase(ease);
    }
    void OnDisable()
    {
        // Kills the looping tween; OnEnable creates a new one.
        tween.Kill();
    }
}
