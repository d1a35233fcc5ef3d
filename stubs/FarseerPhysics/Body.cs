// Stand-in for Farseer Physics 2.1 (not served by any registry): a rigid body. Units are the game's
// (pixels, and the step the game passes to PhysicsSimulator.Update). Forces and torques accumulate
// until the next Update; impulses change the velocity at once.
using System;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Dynamics
{
    public class Body
    {
        internal float mass = 1, invMass = 1, inertia = 1, invInertia = 1;
        internal Vector2 position, linearVelocity, force;
        internal float rotation, totalRotation, angularVelocity, torque;
        internal bool isStatic, enabled = true, inSimulation, sleeping;
        internal float idleTime;
        internal int stamp;

        public bool IgnoreGravity;
        public object Tag;
        public float LinearDragCoefficient = 0.001f;
        public float RotationalDragCoefficient = 0.001f;

        internal Body()
        {
        }

        public float Mass
        {
            get { return mass; }
            set
            {
                mass = value;
                // A mass of zero is accepted in this stub and gives an inverse mass of 0, as
                // negative and infinite masses also do, so the body takes no pushes; Farseer
                // throws an ArgumentException when Mass is set to 0.
                invMass = value > 0 && !float.IsInfinity(value) ? 1f / value : 0;
            }
        }

        public float MomentOfInertia
        {
            get { return inertia; }
            set
            {
                inertia = value;
                // A moment of inertia of zero is accepted in this stub and gives an inverse of 0,
                // as negative and infinite values also do, so the body never turns under torque or
                // impulse; Farseer throws an ArgumentException when MomentOfInertia is set to 0.
                invInertia = value > 0 && !float.IsInfinity(value) ? 1f / value : 0;
            }
        }

        public Vector2 Position
        {
            get { return position; }
            set { position = value; stamp++; Wake(); }
        }

        // Kept in 0..2π; TotalRotation keeps counting whole turns.
        public float Rotation
        {
            get { return rotation; }
            set
            {
                totalRotation += value - rotation;
                rotation = Calculator.Wrap(value);
                stamp++;
                Wake();
            }
        }

        public float TotalRotation
        {
            get { return totalRotation; }
        }

        public Vector2 LinearVelocity
        {
            get { return linearVelocity; }
            set
            {
                linearVelocity = value;
                if (value != Vector2.Zero)
                {
                    Wake();
                }
            }
        }

        public float AngularVelocity
        {
            get { return angularVelocity; }
            set
            {
                angularVelocity = value;
                if (value != 0)
                {
                    Wake();
                }
            }
        }

        public bool IsStatic
        {
            get { return isStatic; }
            set
            {
                isStatic = value;
                if (value)
                {
                    linearVelocity = Vector2.Zero;
                    angularVelocity = 0;
                }
                Wake();
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Wake(); }
        }

        public void ApplyForce(Vector2 amount)
        {
            force += amount;
            Wake();
        }

        public void ApplyForceAtLocalPoint(Vector2 amount, Vector2 localPoint)
        {
            force += amount;
            torque += Calculator.Cross(Calculator.Rotate(localPoint, rotation), amount);
            Wake();
        }

        public void ApplyForceAtWorldPoint(Vector2 amount, Vector2 worldPoint)
        {
            force += amount;
            torque += Calculator.Cross(worldPoint - position, amount);
            Wake();
        }

        public void ApplyTorque(float amount)
        {
            torque += amount;
            Wake();
        }

        public void ApplyAngularImpulse(float amount)
        {
            if (!isStatic)
            {
                angularVelocity += amount * invInertia;
                Wake();
            }
        }

        public void ClearForce()
        {
            force = Vector2.Zero;
        }

        public void ClearTorque()
        {
            torque = 0;
        }

        // Impulses are applied the moment they are given, so none is ever pending.
        public void ClearImpulse()
        {
        }

        public void ResetDynamics()
        {
            linearVelocity = Vector2.Zero;
            angularVelocity = 0;
            force = Vector2.Zero;
            torque = 0;
        }

        internal void Wake()
        {
            sleeping = false;
            idleTime = 0;
        }

        // Integrated by the simulator this step.
        internal bool IsMoving
        {
            get { return inSimulation && enabled && !isStatic && !sleeping; }
        }

        internal float EffInvMass
        {
            get { return IsMoving ? invMass : 0; }
        }

        internal float EffInvInertia
        {
            get { return IsMoving ? invInertia : 0; }
        }

        internal void ApplyImpulseAt(Vector2 impulse, Vector2 arm)
        {
            linearVelocity += impulse * EffInvMass;
            angularVelocity += Calculator.Cross(arm, impulse) * EffInvInertia;
        }

        internal void IntegrateVelocity(Vector2 gravity, float dt)
        {
            if (!IgnoreGravity && invMass > 0)
            {
                linearVelocity += gravity * dt;
            }
            linearVelocity += force * (invMass * dt);
            angularVelocity += torque * (invInertia * dt);
            // Drag is a force against the motion; the factor is clamped so it never reverses it.
            linearVelocity *= Math.Max(0, 1 - LinearDragCoefficient * invMass * dt);
            angularVelocity *= Math.Max(0, 1 - RotationalDragCoefficient * invInertia * dt);
        }

        internal void IntegratePosition(float dt)
        {
            position += linearVelocity * dt;
            float turn = angularVelocity * dt;
            totalRotation += turn;
            rotation = Calculator.Wrap(rotation + turn);
            stamp++;
        }
    }
}
