/*
 * Cross-fades UI CanvasGroups with coroutines. It can fade one group out, one in, or one then the
 * other, and it runs an optional callback at the end. The public inTransition flag lets menus
 * ignore button presses while a fade runs. Init must be called before any use of instance.
 */
using UnityEngine;
using System.Collections;

public class FadeManager : MonoBehaviour
{
    public static FadeManager instance;

    public class FadeParameters
    {
        public CanvasGroup from;
        public CanvasGroup to;

        public FadeParameters(CanvasGroup _from, CanvasGroup _to)
        {
            from = _from;
            to = _to;
        }
    }

    /// <summary>
    /// Set true by DoFade and cleared only after the fade and its callback finish.
    /// </summary>
    public bool inTransition = false;
    public System.Action callBack;

    public void Init()
    {
        instance = this;
    }

    public void DoFade(CanvasGroup from, CanvasGroup to, System.Action cb = null)
    {
        inTransition = true;

        // StartCoroutine by name passes a single argument, hence the FadeParameters wrapper.
        // callBack is assigned after the start, but Fade yields before it reads callBack.
        StartCoroutine("Fade", new FadeParameters(from, to));

        callBack = cb;
    }

    IEnumerator Fade(FadeParameters parameters)
    {
        CanvasGroup from = parameters.from;
        CanvasGroup to = parameters.to;

        if (from != null)
        {
            yield return StartCoroutine(FadeOut(from));

            if (to != null)
            {
                yield return StartCoroutine(FadeIn(to));
            }

            if (callBack != null)
            {
                callBack();
            }

            inTransition = false;
        }
        else if (to != null)
        {
            yield return StartCoroutine(FadeIn(to));

            if (callBack != null)
            {
                callBack();
            }

            inTransition = false;
        }

        yield return null;
    }

    IEnumerator FadeOut(CanvasGroup target)
    {
        target.gameObject.SetActive(true);
        target.alpha = 1f;

        // The step is taken once from the starting frame's unscaled delta, so fades still run when
        // timeScale is 0. At 60 fps it is about 0.056 per frame, roughly 18 frames or 0.3 s.
        float speed = Time.unscaledDeltaTime / 0.3f;

        while (target.alpha >= 0.01f)
        {
            target.alpha -= speed;
            yield return new WaitForEndOfFrame();
        }

        target.gameObject.SetActive(false);
        // Alpha is restored after the object is hidden, so a later plain SetActive(true) shows the
        // group fully visible.
        target.alpha = 1f;

        yield return new WaitForEndOfFrame();
    }

    IEnumerator FadeIn(CanvasGroup target)
    {
        target.alpha = 0f;
        target.gameObject.SetActive(true);

        float speed = Time.unscaledDeltaTime / 0.3f;

        while (target.alpha <= 0.99f)
        {
            target.alpha += speed;
            yield return new WaitForEndOfFrame();
        }

        target.alpha = 1f;

        yield return new WaitForEndOfFrame();
    }
}
