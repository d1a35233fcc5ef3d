// Stand-in for Farseer Physics 2.1 (not served by any registry): the contact solver. An arbiter
// holds the contacts of one touching pair and resolves them with sequential impulses: non-penetration
// with Baumgarte correction and restitution, Coulomb friction, warm-started from the last step.
using System;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Interfaces;
using FarseerGames.FarseerPhysics.Mathematics;

namespace FarseerGames.FarseerPhysics.Dynamics.Contacts.Solver
{
    internal class Arbiter : IConstraint
    {
        const float BiasFactor = 0.2f, AllowedPenetration = 0.5f, MaxBias = 60f, BounceThreshold = 2f;

        readonly Geom geom1, geom2;
        ContactList contacts = new ContactList();
        float friction;
        internal int stamp;

        public Arbiter(Geom geom1, Geom geom2)
        {
            this.geom1 = geom1;
            this.geom2 = geom2;
        }

        // Takes the new contacts, carrying over the impulses of those seen last step (same vertex).
        public void Update(ContactList fresh, int step)
        {
            foreach (Contact c in fresh)
            {
                foreach (Contact old in contacts)
                {
                    if (old.Feature == c.Feature)
                    {
                        c.NormalImpulse = old.NormalImpulse;
                        c.TangentImpulse = old.TangentImpulse;
                        break;
                    }
                }
            }
            contacts = fresh;
            stamp = step;
        }

        public void PreStep(float inverseDt)
        {
            Body b1 = geom1.body, b2 = geom2.body;
            float im1 = b1.EffInvMass, ii1 = b1.EffInvInertia, im2 = b2.EffInvMass, ii2 = b2.EffInvInertia;
            friction = (float)Math.Sqrt(Math.Max(0, geom1.FrictionCoefficient * geom2.FrictionCoefficient));
            float restitution = Math.Max(geom1.RestitutionCoefficient, geom2.RestitutionCoefficient);
            foreach (Contact c in contacts)
            {
                c.Arm1 = c.Position - b1.position;
                c.Arm2 = c.Position - b2.position;
                Vector2 n = c.Normal, t = new Vector2(n.Y, -n.X);
                float rn1 = Calculator.Cross(c.Arm1, n), rn2 = Calculator.Cross(c.Arm2, n);
                float rt1 = Calculator.Cross(c.Arm1, t), rt2 = Calculator.Cross(c.Arm2, t);
                float kn = im1 + im2 + ii1 * rn1 * rn1 + ii2 * rn2 * rn2;
                float kt = im1 + im2 + ii1 * rt1 * rt1 + ii2 * rt2 * rt2;
                c.NormalMass = kn > 0 ? 1f / kn : 0;
                c.TangentMass = kt > 0 ? 1f / kt : 0;
                c.Bias = Math.Min(MaxBias, BiasFactor * inverseDt * Math.Max(0, -c.Separation - AllowedPenetration));
                float vn = Vector2.Dot(RelativeVelocity(c), n);
                if (vn < -BounceThreshold)
                {
                    c.Bias = Math.Max(c.Bias, -restitution * vn);
                }
                Push(c, n * c.NormalImpulse + t * c.TangentImpulse);
            }
        }

        public void Apply()
        {
            foreach (Contact c in contacts)
            {
                Vector2 n = c.Normal, t = new Vector2(n.Y, -n.X);
                float impulse = c.NormalMass * (c.Bias - Vector2.Dot(RelativeVelocity(c), n));
                float old = c.NormalImpulse;
                c.NormalImpulse = Math.Max(old + impulse, 0);
                Push(c, n * (c.NormalImpulse - old));

                float limit = friction * c.NormalImpulse;
                impulse = -c.TangentMass * Vector2.Dot(RelativeVelocity(c), t);
                old = c.TangentImpulse;
                c.TangentImpulse = MathHelper.Clamp(old + impulse, -limit, limit);
                Push(c, t * (c.TangentImpulse - old));
            }
        }

        Vector2 RelativeVelocity(Contact c)
        {
            Body b1 = geom1.body, b2 = geom2.body;
            return b2.linearVelocity + Calculator.Cross(b2.angularVelocity, c.Arm2)
                - b1.linearVelocity - Calculator.Cross(b1.angularVelocity, c.Arm1);
        }

        void Push(Contact c, Vector2 impulse)
        {
            geom1.body.ApplyImpulseAt(-impulse, c.Arm1);
            geom2.body.ApplyImpulseAt(impulse, c.Arm2);
        }
    }
}
