// Stand-in for UnityEngine.UI's Graphic: a UI element with a colour; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
