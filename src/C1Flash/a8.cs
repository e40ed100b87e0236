using System;

using C1.C1Flash.Base;

namespace C1.C1Flash
{
    /// <summary>
    /// Holds the sound format used for the sounds of a movie.
    /// </summary>
    internal static class a8
    {
        /// <summary>
        /// ADPCM with 5 bits a code.
        /// </summary>
        internal const SoundFormat d = SoundFormat.Adpcm5;
    }
}
