// Stand-in for UnityEngine's Object: a name, equal to null once destroyed, Instantiate, Destroy and the Find functions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }

    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            // A destroyed object still gives its name here, where Unity throws a
            // MissingReferenceException.
            get { return GetName(); }
            set { SetName(value); }
        }

        public HideFlags hideFlags { get; set; }

        internal virtual string GetName() => objectName;

        internal virtual void SetName(string value)
        {
            objectName = value;
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Serializer.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Serializer.Instantiate(original, true, position, rotation);
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);

        // There is only one scene, so nothing is ever unloaded.
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type)
        {
            List<Object> found = Find(type, true);
            return found.Count > 0 ? found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = Find(type, false);
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result.SetValue(found[i], i);
            }
            return (Object[])result;
        }

        // Components (or GameObjects) of the type on active objects, in creation order.
        static List<Object> Find(Type type, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c) && !c.destroyed)
                    {
                        found.Add(c);
                    }
                }
                if (firstOnly && found.Count > 0)
                {
                    break;
                }
            }
            return found;
        }
    }
}
