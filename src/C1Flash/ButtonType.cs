using System;

namespace C1.C1Flash
{
    /// <summary>
    /// The navigation buttons of a slide; the name gives the caption and the image names, the value the
    /// offset of the button's depth.
    /// </summary>
    internal enum ButtonType
    {
        First = 0,
        Back = 1,
        Next = 2,
        Last = 3
    }
}
