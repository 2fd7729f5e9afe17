// Stand-in for UnityEngine.UI's Image: a sprite and how much of it is filled (0..1).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        float fill = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        public bool fillClockwise { get; set; } = true;
    }
}
