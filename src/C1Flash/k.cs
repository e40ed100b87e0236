using System;
using System.Runtime.InteropServices;

namespace C1.C1Flash
{
    /// <summary>
    /// Logical font (the Win32 LOGFONT layout) handed to <see cref="System.Drawing.Font.FromLogFont(object, IntPtr)"/>.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal class k
    {
        /// <summary>Height.</summary>
        internal int b;
        /// <summary>Average character width.</summary>
        internal int c;
        /// <summary>Escapement, in tenths of degrees.</summary>
        internal int d;
        /// <summary>Orientation, in tenths of degrees.</summary>
        internal int e;
        /// <summary>Weight.</summary>
        internal int f;
        /// <summary>Italic if not 0.</summary>
        internal byte g;
        /// <summary>Underline if not 0.</summary>
        internal byte h;
        /// <summary>Strike-out if not 0.</summary>
        internal byte i;
        /// <summary>Character set.</summary>
        internal byte j;
        /// <summary>Output precision.</summary>
        internal byte py;
        /// <summary>Clipping precision.</summary>
        internal byte l;
        /// <summary>Output quality.</summary>
        internal byte m;
        /// <summary>Pitch and family.</summary>
        internal byte n;
        /// <summary>Face name.</summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        internal string o;
    }
}
