// Stand-in for UnityEngine's AsyncOperation: a level load with no scene file, done the frame after it may activate.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool allowSceneActivation { get; set; } = true;

        public float progress { get; private set; }

        public bool isDone { get; private set; }

        internal void Tick()
        {
            if (allowSceneActivation)
            {
                isDone = true;
                progress = 1f;
            }
            else
            {
                progress = 0.9f;
            }
        }
    }
}
