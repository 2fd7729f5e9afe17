// Stand-in for UnityEngine.UI's Selectable and Button: a control that can be made non-interactable.
namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }
}
