// Stand-in for Farseer Physics 2.1 (not served by any registry): the simulator. Update(dt, dtReal)
// advances the world by dt in a few sub-steps: gravity, forces and drag; contacts between geoms
// (bounding-box pass, then vertex-in-polygon), OnCollision callbacks (once per pair per Update);
// then joints and contacts solved together by impulses; then positions.
// The lists are replaced, never changed in place, so the game may enumerate GeomList while bodies are
// added or removed (also from its loading thread).
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Controllers;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Dynamics.Contacts.Solver;
using FarseerGames.FarseerPhysics.Dynamics.Joints;
using FarseerGames.FarseerPhysics.Dynamics.Springs;
using FarseerGames.FarseerPhysics.Interfaces;

namespace FarseerGames.FarseerPhysics
{
    public class PhysicsSimulator
    {
        const float MaxSubStep = 0.045f, MaxStep = 0.5f;
        const int Iterations = 10;

        readonly object sync = new object();
        List<Body> bodies = new List<Body>();
        List<Geom> geoms = new List<Geom>();
        List<Joint> joints = new List<Joint>();
        List<Spring> springs = new List<Spring>();
        List<Controller> controllers = new List<Controller>();
        Dictionary<long, Arbiter> arbiters = new Dictionary<long, Arbiter>();
        readonly Dictionary<long, bool> verdicts = new Dictionary<long, bool>();
        readonly List<IConstraint> constraints = new List<IConstraint>();
        int step;

        public Vector2 Gravity;
        public bool Enabled = true;

        public PhysicsSimulator(Vector2 gravity)
        {
            Gravity = gravity;
        }

        public List<Geom> GeomList
        {
            get { return geoms; }
        }

        /// <summary>
        /// The body joins the lists at once in this stub, unlike Farseer Physics, which queues
        /// added items and takes them into its lists only at the start of the next Update.
        /// </summary>
        public void Add(Body body)
        {
            lock (sync)
            {
                bodies = With(bodies, body);
                body.inSimulation = true;
            }
        }

        public void Add(Geom geom)
        {
            lock (sync)
            {
                geoms = With(geoms, geom);
                geom.inSimulation = true;
            }
        }

        public void Add(Joint joint)
        {
            lock (sync)
            {
                joints = With(joints, joint);
                joint.inSimulation = true;
            }
        }

        public void Add(Spring spring)
        {
            lock (sync)
            {
                springs = With(springs, spring);
                spring.inSimulation = true;
            }
        }

        public void Add(Controller controller)
        {
            lock (sync)
            {
                controllers = With(controllers, controller);
                controller.inSimulation = true;
            }
        }

        // Joints and springs holding the body go with it.
        public void Remove(Body body)
        {
            if (body == null)
            {
                return;
            }
            lock (sync)
            {
                body.inSimulation = false;
                bodies = Without(bodies, body);
                joints.ForEach(j => j.inSimulation &= !j.Uses(body));
                springs.ForEach(s => s.inSimulation &= !s.Uses(body));
                joints = joints.FindAll(j => j.inSimulation);
                springs = springs.FindAll(s => s.inSimulation);
            }
        }

        public void Remove(Geom geom)
        {
            if (geom == null)
            {
                return;
            }
            lock (sync)
            {
                geom.inSimulation = false;
                geoms = Without(geoms, geom);
            }
        }

        public void Remove(Joint joint)
        {
            if (joint == null)
            {
                return;
            }
            lock (sync)
            {
                joint.inSimulation = false;
                joints = Without(joints, joint);
            }
        }

        public void Remove(Spring spring)
        {
            if (spring == null)
            {
                return;
            }
            lock (sync)
            {
                spring.inSimulation = false;
                springs = Without(springs, spring);
            }
        }

        public void Clear()
        {
            lock (sync)
            {
                bodies.ForEach(b => b.inSimulation = false);
                geoms.ForEach(g => g.inSimulation = false);
                joints.ForEach(j => j.inSimulation = false);
                springs.ForEach(s => s.inSimulation = false);
                controllers.ForEach(c => c.inSimulation = false);
                bodies = new List<Body>();
                geoms = new List<Geom>();
                joints = new List<Joint>();
                springs = new List<Spring>();
                controllers = new List<Controller>();
                arbiters = new Dictionary<long, Arbiter>();
            }
        }

        // dt is the simulated time; dtReal (the frame's milliseconds) only times the controllers.
        public void Update(float dt, float dtReal)
        {
            lock (sync)
            {
                if (!Enabled || !(dt > 0))
                {
                    return;
                }
                dt = Math.Min(dt, MaxStep);
                foreach (Controller controller in controllers)
                {
                    controller.Update(bodies, dt, dtReal);
                }
                int count = (int)Math.Ceiling(dt / MaxSubStep);
                verdicts.Clear();
                for (int i = 0; i < count; i++)
                {
                    Step(dt / count, 1f / dt);
                }
                foreach (Body body in bodies)
                {
                    body.force = Vector2.Zero;
                    body.torque = 0;
                }
            }
        }

        // Joints pull their error back by BiasFactor per Update (spread over the sub-steps), contacts
        // by a fixed share per sub-step.
        void Step(float dt, float inverseFrameDt)
        {
            float inverseDt = 1f / dt;
            step++;
            foreach (Spring spring in springs)
            {
                spring.Apply(dt);
            }
            foreach (Body body in bodies)
            {
                if (body.IsMoving)
                {
                    body.IntegrateVelocity(Gravity, dt);
                }
            }
            constraints.Clear();
            FindContacts(inverseDt);
            foreach (Joint joint in joints)
            {
                if (joint.inSimulation && joint.Prepare())
                {
                    joint.PreStep(inverseFrameDt);
                    constraints.Add(joint);
                }
            }
            for (int i = 0; i < Iterations; i++)
            {
                foreach (IConstraint constraint in constraints)
                {
                    constraint.Apply();
                }
            }
            foreach (Body body in bodies)
            {
                if (body.IsMoving)
                {
                    body.IntegratePosition(dt);
                }
            }
        }

        void FindContacts(float inverseDt)
        {
            List<Geom> list = geoms;
            foreach (Geom geom in list)
            {
                geom.UpdateWorld();
            }
            for (int i = 0; i < list.Count; i++)
            {
                Geom a = list[i];
                if (!a.Active)
                {
                    continue;
                }
                for (int j = i + 1; j < list.Count; j++)
                {
                    Geom b = list[j];
                    if (!b.Active || a.body == b.body || !Movable(a.body, b.body) || !Geom.Overlap(a, b)
                        || ((a.CollisionCategories & b.CollidesWith) == CollisionCategory.None
                            && (b.CollisionCategories & a.CollidesWith) == CollisionCategory.None))
                    {
                        continue;
                    }
                    Geom first = a < b ? a : b, second = a < b ? b : a;
                    ContactList contacts = new ContactList();
                    Geom.FindContacts(first, second, contacts);
                    if (contacts.Count == 0)
                    {
                        continue;
                    }
                    if (first.body.sleeping || second.body.sleeping)
                    {
                        first.body.Wake();
                        second.body.Wake();
                    }
                    long key = ((long)first.id << 32) | (uint)second.id;
                    bool accepted;
                    if (!verdicts.TryGetValue(key, out accepted))
                    {
                        accepted = true;
                        if (first.OnCollision != null && !first.OnCollision(first, second, contacts))
                        {
                            accepted = false;
                        }
                        if (second.OnCollision != null && !second.OnCollision(second, first, contacts))
                        {
                            accepted = false;
                        }
                        verdicts[key] = accepted;
                    }
                    if (!accepted || !first.CollisionResponseEnabled || !second.CollisionResponseEnabled || !first.Active || !second.Active)
                    {
                        continue;
                    }
                    Arbiter arbiter;
                    if (!arbiters.TryGetValue(key, out arbiter))
                    {
                        arbiter = new Arbiter(first, second);
                        arbiters[key] = arbiter;
                    }
                    arbiter.Update(contacts, step);
                    arbiter.PreStep(inverseDt);
                    constraints.Add(arbiter);
                }
            }
            List<long> stale = new List<long>();
            foreach (KeyValuePair<long, Arbiter> pair in arbiters)
            {
                if (pair.Value.stamp != step)
                {
                    stale.Add(pair.Key);
                }
            }
            stale.ForEach(k => arbiters.Remove(k));
        }

        // At least one of the two can be pushed (moving with finite mass or inertia); the other is
        // moving or fixed, so sleeping or fixed pairs cost nothing.
        static bool Movable(Body a, Body b)
        {
            bool pushA = a.IsMoving && (a.invMass > 0 || a.invInertia > 0);
            bool pushB = b.IsMoving && (b.invMass > 0 || b.invInertia > 0);
            return pushA || pushB || ((a.IsMoving || a.sleeping) && (b.IsMoving || b.sleeping) && (a.IsMoving || b.IsMoving));
        }

        static List<T> With<T>(List<T> list, T item) where T : class
        {
            if (item == null || list.Contains(item))
            {
                return list;
            }
            List<T> copy = new List<T>(list.Count + 1);
            copy.AddRange(list);
            copy.Add(item);
            return copy;
        }

        static List<T> Without<T>(List<T> list, T item) where T : class
        {
            int index = list.IndexOf(item);
            if (index < 0)
            {
                return list;
            }
            List<T> copy = new List<T>(list);
            copy.RemoveAt(index);
            return copy;
        }
    }
}
