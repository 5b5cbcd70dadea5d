// Stand-in for the Unity engine's 2D physics: bodies move by their velocity, circle colliders touch
// and get the collision messages, and rays find the nearest collider. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Velocity only moves the body: there is no gravity, mass or push-back on contact, unlike
        /// Unity, where bodies fall and colliding ones are kept apart.
        /// </summary>
        public Vector2 velocity;
    }

    /// <summary>
    /// A circle at the transform's position, its radius half the larger of the x and y scale.
    /// </summary>
    public class Collider2D : Behaviour
    {
        internal float radius
        {
            get { return 0.5f * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y)); }
        }

        internal bool counts { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }

        internal Collision2D(GameObject other) { gameObject = other; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public struct LayerMask
    {
        int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string layerName)
        {
            return layerName switch { "Default" => 0, "TransparentFX" => 1, "Ignore Raycast" => 2, "Water" => 4, "UI" => 5, _ => -1 };
        }
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>().ToArray())
                body.transform.position += (Vector3)(body.velocity * deltaTime);

            Collider2D[] colliders = Engine.Active<Collider2D>().Where(c => c.enabled).ToArray();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (Vector2.Distance(a.transform.position, b.transform.position) < a.radius + b.radius
                        && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null))
                        touching.Add((a, b));
                }
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                string message = contacts.Contains((a, b)) ? "OnCollisionStay2D" : "OnCollisionEnter2D";
                Touch(a, b, message);
                Touch(b, a, message);
            }
            // Pairs that stop touching are dropped without an OnCollisionExit2D, which Unity would
            // send.
            contacts = touching;
        }

        static void Touch(Collider2D self, Collider2D other, string message)
        {
            // An object hidden by an earlier message of this step no longer touches anything.
            if (!self.counts || !other.counts)
                return;
            var collision = new Collision2D(other.gameObject);
            foreach (MonoBehaviour b in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Engine.Send(b, message, collision);
        }

        /// <summary>
        /// Takes no layer mask, and unlike Unity's default settings, a ray here cannot hit the
        /// collider it starts in.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            direction = direction.normalized;
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            if (direction == Vector2.zero)
                return hit;
            foreach (Collider2D c in Engine.Active<Collider2D>().Where(c => c.enabled))
            {
                Vector2 toCentre = (Vector2)c.transform.position - origin;
                float r = c.radius;
                float along = toCentre.x * direction.x + toCentre.y * direction.y;
                float missSq = toCentre.x * toCentre.x + toCentre.y * toCentre.y - along * along;
                // Skips the colliders that contain the origin (the caster's own) and those the ray misses.
                if (toCentre.magnitude < r || missSq > r * r)
                    continue;
                float enter = along - MathF.Sqrt(r * r - missSq);
                if (enter >= 0 && enter <= distance && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }
    }
}
