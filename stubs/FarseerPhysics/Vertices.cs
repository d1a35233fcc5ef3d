// Stand-in for Farseer Physics 2.1 (not served by any registry): a polygon outline, and tracing one
// around the opaque pixels of a texture.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerGames.FarseerPhysics.Common;

namespace FarseerGames.FarseerPhysics.Collisions
{
    public class Vertices : List<Vector2>
    {
        const int AlphaTolerance = 20;
        const float TraceTolerance = 1.0f;

        public Vector2 GetCentroid()
        {
            return PolygonTools.Centroid(this);
        }

        // Splits every edge (the closing one too) longer than maxEdgeLength into equal parts.
        public void SubDivideEdges(float maxEdgeLength)
        {
            if (Count < 2 || maxEdgeLength <= 0)
            {
                return;
            }
            List<Vector2> result = new List<Vector2>();
            for (int i = 0; i < Count; i++)
            {
                Vector2 a = this[i], b = this[(i + 1) % Count];
                int parts = (int)Math.Ceiling(Vector2.Distance(a, b) / maxEdgeLength);
                result.Add(a);
                for (int k = 1; k < parts; k++)
                {
                    result.Add(Vector2.Lerp(a, b, (float)k / parts));
                }
            }
            Clear();
            AddRange(result);
        }

        // Outline of the first opaque blob (alpha >= 20) in scan order, in texture pixel coordinates
        // (pixel x,y covers x..x+1, y..y+1). Colours are packed as XNA's Color (alpha in the top byte).
        public static Vertices CreatePolygon(uint[] data, int width, int height)
        {
            Func<int, int, bool> solid = (x, y) =>
                x >= 0 && y >= 0 && x < width && y < height && (data[y * width + x] >> 24) >= AlphaTolerance;
            int sx = -1, sy = -1;
            for (int i = 0; i < width * height && sx < 0; i++)
            {
                if (solid(i % width, i / width))
                {
                    sx = i % width;
                    sy = i / width;
                }
            }
            Vertices outline = new Vertices();
            if (sx < 0)
            {
                // Nothing opaque: the whole texture.
                outline.Add(Vector2.Zero);
                outline.Add(new Vector2(width, 0));
                outline.Add(new Vector2(width, height));
                outline.Add(new Vector2(0, height));
                return outline;
            }
            // Walk the pixel edges with the blob on the right-hand side (4-connected), starting
            // eastwards along the top of the first pixel; keep the corners.
            List<Vector2> corners = new List<Vector2>();
            int cx = sx, cy = sy, dx = 1, dy = 0;
            corners.Add(new Vector2(cx, cy));
            for (int guard = 4 * (width + 1) * (height + 1); guard > 0; guard--)
            {
                cx += dx;
                cy += dy;
                int rx = -dy, ry = dx, lx = dy, ly = -dx;
                bool aheadRight = solid(cx + (dx + rx > 0 ? 0 : -1), cy + (dy + ry > 0 ? 0 : -1));
                bool aheadLeft = solid(cx + (dx + lx > 0 ? 0 : -1), cy + (dy + ly > 0 ? 0 : -1));
                int ndx = dx, ndy = dy;
                if (!aheadRight)
                {
                    ndx = rx;
                    ndy = ry;
                }
                else if (aheadLeft)
                {
                    ndx = lx;
                    ndy = ly;
                }
                if (cx == sx && cy == sy)
                {
                    break;
                }
                if (ndx != dx || ndy != dy)
                {
                    corners.Add(new Vector2(cx, cy));
                }
                dx = ndx;
                dy = ndy;
            }
            // Douglas-Peucker over the closed outline, split at the corner farthest from the start.
            int far = 0;
            for (int i = 1; i < corners.Count; i++)
            {
                if (Vector2.DistanceSquared(corners[i], corners[0]) > Vector2.DistanceSquared(corners[far], corners[0]))
                {
                    far = i;
                }
            }
            bool[] keep = new bool[corners.Count + 1];
            keep[0] = keep[far] = true;
            corners.Add(corners[0]);
            Simplify(corners, 0, far, keep);
            Simplify(corners, far, corners.Count - 1, keep);
            for (int i = 0; i < corners.Count - 1; i++)
            {
                if (keep[i])
                {
                    outline.Add(corners[i]);
                }
            }
            if (outline.Count < 3)
            {
                outline.Clear();
                outline.AddRange(corners.GetRange(0, corners.Count - 1));
            }
            return outline;
        }

        static void Simplify(List<Vector2> points, int first, int last, bool[] keep)
        {
            if (last - first < 2)
            {
                return;
            }
            Vector2 a = points[first], e = points[last] - a;
            float len = e.Length();
            int index = -1;
            float worst = TraceTolerance;
            for (int i = first + 1; i < last; i++)
            {
                Vector2 d = points[i] - a;
                float dist = len > 0 ? Math.Abs(e.X * d.Y - e.Y * d.X) / len : d.Length();
                if (dist > worst)
                {
                    worst = dist;
                    index = i;
                }
            }
            if (index >= 0)
            {
                keep[index] = true;
                Simplify(points, first, index, keep);
                Simplify(points, index, last, keep);
            }
        }
    }
}
