using System;

namespace C1.C1Flash
{
    /// <summary>
    /// How the pages of a <see cref="C1FlashSlide"/> are shown.
    /// </summary>
    public enum SlideMode
    {
        /// <summary>
        /// The pages follow each other automatically, one every <see cref="C1FlashSlide.Interval"/> milliseconds;
        /// no navigation buttons.
        /// </summary>
        Automatic = 0,
        /// <summary>
        /// Each page stops; the viewer moves between pages with the navigation buttons.
        /// </summary>
        Manual = 1,
        /// <summary>
        /// The pages follow each other automatically, one every <see cref="C1FlashSlide.Interval"/> milliseconds,
        /// as in <see cref="Automatic"/>; no navigation buttons.
        /// </summary>
        Continuous = 2
    }
}
