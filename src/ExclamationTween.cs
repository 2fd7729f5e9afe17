using UnityEngine;
using DG.Tweening;

public class ExclamationTween : MonoBehaviour
{
    public Tween myTween;
    private Vector3 startScale;
    void Awake()
    {
        startScale = transform.localScale;
    }

    void OnEnable()
    {
        // Grows the scale by 0.3 relative to its starting size and yoyos forever while enabled.
        transform.localScale = startScale;
        myTween = transform.DOScale(0.3f, 0.7f).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }

    void OnDisable()
    {
        // Kills without completing so the object is left at its current scale rather than jumped
        // to the end.
        myTween.Kill(false);
    }
}
