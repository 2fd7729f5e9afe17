// Stand-in for UnityEngine's CanvasGroup: the alpha of a UI group (0..1).
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        float groupAlpha = 1f;

        public float alpha
        {
            get { return groupAlpha; }
            set { groupAlpha = Mathf.Clamp01(value); }
        }
    }
}
