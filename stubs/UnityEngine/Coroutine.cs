// Stand-in for UnityEngine's YieldInstruction, Coroutine, WaitForSeconds and WaitForEndOfFrame: what a coroutine can wait on.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal int yieldFrame;
        internal double resumeAt;
    }

    // Waits that long in game time.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // Nothing is drawn, so this waits one frame.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
