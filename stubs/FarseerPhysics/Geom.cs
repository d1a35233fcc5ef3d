// Stand-in for Farseer Physics 2.1 (not served by any registry): collision geometry. A Geom is a
// polygon (possibly concave) fixed to a body; two geoms touch where a vertex of one lies inside the
// other, and each such vertex gives a contact pushing out through the other's nearest edge.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Common;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics.Collisions
{
    [Flags]
    public enum CollisionCategory
    {
        None = 0,
        Cat1 = 1 << 0, Cat2 = 1 << 1, Cat3 = 1 << 2, Cat4 = 1 << 3, Cat5 = 1 << 4, Cat6 = 1 << 5,
        Cat7 = 1 << 6, Cat8 = 1 << 7, Cat9 = 1 << 8, Cat10 = 1 << 9, Cat11 = 1 << 10, Cat12 = 1 << 11,
        Cat13 = 1 << 12, Cat14 = 1 << 13, Cat15 = 1 << 14, Cat16 = 1 << 15, Cat17 = 1 << 16, Cat18 = 1 << 17,
        Cat19 = 1 << 18, Cat20 = 1 << 19, Cat21 = 1 << 20, Cat22 = 1 << 21, Cat23 = 1 << 22, Cat24 = 1 << 23,
        Cat25 = 1 << 24, Cat26 = 1 << 25, Cat27 = 1 << 26, Cat28 = 1 << 27, Cat29 = 1 << 28, Cat30 = 1 << 29,
        Cat31 = 1 << 30,
        All = int.MaxValue
    }

    // Called on each of the two geoms (itself first); returning false cancels the contact's response.
    public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);

    public class Contact
    {
        public Vector2 Position;
        // Points from the first geom of the pair (the older one, see Geom's > operator) to the second.
        public Vector2 Normal;
        // Negative while the geoms overlap: minus the penetration depth.
        public float Separation;

        internal int Feature;
        internal Vector2 Arm1, Arm2;
        internal float NormalImpulse, TangentImpulse, NormalMass, TangentMass, Bias;
    }

    public class ContactList : List<Contact>
    {
    }

    public class Geom
    {
        static int lastId;

        internal readonly int id;
        internal readonly Body body;
        internal bool inSimulation;
        readonly Vector2[] local;
        readonly float winding;
        internal Vector2[] world;
        internal Vector2 boxMin, boxMax;
        int worldStamp = -1, listStamp = -1;
        Vertices worldList;

        public CollisionCategory CollisionCategories = CollisionCategory.All;
        public CollisionCategory CollidesWith = CollisionCategory.All;
        public bool CollisionEnabled = true;
        public bool CollisionResponseEnabled = true;
        public float FrictionCoefficient = 0.2f;
        public float RestitutionCoefficient;
        public object Tag;
        public CollisionEventHandler OnCollision;

        // The outline is moved so that its centroid sits on the body's origin.
        internal Geom(Body body, Vertices vertices)
        {
            id = System.Threading.Interlocked.Increment(ref lastId);
            this.body = body;
            Vector2 centroid = vertices.GetCentroid();
            LocalVertices = new Vertices();
            foreach (Vector2 v in vertices)
            {
                LocalVertices.Add(v - centroid);
            }
            local = LocalVertices.ToArray();
            world = new Vector2[local.Length];
            winding = PolygonTools.SignedArea2(local) >= 0 ? 1 : -1;
        }

        public Body Body
        {
            get { return body; }
        }

        public Vertices LocalVertices { get; private set; }

        public Vertices WorldVertices
        {
            get
            {
                UpdateWorld();
                if (listStamp != worldStamp || worldList == null)
                {
                    worldList = new Vertices();
                    worldList.AddRange(world);
                    listStamp = worldStamp;
                }
                return worldList;
            }
        }

        // Lowest and highest point of the outline below the body's position (largest and smallest Y
        // offset at the current rotation; Y grows downwards on screen). Used for one-way platforms.
        public float HighVertices
        {
            get { return VerticalExtent(true); }
        }

        public float LowVertices
        {
            get { return VerticalExtent(false); }
        }

        public bool Collide(Vector2 point)
        {
            UpdateWorld();
            return point.X >= boxMin.X && point.X <= boxMax.X && point.Y >= boxMin.Y && point.Y <= boxMax.Y
                && PolygonTools.Inside(world, point);
        }

        // Geoms are ordered by creation; a contact's normal points from the lesser to the greater.
        public static bool operator >(Geom a, Geom b)
        {
            return a.id > b.id;
        }

        public static bool operator <(Geom a, Geom b)
        {
            return a.id < b.id;
        }

        float VerticalExtent(bool max)
        {
            float s = (float)Math.Sin(body.rotation), c = (float)Math.Cos(body.rotation);
            float best = max ? float.MinValue : float.MaxValue;
            foreach (Vector2 v in local)
            {
                float y = v.X * s + v.Y * c;
                best = max ? Math.Max(best, y) : Math.Min(best, y);
            }
            return best;
        }

        internal bool Active
        {
            get { return inSimulation && CollisionEnabled && body.inSimulation && body.enabled && local.Length > 2; }
        }

        internal void UpdateWorld()
        {
            if (worldStamp == body.stamp && worldStamp >= 0)
            {
                return;
            }
            float s = (float)Math.Sin(body.rotation), c = (float)Math.Cos(body.rotation);
            Vector2 min = new Vector2(float.MaxValue), max = new Vector2(float.MinValue);
            for (int i = 0; i < local.Length; i++)
            {
                Vector2 v = local[i];
                Vector2 w = new Vector2(v.X * c - v.Y * s + body.position.X, v.X * s + v.Y * c + body.position.Y);
                world[i] = w;
                min = Vector2.Min(min, w);
                max = Vector2.Max(max, w);
            }
            boxMin = min;
            boxMax = max;
            worldStamp = body.stamp;
        }

        internal static bool Overlap(Geom a, Geom b)
        {
            return a.boxMin.X <= b.boxMax.X && b.boxMin.X <= a.boxMax.X && a.boxMin.Y <= b.boxMax.Y && b.boxMin.Y <= a.boxMax.Y;
        }

        // Contacts for the pair, normals pointing from a to b.
        internal static void FindContacts(Geom a, Geom b, ContactList list)
        {
            AddContacts(a, b, -1, 0, list);
            AddContacts(b, a, 1, 1 << 30, list);
        }

        // Each vertex of 'from' inside 'into' is pushed out through the nearest edge of 'into'.
        static void AddContacts(Geom from, Geom into, float sign, int feature, ContactList list)
        {
            for (int i = 0; i < from.world.Length; i++)
            {
                Vector2 p = from.world[i];
                if (p.X < into.boxMin.X || p.X > into.boxMax.X || p.Y < into.boxMin.Y || p.Y > into.boxMax.Y
                    || !PolygonTools.Inside(into.world, p))
                {
                    continue;
                }
                Vector2 normal;
                float depth = PolygonTools.NearestEdge(into.world, into.winding, p, out normal);
                Contact contact = new Contact();
                contact.Position = p;
                contact.Normal = normal * sign;
                contact.Separation = -depth;
                contact.Feature = feature | i;
                list.Add(contact);
            }
        }
    }
}
