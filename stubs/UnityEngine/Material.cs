// Stand-in for UnityEngine's Material: a shader, a main texture and named properties, only kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value) => properties[name] = value;

        public float GetFloat(string name) => properties.TryGetValue(name, out object value) ? (float)value : 0f;

        public void SetTexture(string name, Texture value) => properties[name] = value;
    }
}
