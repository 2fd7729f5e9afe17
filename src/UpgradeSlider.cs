/*
 * Shows a stat as three stacked sliders. slideCurActual holds the current value, and ShowNewStats
 * moves slideLessShown when a compared value is lower or slideOver when it is higher. With
 * flipValue, every value is mirrored within its slider's range, so smaller raw stats draw as
 * longer bars.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeSlider : MonoBehaviour
{
    public Slider slideOver;
    public Slider slideCurActual;
    public Slider slideLessShown;

    float normalValue = 0F;

    public bool flipValue = false;

    public void ShowNewStats(float compareWith)
    {
        // With the inverted display both values are compared and shown as the bars show them.
        float shownNormal = flipValue ? slideCurActual.minValue + (slideCurActual.maxValue - normalValue) : normalValue;
        // Mirror example: with a range of 0 to 10, a value of 3 is shown as 0 + (10 − 3) = 7.
        float shownCompare = flipValue ? slideCurActual.minValue + (slideCurActual.maxValue - compareWith) : compareWith;
        if (shownCompare < shownNormal)
        {
            this.slideLessShown.value = shownCompare;
        }
        else
        {
            if (shownCompare > shownNormal)
            {
                this.slideOver.value = shownCompare;
            }
            else
            {
                // An equal value resets all three bars to compareWith, which clears any earlier
                // comparison.
                SetNewValue(compareWith);
                Debug.LogWarning("the new value is higher nor lower");
            }
        }
    }

    /// <summary>
    /// Stores the raw value and sets all three bars to it, each mirrored against its own range when
    /// flipValue is set. This also clears any comparison shown before.
    /// </summary>
    public void SetNewValue(float freshValue)
    {
        if (flipValue)
        {
            this.normalValue = freshValue;

            this.slideOver.value = slideOver.minValue + (slideOver.maxValue - normalValue);
            this.slideCurActual.value = slideCurActual.minValue + (slideCurActual.maxValue - normalValue);
            this.slideLessShown.value = slideLessShown.minValue + (slideLessShown.maxValue - normalValue);
        }
        else
        {
            this.normalValue = freshValue;
            this.slideOver.value = normalValue;
            this.slideCurActual.value = normalValue;
            this.slideLessShown.value = normalValue;
        }
    }
}
