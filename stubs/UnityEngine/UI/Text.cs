// Stand-in for UnityEngine.UI's Text: a label's text (the host prints it as the screen).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
}
