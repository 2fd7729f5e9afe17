/*
 * While enabled, loops an image's fill from empty to full and back without end, and kills the
 * tween when disabled.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LoadingAnimation : MonoBehaviour {

    public Image image;
    Tween tween;

    void OnEnable()
    {
        image.fillAmount = 0;
        image.fillClockwise = true;

        tween = image.DOFillAmount(1, 1f).SetRelative().SetLoops(-1, LoopType.Yoyo).OnStepComplete(SwitchOrder);
    }

    void SwitchOrder()
    {
       
    }

    void OnDisable()
    {
        tween.Kill();
    }
}
