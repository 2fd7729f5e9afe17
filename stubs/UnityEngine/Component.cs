// Stand-in for UnityEngine's Component: something attached to a GameObject, reaching its transform and siblings.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go == null ? null : go.tf;

        public bool CompareTag(string tag) => go.CompareTag(tag);

        public T GetComponent<T>() => go.GetComponent<T>();

        public Component GetComponent(Type type) => go.GetComponent(type);

        internal override string GetName() => go == null ? base.GetName() : go.name;

        internal override void SetName(string value)
        {
            if (go == null)
            {
                base.SetName(value);
            }
            else
            {
                go.name = value;
            }
        }
    }
}
