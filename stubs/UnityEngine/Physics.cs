// A stand-in for the engine, not the engine: 2D physics queries over the scene's colliders. Bodies
// don't move by themselves; the host moves them and delivers contacts with SendMessage.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) => Overlap(point, size / 2, 0, layerMask);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => Overlap(point, Vector2.zero, radius, layerMask);

        // The first enabled collider on a layer in the mask whose box (scale not applied) touches the area.
        static Collider2D Overlap(Vector2 point, Vector2 half, float radius, int layerMask)
        {
            foreach (Collider2D c in Engine.Live().Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components).OfType<Collider2D>())
            {
                Vector2 centre = (Vector2)c.transform.position + c.offset;
                Vector2 size = c is BoxCollider2D box ? box.size / 2 : Vector2.zero;
                float dx = Math.Max(0, Math.Abs(point.x - centre.x) - half.x - size.x);
                float dy = Math.Max(0, Math.Abs(point.y - centre.y) - half.y - size.y);
                if (c.enabled && dx * dx + dy * dy <= radius * radius)
                    return c;
            }
            return null;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public GameObject gameObject;

        // HOST: a contact with the other collider's object.
        public Collision2D(Collider2D other) => gameObject = other.gameObject;

        public override string ToString() => "Collision2D " + gameObject.name;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : 0.02f);
    }

    public enum ForceMode2D { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }
}
