// Stand-in for UnityEngine's Collider and BoxCollider: a box (center, size) in its object's space that rays can hit.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;

        public Vector3 size { get; set; } = Vector3.one;

        // Where a ray from outside enters the box, worked out in the box's own space (slab test).
        internal bool Enter(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Transform t = transform;
            Vector3 o = t.InverseTransformPoint(origin);
            Vector3 d = t.InverseTransformPoint(origin + dir) - o;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z };
            float[] lo = { center.x - size.x / 2f, center.y - size.y / 2f, center.z - size.z / 2f };
            float[] hi = { center.x + size.x / 2f, center.y + size.y / 2f, center.z + size.z / 2f };
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity, side = 0f;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (os[i] < lo[i] || os[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float a = (lo[i] - os[i]) / ds[i], b = (hi[i] - os[i]) / ds[i], s = -1f;
                if (a > b)
                {
                    (a, b) = (b, a);
                    s = 1f;
                }
                if (a > enter)
                {
                    enter = a;
                    axis = i;
                    side = s;
                }
                exit = Math.Min(exit, b);
                if (enter > exit)
                {
                    return false;
                }
            }
            if (axis < 0 || enter < 0f)
            {
                return false;
            }
            distance = enter;
            normal = (t.rotation * new Vector3(axis == 0 ? side : 0f, axis == 1 ? side : 0f, axis == 2 ? side : 0f)).normalized;
            return true;
        }
    }
}
