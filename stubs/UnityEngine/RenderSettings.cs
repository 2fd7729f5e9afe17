// Stand-in for UnityEngine's RenderSettings: the scene's ambient light, only kept.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientSkyColor { get; set; }

        public static Color ambientEquatorColor { get; set; }

        public static Color ambientGroundColor { get; set; }

        public static float ambientIntensity { get; set; } = 1f;
    }
}
