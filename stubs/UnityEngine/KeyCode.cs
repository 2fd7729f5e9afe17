// Stand-in for UnityEngine's KeyCode: the keys the game reads (Escape is the phone's back button).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32
    }
}
