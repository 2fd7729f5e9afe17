// Stand-in for UnityEngine's Texture, Texture2D, RenderTexture and Sprite: placeholder art with only a name.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class RenderTexture : Texture
    {
    }

    public class Sprite : Object
    {
    }
}
