// Stand-in for Farseer Physics 2.1 (not served by any registry): the helper namespaces the game
// imports (Mathematics, Common, Interfaces), holding the small math and polygon tools the engine uses.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Mathematics
{
    internal static class Calculator
    {
        public const float TwoPi = (float)(Math.PI * 2);

        public static float Cross(Vector2 a, Vector2 b)
        {
            return a.X * b.Y - a.Y * b.X;
        }

        // Angular velocity w crossed with the arm r: the velocity of the arm's tip.
        public static Vector2 Cross(float w, Vector2 r)
        {
            return new Vector2(-w * r.Y, w * r.X);
        }

        public static Vector2 Rotate(Vector2 v, float angle)
        {
            float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
            return new Vector2(v.X * c - v.Y * s, v.X * s + v.Y * c);
        }

        public static float Wrap(float angle)
        {
            if (float.IsNaN(angle) || float.IsInfinity(angle))
            {
                return 0;
            }
            angle %= TwoPi;
            return angle < 0 ? angle + TwoPi : angle;
        }
    }
}

namespace FarseerGames.FarseerPhysics.Common
{
    internal static class PolygonTools
    {
        // Twice the signed area (shoelace sum).
        public static float SignedArea2(IList<Vector2> v)
        {
            float sum = 0;
            for (int i = 0; i < v.Count; i++)
            {
                Vector2 a = v[i], b = v[(i + 1) % v.Count];
                sum += a.X * b.Y - b.X * a.Y;
            }
            return sum;
        }

        public static Vector2 Centroid(IList<Vector2> v)
        {
            float area2 = SignedArea2(v);
            if (v.Count < 3 || Math.Abs(area2) < 1e-6f)
            {
                Vector2 avg = Vector2.Zero;
                foreach (Vector2 p in v)
                {
                    avg += p;
                }
                return v.Count > 0 ? avg / v.Count : Vector2.Zero;
            }
            float cx = 0, cy = 0;
            for (int i = 0; i < v.Count; i++)
            {
                Vector2 a = v[i], b = v[(i + 1) % v.Count];
                float cross = a.X * b.Y - b.X * a.Y;
                cx += (a.X + b.X) * cross;
                cy += (a.Y + b.Y) * cross;
            }
            return new Vector2(cx, cy) / (3f * area2);
        }

        // Polar second moment of area per unit area, about the origin (vertices given about the centroid).
        public static float InertiaPerMass(IList<Vector2> v)
        {
            float num = 0, den = 0;
            for (int i = 0; i < v.Count; i++)
            {
                Vector2 a = v[i], b = v[(i + 1) % v.Count];
                float cross = a.X * b.Y - b.X * a.Y;
                num += cross * (Vector2.Dot(a, a) + Vector2.Dot(a, b) + Vector2.Dot(b, b));
                den += cross;
            }
            return Math.Abs(den) > 1e-6f ? num / (6f * den) : 1f;
        }

        // Even-odd rule, so concave outlines work.
        public static bool Inside(Vector2[] poly, Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
            {
                Vector2 a = poly[i], b = poly[j];
                if ((a.Y > p.Y) != (b.Y > p.Y) && p.X < (b.X - a.X) * (p.Y - a.Y) / (b.Y - a.Y) + a.X)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        // Distance from p to the nearest edge and that edge's outward normal (sign = orientation of the outline).
        public static float NearestEdge(Vector2[] poly, float sign, Vector2 p, out Vector2 normal)
        {
            float best = float.MaxValue;
            normal = Vector2.UnitY;
            for (int i = 0; i < poly.Length; i++)
            {
                Vector2 a = poly[i], e = poly[(i + 1) % poly.Length] - a;
                float len2 = e.LengthSquared();
                if (len2 < 1e-8f)
                {
                    continue;
                }
                float t = MathHelper.Clamp(Vector2.Dot(p - a, e) / len2, 0, 1);
                float d = Vector2.Distance(p, a + e * t);
                if (d < best)
                {
                    best = d;
                    normal = new Vector2(e.Y, -e.X) * (sign / (float)Math.Sqrt(len2));
                }
            }
            return best;
        }
    }
}

namespace FarseerGames.FarseerPhysics.Interfaces
{
    // A velocity constraint solved by sequential impulses (joints and contact arbiters).
    internal interface IConstraint
    {
        void PreStep(float inverseDt);
        void Apply();
    }
}
