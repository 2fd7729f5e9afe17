// Stand-in for UnityEngine's ParticleSystem: an effect that is playing or not; nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
