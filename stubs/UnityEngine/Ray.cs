// Stand-in for UnityEngine's Ray: an origin and a unit direction.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 dir;
        public Vector3 origin;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            dir = direction.normalized;
        }

        public Vector3 direction
        {
            get => dir;
            set => dir = value.normalized;
        }
    }
}
