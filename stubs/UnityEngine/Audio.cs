// Stand-in for UnityEngine's AudioClip and AudioSource: sounds are not played, only whether they would be.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public bool mute { get; set; }

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip) => isPlaying = true;
    }
}
