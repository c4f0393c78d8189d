// Stand-in for the Unity engine's 2D physics (UnityEngine): gravity, rigid bodies that move under
// it, axis-aligned box colliders and trigger-enter messages. No collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static bool Live(Component c) => c && c.gameObject.activeInHierarchy;

        // Moves every active body one frame, then sends OnTriggerEnter2D for each box a body has just entered.
        internal static void Step()
        {
            // Bodies advance by the frame's deltaTime, unlike Unity, whose 2D physics steps on a
            // fixed time step.
            float dt = Time.deltaTime;
            var bodies = PlayerLoop.components.OfType<Rigidbody2D>().Where(Live).ToList();
            foreach (Rigidbody2D body in bodies)
            {
                body.velocity += gravity * dt;
                body.transform.position += (Vector3)(body.velocity * dt);
                body.transform.localRotation *= Quaternion.AngleAxis(body.angularVelocity * dt, new Vector3(0, 0, 1));
            }
            var boxes = PlayerLoop.components.OfType<BoxCollider2D>().Where(Live).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in bodies)
            {
                BoxCollider2D mine = body.GetComponent<BoxCollider2D>();
                if (mine == null) continue;
                foreach (BoxCollider2D other in boxes)
                {
                    if (other.gameObject == body.gameObject || !mine.Overlaps(other)) continue;
                    // A trigger message is sent for any overlapping pair, whether or not either
                    // box is a trigger, unlike Unity, which sends collision messages instead when
                    // neither is.
                    now.Add((mine, other));
                    if (contacts.Contains((mine, other))) continue;
                    foreach (var (to, from) in new[] { (mine, other), (other, mine) })
                        foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                            if (Live(m) && Live(from)) PlayerLoop.Send(m, "OnTriggerEnter2D", from);
                }
            }
            contacts = now;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        internal float angularVelocity;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Mass is taken as 1 here, unlike Unity, where a force's change in velocity is divided
            // by the body's mass.
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        }

        public void AddTorque(float torque) => angularVelocity += torque * Time.deltaTime;
    }

    public class Collider2D : Component { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>The box sits at the transform's position, scaled by its scale.</summary>
        internal bool Overlaps(BoxCollider2D other)
        {
            Vector3 a = transform.position, b = other.transform.position, sa = transform.lossyScale, sb = other.transform.lossyScale;
            return Mathf.Abs(a.x - b.x) * 2 < Mathf.Abs(size.x * sa.x) + Mathf.Abs(other.size.x * sb.x)
                && Mathf.Abs(a.y - b.y) * 2 < Mathf.Abs(size.y * sa.y) + Mathf.Abs(other.size.y * sb.y);
        }
    }
}
