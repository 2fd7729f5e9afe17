// Stand-in for UnityEngine.UI's Toggle: a switch that is on or off.
namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
}
