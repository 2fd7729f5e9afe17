// Stand-in for UnityEngine's Renderer, MeshRenderer and SkinnedMeshRenderer: the material they would draw with.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
