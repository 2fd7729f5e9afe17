// Stand-in for UnityEngine's Light: an intensity, only kept.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }
}
