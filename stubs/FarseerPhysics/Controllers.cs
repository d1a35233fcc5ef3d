// Stand-in for Farseer Physics 2.1 (not served by any registry): controllers run by the simulator
// each Update; the inactivity controller puts resting bodies to sleep.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics.Controllers
{
    public abstract class Controller
    {
        internal bool inSimulation;
        public bool Enabled = true;

        // dtReal is the frame time in milliseconds as passed to PhysicsSimulator.Update.
        internal abstract void Update(List<Body> bodies, float dt, float dtReal);
    }

    // A body that stays below a small speed for MaxIdleTime (ms) stops being simulated until something
    // touches, pushes or moves it, or a moving body comes within reach: ActivationDistance is compared
    // with the squared distance between the bodies' centres.
    public class InactivityController : Controller
    {
        const float IdleSpeed = 0.5f, IdleSpin = 0.05f;

        public float ActivationDistance = 10000;
        public float MaxIdleTime = 1000;

        public InactivityController(PhysicsSimulator simulator)
        {
            Enabled = false;
            simulator.Add(this);
        }

        internal override void Update(List<Body> bodies, float dt, float dtReal)
        {
            List<Body> active = new List<Body>();
            foreach (Body body in bodies)
            {
                if (!body.enabled || body.isStatic || !Enabled)
                {
                    body.Wake();
                    continue;
                }
                if (body.sleeping)
                {
                    continue;
                }
                bool idle = body.linearVelocity.LengthSquared() < IdleSpeed * IdleSpeed && Math.Abs(body.angularVelocity) < IdleSpin
                    && body.force == Vector2.Zero && body.torque == 0;
                body.idleTime = idle ? body.idleTime + dtReal : 0;
                if (body.idleTime > MaxIdleTime)
                {
                    body.sleeping = true;
                    body.linearVelocity = Vector2.Zero;
                    body.angularVelocity = 0;
                }
                else if (!idle)
                {
                    active.Add(body);
                }
            }
            foreach (Body body in bodies)
            {
                if (!body.sleeping)
                {
                    continue;
                }
                foreach (Body mover in active)
                {
                    if (Vector2.DistanceSquared(mover.position, body.position) < ActivationDistance)
                    {
                        body.Wake();
                        break;
                    }
                }
            }
        }
    }
}
