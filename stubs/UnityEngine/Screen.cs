// Stand-in for UnityEngine's Screen: a fixed 1280 x 720 landscape phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1280;

        public static int height => 720;
    }
}
