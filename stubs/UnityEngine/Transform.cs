// Stand-in for UnityEngine's Transform: position, rotation and scale of an object relative to its parent, and the hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = Normalized(value); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Vector3 up => rotation * Vector3.up;

        public Vector3 right => rotation * Vector3.right;

        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public Transform root => parentT == null ? this : parentT.root;

        public int childCount => children.Count;

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list here; Unity
        /// throws a UnityException, Transform child out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == null)
            {
                p = null; // a destroyed parent counts as none
            }
            for (Transform t = p; t != null; t = t.parentT)
            {
                if (t == this)
                {
                    return;
                }
            }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Engine.ChangeHierarchy(go, () =>
            {
                if (parentT != null)
                {
                    parentT.children.Remove(this);
                }
                parentT = p;
                if (p != null)
                {
                    p.children.Add(this);
                }
                if (worldPositionStays)
                {
                    position = pos;
                    rotation = rot;
                    localScl = p == null ? scale : Divide(scale, p.lossyScale);
                }
            });
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public Vector3 TransformPoint(Vector3 point)
        {
            point = localRot * Vector3.Scale(localScl, point) + localPos;
            return parentT == null ? point : parentT.TransformPoint(point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parentT != null)
            {
                point = parentT.InverseTransformPoint(point);
            }
            return Divide(Quaternion.Inverse(localRot) * (point - localPos), localScl);
        }

        public void LookAt(Transform target) => LookAt(target.position);

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 1e-12f)
            {
                rotation = Quaternion.LookRotation(direction);
            }
        }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
        {
            Turn(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
        }

        void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = localRot * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        internal virtual void CopyPose(Transform from)
        {
            localPos = from.localPos;
            localRot = from.localRot;
            localScl = from.localScl;
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        static Quaternion Normalized(Quaternion q)
        {
            float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-6f ? Quaternion.identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
    }
}
