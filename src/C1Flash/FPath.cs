/*
 * Rebuilds a GDI+ path in twips: start points open figures, line points add straight edges, and
 * each cubic Bézier, which begins at the tracked current point, becomes quadratic curves. A point
 * flagged as closing its subpath closes the figure.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.C1Flash
{
    /// <summary>
    /// The figures of a <see cref="GraphicsPath"/>, whose coordinates are in pixels.
    /// </summary>
    public class FPath : FShape
    {
        /// <summary>
        /// Initializes a shape from the lines and Bézier curves of a path.
        /// </summary>
        /// <param name="path">The path, in pixels (20 twips each).</param>
        public FPath(GraphicsPath path)
        {
            if (path.PointCount == 0)
            {
                return;
            }
            PointF[] points = path.PathPoints;
            byte[] types = path.PathTypes;
            Point current = Point.Empty;
            for (int i = 0; i < points.Length; i++)
            {
                Point p = FPage.ToTwips(points[i]);
                // Masking drops the close and marker flags, leaving only the kind of the point.
                switch ((PathPointType)(types[i] & (int)PathPointType.PathTypeMask))
                {
                    case PathPointType.Start:
                        MoveTo(p);
                        break;
                    case PathPointType.Line:
                        LineTo(p);
                        break;
                    case PathPointType.Bezier3:
                        // A cubic without its two following points adds no curve.
                        if (i + 2 >= points.Length)
                        {
                            break;
                        }
                        Point[] quads = FBeziers.CubicToQuadratic(new Point[] { current, p, FPage.ToTwips(points[i + 1]), FPage.ToTwips(points[i + 2]) });
                        // Reads the result as the start point, followed by control and anchor
                        // pairs.
                        for (int j = 1; j + 1 < quads.Length; j += 2)
                        {
                            CurveTo(quads[j], quads[j + 1]);
                        }
                        // Skips the cubic's two later points, so the current point and the close
                        // flag are taken from its end anchor.
                        i += 2;
                        p = FPage.ToTwips(points[i]);
                        break;
                }
                current = p;
                if ((types[i] & (int)PathPointType.CloseSubpath) != 0)
                {
                    CloseFigure();
                }
            }
        }
    }
}
