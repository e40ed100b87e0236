using System;

namespace C1.C1Flash
{
    /// <summary>
    /// How an image fills a shape.
    /// </summary>
    public enum FImageFillType
    {
        /// <summary>
        /// The image is drawn once, clipped to the shape.
        /// </summary>
        Clip = 0,
        /// <summary>
        /// The image is repeated over the shape.
        /// </summary>
        Tile = 1
    }
}
