// Stand-in for Unity's 2D physics, handed on to Aether.Physics2D: Rigidbody2D, BoxCollider2D and
// CircleCollider2D become Aether bodies and fixtures kept in step with the transforms; trigger messages
// (OnTriggerEnter2D/Stay2D/Exit2D) go to both objects when a trigger overlaps a collider and one of the
// two has a Rigidbody2D; Linecast and OverlapPoint are answered from the colliders that are there.
using System.Collections.Generic;
using System.Linq;
using nkast.Aether.Physics2D.Collision;
using nkast.Aether.Physics2D.Collision.Shapes;
using nkast.Aether.Physics2D.Common;
using nkast.Aether.Physics2D.Dynamics;
using AVector2 = nkast.Aether.Physics2D.Common.Vector2;

namespace UnityEngine
{
    /// <summary>
    /// Reset makes a zero-gravity Aether world and hooks Step into Engine.PhysicsStep; gravity is
    /// then applied to each dynamic body as a force of its mass times gravityScale. Each Step first
    /// runs Sync, which adds and removes bodies and rebuilds a fixture only when its key of trigger
    /// flag, scale, offset and size changes. Step then steps the world, writes body positions back
    /// to the transforms and compares trigger overlaps with the last step. Rigidbody2D.written and
    /// writtenAngle hold what Step last wrote, so a transform a script has moved since then is
    /// pushed back into its body. Linecast and OverlapPoint also run Sync first.
    /// </summary>
    [System.Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public class Rigidbody2D : Component
    {
        internal Body body;
        internal Vector2 written;
        internal float writtenAngle;
        Vector2 pendingVelocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        public Vector2 velocity
        {
            get => body == null ? pendingVelocity : new Vector2(body.LinearVelocity.X, body.LinearVelocity.Y);
            set { pendingVelocity = value; if (body != null) body.LinearVelocity = new AVector2(value.x, value.y); }
        }
        internal override void OnCloned() { body = null; }
    }

    public class Collider2D : Behaviour
    {
        internal Fixture fixture;
        internal string shapeKey;
        public bool isTrigger;
        public Vector2 offset;
        /// <summary>
        /// Unity also finds a Rigidbody2D on a parent object; this stub looks only on the
        /// collider's own object.
        /// </summary>
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
        internal virtual Shape MakeShape(Vector3 scale) => null;
        internal override void OnCloned() { fixture = null; shapeKey = null; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// Fixtures get density 1, so a body's mass follows its collider area, whereas a Unity
        /// Rigidbody2D has mass 1 by default.
        /// </summary>
        internal override Shape MakeShape(Vector3 s) => new PolygonShape(PolygonTools.CreateRectangle(
            Mathf.Max(0.001f, Mathf.Abs(size.x * s.x) / 2), Mathf.Max(0.001f, Mathf.Abs(size.y * s.y) / 2), new AVector2(offset.x * s.x, offset.y * s.y), 0), 1f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Shape MakeShape(Vector3 s) => new CircleShape(Mathf.Max(0.001f, radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y))), 1f) { Position = new AVector2(offset.x * s.x, offset.y * s.y) };
    }

    /// <summary>
    /// Unlike Unity's, this hit carries only the collider: no point, normal, distance or fraction.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        static World world;
        static readonly Dictionary<GameObject, Body> bodies = new Dictionary<GameObject, Body>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly List<(Collider2D, Collider2D)> ended = new List<(Collider2D, Collider2D)>();
        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        internal static void Reset()
        {
            world = new World(new AVector2(0, 0));
            bodies.Clear();
            touching.Clear();
            ended.Clear();
            Engine.PhysicsStep = Step;
        }

        static List<Collider2D> Colliders() => Engine.Live().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();

        internal static Body BodyOf(GameObject go)
        {
            if (bodies.TryGetValue(go, out Body b)) return b;
            b = new Body { Tag = go };
            world.Add(b);
            b.SetTransform(new AVector2(go.transform.position.x, go.transform.position.y), go.transform.eulerAngles.z * Mathf.Deg2Rad);
            b.SleepingAllowed = false;
            bodies[go] = b;
            var rb = go.GetComponent<Rigidbody2D>();
            if (rb != null)
            {
                Vector2 v = rb.velocity;
                rb.body = b;
                b.BodyType = rb.isKinematic ? BodyType.Kinematic : BodyType.Dynamic;
                rb.velocity = v;
                rb.written = go.transform.position;
                rb.writtenAngle = go.transform.eulerAngles.z;
            }
            return b;
        }

        /// <summary>Brings the Aether world in line with the objects: bodies, their types and fixtures, and moved transforms.</summary>
        static List<Collider2D> Sync()
        {
            var colliders = Colliders();
            var rigidbodies = Engine.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList();
            var wanted = new HashSet<GameObject>(colliders.Select(c => c.gameObject).Concat(rigidbodies.Select(r => r.gameObject)));
            foreach (var gone in bodies.Keys.Where(g => !wanted.Contains(g)).ToList())
            {
                world.Remove(bodies[gone]);
                bodies.Remove(gone);
                foreach (var c in gone.components.OfType<Collider2D>()) { c.fixture = null; c.shapeKey = null; }
                var r = gone.GetComponent<Rigidbody2D>();
                if (r != null) { r.velocity = r.velocity; r.body = null; }
            }
            foreach (GameObject go in wanted)
            {
                Body b = BodyOf(go);
                var rb = go.GetComponent<Rigidbody2D>();
                var type = rb == null ? BodyType.Static : rb.isKinematic ? BodyType.Kinematic : BodyType.Dynamic;
                if (b.BodyType != type) b.BodyType = type;
                b.FixedRotation = rb != null && (rb.constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
                Vector3 p = go.transform.position;
                if (rb == null || (Vector2)p != rb.written || go.transform.eulerAngles.z != rb.writtenAngle)
                    b.SetTransform(new AVector2(p.x, p.y), go.transform.eulerAngles.z * Mathf.Deg2Rad);
                foreach (var c in go.components.OfType<Collider2D>())
                {
                    bool on = c.enabled && !c.destroyed;
                    Vector3 s = go.transform.lossyScale;
                    string key = on ? $"{c.isTrigger}|{s}|{c.offset}|{(c as BoxCollider2D)?.size}|{(c as CircleCollider2D)?.radius}" : null;
                    if (key == c.shapeKey) continue;
                    if (c.fixture != null) b.Remove(c.fixture);
                    // A collider made anew (isTrigger, size, enabled changed) ends its trigger contacts, as in Unity.
                    ended.AddRange(touching.Where(p => p.Item1 == c || p.Item2 == c));
                    touching.RemoveWhere(p => p.Item1 == c || p.Item2 == c);
                    c.fixture = null;
                    c.shapeKey = key;
                    if (!on) continue;
                    c.fixture = b.CreateFixture(c.MakeShape(s));
                    c.fixture.IsSensor = c.isTrigger;
                    c.fixture.Tag = c;
                }
            }
            return colliders;
        }

        static void Step(float dt)
        {
            var colliders = Sync();
            foreach (var pair in bodies)
            {
                var rb = pair.Key.GetComponent<Rigidbody2D>();
                if (rb != null && pair.Value.BodyType == BodyType.Dynamic && rb.gravityScale != 0)
                    pair.Value.ApplyForce(new AVector2(gravity.x, gravity.y) * (pair.Value.Mass * rb.gravityScale));
            }
            var frozen = bodies.Values.Where(b => b.BodyType != BodyType.Static).ToDictionary(b => b, b => b.Position);
            world.Step(dt);
            foreach (var pair in bodies.ToList())
            {
                var rb = pair.Key.GetComponent<Rigidbody2D>();
                if (rb == null) continue;
                Body b = pair.Value;
                if (frozen.TryGetValue(b, out AVector2 before))
                {
                    AVector2 pos = b.Position, v = b.LinearVelocity;
                    // As Unity's, a frozen axis loses its velocity, but contacts still push the body out of a collider.
                    if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) { pos.X -= v.X * dt; v.X = 0; }
                    if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) { pos.Y -= v.Y * dt; v.Y = 0; }
                    if (pos != b.Position) { b.SetTransform(pos, b.Rotation); b.LinearVelocity = v; }
                }
                Transform t = pair.Key.transform;
                t.position = new Vector3(b.Position.X, b.Position.Y, t.position.z);
                if (!b.FixedRotation) { Vector3 e = t.eulerAngles; t.eulerAngles = new Vector3(e.x, e.y, b.Rotation * Mathf.Rad2Deg); }
                rb.written = t.position;
                rb.writtenAngle = t.eulerAngles.z;
            }
            Triggers(colliders);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.fixture == null || b.fixture == null) return false;
            a.fixture.Body.GetTransform(out var ta);
            b.fixture.Body.GetTransform(out var tb);
            return Collision.TestOverlap(a.fixture.Shape, 0, b.fixture.Shape, 0, ref ta, ref tb);
        }

        static void Triggers(List<Collider2D> colliders)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) continue;
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }
            var before = touching;
            touching = now;
            var gone = ended.ToList();
            ended.Clear();
            foreach (var (a, b) in gone)
                if (!a.destroyed && !b.destroyed) Send(a, b, "OnTriggerExit2D");
            foreach (var (a, b) in now) Send(a, b, before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var (a, b) in before.Where(p => !now.Contains(p)))
                if (!a.destroyed && !b.destroyed) Send(a, b, "OnTriggerExit2D");
        }

        static void Send(Collider2D a, Collider2D b, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (self.destroyed || other.destroyed || !self.gameObject.activeInHierarchy) continue;
                foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().Where(m => m.enabled).ToList())
                    Engine.Call(m, message, other);
            }
        }

        /// <summary>The nearest collider of the mask's layers on the line; as in Unity, one holding the start counts.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var best = new RaycastHit2D();
            float bestFraction = float.MaxValue;
            var input = new RayCastInput { Point1 = new AVector2(start.x, start.y), Point2 = new AVector2(end.x, end.y), MaxFraction = 1 };
            foreach (var c in Sync().Where(c => c.fixture != null && ((1 << c.gameObject.layer) & layerMask) != 0))
            {
                float fraction;
                AVector2 p1 = input.Point1;
                if (c.fixture.TestPoint(ref p1)) fraction = 0;
                else if (c.fixture.RayCast(out RayCastOutput output, ref input, 0)) fraction = output.Fraction;
                else continue;
                if (fraction >= bestFraction) continue;
                bestFraction = fraction;
                best = new RaycastHit2D { collider = c };
            }
            return best;
        }

        public static Collider2D OverlapPoint(Vector2 point)
        {
            var p = new AVector2(point.x, point.y);
            return Sync().FirstOrDefault(c => c.fixture != null && c.fixture.TestPoint(ref p));
        }
    }
}
