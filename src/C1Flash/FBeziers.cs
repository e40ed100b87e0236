using System;
using System.Drawing;

namespace C1.C1Flash
{
    /// <summary>
    /// A chain of quadratic Bézier curves in twips.
    /// </summary>
    public class FBeziers : FShape
    {
        /// <summary>
        /// Initializes a chain of quadratic curves: a start point, then a control point and an anchor point per curve.
        /// </summary>
        /// <param name="points">The points, in twips (see <see cref="CubicToQuadratic"/> for cubic ones).</param>
        public FBeziers(Point[] points)
        {
            if (points.Length == 0)
            {
                return;
            }
            MoveTo(points[0]);
            for (int i = 1; i + 1 < points.Length; i += 2)
            {
                CurveTo(points[i], points[i + 1]);
            }
        }

        /// <summary>
        /// Turns a chain of cubic curves (a start point, then two control points and an end point per curve) into
        /// a chain of quadratic curves for the constructor: each cubic is split in two halves, one quadratic each.
        /// </summary>
        internal static Point[] CubicToQuadratic(Point[] points)
        {
            if (points.Length == 0)
            {
                return new Point[0];
            }
            int count = (points.Length - 1) / 3;
            Point[] result = new Point[1 + count * 4];
            result[0] = points[0];
            for (int i = 0; i < count; i++)
            {
                PointF p0 = points[i * 3], p1 = points[i * 3 + 1], p2 = points[i * 3 + 2], p3 = points[i * 3 + 3];
                PointF a = Mid(p0, p1), b = Mid(p1, p2), c = Mid(p2, p3);
                PointF d = Mid(a, b), e = Mid(b, c), m = Mid(d, e);
                result[i * 4 + 1] = Control(p0, a, d, m);
                result[i * 4 + 2] = Point.Round(m);
                result[i * 4 + 3] = Control(m, e, c, p3);
                result[i * 4 + 4] = points[i * 3 + 3];
            }
            return result;
        }

        private static PointF Mid(PointF p, PointF q)
        {
            return new PointF((p.X + q.X) / 2, (p.Y + q.Y) / 2);
        }

        // the control point of the quadratic closest to the cubic p0, p1, p2, p3
        private static Point Control(PointF p0, PointF p1, PointF p2, PointF p3)
        {
            return Point.Round(new PointF((3 * (p1.X + p2.X) - p0.X - p3.X) / 4, (3 * (p1.Y + p2.Y) - p0.Y - p3.Y) / 4));
        }
    }
}
