// Stand-in for UnityEngine's GameObject: a named, taggable object holding a Transform and components, active or not.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tf;
        internal bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            tf = new Transform();
            tf.go = this;
            components.Add(tf);
            Engine.objects.Add(this);
        }

        public Transform transform => tf;

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is kept as a tag here, where Unity rejects a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is kept as the layer here, where Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag) => this.tag == tag;

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (tf.parentT == null || tf.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active != value)
            {
                Engine.ChangeHierarchy(this, () => active = value);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return type.IsInstanceOfType(tf) ? tf : ReplaceTransform(type);
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.requiredType) == null)
                {
                    AddComponent(req.requiredType);
                }
            }
            Component c = (Component)Serializer.New(type);
            c.go = this;
            components.Add(c);
            Serializer.FillDefaults(c, 0);
            if (c is MonoBehaviour mb && Engine.loaded && activeInHierarchy)
            {
                Engine.Wake(mb);
            }
            return c;
        }

        // A RectTransform takes the place of the Transform, keeping its parent, children and pose.
        Transform ReplaceTransform(Type type)
        {
            Transform old = tf;
            Transform t = (Transform)Serializer.New(type);
            t.go = this;
            t.CopyPose(old);
            t.parentT = old.parentT;
            if (t.parentT != null)
            {
                List<Transform> siblings = t.parentT.children;
                siblings[siblings.IndexOf(old)] = t;
            }
            foreach (Transform child in old.children)
            {
                child.parentT = t;
                t.children.Add(child);
            }
            old.children.Clear();
            old.destroyed = true;
            components[0] = t;
            tf = t;
            return t;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        // This object and all below it, parents before children.
        internal List<GameObject> Subtree()
        {
            List<GameObject> list = new List<GameObject> { this };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].tf.children)
                {
                    list.Add(child.go);
                }
            }
            return list;
        }
    }
}
