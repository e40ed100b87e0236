using System;
using System.Runtime.InteropServices;

namespace C1.C1Flash
{
    /// <summary>
    /// Holds a device context of the screen, made when first asked for and released on <see cref="Dispose"/>:
    /// the screen's own context, or a memory context compatible with it.
    /// </summary>
    internal class DeviceContext : IDisposable
    {
        private bool _screen;
        private IntPtr _hdc = IntPtr.Zero;

        [DllImport("GDI32.DLL")]
        private static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("GDI32.DLL")]
        private static extern bool DeleteDC(IntPtr hdc);

        [DllImport("USER32.DLL")]
        private static extern IntPtr GetDC(IntPtr hwnd);

        [DllImport("USER32.DLL")]
        private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

        /// <summary>
        /// Initializes a new holder.
        /// </summary>
        /// <param name="screen">True for the screen's own context, false for a memory context compatible with it.</param>
        internal DeviceContext(bool screen)
        {
            _screen = screen;
        }

        /// <summary>
        /// Gets the handle of the device context, making the context first if needed.
        /// </summary>
        internal IntPtr GetHdc()
        {
            if (_hdc == IntPtr.Zero)
            {
                _hdc = _screen ? GetDC(IntPtr.Zero) : CreateCompatibleDC(IntPtr.Zero);
            }
            return _hdc;
        }

        /// <summary>
        /// Releases the device context.
        /// </summary>
        public void Dispose()
        {
            if (_hdc != IntPtr.Zero)
            {
                if (_screen)
                {
                    ReleaseDC(IntPtr.Zero, _hdc);
                }
                else
                {
                    DeleteDC(_hdc);
                }
                _hdc = IntPtr.Zero;
            }
        }
    }
}
