// Stand-in for UnityEngine's Animator: keeps the parameters it is given, by name or by the name's hash.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        // FNV-1a of the name: stable across runs.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);

        /// <summary>
        /// Any id is kept here, while Unity keeps only parameters its controller declares and only
        /// warns about other names.
        /// </summary>
        public void SetFloat(int id, float value) => parameters[id] = value;

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);

        public void SetBool(int id, bool value) => parameters[id] = value;

        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);

        public void SetInteger(int id, int value) => parameters[id] = value;

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        /// <summary>
        /// A trigger stays true here, while Unity resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(int id) => parameters[id] = true;

        public float GetFloat(string name) => GetFloat(StringToHash(name));

        public float GetFloat(int id) => parameters.TryGetValue(id, out object v) && v is float f ? f : 0f;

        public bool GetBool(string name) => GetBool(StringToHash(name));

        public bool GetBool(int id) => parameters.TryGetValue(id, out object v) && v is bool b && b;

        public int GetInteger(string name) => GetInteger(StringToHash(name));

        public int GetInteger(int id) => parameters.TryGetValue(id, out object v) && v is int i ? i : 0;
    }
}
