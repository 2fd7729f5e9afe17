// Stand-in for UnityEngine's Physics and RaycastHit: rays against the box colliders of active objects.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }

        public Vector3 normal { get; internal set; }

        public float distance { get; internal set; }

        public Collider collider { get; internal set; }

        /// <summary>
        /// Gives the collider's own Transform here, where Unity gives the Transform of the attached
        /// Rigidbody when there is one.
        /// </summary>
        public Transform transform => collider == null ? null : collider.transform;
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // The nearest enabled BoxCollider the ray enters, on an active object of a layer in the mask.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude == 0f)
            {
                return false;
            }
            Vector3 dir = direction.normalized;
            bool hit = false;
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is BoxCollider box && box.enabled && !box.destroyed
                        && box.Enter(origin, dir, out float distance, out Vector3 normal) && distance <= maxDistance)
                    {
                        maxDistance = distance;
                        hitInfo = new RaycastHit { point = origin + dir * distance, normal = normal, distance = distance, collider = box };
                        hit = true;
                    }
                }
            }
            return hit;
        }
    }
}
