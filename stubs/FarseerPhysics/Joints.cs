// Stand-in for Farseer Physics 2.1 (not served by any registry): joints, solved as velocity
// constraints with sequential impulses (BiasFactor pulls the error back each step, Softness lets it
// give), and the linear spring.
using System;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Interfaces;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Dynamics.Joints
{
    public abstract class Joint : IConstraint
    {
        internal Body body1, body2;
        internal bool inSimulation;
        public float Softness;
        public float BiasFactor = 0.2f;

        internal bool Uses(Body body)
        {
            return body1 == body || body2 == body;
        }

        // Both bodies present and enabled, at least one of them moving; a sleeping partner is woken.
        internal bool Prepare()
        {
            if (!Ready(body1) || !Ready(body2))
            {
                return false;
            }
            bool moving1 = body1 != null && body1.IsMoving, moving2 = body2.IsMoving;
            if (moving1 && body2.sleeping)
            {
                body2.Wake();
            }
            if (moving2 && body1 != null && body1.sleeping)
            {
                body1.Wake();
            }
            return body2.IsMoving || (body1 != null && body1.IsMoving);
        }

        static bool Ready(Body body)
        {
            return body == null || (body.inSimulation && body.enabled);
        }

        void IConstraint.PreStep(float inverseDt)
        {
            PreStep(inverseDt);
        }

        void IConstraint.Apply()
        {
            Apply();
        }

        internal abstract void PreStep(float inverseDt);
        internal abstract void Apply();

        internal float RelativeAngle
        {
            get { return body2.totalRotation - (body1 != null ? body1.totalRotation : 0); }
        }

        internal void ApplyAngular(float impulse)
        {
            if (body1 != null)
            {
                body1.angularVelocity -= impulse * body1.EffInvInertia;
            }
            body2.angularVelocity += impulse * body2.EffInvInertia;
        }

        internal float AngularMass()
        {
            float k = body2.EffInvInertia + (body1 != null ? body1.EffInvInertia : 0) + Softness;
            return k > 0 ? 1f / k : 0;
        }

        internal float RelativeAngularVelocity
        {
            get { return body2.angularVelocity - (body1 != null ? body1.angularVelocity : 0); }
        }
    }

    // Pins a point of body2 to a point of body1 (or to a fixed world point when body1 is null).
    public class RevoluteJoint : Joint
    {
        Vector2 anchor1, anchor2, arm1, arm2, bias, accumulated;
        float m11, m12, m22;

        internal RevoluteJoint(Body body1, Body body2, Vector2 worldAnchor)
        {
            this.body1 = body1;
            this.body2 = body2;
            anchor1 = body1 == null ? worldAnchor : Calculator.Rotate(worldAnchor - body1.position, -body1.rotation);
            anchor2 = Calculator.Rotate(worldAnchor - body2.position, -body2.rotation);
        }

        internal override void PreStep(float inverseDt)
        {
            float im1 = 0, ii1 = 0;
            Vector2 p1 = anchor1;
            arm1 = Vector2.Zero;
            if (body1 != null)
            {
                im1 = body1.EffInvMass;
                ii1 = body1.EffInvInertia;
                arm1 = Calculator.Rotate(anchor1, body1.rotation);
                p1 = body1.position + arm1;
            }
            float im2 = body2.EffInvMass, ii2 = body2.EffInvInertia;
            arm2 = Calculator.Rotate(anchor2, body2.rotation);
            float k11 = im1 + im2 + ii1 * arm1.Y * arm1.Y + ii2 * arm2.Y * arm2.Y + Softness;
            float k12 = -ii1 * arm1.X * arm1.Y - ii2 * arm2.X * arm2.Y;
            float k22 = im1 + im2 + ii1 * arm1.X * arm1.X + ii2 * arm2.X * arm2.X + Softness;
            float det = k11 * k22 - k12 * k12;
            det = Math.Abs(det) > 1e-12f ? 1f / det : 0;
            m11 = k22 * det;
            m12 = -k12 * det;
            m22 = k11 * det;
            bias = (p1 - body2.position - arm2) * (BiasFactor * inverseDt);
            Push(accumulated);
        }

        internal override void Apply()
        {
            Vector2 dv = body2.linearVelocity + Calculator.Cross(body2.angularVelocity, arm2);
            if (body1 != null)
            {
                dv -= body1.linearVelocity + Calculator.Cross(body1.angularVelocity, arm1);
            }
            Vector2 rhs = bias - dv - accumulated * Softness;
            Vector2 impulse = new Vector2(m11 * rhs.X + m12 * rhs.Y, m12 * rhs.X + m22 * rhs.Y);
            accumulated += impulse;
            Push(impulse);
        }

        void Push(Vector2 impulse)
        {
            if (body1 != null)
            {
                body1.ApplyImpulseAt(-impulse, arm1);
            }
            body2.ApplyImpulseAt(impulse, arm2);
        }
    }

    public class FixedRevoluteJoint : RevoluteJoint
    {
        internal FixedRevoluteJoint(Body body, Vector2 worldAnchor)
            : base(null, body, worldAnchor)
        {
        }
    }

    // Drives body2's rotation minus body1's towards TargetAngle.
    public class AngleJoint : Joint
    {
        public float TargetAngle;
        float mass, bias, accumulated;

        internal AngleJoint(Body body1, Body body2)
        {
            this.body1 = body1;
            this.body2 = body2;
        }

        internal override void PreStep(float inverseDt)
        {
            mass = AngularMass();
            bias = -BiasFactor * inverseDt * (RelativeAngle - TargetAngle);
            ApplyAngular(accumulated);
        }

        internal override void Apply()
        {
            float impulse = mass * (bias - RelativeAngularVelocity - Softness * accumulated);
            accumulated += impulse;
            ApplyAngular(impulse);
        }
    }

    // Keeps body2's rotation minus body1's between LowerLimit and UpperLimit.
    public class AngleLimitJoint : Joint
    {
        public float LowerLimit, UpperLimit;
        float mass, bias, accumulated;
        int state;

        internal AngleLimitJoint(Body body1, Body body2, float lowerLimit, float upperLimit)
        {
            this.body1 = body1;
            this.body2 = body2;
            LowerLimit = lowerLimit;
            UpperLimit = upperLimit;
        }

        internal override void PreStep(float inverseDt)
        {
            float angle = RelativeAngle;
            int newState = 0;
            float error = 0;
            if (UpperLimit - LowerLimit < 1e-4f)
            {
                newState = 3;
                error = angle - LowerLimit;
            }
            else if (angle <= LowerLimit)
            {
                newState = 1;
                error = angle - LowerLimit;
            }
            else if (angle >= UpperLimit)
            {
                newState = 2;
                error = angle - UpperLimit;
            }
            if (newState != state)
            {
                accumulated = 0;
            }
            state = newState;
            mass = AngularMass();
            bias = -BiasFactor * inverseDt * error;
            ApplyAngular(accumulated);
        }

        internal override void Apply()
        {
            if (state == 0)
            {
                return;
            }
            float impulse = mass * (bias - RelativeAngularVelocity - Softness * accumulated);
            float old = accumulated;
            accumulated += impulse;
            if (state == 1)
            {
                accumulated = Math.Max(accumulated, 0);
            }
            else if (state == 2)
            {
                accumulated = Math.Min(accumulated, 0);
            }
            ApplyAngular(accumulated - old);
        }
    }
}

namespace FarseerGames.FarseerPhysics.Dynamics.Springs
{
    public abstract class Spring
    {
        internal bool inSimulation;
        internal abstract bool Uses(Body body);
        internal abstract void Apply(float dt);
    }

    // A damped spring between a point on each body (points in body coordinates).
    public class LinearSpring : Spring
    {
        public Body Body1, Body2;
        public Vector2 AttachPoint1, AttachPoint2;
        public float SpringConstant, DampingConstant, RestLength;

        public LinearSpring(Body body1, Vector2 attachPoint1, Body body2, Vector2 attachPoint2, float springConstant, float dampingConstant)
        {
            Body1 = body1;
            Body2 = body2;
            AttachPoint1 = attachPoint1;
            AttachPoint2 = attachPoint2;
            SpringConstant = springConstant;
            DampingConstant = dampingConstant;
            RestLength = Vector2.Distance(body1.position + Calculator.Rotate(attachPoint1, body1.rotation),
                body2.position + Calculator.Rotate(attachPoint2, body2.rotation));
        }

        internal override bool Uses(Body body)
        {
            return Body1 == body || Body2 == body;
        }

        internal override void Apply(float dt)
        {
            if (!Body1.inSimulation || !Body2.inSimulation || !Body1.enabled || !Body2.enabled)
            {
                return;
            }
            Vector2 arm1 = Calculator.Rotate(AttachPoint1, Body1.rotation), arm2 = Calculator.Rotate(AttachPoint2, Body2.rotation);
            Vector2 d = Body2.position + arm2 - Body1.position - arm1;
            float length = d.Length();
            if (length < 1e-5f)
            {
                return;
            }
            Vector2 n = d / length;
            Vector2 dv = Body2.linearVelocity + Calculator.Cross(Body2.angularVelocity, arm2)
                - Body1.linearVelocity - Calculator.Cross(Body1.angularVelocity, arm1);
            Vector2 impulse = n * ((SpringConstant * (length - RestLength) + DampingConstant * Vector2.Dot(dv, n)) * dt);
            Body1.ApplyImpulseAt(impulse, arm1);
            Body2.ApplyImpulseAt(-impulse, arm2);
        }
    }
}
