// Stand-in for UnityEngine's serializer: serialized defaults for new components, and the copy Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// Nesting stops at 7 levels here, while Unity's serializer stops at 10.
        /// </summary>
        const int MaxDepth = 7;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static object New(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        // Fields the serializer keeps: a script's public or [SerializeField] ones; all of a built-in component's state.
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && CanSerialize(f.FieldType)
                        && (t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                    {
                        yield return f;
                    }
                }
            }
        }

        static bool CanSerialize(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && CanSerialize(t.GetGenericArguments()[0]);
            }
            if (t.IsValueType)
            {
                return t.Assembly == engine || Marked(t);
            }
            return t.IsClass && !t.IsAbstract && Marked(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly;
        }

        static bool Marked(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

        // Null serialized fields of a script get what the serializer would give them: "", an empty array or list, a new instance.
        internal static void FillDefaults(object obj, int depth)
        {
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                Type t = f.FieldType;
                if (f.DeclaringType.Assembly == engine || t.IsValueType || typeof(Object).IsAssignableFrom(t) || f.GetValue(obj) != null)
                {
                    continue;
                }
                object value = null;
                if (t == typeof(string))
                {
                    value = "";
                }
                else if (t.IsArray)
                {
                    value = Array.CreateInstance(t.GetElementType(), 0);
                }
                else if (t.IsGenericType)
                {
                    value = Activator.CreateInstance(t);
                }
                else if (depth < MaxDepth)
                {
                    value = New(t);
                    FillDefaults(value, depth + 1);
                }
                f.SetValue(obj, value);
            }
        }

        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            if (source == null)
            {
                // A lone Object that is neither a GameObject nor a Component is cloned shallowly
                // here, so the copy shares its arrays and lists; Unity's Instantiate copies its
                // serialized data instead.
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> made = new List<Component>();
            GameObject root = CloneTree(source, null, map, made);
            root.name = source.name + "(Clone)";
            for (int i = 0; i < made.Count; i += 2)
            {
                CopyFields(made[i], made[i + 1], map, 0);
                FillDefaults(made[i + 1], 0);
            }
            if (place)
            {
                root.tf.localPosition = position;
                root.tf.localRotation = rotation;
            }
            if (Engine.loaded)
            {
                foreach (GameObject go in root.Subtree())
                {
                    foreach (Component part in go.components.ToArray())
                    {
                        if (part is MonoBehaviour mb && go.activeInHierarchy)
                        {
                            Engine.Wake(mb);
                        }
                    }
                }
            }
            return map[original];
        }

        // Copies the hierarchy and its components; made gets each source component followed by its clone.
        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> made)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            Transform t = (Transform)go.AddComponent(source.tf.GetType());
            t.CopyPose(source.tf);
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            map[source] = go;
            map[source.tf] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component clone = (Component)New(c.GetType());
                clone.go = go;
                if (c is Behaviour b)
                {
                    ((Behaviour)clone).isEnabled = b.isEnabled;
                }
                go.components.Add(clone);
                map[c] = clone;
                made.Add(c);
                made.Add(clone);
            }
            foreach (Transform child in source.tf.children)
            {
                CloneTree(child.go, t, map, made);
            }
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), map, depth));
            }
        }

        // Objects inside the cloned hierarchy point to their clones; arrays, lists and [Serializable] classes are copied.
        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object clone) ? clone : o;
            }
            Type t = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(Copy(item, map, depth));
                }
                return copy;
            }
            if (t.Assembly == engine)
            {
                return value;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            object result = New(t);
            CopyFields(value, result, map, depth + 1);
            return result;
        }
    }
}
