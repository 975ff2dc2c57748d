// Stand-in for Unity's 2D physics (Physics2D, Rigidbody2D, box, circle and composite colliders):
// raycasts against a layer mask, bodies with velocity, drag, forces and MovePosition and no
// gravity, bodies pushed out of what they overlap, and OnCollisionEnter2D sent to both
// objects on the first step in which two colliders touch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int NameToLayer(string layerName) => Array.IndexOf(Engine.Layers, layerName);

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(layer => layer >= 0).Aggregate(0, (mask, layer) => mask | 1 << layer);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    /// <summary>
    /// Carries only the other collider and its object; Unity's Collision2D also gives the contact
    /// points, the relative velocity and the other rigidbody.
    /// </summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    /// <summary>
    /// A body of mass 1.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        internal Vector2 m_Force;
        internal Vector2? m_MoveTarget;

        public void AddForce(Vector2 force) => m_Force += force;

        /// <summary>
        /// The body is moved there in the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => m_MoveTarget = position;
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal Vector2 center => transform.position + Transform.Rotate(offset, transform.angle);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>
    /// Outlines the box colliders on its object and children, one path each, in its local space;
    /// those boxes do the colliding.
    /// </summary>
    public class CompositeCollider2D : Collider2D
    {
        public int pathCount => GetComponentsInChildren<BoxCollider2D>().Length;

        public int GetPath(int index, List<Vector2> points)
        {
            var box = GetComponentsInChildren<BoxCollider2D>()[index];
            foreach (var (x, y) in new[] { (-1, -1), (1, -1), (1, 1), (-1, 1) })
            {
                var corner = box.center + (Vector2)Transform.Rotate(new Vector2(box.size.x * x, box.size.y * y) / 2, box.transform.angle);
                points.Add(Transform.Rotate(corner - (Vector2)transform.position, -transform.angle));
            }
            return 4;
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Unity's default contact offset: colliders this close count as touching.
        /// </summary>
        const float k_ContactOffset = 0.01f;
        static readonly bool[,] s_Ignored = new bool[32, 32];
        static HashSet<(Collider2D, Collider2D)> s_Touching = new HashSet<(Collider2D, Collider2D)>();
        static Collider2D[] s_Colliders;
        static int s_CollidersVersion = -1;

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) =>
            s_Ignored[layer1, layer2] = s_Ignored[layer2, layer1] = ignore;

        /// <summary>
        /// The enabled colliders of active objects, kept until an object or component comes or goes.
        /// </summary>
        static Collider2D[] Colliders
        {
            get
            {
                if (s_CollidersVersion != Engine.s_Version)
                {
                    s_Colliders = Object.FindObjectsOfType<Collider2D>().Where(c => !(c is CompositeCollider2D)).ToArray();
                    s_CollidersVersion = Engine.s_Version;
                }
                return s_Colliders.Where(c => c.enabled).ToArray();
            }
        }

        /// <summary>
        /// The nearest hit within distance; a ray that starts inside a collider hits it at 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = ~4)
        {
            var hit = new RaycastHit2D { distance = Mathf.Infinity };
            direction = direction.normalized;
            foreach (var collider in Colliders)
            {
                if ((layerMask & 1 << collider.gameObject.layer) != 0 && Cast(collider, origin, direction, out var d) && d <= distance && d < hit.distance)
                {
                    hit = new RaycastHit2D { collider = collider, distance = d, point = origin + direction * d };
                }
            }
            return hit.collider == null ? default : hit;
        }

        static bool Cast(Collider2D collider, Vector2 origin, Vector2 direction, out float distance)
        {
            distance = 0;
            if (collider is CircleCollider2D circle)
            {
                var m = origin - circle.center;
                float b = Vector2.Dot(m, direction), c = m.sqrMagnitude - circle.radius * circle.radius;
                if (c <= 0)
                {
                    return true;
                }
                distance = -b - Mathf.Sqrt(b * b - c);
                return b < 0 && b * b >= c;
            }
            var box = (BoxCollider2D)collider;
            float angle = -box.transform.angle, near = 0, far = Mathf.Infinity;
            Vector2 p = Transform.Rotate(origin - box.center, angle), v = Transform.Rotate(direction, angle);
            if (!Slab(p.x, v.x, box.size.x / 2, ref near, ref far) || !Slab(p.y, v.y, box.size.y / 2, ref near, ref far))
            {
                return false;
            }
            distance = near;
            return true;
        }

        static bool Slab(float p, float v, float half, ref float near, ref float far)
        {
            if (Mathf.Abs(v) < 1e-9f)
            {
                return Mathf.Abs(p) <= half;
            }
            float t1 = (-half - p) / v, t2 = (half - p) / v;
            near = Mathf.Max(near, Mathf.Min(t1, t2));
            far = Mathf.Min(far, Mathf.Max(t1, t2));
            return near <= far;
        }

        /// <summary>
        /// Whether a and b touch; normal pushes a out of b by depth when depth is above 0.
        /// Boxes against boxes are taken unrotated.
        /// </summary>
        static bool Touch(Collider2D a, Collider2D b, out Vector2 normal, out float depth)
        {
            normal = Vector2.up;
            var delta = a.center - b.center;
            if (a is BoxCollider2D && b is CircleCollider2D)
            {
                var touching = Touch(b, a, out normal, out depth);
                normal = -normal;
                return touching;
            }
            if (a is CircleCollider2D circle && b is CircleCollider2D other)
            {
                depth = circle.radius + other.radius - delta.magnitude;
                normal = delta.magnitude > 0 ? delta.normalized : normal;
            }
            else if (a is CircleCollider2D round)
            {
                var box = (BoxCollider2D)b;
                Vector2 p = Transform.Rotate(delta, -box.transform.angle), half = box.size / 2;
                var closest = new Vector2(Mathf.Clamp(p.x, -half.x, half.x), Mathf.Clamp(p.y, -half.y, half.y));
                if (closest == p)
                {
                    bool alongX = half.x - Mathf.Abs(p.x) < half.y - Mathf.Abs(p.y);
                    depth = round.radius + (alongX ? half.x - Mathf.Abs(p.x) : half.y - Mathf.Abs(p.y));
                    normal = alongX ? new Vector2(Math.Sign(p.x) >= 0 ? 1 : -1, 0) : new Vector2(0, Math.Sign(p.y) >= 0 ? 1 : -1);
                }
                else
                {
                    depth = round.radius - (p - closest).magnitude;
                    normal = (p - closest).normalized;
                }
                normal = Transform.Rotate(normal, box.transform.angle);
            }
            else
            {
                Vector2 sizeA = ((BoxCollider2D)a).size / 2, sizeB = ((BoxCollider2D)b).size / 2;
                float x = sizeA.x + sizeB.x - Mathf.Abs(delta.x), y = sizeA.y + sizeB.y - Mathf.Abs(delta.y);
                depth = Mathf.Min(x, y);
                normal = x < y ? new Vector2(delta.x >= 0 ? 1 : -1, 0) : new Vector2(0, delta.y >= 0 ? 1 : -1);
            }
            return depth > -k_ContactOffset;
        }

        /// <summary>
        /// Moves the bodies, pushes them out of what they overlap (half each between two), then sends
        /// OnCollisionEnter2D for the pairs that touch now and did not in the last step.
        /// </summary>
        internal static void Simulate(float step)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.m_MoveTarget is Vector2 target)
                {
                    body.transform.position = new Vector3(target.x, target.y, body.transform.position.z);
                }
                else
                {
                    body.velocity = (body.velocity + body.m_Force * step) / (1 + body.drag * step);
                    body.transform.position += (Vector3)(body.velocity * step);
                }
                body.m_Force = Vector2.zero;
                body.m_MoveTarget = null;
            }
            var colliders = Colliders;
            // Only a Rigidbody2D on the collider's own object is looked up, so a collider on a
            // child of a body counts as static and is not moved by that body's pushes; Unity
            // attaches such a collider to the Rigidbody2D on its parent.
            var bodies = colliders.Select(c => c.GetComponent<Rigidbody2D>()).ToArray();
            var touching = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((bodies[i] == null && bodies[j] == null) || a.gameObject == b.gameObject
                        || s_Ignored[a.gameObject.layer, b.gameObject.layer] || !Touch(a, b, out var normal, out var depth))
                    {
                        continue;
                    }
                    var share = bodies[j] == null ? 1 : bodies[i] == null ? 0 : 0.5f;
                    Push(bodies[i], normal, depth * share);
                    Push(bodies[j], -normal, depth * (1 - share));
                    touching.Add((a, b));
                    if (!s_Touching.Contains((a, b)))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            s_Touching = touching;
            foreach (var (a, b) in entered)
            {
                SendCollision(a.gameObject, b);
                SendCollision(b.gameObject, a);
            }
        }

        static void Push(Rigidbody2D body, Vector2 normal, float depth)
        {
            if (depth > 0)
            {
                body.transform.position += (Vector3)(normal * depth);
                // Only the part of the velocity that points into the contact is removed, with no
                // friction or bounce, where Unity also applies the friction and bounciness of the
                // colliders' physics material.
                body.velocity -= normal * Mathf.Min(0, Vector2.Dot(body.velocity, normal));
            }
        }

        static void SendCollision(GameObject go, Collider2D other)
        {
            foreach (var behaviour in go.GetComponents<MonoBehaviour>())
            {
                Engine.Send(behaviour, "OnCollisionEnter2D", new Collision2D(other));
            }
        }
    }
}
