using System;
using System.Drawing;

namespace C1.C1Flash
{
    /// <summary>
    /// A rectangle in twips, with square or rounded corners.
    /// </summary>
    public class FRectangle : FShape
    {
        /// <summary>
        /// Initializes a rectangle with square corners.
        /// </summary>
        /// <param name="rect">The rectangle, in twips.</param>
        public FRectangle(Rectangle rect)
            : this(rect, Size.Empty)
        {
        }

        /// <summary>
        /// Initializes a rectangle with rounded corners.
        /// </summary>
        /// <param name="rect">The rectangle, in twips.</param>
        /// <param name="corner">The horizontal and vertical radii of the corners, in twips.</param>
        public FRectangle(Rectangle rect, Size corner)
        {
            int left = rect.Left, top = rect.Top, right = rect.Right, bottom = rect.Bottom;
            double rx = Math.Min(Math.Abs(corner.Width), rect.Width / 2.0);
            double ry = Math.Min(Math.Abs(corner.Height), rect.Height / 2.0);
            if (rx <= 0 || ry <= 0)
            {
                MoveTo(new Point(left, top));
                LineTo(new Point(right, top));
                LineTo(new Point(right, bottom));
                LineTo(new Point(left, bottom));
                CloseFigure();
                return;
            }
            // clockwise on screen, starting with the top left corner
            double q = Math.PI / 2;
            AddEllipticArc(left + rx, top + ry, rx, ry, 2 * q, q, true);
            AddEllipticArc(right - rx, top + ry, rx, ry, 3 * q, q, false);
            AddEllipticArc(right - rx, bottom - ry, rx, ry, 0, q, false);
            AddEllipticArc(left + rx, bottom - ry, rx, ry, q, q, false);
            CloseFigure();
        }
    }
}
