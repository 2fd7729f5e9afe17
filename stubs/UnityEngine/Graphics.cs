// Stand-in for UnityEngine's Graphics: there is nothing to draw.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }
}
