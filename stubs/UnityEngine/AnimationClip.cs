// Stand-in for UnityEngine's AnimationClip: an animation asset, only referenced.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }
}
