// Stand-in for UnityEngine's Shader: found by name, always supported.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public bool isSupported => true;

        public static Shader Find(string name)
        {
            if (!found.TryGetValue(name, out Shader shader) || shader == null)
            {
                found[name] = shader = new Shader { name = name };
            }
            return shader;
        }
    }
}
