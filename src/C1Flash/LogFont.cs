using System;
using System.Runtime.InteropServices;

namespace C1.C1Flash
{
    /// <summary>
    /// Logical font (the Win32 LOGFONT layout) handed to <see cref="System.Drawing.Font.FromLogFont(object, IntPtr)"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class LogFont
    {
        /// <summary>Height.</summary>
        internal int Height;
        /// <summary>Average character width.</summary>
        internal int Width;
        /// <summary>Escapement, in tenths of degrees.</summary>
        internal int Escapement;
        /// <summary>Orientation, in tenths of degrees.</summary>
        internal int Orientation;
        /// <summary>Weight.</summary>
        internal int Weight;
        /// <summary>Italic if not 0.</summary>
        internal byte Italic;
        /// <summary>Underline if not 0.</summary>
        internal byte Underline;
        /// <summary>Strike-out if not 0.</summary>
        internal byte StrikeOut;
        /// <summary>Character set.</summary>
        internal byte CharacterSet;
        /// <summary>Output precision.</summary>
        internal byte OutPrecision;
        /// <summary>Clipping precision.</summary>
        internal byte ClipPrecision;
        /// <summary>Output quality.</summary>
        internal byte Quality;
        /// <summary>Pitch and family.</summary>
        internal byte PitchAndFamily;
        /// <summary>Face name.</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        internal string FaceName;
    }
}
