// Stand-in for the Unity engine's Rigidbody, Collider and Collision: a body keeps its velocity and mass,
// forces change the velocity over one fixed step and a non-kinematic body moves by its velocity each
// fixed step. No gravity, no solver, no collision detection: the host sends OnTriggerEnter/OnCollision…
// messages itself with a Collider or a Collision it builds.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }

        // A continuous force held for one fixed step: velocity changes by force / mass * step.
        public void AddForce(Vector3 force)
        {
            if (isKinematic)
                return;
            velocity += force / mass * Time.fixedDeltaTime;
        }

        // Pushes the body away from the explosion, full force at its centre falling to none at the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
                return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            AddForce(away.normalized * (explosionForce * falloff));
        }

        internal override void EngineFixedStep(float dt)
        {
            if (!isKinematic)
                transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
    }

    // What OnCollisionEnter/Exit receive: the other object the body touched.
    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
    }
}
