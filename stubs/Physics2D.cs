// Stand-in for Unity's 2D physics: axis-aligned boxes, gravity, landing on solid tops, triggers and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;
public enum RigidbodyType2D { Dynamic, Kinematic }

public class Rigidbody2D : Component {
    public Vector2 velocity;
    public float gravityScale = 1;
    public float mass = 1;
    public RigidbodyType2D bodyType;
    internal Vector2 force;

    public void AddForce(Vector2 f) { force = force + f; }
}

public class Collider2D : Behaviour {
    public bool isTrigger;
    public Vector2 offset;
    internal virtual Vector2 Half { get { return Vector2.zero; } }

    internal (Vector2 min, Vector2 max) Box(Vector3 position) {
        Vector3 s = transform.lossyScale;
        float cx = position.x + offset.x * s.x, cy = position.y + offset.y * s.y;
        float hx = Half.x * Math.Abs(s.x), hy = Half.y * Math.Abs(s.y);
        return (new Vector2(cx - hx, cy - hy), new Vector2(cx + hx, cy + hy));
    }

    internal Rigidbody2D body {
        get {
            for (Transform t = transform; t != null; t = t.parent) {
                Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                if (rb != null) return rb;
            }
            return null;
        }
    }
}

public class BoxCollider2D : Collider2D {
    public Vector2 size = new Vector2(1, 1);
    internal override Vector2 Half { get { return size * 0.5f; } }
}

public class CircleCollider2D : Collider2D {
    public float radius = 0.5f;
    /// <summary>
    /// A circle is handled as the square around it for landing, triggers and raycasts, where Unity
    /// tests the true circle.
    /// </summary>
    internal override Vector2 Half { get { return new Vector2(radius, radius); } }
}

public struct RaycastHit2D {
    public Collider2D collider;
}

public struct LayerMask {
    public int value;
    public static implicit operator int(LayerMask mask) { return mask.value; }
    public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
}

public static class Physics2D {
    public static Vector2 gravity = new Vector2(0, -9.81f);
    internal static HashSet<(Collider2D, Collider2D)> pairs = new HashSet<(Collider2D, Collider2D)>();

    static List<Collider2D> Colliders() {
        return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
    }

    /// The nearest enabled collider on a layer in the mask that the segment touches, a trigger or not.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
        float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
        RaycastHit2D hit = new RaycastHit2D();
        float nearest = float.MaxValue;
        foreach (Collider2D c in Colliders()) {
            if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
            var (min, max) = c.Box(c.transform.position);
            float near = 0, far = distance;
            if (Slab(origin.x, direction.x / length, min.x, max.x, ref near, ref far)
                && Slab(origin.y, direction.y / length, min.y, max.y, ref near, ref far) && near < nearest) {
                nearest = near;
                hit.collider = c;
            }
        }
        return hit;
    }

    static bool Slab(float o, float d, float min, float max, ref float near, ref float far) {
        if (d == 0) return o >= min && o <= max;
        float t1 = (min - o) / d, t2 = (max - o) / d;
        near = Math.Max(near, Math.Min(t1, t2));
        far = Math.Min(far, Math.Max(t1, t2));
        return near <= far;
    }

    /// Moves dynamic bodies; a solid one lands on the top of a solid collider of a body that is not
    /// dynamic, on another layer. Then sends trigger enter and exit to both objects.
    internal static void Step() {
        float dt = Time.fixedDeltaTime;
        List<Collider2D> colliders = Colliders();
        foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>()) {
            // Kinematic bodies stay where they are here; in Unity they move by their velocity.
            if (rb.bodyType != RigidbodyType2D.Dynamic) continue;
            rb.velocity = rb.velocity + rb.force * (dt / rb.mass) + gravity * (rb.gravityScale * dt);
            rb.force = Vector2.zero;
            Vector3 pos = rb.transform.position;
            Vector3 next = new Vector3(pos.x + rb.velocity.x * dt, pos.y + rb.velocity.y * dt, pos.z);
            Collider2D own = rb.GetComponent<Collider2D>();
            if (own != null && own.enabled && !own.isTrigger && rb.velocity.y <= 0) {
                var (min, max) = own.Box(pos);
                float top = float.MinValue;
                foreach (Collider2D c in colliders) {
                    // Only the tops of solid colliders stop a body, and only on another layer,
                    // while Unity resolves contacts on every side and filters by its layer
                    // collision matrix.
                    if (c.isTrigger || c.gameObject.layer == rb.gameObject.layer) continue;
                    Rigidbody2D other = c.body;
                    if (other != null && other.bodyType == RigidbodyType2D.Dynamic) continue;
                    var (cmin, cmax) = c.Box(c.transform.position);
                    if (min.x + next.x - pos.x < cmax.x && max.x + next.x - pos.x > cmin.x
                        && min.y >= cmax.y - 0.01f && min.y + next.y - pos.y <= cmax.y) top = Math.Max(top, cmax.y);
                }
                if (top > float.MinValue) {
                    next.y = pos.y + top - min.y;
                    rb.velocity = new Vector2(rb.velocity.x, 0);
                }
            }
            rb.transform.position = next;
        }

        HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
        for (int i = 0; i < colliders.Count; i++) {
            for (int j = i + 1; j < colliders.Count; j++) {
                Collider2D a = colliders[i], b = colliders[j];
                // A pair is reported whether or not either side has a Rigidbody2D, while Unity
                // needs one on at least one of the two.
                if (!a.isTrigger && !b.isTrigger) continue;
                var (amin, amax) = a.Box(a.transform.position);
                var (bmin, bmax) = b.Box(b.transform.position);
                if (amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y) now.Add((a, b));
            }
        }
        foreach (var p in now) if (!pairs.Contains(p)) Tell(p, "OnTriggerEnter2D");
        foreach (var p in pairs) if (!now.Contains(p)) Tell(p, "OnTriggerExit2D");
        pairs = now;
    }

    static void Tell((Collider2D a, Collider2D b) p, string message) {
        if (!p.a.destroyed) p.a.gameObject.SendMessage(message, p.b);
        if (!p.b.destroyed) p.b.gameObject.SendMessage(message, p.a);
    }
}
