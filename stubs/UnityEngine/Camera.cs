// Stand-in for UnityEngine's Camera: a perspective view whose screen points become rays; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public float[] layerCullDistances { get; set; } = new float[32];

        // The first enabled camera tagged MainCamera on an active object, else the first enabled camera.
        // From the camera's position through the screen point; fieldOfView is vertical, the aspect is the screen's.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float aspect = (float)Screen.width / Screen.height;
            float x = (position.x / Screen.width * 2f - 1f) * tan * aspect;
            float y = (position.y / Screen.height * 2f - 1f) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
    }
}
