using System;
using System.Drawing;

namespace C1.C1Flash
{
    /// <summary>
    /// A straight line between two points, in twips.
    /// </summary>
    public class FLine : FShape
    {
        /// <summary>
        /// Initializes a line from (x1, y1) to (x2, y2), in twips.
        /// </summary>
        public FLine(int x1, int y1, int x2, int y2)
        {
            MoveTo(new Point(x1, y1));
            LineTo(new Point(x2, y2));
        }
    }
}
