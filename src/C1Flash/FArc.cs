using System;
using System.Drawing;

namespace C1.C1Flash
{
    /// <summary>
    /// An arc of an ellipse, a pie or a chord, with angles in degrees as in GDI+.
    /// </summary>
    public class FArc : FShape
    {
        /// <summary>
        /// Initializes an open arc.
        /// </summary>
        /// <param name="rect">The bounding rectangle of the ellipse, in twips.</param>
        /// <param name="startAngle">Angle in degrees, clockwise from the x-axis, to the start of the arc.</param>
        /// <param name="sweepAngle">Angle in degrees, clockwise, from the start to the end of the arc.</param>
        public FArc(Rectangle rect, float startAngle, float sweepAngle)
            : this(rect, startAngle, sweepAngle, false, false)
        {
        }

        /// <summary>
        /// Initializes an arc, a pie (closed through the centre) or a chord (closed by a straight line).
        /// </summary>
        /// <param name="rect">The bounding rectangle of the ellipse, in twips.</param>
        /// <param name="startAngle">Angle in degrees, clockwise from the x-axis, to the start of the arc.</param>
        /// <param name="sweepAngle">Angle in degrees, clockwise, from the start to the end of the arc.</param>
        /// <param name="pie">true for a pie.</param>
        /// <param name="chord">true for a chord.</param>
        public FArc(Rectangle rect, float startAngle, float sweepAngle, bool pie, bool chord)
        {
            double rx = rect.Width / 2.0;
            double ry = rect.Height / 2.0;
            double cx = rect.Left + rx;
            double cy = rect.Top + ry;
            double sweep = Math.Max(-360.0, Math.Min(360.0, sweepAngle)) * Math.PI / 180;
            double start = startAngle * Math.PI / 180;
            // the angles are polar angles of points on the ellipse: turn them into the ellipse's parameter
            double t0 = ToParameter(start, rx, ry);
            double t1 = ToParameter(start + sweep, rx, ry);
            double t = t1 - t0;
            t += 2 * Math.PI * Math.Round((sweep - t) / (2 * Math.PI));
            if (pie)
            {
                MoveTo(new Point((int)Math.Round(cx), (int)Math.Round(cy)));
                AddEllipticArc(cx, cy, rx, ry, t0, t, false);
            }
            else
            {
                AddEllipticArc(cx, cy, rx, ry, t0, t, true);
            }
            if (pie || chord)
            {
                CloseFigure();
            }
        }

        private static double ToParameter(double angle, double rx, double ry)
        {
            return Math.Atan2(Math.Sin(angle) * rx, Math.Cos(angle) * ry);
        }
    }
}
