// Stand-in for UnityEngine.UI's RawImage: a texture shown as is.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}
