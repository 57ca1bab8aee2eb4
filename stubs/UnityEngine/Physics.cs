// A stand-in for the Unity engine's 2D physics, not the engine: boxes for bounds, gravity, landing on
// top of solid colliders, trigger enters and ray casts, written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
    internal Vector2 force;

    public Vector2 position { get => transform.position; set => transform.position = value; }

    /// <summary>Added to the velocity at the next physics step.</summary>
    public void AddForce(Vector2 force) => this.force += force;

    public void MovePosition(Vector2 position) => this.position = position;
}

public class Collider2D : Component
{
    public bool isTrigger;
    public Vector2 size = new Vector2(1, 1);

    public Bounds bounds => new Bounds(transform.position, size);
}

public class CapsuleCollider2D : Collider2D { }

public class BoxCollider2D : Collider2D { }

public struct Bounds
{
    public Vector3 center;
    public Vector3 extents;

    public Bounds(Vector3 center, Vector3 size)
    {
        this.center = center;
        extents = new Vector3(size.x / 2, size.y / 2, size.z / 2);
    }
}

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public struct RaycastHit2D
{
    public Collider2D collider;
}

public static class Physics2D
{
    const float gravity = -9.81f;
    static HashSet<(Collider2D, Collider2D)> touching = new();

    /// <summary>The nearest collider on a layer of the mask whose bounds the ray crosses within distance.</summary>
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        var hit = new RaycastHit2D();
        float nearest = float.MaxValue;
        foreach (var collider in Object.FindObjectsOfType<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
        {
            var box = collider.bounds;
            float enter = 0, leave = distance;
            if (Cross(origin.x, direction.x, box.center.x, box.extents.x, ref enter, ref leave)
                && Cross(origin.y, direction.y, box.center.y, box.extents.y, ref enter, ref leave) && enter < nearest)
            {
                nearest = enter;
                hit.collider = collider;
            }
        }
        return hit;
    }

    // Narrows enter..leave, along the ray, to where it is within the box on one axis.
    static bool Cross(float origin, float direction, float center, float extent, ref float enter, ref float leave)
    {
        if (direction == 0) return Math.Abs(origin - center) <= extent;
        float a = (center - extent - origin) / direction, b = (center + extent - origin) / direction;
        enter = Math.Max(enter, Math.Min(a, b));
        leave = Math.Min(leave, Math.Max(a, b));
        return enter <= leave;
    }

    static bool Overlap(Bounds a, Bounds b) =>
        Math.Abs(a.center.x - b.center.x) <= a.extents.x + b.extents.x && Math.Abs(a.center.y - b.center.y) <= a.extents.y + b.extents.y;

    internal static void Step()
    {
        var colliders = Object.FindObjectsOfType<Collider2D>();
        foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
        {
            body.velocity += body.force;
            body.force = new Vector2();
            if (body.gravityScale > 0) body.velocity.y += gravity * body.gravityScale * Engine.deltaTime;
            Vector2 from = body.position, to = from + body.velocity * Engine.deltaTime;
            var own = body.GetComponent<Collider2D>();
            if (own != null && !own.isTrigger && body.velocity.y < 0)
            {
                // A falling body stops on the highest solid top that its feet pass during the step.
                float feet = own.bounds.extents.y;
                foreach (var box in colliders.Where(c => !c.isTrigger && c.gameObject != body.gameObject).Select(c => c.bounds))
                {
                    float top = box.center.y + box.extents.y;
                    if (Math.Abs(to.x - box.center.x) < box.extents.x + own.bounds.extents.x && from.y - feet >= top - 0.001f && to.y - feet <= top)
                    {
                        to.y = top + feet;
                        body.velocity.y = 0;
                    }
                }
            }
            body.position = to;
        }
        // Trigger enters go to the behaviours of both objects; a pair that a behaviour moved apart
        // can enter again.
        var pairs = colliders.SelectMany((a, i) => colliders.Skip(i + 1).Select(b => (a, b)))
            .Where(p => (p.a.isTrigger || p.b.isTrigger) && p.a.gameObject != p.b.gameObject && Overlap(p.a.bounds, p.b.bounds)).ToList();
        foreach (var (a, b) in pairs.Where(p => !touching.Contains(p)))
            foreach (var (obj, other) in new[] { (a.gameObject, b), (b.gameObject, a) })
                foreach (var behaviour in obj.components.OfType<MonoBehaviour>().ToList()) Engine.Send(behaviour, "OnTriggerEnter2D", other);
        touching = pairs.Where(p => Overlap(p.a.bounds, p.b.bounds)).ToHashSet();
    }
}
