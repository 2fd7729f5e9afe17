// Stand-in for UnityEngine's Shader: found by name, supported unless a test says otherwise.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public bool isSupported { get; set; } = true;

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
