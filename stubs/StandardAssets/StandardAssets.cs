// Stand-in for Unity Standard Assets (TouchPad, FirstPersonController): plain components, no input or movement of their own.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public class TouchPad : MonoBehaviour
    {
        public void ForceStop()
        {
        }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public void ForceQuitMovement()
        {
        }
    }
}
