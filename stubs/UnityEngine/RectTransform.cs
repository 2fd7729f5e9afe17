// Stand-in for UnityEngine's RectTransform: a UI Transform with a size; its anchored position is its local x and y.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        internal override void CopyPose(Transform from)
        {
            base.CopyPose(from);
            if (from is RectTransform rt)
            {
                sizeDelta = rt.sizeDelta;
            }
        }
    }
}
