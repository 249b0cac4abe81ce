// Stand-in for the engine's 2D physics and tilemaps: dynamic bodies under gravity and forces,
// moves that stop at contact with solid colliders, collision and trigger messages, raycasts,
// box colliders, and a tilemap of unit cells whose collider is a unit box for each tile.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Tilemaps;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    // Every body has a mass of 1.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        internal Vector2 force;
        RigidbodyType2D type;

        public RigidbodyType2D bodyType
        {
            get => type;
            set
            {
                type = value;
                if (value == RigidbodyType2D.Static) velocity = Vector2.zero;
            }
        }

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 f) => force += f;
        /// <summary>
        /// Sets the position at once, with no collision check. In the engine, MovePosition takes
        /// effect during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) => position = p;
    }

    internal struct Box
    {
        public const float Eps = 1e-4f;
        public Vector2 min, max;

        public Box(Vector2 center, Vector2 size)
        {
            min = center - size / 2;
            max = center + size / 2;
        }

        public bool Overlaps(Box o) => min.x < o.max.x - Eps && o.min.x < max.x - Eps && min.y < o.max.y - Eps && o.min.y < max.y - Eps;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
        internal virtual IEnumerable<Box> Boxes(Box near) => Enumerable.Empty<Box>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// Uses size as it stands and ignores the transform's scale. In the engine, a box
        /// collider's size is multiplied by the object's scale.
        /// </summary>
        internal Box Bounds => new Box((Vector2)transform.position + offset, size);
        internal override IEnumerable<Box> Boxes(Box near) => new[] { Bounds };
    }

    public class TilemapCollider2D : Collider2D
    {
        internal override IEnumerable<Box> Boxes(Box near)
        {
            var tiles = GetComponent<Tilemap>().tiles;
            for (int x = Mathf.FloorToInt(near.min.x); x <= Mathf.FloorToInt(near.max.x); x++)
            {
                for (int y = Mathf.FloorToInt(near.min.y); y <= Mathf.FloorToInt(near.max.y); y++)
                {
                    if (tiles.ContainsKey(new Vector3Int(x, y))) yield return new Box(new Vector2(x + 0.5f, y + 0.5f), Vector2.one);
                }
            }
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other) => collider = other;
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Vector2 point, normal;
        public Collider2D collider;
        public Transform transform => collider.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        const float Friction = 0.4f;
        static readonly Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

        static float At(Vector2 v, int axis) => axis == 0 ? v.x : v.y;
        static Vector2 With(Vector2 v, int axis, float value) => axis == 0 ? new Vector2(value, v.y) : new Vector2(v.x, value);

        internal static void Reset()
        {
            touching.Clear();
            overlapping.Clear();
        }

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Engine.Active<Collider2D>().Where(c => c.enabled).ToList();
            var contacts = new HashSet<(Collider2D, Collider2D)>();
            // Only dynamic bodies move here. In the engine, a kinematic body also moves by its
            // velocity.
            foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>().Where(b => b.bodyType == RigidbodyType2D.Dynamic))
            {
                body.velocity += (gravity * body.gravityScale + body.force) * dt;
                body.force = Vector2.zero;
                var own = body.GetComponent<BoxCollider2D>();
                // A body can only collide if it has a BoxCollider2D of its own. A body without
                // one, or whose box is a trigger, passes through everything. In the engine, any
                // collider on the body would collide.
                if (own == null || own.isTrigger)
                {
                    body.position += body.velocity * dt;
                    continue;
                }
                Move(body, own, 0, colliders, dt, contacts);
                if (Move(body, own, 1, colliders, dt, contacts))
                {
                    // Friction of what it stands on slows a body that nothing drives.
                    float slowed = Math.Max(0, Math.Abs(body.velocity.x) - Friction * -gravity.y * body.gravityScale * dt);
                    body.velocity = new Vector2(Math.Sign(body.velocity.x) * slowed, body.velocity.y);
                }
            }
            // Only the start of a contact is reported. OnCollisionStay2D and OnCollisionExit2D,
            // which the engine also sends, are never sent here.
            foreach (var (a, b) in contacts.Except(touching))
            {
                Tell(a, "OnCollisionEnter2D", new Collision2D(b));
                Tell(b, "OnCollisionEnter2D", new Collision2D(a));
            }
            touching = contacts;

            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in colliders.Where(c => c.attachedRigidbody != null))
            {
                foreach (Collider2D b in colliders)
                {
                    if ((a.isTrigger || b.isTrigger) && b.gameObject != a.gameObject
                        && (b.attachedRigidbody == null || a.id < b.id) && Overlap(a, b)) now.Add((a, b));
                }
            }
            foreach (var (a, b) in now.Except(overlapping))
            {
                Tell(a, "OnTriggerEnter2D", b);
                Tell(b, "OnTriggerEnter2D", a);
            }
            foreach (var (a, b) in overlapping.Except(now))
            {
                Tell(a, "OnTriggerExit2D", b);
                Tell(b, "OnTriggerExit2D", a);
            }
            overlapping = now;
        }

        static void Tell(Collider2D to, string message, object arg)
        {
            if (!to) return;
            foreach (MonoBehaviour b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.Live) Engine.Send(b, message, arg);
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is TilemapCollider2D) (a, b) = (b, a);
            return a is BoxCollider2D box && b.Boxes(box.Bounds).Any(r => r.Overlaps(box.Bounds));
        }

        // Moves the body along one axis, stopping at the first solid collider in the way; true when
        // it is stopped moving down or left.
        static bool Move(Rigidbody2D body, BoxCollider2D own, int axis, List<Collider2D> colliders, float dt, HashSet<(Collider2D, Collider2D)> contacts)
        {
            float d = At(body.velocity, axis) * dt, wanted = d;
            if (d == 0) return false;
            Box b = own.Bounds, swept = b;
            int other = 1 - axis;
            if (d > 0) swept.max = With(b.max, axis, At(b.max, axis) + d);
            else swept.min = With(b.min, axis, At(b.min, axis) + d);
            Collider2D hit = null;
            foreach (Collider2D c in colliders.Where(c => !c.isTrigger && c.gameObject != own.gameObject))
            {
                foreach (Box r in c.Boxes(swept))
                {
                    if (At(r.min, other) >= At(b.max, other) - Box.Eps || At(r.max, other) <= At(b.min, other) + Box.Eps) continue;
                    float limit = d > 0 ? At(r.min, axis) - At(b.max, axis) : At(r.max, axis) - At(b.min, axis);
                    if (d > 0 ? limit > -Box.Eps && limit <= d : limit < Box.Eps && limit >= d)
                    {
                        d = limit;
                        hit = c;
                    }
                }
            }
            body.position = With(body.position, axis, At(body.position, axis) + d);
            if (hit == null) return false;
            body.velocity = With(body.velocity, axis, 0);
            contacts.Add((own, hit));
            return wanted < 0;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            float best = float.MaxValue;
            // The direction is not normalized, so the ray reaches distance times the direction's
            // length. The engine normalizes the direction and treats distance as world units.
            Vector2 end = origin + direction * distance;
            var near = new Box
            {
                min = new Vector2(Math.Min(origin.x, end.x), Math.Min(origin.y, end.y)),
                max = new Vector2(Math.Max(origin.x, end.x), Math.Max(origin.y, end.y)),
            };
            foreach (Collider2D c in Engine.Active<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                foreach (Box r in c.Boxes(near))
                {
                    float enter = 0, exit = distance;
                    int side = -1;
                    for (int axis = 0; axis < 2; axis++)
                    {
                        float o = At(origin, axis), dir = At(direction, axis);
                        if (dir == 0)
                        {
                            if (o < At(r.min, axis) || o > At(r.max, axis)) enter = float.MaxValue;
                            continue;
                        }
                        float t1 = (At(r.min, axis) - o) / dir, t2 = (At(r.max, axis) - o) / dir;
                        if (t1 > t2) (t1, t2) = (t2, t1);
                        if (t1 > enter)
                        {
                            enter = t1;
                            side = axis;
                        }
                        exit = Math.Min(exit, t2);
                    }
                    if (enter > exit || enter >= best) continue;
                    best = enter;
                    hit = new RaycastHit2D
                    {
                        point = origin + direction * enter,
                        normal = side < 0 ? direction * -1 : With(Vector2.zero, side, -Math.Sign(At(direction, side))),
                        collider = c,
                    };
                }
            }
            return hit;
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }

    public class Tile : TileBase { }

    // A grid of unit cells from the origin.
    public class Tilemap : Component
    {
        internal readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        /// <summary>
        /// Cells here are unit squares from the world origin, and the Tilemap's transform is
        /// ignored. In the engine, the Grid's cell size and the tilemap's own transform are taken
        /// into account.
        /// </summary>
        public Vector3Int WorldToCell(Vector3 p) => new Vector3Int(Mathf.FloorToInt(p.x), Mathf.FloorToInt(p.y), 0);
        public TileBase GetTile(Vector3Int cell) => tiles.TryGetValue(cell, out TileBase t) ? t : null;

        public void SetTile(Vector3Int cell, TileBase tile)
        {
            if (tile == null) tiles.Remove(cell);
            else tiles[cell] = tile;
        }
    }
}
