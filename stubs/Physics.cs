// Stand-in for the Unity engine's physics types. Physics is not simulated: bodies keep their values and the
// start program sends the trigger and collision messages. An explosion force tips a body over (90 degrees
// about x), the one physical result the game reads.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public class BoxCollider : Collider
    {
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    public enum ForceMode
    {
        Force,
        VelocityChange = 2,
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            if (!isKinematic)
                transform.localEulerAngles = new Vector3(90f, transform.localEulerAngles.y, transform.localEulerAngles.z);
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            if (!isKinematic && mode == ForceMode.VelocityChange)
                velocity += force;
        }
    }

    public static class LayerMask
    {
        private static readonly Dictionary<string, int> _layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "UI", 5 }, { "Ball", 8 }, { "Pin", 9 }, { "Ground", 10 }, { "GhostBall", 11 }, { "TwinBall", 12 },
        };

        public static int NameToLayer(string layerName)
        {
            return _layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }
}
