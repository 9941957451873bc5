// Stand-in for Unity's physics bodies and colliders used by the game: forces change velocity; nothing is simulated.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += mode == ForceMode.Impulse ? force / mass : force * Time.fixedDeltaTime / mass;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool isKinematic;

        /// <summary>A continuous force for one physics step; kinematic bodies ignore forces.</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position)
        {
            if (!isKinematic)
            {
                velocity += force * Time.fixedDeltaTime / mass;
            }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }
}
