using System;

namespace C1.C1Flash
{
    /// <summary>
    /// Button events that can trigger the actions of an <see cref="FButton"/>; the values are the SWF button
    /// condition bits.
    /// </summary>
    public enum FButtonEvent
    {
        /// <summary>
        /// The mouse button is released over the button.
        /// </summary>
        RELEASE = 0x08
    }
}
