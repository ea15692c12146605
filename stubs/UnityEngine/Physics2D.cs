// Stand-in for the Unity engine (UnityEngine): plain 2D physics. Rigidbodies integrate forces and
// velocities (mass 1, inertia 1); circle and box colliders report trigger enter/stay/exit and answer
// overlap queries. A body's non-trigger collider is pushed out of the static non-trigger colliders it
// overlaps, along the shortest way, and loses the part of its velocity that points into them (no
// friction, bounce or rotation response).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    [Serializable]
    public struct LayerMask
    {
        [SerializeField]
        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int mask)
        {
            LayerMask result;
            result.m_Mask = mask;
            return result;
        }
    }

    public sealed class Rigidbody2D : Component
    {
        private Vector2 m_Velocity;
        private float m_AngularVelocity;
        private Vector2 m_Force;
        private float m_Torque;
        /// <summary>
        /// Unity's Rigidbody2D starts with a gravity scale of 1, unlike the default of this field.
        /// </summary>
        [SerializeField]
        private float m_GravityScale;
        [SerializeField]
        private float m_AngularDrag = 0.05f;

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        // Degrees per second about Z.
        public float angularVelocity
        {
            get { return m_AngularVelocity; }
            set { m_AngularVelocity = value; }
        }

        // 0 by default: no gravity unless the scene sets it.
        public float gravityScale
        {
            get { return m_GravityScale; }
            set { m_GravityScale = value; }
        }

        // Slows the spin each step, as the prefab's setting does in Unity.
        public float angularDrag
        {
            get { return m_AngularDrag; }
            set { m_AngularDrag = value; }
        }

        /// <summary>
        /// This mass is always 1 and has no setter, while Unity lets a script or the scene set a
        /// body's mass. A force of (2, 0) therefore always adds (2, 0) per second of force to the
        /// velocity, and an impulse of (2, 0) adds it at once.
        /// </summary>
        public float mass
        {
            get { return 1f; }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) m_Velocity += force / mass;
            else m_Force += force;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            // Inertia is taken as 1 here, so the same torque spins every body equally fast
            // whatever its colliders. Unity instead derives a body's rotational inertia from its
            // colliders and mass.
            if (mode == ForceMode2D.Impulse) m_AngularVelocity += torque * Mathf.Rad2Deg;
            else m_Torque += torque;
        }

        internal override void EngineAttach()
        {
            Engine.s_Rigidbodies.Add(this);
        }

        internal void Integrate(float dt)
        {
            if (m_Destroyed || !gameObject.m_ActiveInHierarchy)
            {
                m_Force = Vector2.zero;
                m_Torque = 0f;
                return;
            }
            // No linear drag is applied, so only the spin is damped. Unity's Rigidbody2D also
            // slows the velocity each step by its drag setting.
            m_Velocity += (m_Force / mass + Physics2D.s_Gravity * m_GravityScale) * dt;
            m_AngularVelocity += m_Torque * Mathf.Rad2Deg * dt;
            m_AngularVelocity /= 1f + dt * m_AngularDrag;
            m_Force = Vector2.zero;
            m_Torque = 0f;
            Transform t = transform;
            if (m_Velocity.x != 0f || m_Velocity.y != 0f)
            {
                Vector3 p = t.position;
                t.position = new Vector3(p.x + m_Velocity.x * dt, p.y + m_Velocity.y * dt, p.z);
            }
            if (m_AngularVelocity != 0f)
            {
                t.rotation = Quaternion.AngleAxis(m_AngularVelocity * dt, Vector3.forward) * t.rotation;
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        [SerializeField]
        private bool m_IsTrigger;
        [SerializeField]
        private Vector2 m_Offset;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        // The Rigidbody2D on this object or the nearest ancestor.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; (object)t != null; t = t.m_Parent)
                {
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        internal override void EngineAttach()
        {
            Engine.s_Colliders.Add(this);
        }

        internal abstract Shape2D GetShape();

        internal Vector2 WorldCenter()
        {
            return transform.TransformPoint(new Vector3(m_Offset.x, m_Offset.y, 0f));
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        [SerializeField]
        private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override Shape2D GetShape()
        {
            Vector3 s = transform.lossyScale;
            return Shape2D.Circle(WorldCenter(), m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override Shape2D GetShape()
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Vector3 r = t.rotation * Vector3.right;
            Vector2 axisX = new Vector2(r.x, r.y);
            float length = axisX.magnitude;
            axisX = length > 1e-6f ? axisX / length : new Vector2(1f, 0f);
            Vector2 half = new Vector2(m_Size.x * Math.Abs(s.x) * 0.5f, m_Size.y * Math.Abs(s.y) * 0.5f);
            return Shape2D.Box(WorldCenter(), half, axisX);
        }
    }

    // A circle, or a rectangle oriented along axisX / axisY (unit vectors) with half extents.
    internal struct Shape2D
    {
        public bool isBox;
        public Vector2 center;
        public float radius;
        public Vector2 half;
        public Vector2 axisX;
        public Vector2 axisY;

        public static Shape2D Circle(Vector2 center, float radius)
        {
            Shape2D s = new Shape2D();
            s.center = center;
            s.radius = radius;
            return s;
        }

        public static Shape2D Box(Vector2 center, Vector2 half, Vector2 axisX)
        {
            Shape2D s = new Shape2D();
            s.isBox = true;
            s.center = center;
            s.half = half;
            s.axisX = axisX;
            s.axisY = new Vector2(-axisX.y, axisX.x);
            return s;
        }

        public static bool Overlap(Shape2D a, Shape2D b)
        {
            Vector2 push;
            return Overlap(a, b, out push);
        }

        // Whether the shapes overlap (touching counts); push is the shortest move of a out of b.
        public static bool Overlap(Shape2D a, Shape2D b, out Vector2 push)
        {
            push = Vector2.zero;
            if (!a.isBox && !b.isBox)
            {
                Vector2 d = a.center - b.center;
                float r = a.radius + b.radius;
                if (d.sqrMagnitude > r * r) return false;
                float length = d.magnitude;
                push = (length > 1e-6f ? d / length : Vector2.up) * (r - length);
                return true;
            }
            if (a.isBox && b.isBox) return BoxBox(a, b, out push);
            if (!a.isBox) return BoxCircle(b, a, out push);
            bool hit = BoxCircle(a, b, out push);
            push = -push;
            return hit;
        }

        // push moves the circle out of the box: away from the nearest point, or, from inside, out
        // through the nearest side.
        private static bool BoxCircle(Shape2D box, Shape2D circle, out Vector2 push)
        {
            push = Vector2.zero;
            Vector2 d = circle.center - box.center;
            float lx = Vector2.Dot(d, box.axisX);
            float ly = Vector2.Dot(d, box.axisY);
            float cx = Mathf.Clamp(lx, -box.half.x, box.half.x);
            float cy = Mathf.Clamp(ly, -box.half.y, box.half.y);
            float dx = lx - cx;
            float dy = ly - cy;
            float r = circle.radius;
            if (dx * dx + dy * dy > r * r) return false;
            float length = (float)Math.Sqrt(dx * dx + dy * dy);
            if (length > 1e-6f)
                push = (box.axisX * dx + box.axisY * dy) * ((r - length) / length);
            else if (box.half.x - Math.Abs(lx) < box.half.y - Math.Abs(ly))
                push = box.axisX * ((lx < 0f ? -1f : 1f) * (box.half.x - Math.Abs(lx) + r));
            else
                push = box.axisY * ((ly < 0f ? -1f : 1f) * (box.half.y - Math.Abs(ly) + r));
            return true;
        }

        private static bool BoxBox(Shape2D a, Shape2D b, out Vector2 push)
        {
            push = Vector2.zero;
            float least = float.MaxValue;
            Vector2 d = b.center - a.center;
            Vector2[] axes = new Vector2[] { a.axisX, a.axisY, b.axisX, b.axisY };
            for (int i = 0; i < axes.Length; i++)
            {
                Vector2 axis = axes[i];
                float ra = a.half.x * Math.Abs(Vector2.Dot(a.axisX, axis)) + a.half.y * Math.Abs(Vector2.Dot(a.axisY, axis));
                float rb = b.half.x * Math.Abs(Vector2.Dot(b.axisX, axis)) + b.half.y * Math.Abs(Vector2.Dot(b.axisY, axis));
                float depth = ra + rb - Math.Abs(Vector2.Dot(d, axis));
                if (depth < 0f) return false;
                if (depth < least)
                {
                    least = depth;
                    push = axis * (Vector2.Dot(d, axis) > 0f ? -depth : depth);
                }
            }
            return true;
        }
    }

    public static class Physics2D
    {
        internal static readonly Vector2 s_Gravity = new Vector2(0f, -9.81f);

        private struct Contact
        {
            public Collider2D a;
            public Collider2D b;
            public long key;
        }

        private static List<Contact> s_Contacts = new List<Contact>();
        private static HashSet<long> s_ContactKeys = new HashSet<long>();

        // Colliders that are enabled, on active objects, whose layer is in the mask and that overlap the
        // circle; fills `results` up to its length and returns how many it stored.
        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask)
        {
            if (results == null || results.Length == 0) return 0;
            Shape2D probe = Shape2D.Circle(point, radius);
            int stored = 0;
            int count = Engine.s_Colliders.Count;
            for (int i = 0; i < count && stored < results.Length; i++)
            {
                Collider2D c = Engine.s_Colliders[i];
                if (c.m_Destroyed || !c.isActiveAndEnabled) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Shape2D.Overlap(probe, c.GetShape())) results[stored++] = c;
            }
            return stored;
        }

        // One physics step: integrate the bodies, resolve solid contacts, then report trigger
        // contacts.
        internal static void Step(float dt)
        {
            int bodies = Engine.s_Rigidbodies.Count;
            for (int i = 0; i < bodies; i++) Engine.s_Rigidbodies[i].Integrate(dt);
            Collide();
            UpdateTriggers();
        }

        // A body's non-trigger collider is pushed out of each static non-trigger collider it
        // overlaps and loses the part of its velocity that points into it.
        private static void Collide()
        {
            int count = Engine.s_Colliders.Count;
            for (int i = 0; i < count; i++)
            {
                Collider2D moving = Engine.s_Colliders[i];
                Rigidbody2D body = Solid(moving) ? moving.attachedRigidbody : null;
                if ((object)body == null) continue;
                for (int j = 0; j < count; j++)
                {
                    Collider2D wall = Engine.s_Colliders[j];
                    Vector2 push;
                    // Only colliders without a rigidbody block a body here, so two rigidbodies
                    // pass through each other, whereas Unity's solver makes such bodies collide.
                    // Unity would also send OnCollisionEnter2D, OnCollisionStay2D and
                    // OnCollisionExit2D for these contacts, which this step never sends.
                    if (!Solid(wall) || (object)wall.attachedRigidbody != null) continue;
                    if (!Shape2D.Overlap(moving.GetShape(), wall.GetShape(), out push) || push == Vector2.zero) continue;
                    body.transform.position += (Vector3)push;
                    Vector2 normal = push.normalized;
                    float into = Vector2.Dot(body.velocity, normal);
                    if (into < 0f) body.velocity -= normal * into;
                }
            }
        }

        private static bool Solid(Collider2D c)
        {
            return !c.m_Destroyed && c.isActiveAndEnabled && !c.isTrigger;
        }

        internal static void ResetContacts()
        {
            s_Contacts = new List<Contact>();
            s_ContactKeys = new HashSet<long>();
        }

        private static void UpdateTriggers()
        {
            List<Collider2D> live = new List<Collider2D>();
            int count = Engine.s_Colliders.Count;
            for (int i = 0; i < count; i++)
            {
                Collider2D c = Engine.s_Colliders[i];
                if (!c.m_Destroyed && c.isActiveAndEnabled) live.Add(c);
            }
            Shape2D[] shapes = new Shape2D[live.Count];
            Rigidbody2D[] bodies = new Rigidbody2D[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                Rigidbody2D body = live[i].attachedRigidbody;
                bodies[i] = body;
                if ((object)body != null) shapes[i] = live[i].GetShape();
            }
            bool[] shaped = new bool[live.Count];

            List<Contact> current = new List<Contact>();
            HashSet<long> currentKeys = new HashSet<long>();
            for (int i = 0; i < live.Count; i++)
            {
                if ((object)bodies[i] == null) continue;
                for (int j = 0; j < live.Count; j++)
                {
                    if (j == i) continue;
                    if ((object)bodies[j] != null && j < i) continue;
                    if (ReferenceEquals(bodies[i], bodies[j])) continue;
                    if (!live[i].isTrigger && !live[j].isTrigger) continue;
                    if ((object)bodies[j] == null && !shaped[j])
                    {
                        shapes[j] = live[j].GetShape();
                        shaped[j] = true;
                    }
                    if (!Shape2D.Overlap(shapes[i], shapes[j])) continue;
                    Contact contact = MakeContact(live[i], live[j]);
                    if (currentKeys.Add(contact.key)) current.Add(contact);
                }
            }

            List<Contact> previous = s_Contacts;
            HashSet<long> previousKeys = s_ContactKeys;
            s_Contacts = current;
            s_ContactKeys = currentKeys;
            for (int i = 0; i < current.Count; i++)
            {
                int kind = previousKeys.Contains(current[i].key) ? 1 : 0;
                Send(current[i].a, kind, current[i].b);
                Send(current[i].b, kind, current[i].a);
            }
            for (int i = 0; i < previous.Count; i++)
            {
                if (currentKeys.Contains(previous[i].key)) continue;
                Send(previous[i].a, 2, previous[i].b);
                Send(previous[i].b, 2, previous[i].a);
            }
        }

        private static Contact MakeContact(Collider2D x, Collider2D y)
        {
            Contact contact;
            if (x.GetInstanceID() > y.GetInstanceID())
            {
                Collider2D t = x;
                x = y;
                y = t;
            }
            contact.a = x;
            contact.b = y;
            contact.key = ((long)x.GetInstanceID() << 32) | (uint)y.GetInstanceID();
            return contact;
        }

        // kind: 0 enter, 1 stay, 2 exit. The message goes to the collider's object and, if the
        // rigidbody sits on another object, to that one too.
        private static void Send(Collider2D self, int kind, Collider2D other)
        {
            if (self.m_Destroyed) return;
            GameObject go = self.gameObject;
            Messages.SendTrigger(go, kind, other);
            Rigidbody2D body = self.attachedRigidbody;
            if ((object)body != null && !ReferenceEquals(body.gameObject, go)) Messages.SendTrigger(body.gameObject, kind, other);
        }
    }
}
