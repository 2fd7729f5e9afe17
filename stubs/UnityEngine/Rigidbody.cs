// Stand-in for UnityEngine's Rigidbody: velocities that forces change; nothing is simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        public Vector3 angularVelocity { get; set; }

        public bool isKinematic { get; set; }

        public float mass { get; set; } = 1f;

        // An impulse: velocity grows by force / mass, unless the body is kinematic.
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            if (!isKinematic)
            {
                velocity += force / mass;
            }
        }
    }
}
