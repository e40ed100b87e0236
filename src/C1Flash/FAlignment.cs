using System;

namespace C1.C1Flash
{
    /// <summary>
    /// Horizontal alignment of the text in an <see cref="FEditText"/>.
    /// </summary>
    public enum FAlignment
    {
        /// <summary>
        /// The text is aligned to the left edge.
        /// </summary>
        Left = 0,

        /// <summary>
        /// The text is aligned to the right edge.
        /// </summary>
        Right = 1,

        /// <summary>
        /// The text is centred.
        /// </summary>
        Center = 2
    }
}
