namespace C1.C1Flash.Util 
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;

	//=============================================================================
	// NativeMethods

	/// <summary>
	/// Provides access to the functions of the underlying Win32 library.
	/// </summary>
	[System.Security.SuppressUnmanagedCodeSecurity]
	internal class NativeMethods
	{
		#region Constants

		// Window styles
		internal const int
			WindowBorderStyle         = 0x00800000,
			WindowDialogFrameStyle    = 0x00200000,
			WindowVerticalScrollStyle = 0x00100000,
			WindowChildStyle          = 0x04000000,
			WindowClipSiblingsStyle   = 0x02000000;

		// Flags
		internal const int
			ModifierAltFlag     = 8,
			ModifierControlFlag = 32,
			MenuSeparatorFlag   = 128,
			ScrollTrackFlag     = 512,
			ButtonPushLikeFlag  = 0x4000,
			ScrollPageFlag      = 0x20000,
			ListFlag            = 0x100000,
			ChildWindowFlag     = 0x400000;

		internal const uint
			WindowPopupStyle    = 0x80000000;

		internal const int
			KeyControl          = 20;

		// Window messages
		internal const int
			MessageKeyDown          = 0x0100,
			MessageKeyUp            = 0x0101,
			MessageChar             = 0x0102,
			MessageLButtonDown      = 0x0201,
			MessageLButtonUp        = 0x0202,
			MessageLButtonDblClk    = 0x0203,
			MessageRButtonDown      = 0x0204,
			MessageRButtonUp        = 0x0205,
			MessageRButtonDblClk    = 0x0206,
			MessageMButtonDown      = 0x0207,
			MessageMButtonUp        = 0x0208,
			MessageMButtonDblClk    = 0x0209,
			MessageHScroll          = 0x0114,
			MessageVScroll          = 0x0115,
			MessageMouseWheel       = 0x020A,
			MessageMouseMove        = 0x0200,
			MessageNcLButtonDown    = 0x00A1,
			MessageNcLButtonUp      = 0x00A2,
			MessageInitMenu         = 0x010D,
			MessageNotify           = 0x031A,
			MessageCaptureChanged   = 0x00D7,
			MessageCancelMode       = 0x00C9,
			MessageNcRButtonDown    = 0x00BA,
			MessageNcMouseMove      = 0x00B2,
			MessageNcRButtonUp      = 0x00B3,
			MessageNcHitTest        = 0x0084;

		internal const int
			NoHandle            = -1,
			KeyCapsLock         = 20;

		internal const int
			MessageNcMouseLeave     = 0x0090,
			MessageNcRButtonDblClk  = 0x0091,
			MessageSysKeyDown       = 0x0078;

		// Scrolling
		internal const int
			ScrollLineUp        = 0,
			ScrollLineDown      = 1,
			ScrollPageUp        = 2,
			ScrollPageDown      = 3,
			ScrollTop           = 0,
			ScrollBottom        = 1,
			ScrollThumbTrack    = 2,
			ScrollThumbPosition = 3,
			ScrollEndScroll     = 4,
			ScrollTrackEnd      = 5,
			ScrollHome          = 6,
			ScrollEnd           = 7,
			ScrollDown          = 8;

		internal const int
			ScrollInfoRange         = 1,
			ScrollInfoPage          = 2,
			ScrollInfoPosition      = 4,
			ScrollInfoTrackPosition = 8,
			ScrollInfoAll           = 16,
			ScrollInfoMaskAll       = 23;

		// ScrollWindow
		internal const int
			ScrollWindowInvalidate  = 2,
			ScrollWindowErase       = 4,
			ScrollWindowSmooth      = 16,
			ScrollWindowChildren    = 1;

		#endregion

		#region API

			// WM-Messages
			[DllImport("User32.dll")]
			private static extern Int32 SendMessage(IntPtr hWnd, Int32 Msg, IntPtr wParam, IntPtr lParam);
			[DllImport("User32.dll")]
			private static extern Int32 SendMessage(IntPtr hWnd, Int32 Msg, IntPtr wParam, ref NativeRect lParam);
			[DllImport("User32.dll")]
			private static extern Int32 PostMessage(IntPtr hWnd, Int32 Msg, IntPtr wParam, IntPtr lParam);

			[DllImport("User32.dll")]
			private static extern Int32 GetKeyState(Int32 nVirtKeyCode); 

			// ScrollWindowEx
			[DllImport("User32.dll")]
			private static extern Int32 ScrollWindowEx(IntPtr hwnd, Int32 dx, Int32 dy,
				ref NativeRect scroll, ref NativeRect clip, IntPtr hrgnUpdate, IntPtr hrcUpd, uint uFlags);

			// ScrollInfo struct
			[DllImport("User32.dll")]
			private static extern bool GetScrollInfo(IntPtr hwnd, Int32 fnBar, ref ScrollInfo lpsi);
			[DllImport("User32.dll")]
			private static extern Int32 SetScrollInfo(IntPtr hwnd, Int32 fnBar, ref ScrollInfo lpsi, Int32 bRedraw);

		#endregion

		#region SendMessage & PostMessage

		internal static Int32 SendControlMessage(Control ctrl, Int32 msg, Int32 wParam, Int32 lParam)
		{ return SendMessage(ctrl.Handle, msg, (IntPtr)wParam, (IntPtr)lParam); }

		internal static Int32 SendControlMessage(Control ctrl, Int32 msg, Int32 wParam, Point P)
		{ return SendMessage(ctrl.Handle, msg, (IntPtr)wParam, PointToLParam(P)); }

		internal static Int32 SendControlMessage(Control ctrl, Int32 msg, Int32 wParam)
		{ return SendMessage(ctrl.Handle, msg, (IntPtr)wParam, IntPtr.Zero); }

		internal static Int32 SendControlMessage(Control ctrl, Int32 msg)
		{ return SendMessage(ctrl.Handle, msg, IntPtr.Zero, IntPtr.Zero); }

		internal static Int32 SendControlMessage(Control ctrl, Int32 msg, NativeRect rect )
		{ return SendMessage(ctrl.Handle, msg, IntPtr.Zero, ref rect); }


		internal static Int32 PostControlMessage(Control ctrl, Int32 msg, Int32 wParam, Int32 lParam)
		{ return PostMessage(ctrl.Handle, msg, (IntPtr)wParam, (IntPtr)lParam); }

		internal static Int32 PostControlMessage(Control ctrl, Int32 msg, Int32 wParam, Point P)
		{ return PostMessage(ctrl.Handle, msg, (IntPtr)wParam, PointToLParam(P)); }

		internal static Int32 PostControlMessage(Control ctrl, Int32 msg, Int32 wParam)
		{ return PostMessage(ctrl.Handle, msg, (IntPtr)wParam, IntPtr.Zero); }

		internal static Int32 PostControlMessage(Control ctrl, Int32 msg)
		{ return PostMessage(ctrl.Handle, msg, IntPtr.Zero, IntPtr.Zero); }

		#endregion

		// GetKeyState
		internal static bool IsCapsLockOn()
		{ return (GetKeyState(KeyCapsLock) & 0x0001) != 0; }

		// ScrollInfo
		internal static Int32 GetScrollTrackPos(IntPtr hwnd, Int32 nBar)
		{
			ScrollInfo si = new ScrollInfo(ScrollInfoPosition | ScrollInfoAll);

			GetScrollInfo(hwnd, nBar, ref si);
			return si.TrackPosition;
		}

		internal static Int32 GetScrollPos(IntPtr hwnd, Int32 nBar)
		{
			ScrollInfo si = new ScrollInfo(ScrollInfoPosition | ScrollInfoAll);

			GetScrollInfo(hwnd, nBar, ref si);
			return si.Position;
		}

		internal static Int32 GetScrollRange(IntPtr hwnd, Int32 nBar)
		{
			ScrollInfo si = new ScrollInfo(ScrollInfoRange);

			GetScrollInfo(hwnd, nBar, ref si);
			return si.Max - si.Min;
		}

		internal static Int32 SetScrollPos(IntPtr hwnd, Int32 nBar, Int32 nPos)
		{
			ScrollInfo si = new ScrollInfo(ScrollInfoPosition);
			si.Position = nPos;

			return SetScrollInfo(hwnd, nBar, ref si, 1);
		}

		internal static Int32 SetScrollRange(IntPtr hwnd, Int32 nBar, Int32 nRange, Int32 nPage)
		{
			ScrollInfo si = new ScrollInfo(ScrollInfoRange | ScrollInfoPage);
			si.Max  = nRange;
			si.Page = (uint)nPage;

			return SetScrollInfo(hwnd, nBar, ref si, 1);
		}

		internal static Int32 ScrollWindow(IntPtr hWnd, ref NativeRect scroll, Int32 dx, Int32 dy)
		{
			uint uFlags = ScrollWindowInvalidate | ScrollWindowErase;
			return ScrollWindowEx(hWnd, dx, dy, ref scroll, ref scroll,
				IntPtr.Zero, IntPtr.Zero, uFlags);
		}

		internal static IntPtr PointToLParam(Point P)
		{
			return (IntPtr)((P.X & 0xFFFF) | (P.Y << 16));
		}

		#region Methods - Common
		/// <summary>
		/// Draws a border according to a specified style.
		/// </summary>
		/// <param name="g">Graphic context in which to draw the border.</param>
		/// <param name="bounds">The bounding rectangle of the border.</param>
		/// <param name="style">The style of the border.</param>
		/// <remarks><para>The border style may specify one from the following border styles:</para>
		/// <list type="definition">
		/// <item>
		///		<term><see cref="Border3DStyle.Bump"/></term>
		///		<description>This style results in a 3-dimensional sunken border.</description>
		/// </item>
		/// <item>
		///		<term><see cref="Border3DStyle.Etched"/></term>
		///		<description>This style produces a 3-dimensional etched border.</description>
		/// </item>
		/// <item>
		///		<term><see cref="Border3DStyle.Flat"/></term>
		///		<description>This style produces a flat border.</description>
		///	</item>
		/// <item>
		///		<term><see cref="Border3DStyle.Raised"/></term>
		///		<description>This style produces a 3-dimensional border that appears raised.</description>
		///	</item>
		/// <item>
		///		<term><see cref="Border3DStyle.RaisedInner"/></term>
		///		<description>This style produces a 3-dimensional border that appears raised. The border is drawn using the <see cref="SystemColors.ControlLightLight"/> and <see cref="SystemColors.ControlDark"/> colors from the system.</description>
		///	</item>
		/// <item>
		///		<term><see cref="Border3DStyle.RaisedOuter"/></term>
		///		<description>This style produces a 3-dimensional border that appears raised. The border is drawn using the <see cref="SystemColors.Control"/> and <see cref="SystemColors.ControlDarkDark"/> colors from the system.</description>
		///	</item>
		/// <item>
		///		<term><see cref="Border3DStyle.Sunken"/></term>
		///		<description>This style produces a 3-dimensional border that appears sunken.</description>
		///	</item>
		/// <item>
		///		<term><see cref="Border3DStyle.SunkenInner"/></term>
		///		<description>This style produces a 3-dimensional border that appears sunken. The border is drawn using the <see cref="SystemColors.ControlDarkDark"/> and <see cref="SystemColors.Control"/> colors from the system.</description>
		///	</item>
		/// <item>
		///		<term><see cref="Border3DStyle.SunkenOuter"/></term>
		///		<description>This style produces a 3-dimensional border that appears sunken. The border is drawn using the <see cref="SystemColors.ControlDark"/> and <see cref="SystemColors.ControlLightLight"/> colors from the system.</description>
		///	</item>
		/// </list>
		/// </remarks>
		internal static void DrawBorder3D(Graphics g, Rectangle bounds, Border3DStyle style)
		{
			Pen Face = SystemPens.Control;					// 3d is the Face color
			Pen Light = SystemPens.ControlLightLight;		// 3d Light color
			Pen Shadow = SystemPens.ControlDark;			// 3d Shadow color
			Pen DarkShadow = SystemPens.ControlDarkDark;	// 3d Dark Shadow color

			// Adjust to Drawing border
			bounds.Width -= 1;
			bounds.Height -= 1;

			switch(style) 
			{
				case Border3DStyle.Bump:
					LiteLine(g, bounds, Face);
					DarkLine(g, bounds, DarkShadow);

					bounds.Inflate(-1, -1);
					LiteLine(g, bounds, DarkShadow);
					DarkLine(g, bounds, Face);
					break;

				case Border3DStyle.Etched:
					LiteLine(g, bounds, Shadow);
					DarkLine(g, bounds, Light);

					bounds.Inflate(-1, -1);
					LiteLine(g, bounds, Light);
					DarkLine(g, bounds, Shadow);
					break;

				case Border3DStyle.Flat:
					g.DrawRectangle(Shadow, bounds);
					bounds.Inflate(-1, -1);
					g.DrawRectangle(Face, bounds);
					break;

				case Border3DStyle.Raised:
					LiteLine(g, bounds, Face);
					DarkLine(g, bounds, DarkShadow);

					bounds.Inflate(-1, -1);
					LiteLine(g, bounds, Light);
					DarkLine(g, bounds, Shadow);
					break;

				case Border3DStyle.RaisedInner:		
					LiteLine(g, bounds, Light);
					DarkLine(g, bounds, Shadow);
					break;

				case Border3DStyle.RaisedOuter:
					LiteLine(g, bounds, Face);
					DarkLine(g, bounds, DarkShadow);
					break;

				case Border3DStyle.Sunken:
					LiteLine(g, bounds, Shadow);		
					DarkLine(g, bounds, Light);

					bounds.Inflate(-1, -1);
					LiteLine(g, bounds, DarkShadow);	
					DarkLine(g, bounds, Face);
					break;

				case Border3DStyle.SunkenInner:		
					LiteLine(g, bounds, DarkShadow);	
					DarkLine(g, bounds, Face);
					break;

				case Border3DStyle.SunkenOuter:		
					LiteLine(g, bounds, Shadow);		
					DarkLine(g, bounds, Light);
					break;

				default:
					throw new ArgumentException("Unsupported border style.", "style");
			}
		}

		#region Utilities
		private static void LiteLine(Graphics g, Rectangle rect, Pen liteColor)
		{
			g.DrawLine(liteColor, rect.Left, rect.Bottom, rect.Left, rect.Top);
			g.DrawLine(liteColor, rect.Left, rect.Top, rect.Right, rect.Top);
		}

		private static void DarkLine(Graphics g, Rectangle rect, Pen darkColor)
		{
			g.DrawLine(darkColor, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
			g.DrawLine(darkColor, rect.Right, rect.Bottom, rect.Right, rect.Top);
		}
		#endregion
		#endregion

		#region Support Structs
		/// <summary>
		/// Contains information about a scroll bar.
		/// </summary>
		internal struct ScrollInfo 
		{
			internal uint Size;
			internal uint Mask;
			internal Int32 Min;
			internal Int32 Max;
			internal uint Page;
			internal Int32 Position;
			internal Int32 TrackPosition;

			// Constructor
			internal ScrollInfo(uint mask)
			{
				Mask = mask;
				Size = (uint)Marshal.SizeOf(typeof(ScrollInfo));
				Min = Max = Position = TrackPosition = 0;
				Page = 0;
			}
		}

		/// <summary>
		/// Defines the coordinates of the upper-left and lower-right corners of a rectangle.
		/// </summary>
		internal struct NativeRect 
		{
			internal Int32 Left; 
			internal Int32 Top; 
			internal Int32 Right; 
			internal Int32 Bottom; 

			// Constructor
			internal NativeRect(Rectangle rect)
			{
				Left   = rect.X; 
				Top    = rect.Y; 
				Right  = rect.Right; 
				Bottom = rect.Bottom; 
			}

			// Size
			internal Int32 GetHeight()
			{ 
				return Bottom - Top;
			}

			internal Int32 GetWidth()
			{ 
				return Right - Left;
			}

			// Methods
			internal void Offset(Int32 dx, Int32 dy)
			{
				Left   += dx;
				Right  += dx;
				Top    += dy;
				Bottom += dy;
			}

			// Conversion

			public static Rectangle ToRectangle(NativeRect rcsz)
			{
				return new Rectangle(rcsz.Left, rcsz.Top,
					rcsz.GetWidth(), rcsz.GetHeight());
			}

			public static NativeRect FromRectangle(Rectangle rect)
			{
				return new NativeRect(rect);
			}
		}
		#endregion
	}
}
