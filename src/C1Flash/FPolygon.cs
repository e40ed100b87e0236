using System;
using System.Drawing;

namespace C1.C1Flash
{
    /// <summary>
    /// A polyline or a polygon through points in twips.
    /// </summary>
    public class FPolygon : FShape
    {
        /// <summary>
        /// Initializes a polyline through the points, closed to its start when <paramref name="closed"/> is set.
        /// </summary>
        /// <param name="points">The points, in twips.</param>
        /// <param name="closed">true for a polygon, false for an open polyline.</param>
        public FPolygon(Point[] points, bool closed)
        {
            if (points.Length == 0)
            {
                return;
            }
            MoveTo(points[0]);
            for (int i = 1; i < points.Length; i++)
            {
                LineTo(points[i]);
            }
            if (closed)
            {
                CloseFigure();
            }
        }
    }
}
