using System;
using System.Drawing;

namespace C1.C1Flash
{
    /// <summary>
    /// An ellipse inscribed in a rectangle in twips.
    /// </summary>
    public class FOval : FShape
    {
        /// <summary>
        /// Initializes an ellipse inscribed in the rectangle.
        /// </summary>
        /// <param name="rect">The bounding rectangle, in twips.</param>
        public FOval(Rectangle rect)
        {
            double rx = rect.Width / 2.0;
            double ry = rect.Height / 2.0;
            AddEllipticArc(rect.Left + rx, rect.Top + ry, rx, ry, 0, 2 * Math.PI, true);
            CloseFigure();
        }
    }
}
