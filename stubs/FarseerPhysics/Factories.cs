// Stand-in for Farseer Physics 2.1 (not served by any registry): the body, geom and joint factories.
// The overloads taking a simulator also add what they make to it. Grid sizes are accepted and
// ignored (collision works on the outline itself).
using System;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Common;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Dynamics.Joints;

namespace FarseerGames.FarseerPhysics.Factories
{
    public class BodyFactory
    {
        static readonly BodyFactory instance = new BodyFactory();

        public static BodyFactory Instance
        {
            get { return instance; }
        }

        public Body CreateRectangleBody(PhysicsSimulator physicsSimulator, float width, float height, float mass)
        {
            return Added(physicsSimulator, CreateRectangleBody(width, height, mass));
        }

        public Body CreateRectangleBody(float width, float height, float mass)
        {
            return Create(mass, mass * (width * width + height * height) / 12f);
        }

        public Body CreateCircleBody(PhysicsSimulator physicsSimulator, float radius, float mass)
        {
            return Added(physicsSimulator, CreateCircleBody(radius, mass));
        }

        public Body CreateCircleBody(float radius, float mass)
        {
            return Create(mass, mass * radius * radius / 2f);
        }

        public Body CreatePolygonBody(PhysicsSimulator physicsSimulator, Vertices vertices, float mass)
        {
            return Added(physicsSimulator, CreatePolygonBody(vertices, mass));
        }

        public Body CreatePolygonBody(Vertices vertices, float mass)
        {
            Vector2 centroid = vertices.GetCentroid();
            Vertices centred = new Vertices();
            foreach (Vector2 v in vertices)
            {
                centred.Add(v - centroid);
            }
            return Create(mass, mass * PolygonTools.InertiaPerMass(centred));
        }

        static Body Create(float mass, float inertia)
        {
            Body body = new Body();
            body.Mass = mass;
            body.MomentOfInertia = float.IsNaN(inertia) ? float.PositiveInfinity : inertia;
            return body;
        }

        static Body Added(PhysicsSimulator physicsSimulator, Body body)
        {
            physicsSimulator.Add(body);
            return body;
        }
    }

    public class GeomFactory
    {
        const float RectangleEdge = 32;
        static readonly GeomFactory instance = new GeomFactory();

        public static GeomFactory Instance
        {
            get { return instance; }
        }

        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height, float collisionGridSize)
        {
            return Added(physicsSimulator, CreateRectangleGeom(body, width, height, collisionGridSize));
        }

        // Long sides get extra vertices so that edges resting across corners still touch.
        public Geom CreateRectangleGeom(Body body, float width, float height, float collisionGridSize)
        {
            Vertices vertices = new Vertices();
            vertices.Add(new Vector2(-width / 2, -height / 2));
            vertices.Add(new Vector2(width / 2, -height / 2));
            vertices.Add(new Vector2(width / 2, height / 2));
            vertices.Add(new Vector2(-width / 2, height / 2));
            vertices.SubDivideEdges(RectangleEdge);
            return new Geom(body, vertices);
        }

        public Geom CreateCircleGeom(PhysicsSimulator physicsSimulator, Body body, float radius, int numberOfEdges)
        {
            return Added(physicsSimulator, CreateCircleGeom(body, radius, numberOfEdges));
        }

        public Geom CreateCircleGeom(Body body, float radius, int numberOfEdges)
        {
            Vertices vertices = new Vertices();
            int edges = Math.Max(3, numberOfEdges);
            for (int i = 0; i < edges; i++)
            {
                double angle = Math.PI * 2 * i / edges;
                vertices.Add(new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle))));
            }
            return new Geom(body, vertices);
        }

        public Geom CreatePolygonGeom(PhysicsSimulator physicsSimulator, Body body, Vertices vertices, float collisionGridSize)
        {
            return Added(physicsSimulator, CreatePolygonGeom(body, vertices, collisionGridSize));
        }

        public Geom CreatePolygonGeom(Body body, Vertices vertices, float collisionGridSize)
        {
            // The collisionGridSize argument is dropped here, unlike Farseer, which uses it as the
            // cell size of the distance grid it builds for narrow-phase collision, so changing it
            // has no effect on how this Geom collides.
            return new Geom(body, vertices);
        }

        static Geom Added(PhysicsSimulator physicsSimulator, Geom geom)
        {
            physicsSimulator.Add(geom);
            return geom;
        }
    }

    public class JointFactory
    {
        static readonly JointFactory instance = new JointFactory();

        public static JointFactory Instance
        {
            get { return instance; }
        }

        public RevoluteJoint CreateRevoluteJoint(PhysicsSimulator physicsSimulator, Body body1, Body body2, Vector2 initialAnchorPosition)
        {
            return Added(physicsSimulator, new RevoluteJoint(body1, body2, initialAnchorPosition));
        }

        public FixedRevoluteJoint CreateFixedRevoluteJoint(PhysicsSimulator physicsSimulator, Body body, Vector2 anchor)
        {
            return Added(physicsSimulator, new FixedRevoluteJoint(body, anchor));
        }

        public AngleJoint CreateAngleJoint(PhysicsSimulator physicsSimulator, Body body1, Body body2)
        {
            return Added(physicsSimulator, new AngleJoint(body1, body2));
        }

        public AngleLimitJoint CreateAngleLimitJoint(PhysicsSimulator physicsSimulator, Body body1, Body body2, float lowerLimit, float upperLimit)
        {
            return Added(physicsSimulator, new AngleLimitJoint(body1, body2, lowerLimit, upperLimit));
        }

        static T Added<T>(PhysicsSimulator physicsSimulator, T joint) where T : Joint
        {
            physicsSimulator.Add(joint);
            return joint;
        }
    }
}
