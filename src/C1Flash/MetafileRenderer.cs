/*
 * Replays an enhanced metafile record by record and redraws its content on an FPage, with
 * coordinates converted to points. RenderMetafile first turns any non-EMF input into an EMF, then
 * sets up an optional fit transform and a GDI device context, and finally enumerates the records;
 * EnumCallback decodes each record and dispatches it to the drawing helpers. The same mapping,
 * world-transform and save/restore records are replayed on the native DC, and every coordinate
 * read goes through LPtoDP on it, so converted points follow the metafile's own mapping. Pens,
 * brushes and fonts live in a handle table keyed by record index. The current drawing state and
 * any path being recorded are kept in fields shared across callbacks.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.C1Flash
{
	/// <summary>
	/// All playback state sits in instance fields that RenderMetafile resets and the record
	/// callback changes, so two playbacks running on one instance at once would share that state.
	/// </summary>
	internal class MetafileRenderer
	{
		/// <summary>
		/// GDI constant values compared against the plain integers carried in records; TA_CENTER
		/// (6) contains the TA_RIGHT bit (2), which is why text alignment tests centre first.
		/// </summary>
		private const int GM_ADVANCED = 2;

		private const int ETO_OPAQUE = 2;
		private const int ETO_CLIPPED = 4;

		private const int TA_RIGHT = 2;
		private const int TA_CENTER = 6;
		private const int TA_BASELINE = 24;

		private const int PS_DASH = 1;
		private const int PS_DOT = 2;
		private const int PS_DASHDOT = 3;
		private const int PS_DASHDOTDOT = 4;
		private const int PS_NULL = 5;

		private const int BS_NULL = 1;
		private const int FW_BOLD = 700;
		private const int AD_CLOCKWISE = 2;
		private const int ALTERNATE = 1;

		private const int RGN_AND = 1;
		private const int RGN_OR = 2;
		private const int RGN_COPY = 5;

		/// <summary>
		/// Ternary raster-operation codes compared with the raster-op field of blit records; only
		/// these five are recognised.
		/// </summary>
		private const int SRCCOPY = 0x00CC0020;
		private const int SRCPAINT = 0x00EE0086;
		private const int SRCAND = 0x008800C6;
		private const int SRCINVERT = 0x00660046;
		private const int PATCOPY = 0x00F00021;

		private FPage _doc;

		/// <summary>
		/// Maps the object index from create records to the Brush, Pen or EmfFont built for it;
		/// select records look entries up, delete records remove them, and the table is emptied
		/// after each playback.
		/// </summary>
		private Hashtable _handleTable;
		/// <summary>
		/// Metafile resolution in dots per inch, falling back to 96 on either axis when zero;
		/// device units become points as value * 72 / dpi.
		/// </summary>
		private PointF _deviceDpi;
		private Metafile _metafile;
		/// <summary>
		/// Fit-to-rectangle mapping as {scaleX, scaleY, shiftX, shiftY}, applied after the point
		/// conversion; null when no target rectangle is given or the mapping would be identity.
		/// </summary>
		private float[] _worldTransform;
		/// <summary>
		/// Created once in the constructor and handed to each enumeration as the record callback.
		/// </summary>
		private Graphics.EnumerateMetafileProc _enumProc;

		/// <summary>
		/// Type of the last record that reached the switch; text output uses it to tell whether an
		/// IntersectClipRect came directly before.
		/// </summary>
		private EmfPlusRecordType _lastRecord;
		/// <summary>
		/// Clip bounds in page units taken from IntersectClipRect or ExtSelectClipRgn; empty means
		/// no clip.
		/// </summary>
		private RectangleF _clip;

		// current state
		protected PointF[] clipRegion;
		/// <summary>
		/// Set from the caller's fitRect flag; when true, text that is not marked as clipped is
		/// still drawn clipped.
		/// </summary>
		private bool _fitRect;
		private EmfFont CurrentFont;
		private Pen _pen;
		private Brush _brush; // current brush (non-font)
		/// <summary>
		/// Raw TA_* flags from SetTextAlign, also pushed into the DC on SaveDC and read back from
		/// it on RestoreDC.
		/// </summary>
		private int _textAlign;
		private SolidBrush _text_brush;
		private SolidBrush _back_brush;

		// current path
		private PointF _last_move_to;
		private bool _forwardArc; // arc is forward (counter-clockwise, the default); otherwise backward
		private FillMode _fillMode;
		/// <summary>
		/// Path recorded between BeginPath and EndPath; shape records add to it instead of drawing
		/// while _isInPath is true, and it stays available after EndPath for the fill and stroke
		/// records.
		/// </summary>
		private GraphicsPath _path;
		private bool _isInPath;

		/// <summary>
		/// Stock objects shared by all instances and built on first use by GetStockObj.
		/// </summary>
		private static Hashtable _stockObjects;

		/// <summary>
		/// Monochrome SRCAND bitmap held until the next drawn bitmap of the same size can use it as
		/// a mask.
		/// </summary>
		private DibBitmap _maskBitmap;

		/// <summary>
		/// Device context whose HDC carries the mapping state during playback; when set, it is used
		/// in preference to a temporary one.
		/// </summary>
		protected DeviceContext deviceContext = new DeviceContext(false);

		/// <summary>
		/// Requires a target page; a null page throws ArgumentNullException before any state is
		/// set.
		/// </summary>
		public MetafileRenderer(FPage doc)
		{
			if (doc == null)
				throw new ArgumentNullException();

			_doc = doc;

			_enumProc = new Graphics.EnumerateMetafileProc(EnumCallback);
		}

		#region Emf Api Methods

		/// <summary>
		/// GDI calls made on _hdc, so that the DC's own mapping, world transform and saved-state
		/// stack follow the records being replayed.
		/// </summary>
		[DllImport("GDI32.DLL")]
		private static extern IntPtr SaveDC(IntPtr hdc);

		[DllImport("GDI32.DLL")]
		private static extern IntPtr RestoreDC(IntPtr hdc, int saveDC);

		[DllImport("GDI32.DLL")]
		private static extern int GetTextAlign(IntPtr hdc);

		[DllImport("GDI32.DLL")]
		private static extern int GetTextColor(IntPtr hdc);

		[DllImport("GDI32.DLL")]
		private static extern int GetBkColor(IntPtr hdc);

		[DllImport("GDI32.DLL")]
		private static extern int GetBkMode(IntPtr hdc);

		[DllImport("GDI32.DLL")]
		private static extern int SetTextAlign(IntPtr hdc, int textAlign);

		[DllImport("GDI32.DLL")]
		private static extern int SetTextColor(IntPtr hdc, int color);

		[DllImport("GDI32.DLL")]
		private static extern int SetBkColor(IntPtr hdc, int color);

		[DllImport("GDI32.DLL")]
		private static extern int SetBkMode(IntPtr hdc, int mode);

		[DllImport("GDI32.DLL")]
		private static extern int SetWorldTransform(IntPtr hdc, float[] matrix);

		[DllImport("GDI32.DLL")]
		private static extern int ModifyWorldTransform(IntPtr hdc, float[] matrix, int mode);

		[DllImport("GDI32.DLL")]
		private static extern int SetGraphicsMode(IntPtr hdc, int mode);

		[DllImport("GDI32.DLL")]
		private static extern int GetGraphicsMode(IntPtr hdc);

		[DllImport("GDI32.DLL")]
		private static extern int ScaleViewportExtEx(IntPtr hdc, int xNum, int xDenom, int yNum, int yDenom, IntPtr sizeOut);

		[DllImport("GDI32.DLL")]
		private static extern int ScaleWindowExtEx(IntPtr hdc, int xNum, int xDenom, int yNum, int yDenom, IntPtr sizeOut);

		[DllImport("GDI32.DLL")]
		private static extern int SetViewportExtEx(IntPtr hdc, int x, int y, IntPtr sizeOut);

		[DllImport("GDI32.DLL")]
		private static extern int SetWindowExtEx(IntPtr hdc, int x, int y, IntPtr sizeOut);

		[DllImport("GDI32.DLL")]
		private static extern int SetViewportOrgEx(IntPtr hdc, int x, int y, IntPtr pointOut);

		[DllImport("GDI32.DLL")]
		private static extern int SetWindowOrgEx(IntPtr hdc, int x, int y, IntPtr pointOut);

		[DllImport("GDI32.DLL")]
		private static extern IntPtr SetMapMode(IntPtr hdc, int mode);

		[DllImport("GDI32.DLL")]
		private static extern IntPtr LPtoDP(IntPtr hdc, ref Point pts, int c);

		#endregion

		/// <summary>
		/// Native DC handle that is valid only while RenderMetafile is enumerating; every
		/// coordinate conversion calls LPtoDP on it, so conversions give meaningful results only
		/// during playback.
		/// </summary>
		private IntPtr _hdc = IntPtr.Zero;

		/// <summary>
		/// Plays at the metafile's own size and position, with no fit transform and no forced text
		/// clipping.
		/// </summary>
		internal void PlayMetafile(Metafile mf)
		{
			PlayMetafileInBounds(mf, false, RectangleF.Empty);
		}

		/// <summary>
		/// Uses the shared deviceContext when it is set; otherwise a temporary context is created
		/// and disposed once rendering returns.
		/// </summary>
		internal void PlayMetafileInBounds(Metafile mf, bool fitRect, RectangleF rect)
		{
			if (deviceContext != null)
			{
				RenderMetafile(mf, fitRect, rect, deviceContext);
				return;
			}
			using (DeviceContext dc = new DeviceContext(false))
			{
				RenderMetafile(mf, fitRect, rect, dc);
			}
		}

		/// <summary>
		/// Drives one full playback: state is reset here, then EnumerateMetafile calls EnumCallback
		/// once per record, in file order.
		/// </summary>
		internal void RenderMetafile(Metafile mf, bool fitRect, RectangleF rect, DeviceContext dc)
		{
			// A converted copy replaces a non-EMF input; that copy is disposed at the end, while
			// an EMF passed in by the caller is left alone.
			_metafile = ConvertToEmf(mf);

			_deviceDpi = PointF.Empty;
			try
			{
				_deviceDpi = new PointF(mf.HorizontalResolution, mf.VerticalResolution);
			}
			catch
			{
				// Any failure reading the resolution is rethrown as ApplicationException, and the
				// original exception is not kept.
				throw new ApplicationException("Cannot get metafile resolution.");
			}
		
			if (_deviceDpi.X == 0f)
				_deviceDpi.X = 96;

			if (_deviceDpi.Y == 0f)
				_deviceDpi.Y = 96;

			// Compose transformation matrix
			_worldTransform = null;
			// Example: a 400 by 200 point metafile fitted into a 200 by 100 rectangle at (10, 20)
			// gives {0.5, 0.5, 10, 20}; a rectangle equal to the image size at the origin leaves
			// the transform null.
			if (!rect.IsEmpty)
			{
				SizeF sz = GetImageSizeInPoints(_metafile);
				float scaleX = rect.Width / sz.Width;
				float scaleY = rect.Height / sz.Height;
				float shiftX = rect.X;
				float shiftY = rect.Y;
				if (scaleX != 1f || scaleY != 1f || shiftX != 0 || shiftY != 0)
				{
					_worldTransform = new float[4] { scaleX, scaleY, shiftX, shiftY };
				}
			}

			_handleTable = new Hashtable();

			// Default state before the first record: black text, transparent background, black
			// brush and pen, counter-clockwise arcs and alternate fill.
			_text_brush = (SolidBrush)Brushes.Black;
			_back_brush = (SolidBrush)Brushes.Transparent;

			_brush = Brushes.Black;
			_pen = Pens.Black;
			_forwardArc = true;
			_fillMode = FillMode.Alternate;
			_fitRect = fitRect;

			_hdc = dc.GetHdc();

			// GDI requires advanced graphics mode for SetWorldTransform and ModifyWorldTransform,
			// which later records replay on this DC.
			SetGraphicsMode(_hdc, GM_ADVANCED);

			// The 5 by 5 bitmap only gives EnumerateMetafile a Graphics to enumerate against; all
			// visible output goes to the page through the callback.
			using (Bitmap bmp = new Bitmap(5, 5))
			{
				using (Graphics bmpGr = Graphics.FromImage(bmp))
					bmpGr.EnumerateMetafile(_metafile, PointF.Empty, _enumProc);
			}

			// From here on, conversions that use _hdc no longer refer to the playback DC.
			_hdc = IntPtr.Zero;

			_handleTable.Clear();
			if (_metafile != mf)
				_metafile.Dispose();
		}

		/// <summary>
		/// Converts pixel size to points at 72 per inch, rounded to four decimals; for example, 960
		/// pixels at 96 dpi gives 720 points, and a zero resolution counts as 96.
		/// </summary>
		internal static SizeF GetImageSizeInPoints(Image img)
		{
			float dpiX = img.HorizontalResolution;
			float dpiY = img.VerticalResolution;
			if (dpiX == 0) dpiX = 96;
			if (dpiY == 0) dpiY = 96;
			float w = (float)Math.Round(((float)img.Width * 72 / dpiX), 4);
			float h = (float)Math.Round(((float)img.Height * 72 / dpiY), 4);
			return new SizeF(w, h);
		}

		private Metafile ConvertToEmf(Metafile mf)
		{
			if (deviceContext != null)
				return ConvertToEmf(mf, deviceContext);

			using (DeviceContext dc = new DeviceContext(false))
				return ConvertToEmf(mf, dc);
		}

		/// <summary>
		/// A plain EMF passes through unchanged; any other type is redrawn into a new EMF-only
		/// metafile framed in points against the given context's HDC, and that new metafile is
		/// returned.
		/// </summary>
		private Metafile ConvertToEmf(Metafile mf, DeviceContext gfxHandle)
		{
			if (mf.GetMetafileHeader().Type != MetafileType.Emf)
			{
				SizeF size = GetImageSizeInPoints(mf);
				RectangleF rect = new RectangleF(PointF.Empty, size);
				Metafile emf = new Metafile(gfxHandle.GetHdc(), rect, MetafileFrameUnit.Point, EmfType.EmfOnly);

				using (Graphics gGrEmf = Graphics.FromImage(emf))
				{
					rect = new RectangleF(PointF.Empty, mf.Size);
					gGrEmf.DrawImage(mf, rect);
				}
				mf = emf;
			}
			return mf;
		}

		/// <summary>
		/// Receives each record from EnumerateMetafile; returning true keeps the enumeration going,
		/// and every path here returns true.
		/// </summary>
		private bool EnumCallback(EmfPlusRecordType recordType,
			int flags, int dataSize, IntPtr dataPtr, PlayRecordCallback callbackData)
		{
			BinaryReader reader = null;
			byte[] data = null;
			// The record bytes are copied into a managed array so the reader and helpers can seek
			// within them; a record without data leaves both reader and data null.
			if (dataPtr != IntPtr.Zero && dataSize > 0)
			{
				data = new byte[dataSize];
				System.Runtime.InteropServices.Marshal.Copy(dataPtr, data, 0, dataSize);
				reader = new BinaryReader(new MemoryStream(data));
			}

			// An optional hook on the page sees the record first. The reader is then rewound so
			// default handling starts at byte 0. A false result skips that handling and leaves
			// _lastRecord unchanged.
			if (_doc.metafileRecordCallback != null)
			{
				bool cont = _doc.metafileRecordCallback(_doc, this,
					recordType, flags, reader);
				if (reader != null) reader.BaseStream.Position = 0;

				if (!cont)
				{
					// No specific playing: can continue execution.
					return true;
				}
			}
			switch (recordType)
			{
				case EmfPlusRecordType.EmfIntersectClipRect:
					// The rectangle is stored for the next text record rather than combined with
					// any earlier clip.
					_clip = ReadPointRectangle(reader);
					break;

				case EmfPlusRecordType.EmfSetBkMode:
					SetBgMode(reader);
					break;

				case EmfPlusRecordType.EmfExtSelectClipRgn:
					{
						int iRgnData = reader.ReadInt32();
						int mode = reader.ReadInt32();

						// A zero region size resets the clip and drops the outline polygon.
						if (iRgnData == 0)
						{
							_clip = RectangleF.Empty;
							clipRegion = null;
						}
						else
						{
							// Region data starts with a header (size, type, rectangle count,
							// buffer size, bounding rectangle), followed by the rectangles.
							reader.ReadInt32(); // headerSize
							reader.ReadInt32(); // type
							int count = reader.ReadInt32(); // count of rectangles
							reader.ReadInt32(); // rgnSize
							RectangleF bounds = ReadPointRectangle(reader);
							// With several rectangles, each one adds its top corners if its top is
							// at or above the vertical centre of the bounds, and its bottom
							// corners if its bottom is below that centre. Left-edge points keep
							// their order and right-edge points are appended in reverse, so the
							// outline runs down the left side and back up the right.
							if (count > 1)
							{
								List<PointF> flist = new List<PointF>();
								List<PointF> slist = new List<PointF>();

								float center = bounds.Top + bounds.Height / 2;
								for (int i = 0; i < count; i++)
								{
									RectangleF r = ReadPointRectangle(reader);
									if (r.Top <= center)
									{
										flist.Add(new PointF(r.Left, r.Top));
										slist.Add(new PointF(r.Right, r.Top));
									}
									if (r.Bottom > center)
									{
										flist.Add(new PointF(r.Left, r.Bottom));
										slist.Add(new PointF(r.Right, r.Bottom));
									}
								}

								for (int j = slist.Count - 1; j >= 0; j--)
									flist.Add(slist[j]);
 
								clipRegion = flist.ToArray();
							}
							// Only the bounding box feeds _clip; modes other than AND, OR and COPY
							// leave it as it was.
							switch (mode)
							{
								case RGN_AND:
									_clip = RectangleF.Intersect(bounds, _clip);
									break;
								case RGN_OR:
									_clip = RectangleF.Union(bounds, _clip);
									break;
								case RGN_COPY:
									_clip = bounds;
									break;
							}
							// A clip lying entirely at negative coordinates is dropped.
							if (_clip.Bottom < 0 || _clip.Right < 0)
								_clip = RectangleF.Empty;
						}
					}
					break;

				case EmfPlusRecordType.EmfExtTextOutA: // ASCII
					StringFromMetafile(reader, false);
					break;

				case EmfPlusRecordType.EmfExtTextOutW: // UNICODE
					StringFromMetafile(reader, true);
					break;

				case EmfPlusRecordType.EmfStretchDIBits:
					DrawStretchDibits(reader, data);
					break;

				case EmfPlusRecordType.EmfStretchBlt:
					DrawStretchBlt(reader, data);
					break;

				case EmfPlusRecordType.EmfBitBlt:
					DrawBitBlt(reader);
					break;

				// Create records store the new object under its index; Hashtable.Add throws if
				// that index is still present, so a matching delete must come first.
				case EmfPlusRecordType.EmfCreateBrushIndirect:
					{
						int key = reader.ReadInt32();
						_handleTable.Add(key, GetBrush(reader));
					}
					break;

				case EmfPlusRecordType.EmfCreatePen:
					{
						int key = reader.ReadInt32();
						_handleTable.Add(key, GetPen(reader));
					}
					break;

				case EmfPlusRecordType.EmfExtCreatePen:
					{
						int key = reader.ReadInt32();
						_handleTable.Add(key, GetExtPen(reader));
					}
					break;

				case EmfPlusRecordType.EmfExtCreateFontIndirect:
					{
						int key = reader.ReadInt32();
						_handleTable.Add(key, GetFont(reader));
					}
					break;

				// Pattern and monochrome brushes are not decoded; their index is bound to whatever
				// brush is current.
				case EmfPlusRecordType.EmfCreateMonoBrush:
				case EmfPlusRecordType.EmfCreateDibPatternBrushPt:
					{
						int key = reader.ReadInt32();
						_handleTable.Add(key, _brush);
					}
					break;

				case EmfPlusRecordType.EmfSelectObject:
					{
						int key = reader.ReadInt32();
						// Indices with the high bit set are stock objects. The object's type
						// decides which current slot changes, so an unknown index or a stock font
						// (a plain Font, not an EmfFont) changes nothing.
						object obj = ((key & 0x80000000L) != 0) ? GetStockObj(key) : _handleTable[key];

						if (obj is EmfFont)
							CurrentFont = (EmfFont)obj;

						if (obj is Brush)
							_brush = (Brush)obj;

						if (obj is Pen)
							_pen = (Pen)obj;
					}
					break;

				case EmfPlusRecordType.EmfDeleteObject:
					{
						int key = reader.ReadInt32();
						if (_handleTable.Contains(key))
							_handleTable.Remove(key);
					}
					break;

				case EmfPlusRecordType.EmfSetTextColor:
					// Text and background colours arrive as COLORREF values and are turned into
					// new solid brushes.
					_text_brush = new SolidBrush(ColorTranslator.FromWin32(reader.ReadInt32()));
					break;

				case EmfPlusRecordType.EmfSetBkColor:
					_back_brush = new SolidBrush(ColorTranslator.FromWin32(reader.ReadInt32()));
					break;

				case EmfPlusRecordType.EmfSetTextAlign:
					_textAlign = reader.ReadInt32();
					break;

				case EmfPlusRecordType.EmfMoveToEx:
					_last_move_to = ReadPoint(reader);
					break;

				case EmfPlusRecordType.EmfLineTo:
					{
						PointF pt = ReadPoint(reader);
						// Inside a path bracket the line joins the path; in either case the end
						// point becomes the current position.
						if (_path != null && _isInPath)
							_path.AddLine(_last_move_to, pt);
						else
							_doc.DrawLine(_pen, _last_move_to, pt);
						_last_move_to = pt;
					}
					break;

				case EmfPlusRecordType.EmfRectangle:
					{
						RectangleF rect = ReadPointRectangle(reader);
						if (_path != null && _isInPath)
							_path.AddRectangle(rect);
						else
						{
							_doc.FillRectangle(_brush, rect);
							_doc.DrawRectangle(_pen, rect);
						}
					}
					break;

				case EmfPlusRecordType.EmfEllipse:
					{
						RectangleF rect = ReadPointRectangle(reader);
						if (_path != null && _isInPath)
							_path.AddEllipse(rect);
						else
						{
							_doc.FillEllipse(_brush, rect);
							_doc.DrawEllipse(_pen, rect);
						}
					}
					break;

				case EmfPlusRecordType.EmfRoundRect:
					{
						RectangleF rect = ReadPointRectangle(reader);
						// The corner size read from the record is halved before it is passed to
						// the page's rounded-rectangle calls.
						SizeF corner = ReadSize(reader);
						corner.Width /= 2;
						corner.Height /= 2;
						if (_path != null && _isInPath)
							_path.AddRectangle(rect);
						else
						{
							_doc.FillRectangle(_brush, rect, corner);
							_doc.DrawRectangle(_pen, rect, corner);
						}
					}
					break;

				// Pie is filled and outlined; RoundArc, Chord and ArcTo are all drawn as open
				// arcs.
				case EmfPlusRecordType.EmfPie:
					DrawArc(reader, true);
					break;

				case EmfPlusRecordType.EmfRoundArc:
				case EmfPlusRecordType.EmfChord:
				case EmfPlusRecordType.EmfArcTo:
					DrawArc(reader, false);
					break;

				case EmfPlusRecordType.EmfSetArcDirection:
					// Any value other than AD_CLOCKWISE selects the counter-clockwise default.
					_forwardArc = (reader.ReadInt32() != AD_CLOCKWISE);
					break;

				case EmfPlusRecordType.EmfBeginPath:
				case EmfPlusRecordType.EmfEndPath:
				case EmfPlusRecordType.EmfCloseFigure:
				case EmfPlusRecordType.EmfFillPath:
				case EmfPlusRecordType.EmfStrokeAndFillPath:
				case EmfPlusRecordType.EmfStrokePath:
				case EmfPlusRecordType.EmfAbortPath:
					{
						DrawPath(recordType);
					}
					break;

				case EmfPlusRecordType.EmfPolygon:
					DrawPolygon(reader, false, true, false);
					break;

				case EmfPlusRecordType.EmfPolyline:
					DrawPolygon(reader, false, false, false);
					break;

				case EmfPlusRecordType.EmfPolyLineTo:
					DrawPolygon(reader, false, false, true);
					break;

				case EmfPlusRecordType.EmfPolygon16:
					DrawPolygon(reader, true, true, false);
					break;

				case EmfPlusRecordType.EmfPolyline16:
					DrawPolygon(reader, true, false, false);
					break;

				case EmfPlusRecordType.EmfPolylineTo16:
					DrawPolygon(reader, true, false, true);
					break;

				case EmfPlusRecordType.EmfPolyPolygon:
					DrawPolyPolygon(reader, false, true);
					break;

				case EmfPlusRecordType.EmfPolyPolyline:
					DrawPolyPolygon(reader, false, false);
					break;

				case EmfPlusRecordType.EmfPolyPolygon16:
					DrawPolyPolygon(reader, true, true);
					break;

				case EmfPlusRecordType.EmfPolyPolyline16:
					DrawPolyPolygon(reader, true, false);
					break;

				case EmfPlusRecordType.EmfPolyBezier:
					DrawBezier(reader, false, false);
					break;

				case EmfPlusRecordType.EmfPolyBezierTo:
					DrawBezier(reader, false, true);
					break;

				case EmfPlusRecordType.EmfPolyBezier16:
					DrawBezier(reader, true, false);
					break;

				case EmfPlusRecordType.EmfPolyBezierTo16:
					DrawBezier(reader, true, true);
					break;

				case EmfPlusRecordType.EmfSetPolyFillMode:
					// The new mode is also applied to an open path, so later fills of that path
					// use it.
					this._fillMode = reader.ReadInt32() == ALTERNATE ? FillMode.Alternate : FillMode.Winding;
					if (_path != null)
						_path.FillMode = _fillMode;
					break;

				// Save/restore, transform and mapping records are replayed on the native DC, so
				// later LPtoDP conversions follow them.
				case EmfPlusRecordType.EmfSaveDC:
				case EmfPlusRecordType.EmfRestoreDC:
					ProcessDC(recordType, reader);
					break;

				case EmfPlusRecordType.EmfSetWorldTransform:
				case EmfPlusRecordType.EmfModifyWorldTransform:
					Transform(recordType, reader);
					break;

				case EmfPlusRecordType.EmfSetWindowExtEx:
				case EmfPlusRecordType.EmfSetWindowOrgEx:
				case EmfPlusRecordType.EmfSetViewportExtEx:
				case EmfPlusRecordType.EmfSetViewportOrgEx:
				case EmfPlusRecordType.EmfScaleViewportExtEx:
				case EmfPlusRecordType.EmfScaleWindowExtEx:
					SetWindowViewPort(recordType, reader);
					break;

				case EmfPlusRecordType.EmfSetMapMode:
					SetMapMode(reader);
					break;
			}
			_lastRecord = recordType;
			return true;
		}

		/// <summary>
		/// BeginPath discards any old path and starts recording, EndPath stops recording but keeps
		/// the path, and AbortPath discards it. Fill and stroke records draw the kept path with the
		/// current brush and pen, and the path is not cleared afterwards.
		/// </summary>
		private void DrawPath(EmfPlusRecordType recordType)
		{
			switch (recordType)
			{
				case EmfPlusRecordType.EmfBeginPath:
					{
						if (_path != null) _path.Dispose();
						_path = new GraphicsPath();
						_isInPath = true;
						_path.FillMode = _fillMode;
						break;
					}
				case EmfPlusRecordType.EmfEndPath:
					{
						_isInPath = false;
						break;
					}
				case EmfPlusRecordType.EmfAbortPath:
					if (_path != null)
					{
						_path.Dispose();
						_path = null;
					}
					_isInPath = false;
					break;
				case EmfPlusRecordType.EmfCloseFigure:
					if (_path != null)
						_path.CloseFigure();
					break;
				case EmfPlusRecordType.EmfFlattenPath:
					if (_path != null)
						_path.Flatten();
					break;
				case EmfPlusRecordType.EmfWidenPath:
					if (_path != null)
						_path.Widen(_pen != null ? _pen : Pens.Black);
					break;
				case EmfPlusRecordType.EmfStrokePath:
					_doc.DrawPath(_pen, _path);
					break;
				case EmfPlusRecordType.EmfFillPath:
					_doc.FillPath(_brush, _path);
					break;
				case EmfPlusRecordType.EmfStrokeAndFillPath:
					_doc.FillPath(_brush, _path);
					_doc.DrawPath(_pen, _path);
					break;
				case EmfPlusRecordType.EmfSelectClipPath:
					break;
			}
		}

		/// <summary>
		/// Scans UTF-16 code units for the ranges U+2E80–U+9FFF, U+F900–U+FAFF and U+FE30–U+FE4F
		/// and returns at the first hit; an empty string yields false.
		/// </summary>
		public static bool ContainsEastAsianText(string str)
		{
			for (int i = 0; i < str.Length; i++)
			{
				char c = str[i];
				if ((c >= 0x2e80 && c <= 0x9fff))
					return true;
				if ((c >= 0xf900 && c <= 0xfaff))
					return true;
				if ((c >= 0xfe30 && c <= 0xfe4f))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the text record header and its EMRTEXT block, decides clipping, locates and
		/// decodes the string, and works out alignment and a vertical offset. It then draws on the
		/// page or adds to an open path, rotating when the current font has an escapement. Nothing
		/// is drawn for an empty or blank string, or when no font has been selected.
		/// </summary>
		private void StringFromMetafile(BinaryReader reader, bool bUnicode)
		{
			// Bounds are in device units and go through the DPI conversion only, while the
			// reference point and the clip rectangle are mapped through the DC.
			RectangleF bounds = ReadBoundsRectangle(reader);
			reader.ReadInt32(); // graphics mode
			reader.ReadSingle(); //scaleX
			reader.ReadSingle(); // scaleY
			PointF pt = ReadPoint(reader); // control point
			int cbText = reader.ReadInt32(); // count of chars in array
			int offsetOfText = reader.ReadInt32();
			int options = reader.ReadInt32();

			RectangleF clip = ReadPointRectangle(reader);
			reader.ReadInt32(); // offset of character spacing array
			if (cbText <= 0) return;

			// Text not marked as clipped is treated as clipped when fitting to a rectangle or
			// right after an IntersectClipRect. With no options at all, the record bounds become
			// the clip. A preceding IntersectClipRect supplies the clip instead and is consumed,
			// so it applies to one text record only.
			if ((options & ETO_CLIPPED) == 0)
			{
				if (_fitRect || _lastRecord == EmfPlusRecordType.EmfIntersectClipRect)
				{
					if (options == 0)
						clip = bounds;
					if (_lastRecord == EmfPlusRecordType.EmfIntersectClipRect)
					{
						clip = _clip;
						_clip = RectangleF.Empty;
					}
					options = (options | ETO_CLIPPED);
				}
			}

			// Seek to the offset of string
			if (offsetOfText < 8 || offsetOfText - 8 > reader.BaseStream.Length)
				return;
			// Offsets in the record count from its start, including the 8-byte type and size
			// header that the data buffer leaves out.
			reader.BaseStream.Position = offsetOfText - 8;

			// Read the string
			string record_str = string.Empty;
			if (bUnicode) // UNICODE
			{
				// LimitCount keeps the read within the buffer. In each little-endian UTF-16 pair,
				// a high byte of 0xF0 is cleared, so for example U+F041 decodes as U+0041.
				byte[] temp = reader.ReadBytes(2 * LimitCount(reader, cbText, 2));
				for (var i = 1; i < temp.Length; i += 2)
				{
					if (temp[i] == 0xf0)
					{
						temp[i] = 0;
					}
				}
				record_str = System.Text.Encoding.Unicode.GetString(temp);
			}
			else // ASCII
			{
				byte[] temp = reader.ReadBytes(LimitCount(reader, cbText, 1));
				// Single-byte text is decoded with the system's default code page.
				record_str = System.Text.Encoding.Default.GetString(temp);
			}

			if (record_str.Trim().Length == 0 || CurrentFont == null)
				return;

			// Text output options
			StringAlignment alignment = StringAlignment.Near;
			// Because TA_CENTER includes the TA_RIGHT bit, centre must be tested first: 6 gives
			// Center, 2 gives Far and 0 gives Near.
			if ((_textAlign & TA_CENTER) == TA_CENTER)
				alignment = StringAlignment.Center;
			else if ((_textAlign & TA_RIGHT) == TA_RIGHT)
				alignment = StringAlignment.Far;

			StringFormat format = new StringFormat(StringFormat.GenericDefault);
			format.Alignment = alignment;

			// estimate text height
			Font f = new Font("System", CurrentFont.GetFont().Size, CurrentFont.GetFont().Style);
			// Estimated height is 80% of the line height of a font named System at the current
			// font's size and style; it is used for baseline layout and for the rotation offset.
			int textHeight = (int)(f.Height * 0.8f);
			f.Dispose();

			// Any TA_BASELINE bit moves the reference point to the bottom of the bounds and uses
			// the larger of the estimate and the bounds height as the line height.
			bool customText = (_textAlign & TA_BASELINE) != 0;
			bool bounded = (options & ETO_CLIPPED) != 0;
			if (CurrentFont.GetAngle() == 0)
			{
				if (customText)
				{
					pt.Y = bounds.Bottom;
				}

				// Without baseline alignment, the line height is 3 minus the page length of 3
				// logical units: at 96 dpi with identity mapping, 3 maps to 2.25 points, giving
				// 0.75; the point is then raised by that amount.
				float lineHeight;
				if (customText)
					lineHeight = Math.Max((float)textHeight, bounds.Height);
				else // auto by text
					lineHeight = 3 - this.ToPageLength(3);

				float offsetXBase = 0;
				float offsetYBase = lineHeight;
				// With centre alignment and non-empty bounds, x moves back to the left edge of the
				// bounds with the offset truncated: a point at 150 with bounds at 100.4 shifts by
				// 49, to 101.
				if ((_textAlign & TA_CENTER) != 0 &&
					bounds.Width > 0 && bounds.Height > 0)
				{
					offsetXBase = ((int)(pt.X - bounds.X));
				}

				pt.X -= offsetXBase;
				pt.Y -= offsetYBase;

				if (record_str.Length > 0)
				{
					// ETO_OPAQUE first paints the record bounds with the background colour, or
					// adds them to an open path.
					if ((options & ETO_OPAQUE) != 0)
					{
						if (_path != null && _isInPath)
						{
							_path.AddRectangle(bounds);
						}
						else
						{
							_doc.FillRectangle(_back_brush, bounds);
						}
					}

					if (bounded)
					{
						// The clip runs from the reference point to the right and downward, cut to
						// the clip rectangle; the text is skipped when nothing is left.
						RectangleF textClip = new RectangleF(pt, new SizeF(Int32.MaxValue, Int32.MaxValue));
						textClip.Intersect(clip);
						if (textClip.Width > 0f && textClip.Height > 0f)
						{
							if (_path != null && _isInPath)
							{
								_path.AddString(record_str,
									CurrentFont.GetFont().FontFamily,
									(int)CurrentFont.GetFont().Style,
									CurrentFont.GetFont().SizeInPoints,
									textClip,
									format);
							}
							else
							{
								_doc.DrawString(record_str,
									EmfFont.FontOf(CurrentFont),
									_text_brush,
									textClip,
									format);
							}
						}
					}
					else
					{
						// Draw text
						PointF textPosition = pt;

						if (_path != null && _isInPath)
						{
							_path.AddString(record_str,
									CurrentFont.GetFont().FontFamily,
									(int)CurrentFont.GetFont().Style,
									CurrentFont.GetFont().SizeInPoints,
									textPosition,
									format);
						}
						else
						{
							_doc.DrawString(record_str,
									EmfFont.FontOf(CurrentFont),
									_text_brush,
									textPosition,
									format);
						}
					}
				}
			}
			else
			{
				// rotated text
				// make rotation around left-bottom point
				double angle = CurrentFont.GetAngle() * Math.PI / 180;
				// The point is moved by the text-height estimate along the angle; at 90 degrees x
				// drops by the full height and y is unchanged. The page transform is then rotated
				// by minus the angle around it for drawing and restored from the saved value
				// afterwards.
				pt.X -= (float)(textHeight * Math.Sin(angle));
				pt.Y -= (float)(textHeight * Math.Cos(angle));

				var matrix = _doc.Transform;

				// For a path, the figures already in it are turned by minus the angle now and by
				// plus the angle after the string is added, so older figures return to place and
				// only the new string ends up turned.
				if (_path != null && _isInPath)
				{
					Matrix oldMtx = new Matrix();
					oldMtx.RotateAt(-CurrentFont.GetAngle(), pt);
					_path.Transform(oldMtx);
				}
				else
				{
					Matrix oldMtx = _doc.Transform;
					oldMtx.RotateAt(-CurrentFont.GetAngle(), pt);
					_doc.Transform = oldMtx;
				}

				if (record_str.Length > 0)
				{
					if ((options & ETO_OPAQUE) != 0)
					{
						if (_path != null && _isInPath)
						{
							_path.AddRectangle(bounds);
						}
						else
						{
							_doc.FillRectangle(_back_brush, bounds);
						}
					}

					PointF textPosition = pt;
					if (_path != null && _isInPath)
					{
						_path.AddString(record_str,
								CurrentFont.GetFont().FontFamily,
								(int)CurrentFont.GetFont().Style,
								CurrentFont.GetFont().SizeInPoints,
								textPosition,
								format);
					}
					else
					{
						_doc.DrawString(record_str,
								EmfFont.FontOf(CurrentFont),
								_text_brush,
								textPosition,
								format);
					}
				}

				// restore rotation
				if (_path != null && _isInPath)
				{
					Matrix oldMtx = new Matrix();
					oldMtx.RotateAt(CurrentFont.GetAngle(), pt);
					_path.Transform(oldMtx);
				}
				else
					_doc.Transform = matrix;
			}
		}

		/// <summary>
		/// Builds the shared table once, then strips the high bit from the index; for example
		/// 0x80000004 gives the black brush. Indices 10 to 17 all give Control.DefaultFont, and any
		/// unlisted index, or one without the high bit, gives null.
		/// </summary>
		private object GetStockObj(int key)
		{
			if (_stockObjects == null)
			{
				_stockObjects = new Hashtable();
				_stockObjects.Add(0, Brushes.White); // WHITE_BRUSH 0
				_stockObjects.Add(1, Brushes.LightGray); // LTGRAY_BRUSH 1
				_stockObjects.Add(2, Brushes.Gray); // GRAY_BRUSH 2
				_stockObjects.Add(3, Brushes.DarkGray); // DKGRAY_BRUSH 3
				_stockObjects.Add(4, Brushes.Black);// BLACK_BRUSH 4
				_stockObjects.Add(5, Brushes.Transparent);// NULL_BRUSH 5
				_stockObjects.Add(6, Pens.White); // WHITE_PEN 6
				_stockObjects.Add(7, Pens.Black); // BLACK_PEN 7
				_stockObjects.Add(8, Pens.Transparent); // NULL_PEN 8
				_stockObjects.Add(10, Control.DefaultFont);
				_stockObjects.Add(11, Control.DefaultFont);
				_stockObjects.Add(12, Control.DefaultFont);
				_stockObjects.Add(13, Control.DefaultFont);
				_stockObjects.Add(14, Control.DefaultFont);
				_stockObjects.Add(15, Control.DefaultFont);
				_stockObjects.Add(16, Control.DefaultFont);
				_stockObjects.Add(17, Control.DefaultFont);
				_stockObjects.Add(18, Brushes.White);// DC_BRUSH = 18,RGB(255,255,255)
				_stockObjects.Add(19, Pens.White);// DC_PEN = 19 ,RGB(255,255,255)
			}

			if ((key & 0x80000000L) != 0)
			{
				key = key & 0x7FFFFFFF;
				return _stockObjects[key];
			}
			return null;
		}

		/// <summary>
		/// SaveDC first copies the tracked text alignment and colours into the DC, so its own state
		/// stack holds them; RestoreDC returns to the level given in the record and reads them back
		/// into the fields.
		/// </summary>
		private void ProcessDC(EmfPlusRecordType recordType, BinaryReader reader)
		{
			IntPtr hdc = _hdc;
			switch (recordType)
			{
				case (EmfPlusRecordType.EmfSaveDC):
					SetTextAlign(hdc, _textAlign);
					SetTextColor(hdc, ColorTranslator.ToWin32(_text_brush.Color));
					SetBkColor(hdc, ColorTranslator.ToWin32(_back_brush.Color));
					SaveDC(hdc);
					break;

				case (EmfPlusRecordType.EmfRestoreDC):
					RestoreDC(hdc, reader.ReadInt32());
					_textAlign = GetTextAlign(hdc);
					_text_brush = new SolidBrush(ColorTranslator.FromWin32(GetTextColor(hdc)));
					_back_brush = new SolidBrush(ColorTranslator.FromWin32(GetBkColor(hdc)));
					break;
			}
		}

		/// <summary>
		/// The six floats form an XFORM (eM11, eM12, eM21, eM22, eDx, eDy), and the modify record
		/// adds a mode. Both go straight to the DC, and a failure is only written to the console.
		/// </summary>
		private void Transform(EmfPlusRecordType recordType, BinaryReader reader)
		{
			IntPtr 	hdc			= _hdc;
			float[] matrix		= GetFloatArray(reader);

			int	   err			= 0;

			switch (recordType)
			{
				case (EmfPlusRecordType.EmfSetWorldTransform):
					err = SetWorldTransform(hdc, matrix);
					break;

				case (EmfPlusRecordType.EmfModifyWorldTransform):
					int mode = reader.ReadInt32();
					err = ModifyWorldTransform(hdc, matrix, mode);
					break;
			}

			if (err == 0)
			{
				Console.WriteLine("EmfPlusWorldTransform failed.");
			}

			if (GetGraphicsMode(_hdc) != GM_ADVANCED)
			{
				float dx = matrix[4] * 72f / _deviceDpi.X;
				float dy = matrix[5] * 72f / _deviceDpi.Y;

				Matrix m = new Matrix(1, 0, 0, 1, dx, dy);
				_doc.Transform = m;
			} 
		}

		/// <summary>
		/// Window and viewport origins, extents and scale factors are set on the DC, whose mapping
		/// LPtoDP then applies; a zero result from GDI is logged to the console and otherwise
		/// ignored.
		/// </summary>
		private void SetWindowViewPort(EmfPlusRecordType recordType, BinaryReader reader)
		{
			IntPtr hdc = _hdc;
			int		err = 0;

			switch (recordType)
			{
				case EmfPlusRecordType.EmfScaleViewportExtEx:
				case EmfPlusRecordType.EmfScaleWindowExtEx:
					{
						int xNum = reader.ReadInt32();
						int xDenom = reader.ReadInt32();
						int yNum = reader.ReadInt32();
						int yDenom = reader.ReadInt32();

						if (recordType == EmfPlusRecordType.EmfScaleViewportExtEx)
						{
							err = ScaleViewportExtEx(hdc, xNum, xDenom, yNum, yDenom, IntPtr.Zero);
						} 
						else
						{
							err = ScaleWindowExtEx(hdc, xNum, xDenom, yNum, yDenom, IntPtr.Zero);
						}

						break;
					}
				case EmfPlusRecordType.EmfSetWindowExtEx:
				case EmfPlusRecordType.EmfSetViewportExtEx:
					{
						// x - Extent of the window or viewport along the x-axis, in device units. 
						// y - Extent of the window or viewport along the y-axis, in device units. 
						int x = reader.ReadInt32();
						int y = reader.ReadInt32();

						if (recordType == EmfPlusRecordType.EmfSetViewportExtEx)
						{
							err = SetViewportExtEx(hdc, x, y, IntPtr.Zero);
						}
						else
						{
							err = SetWindowExtEx(hdc, x, y, IntPtr.Zero);
						}
						break;
					}
				case EmfPlusRecordType.EmfSetWindowOrgEx:
				case EmfPlusRecordType.EmfSetViewportOrgEx:
					{
						// x - x-coordinate of the origin. 
						// y - y-coordinate of the origin. 
						int x = reader.ReadInt32();
						int y = reader.ReadInt32();

						if (recordType == EmfPlusRecordType.EmfSetViewportOrgEx)
						{
							err = SetViewportOrgEx(hdc, x, y, IntPtr.Zero);
						}
						else
						{
							err = SetWindowOrgEx(hdc, x, y, IntPtr.Zero);
						}
						break;
					}
			}
			if (err == 0)
			{
				Console.WriteLine("EmfPlusSetWindowViewPort failed");
			}

		}

		/// <summary>
		/// Mapping mode and background mode only change the native DC; nothing in this class reads
		/// the background mode back.
		/// </summary>
		private void SetMapMode(BinaryReader reader)
		{
			SetMapMode(_hdc, reader.ReadInt32());
		}

		private void SetBgMode(BinaryReader reader)
		{
			SetBkMode(_hdc, reader.ReadInt32());
		}

		/// <summary>
		/// Truncates to whole logical units, maps them through the DC's window, viewport and world
		/// transform with LPtoDP, converts device pixels to points and finally applies the fit
		/// transform. Example at 96 dpi: device x 192 becomes 144 points, and with scaleX 0.5 and
		/// shiftX 10 it ends at 82.
		/// </summary>
		internal PointF ToPagePoint(PointF point)
		{
			Point ptPoint = Point.Truncate(point);
			LPtoDP(_hdc, ref ptPoint, 1);
			point = ptPoint;
			point.X = point.X * 72f / _deviceDpi.X;
			point.Y = point.Y * 72f / _deviceDpi.Y;
			if (_worldTransform != null)
			{
				point.X = point.X * _worldTransform[0] + _worldTransform[2];
				point.Y = point.Y * _worldTransform[1] + _worldTransform[3];
			}
			return point;
		}

		/// <summary>
		/// Unlike the other conversions, this returns the device-unit y of the mapped length, with
		/// no DPI or fit conversion.
		/// </summary>
		internal float ToPageHeight(float length)
		{
			PointF ptF = new PointF(length, length);
			Point ptPoint = Point.Truncate(ptF);
			LPtoDP(_hdc, ref ptPoint, 1);
			return ptPoint.Y;
		}

		/// <summary>
		/// Measured as the difference from the mapped origin with absolute values, so a flipped
		/// axis still yields a positive size.
		/// </summary>
		internal SizeF ToPageSize(SizeF size)
		{
			PointF ptOrig = ToPagePoint(PointF.Empty);
			PointF pt = ToPagePoint(new PointF(size.Width, size.Height));

			return new SizeF(Math.Abs(pt.X - ptOrig.X), Math.Abs(pt.Y - ptOrig.Y));
		}

		/// <summary>
		/// Uses the vertical axis only: the distance in points between the mapped origin and the
		/// mapped (length, length).
		/// </summary>
		internal float ToPageLength(float length)
		{
			PointF orig = ToPagePoint(PointF.Empty);
			PointF pt = new PointF(length, length);
			return Math.Abs(ToPagePoint(pt).Y - orig.Y);
		}

		/// <summary>
		/// The location is mapped as a point and the size as a positive extent.
		/// </summary>
		internal RectangleF ToPageRectangle(RectangleF rectangle)
		{
			rectangle.Location = ToPagePoint(rectangle.Location);
			rectangle.Size = ToPageSize(rectangle.Size);
			return rectangle;
		}

		/// <summary>
		/// Performs StretchDIBits
		/// </summary>
		/// <param name="reader">Binary Reader</param>
		/// <param name="data">Record data</param>
		private void DrawStretchDibits(BinaryReader reader, byte[] data)
		{
			// Fields follow the StretchDIBits record: bounds, destination origin, source origin
			// and size, bitmap header and bits offsets and sizes, colour usage and raster op, with
			// the destination size at the end; the source values are read only to advance.
			RectangleF bounds = ReadBoundsRectangle(reader); // Bounds
			PointF ptDest = ReadPoint(reader); // Destination
			ReadPoint(reader); // Source
			ReadSize(reader); // SrcSize
			int offBmiSrc = reader.ReadInt32();
			int cbBmiSrc = reader.ReadInt32();
			int offBitsSrc = reader.ReadInt32();
			int cbBitsSrc = reader.ReadInt32();
			reader.ReadInt32(); //DIBit color table usage
			int rasterOp = reader.ReadInt32();
			SizeF szDest = ReadSize(reader); // Dest Size

			RectangleF r2 = new RectangleF(ptDest, szDest);
			DrawFromBuffer(reader, data, r2, bounds, rasterOp, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
		}

		/// <summary>
		/// Performs StretchBlt
		/// </summary>
		/// <param name="reader">Binary Reader</param>
		/// <param name="data">Record data</param>
		private void DrawStretchBlt(BinaryReader reader, byte[] data)
		{
			RectangleF bounds	= ReadBoundsRectangle(reader); // Bounds
			PointF ptTrg		= ReadPoint(reader); // Destination
			SizeF szTrg			= ReadSize(reader); // Dest Size
			int rasterOp		= reader.ReadInt32(); // Ternary Ras Op
			ReadPoint(reader); // Source
			GetFloatArray(reader); // Src transform
			reader.ReadInt32(); // bkgrColorSrc
			reader.ReadInt32(); // iUsageSrc
			int offBmiSrc		= reader.ReadInt32(); //offBmiSrc
			int cbBmiSrc		= reader.ReadInt32(); //cbBmiSrc
			int offBitsSrc		= reader.ReadInt32(); //offBitsSrc
			int cbBitsSrc		= reader.ReadInt32(); //cbBitsSrc
			ReadSize(reader); // cxSrc, cySrc

			RectangleF r1 = new RectangleF(ptTrg, szTrg);

			// A pattern copy with no source bitmap fills the destination with the current brush;
			// SRCCOPY and SRCPAINT with a bitmap header draw the bitmap, and other raster ops draw
			// nothing.
			if (rasterOp == PATCOPY && cbBmiSrc == 0)
			{
				_doc.FillRectangle(_brush, r1);
			}
			if (rasterOp == SRCCOPY || rasterOp == SRCPAINT)
			{
				if (offBmiSrc != 0)
					DrawFromBuffer(reader, data, r1, bounds, rasterOp, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
			}
		}

		/// <summary>
		/// Performs BitBlt
		/// </summary>
		/// <param name="reader">Binary Reader</param>
		private void DrawBitBlt(BinaryReader reader)
		{
			// Only the pattern-fill case is handled; bitmap data in the record is read past and
			// not drawn.
			ReadBoundsRectangle(reader); // Bounds
			PointF ptTrg		= ReadPoint(reader); // Destination
			SizeF szTrg			= ReadSize(reader); // Dest Size
			int rasterOp		= reader.ReadInt32(); // Rop
			ReadPoint(reader); // Source
			GetFloatArray(reader); // Src transform
			reader.ReadInt32(); // bkgrColorSrc
			reader.ReadInt32(); // iUsageSrc
			reader.ReadInt32(); //offBmiSrc
			int cbBmiSrc		= reader.ReadInt32(); // cbBmiSrc
			reader.ReadInt32(); // offBitsSrc
			reader.ReadInt32(); // cbBitsSrc

			RectangleF r1 = new RectangleF(ptTrg, szTrg);

			if (rasterOp == PATCOPY && cbBmiSrc == 0)
			{
				_doc.FillRectangle(_brush, r1);
			}
		}

		/// <summary>
		/// Decodes the bitmap from the record bytes; an unsupported format is dropped and leaves
		/// any pending mask in place. A monochrome SRCAND bitmap is held as a mask and not drawn.
		/// The next bitmap of the same size uses it: SRCINVERT gets it applied, while a monochrome
		/// SRCPAINT is replaced by the mask itself. Any drawn bitmap clears the mask.
		/// </summary>
		private void DrawFromBuffer(BinaryReader reader, byte[] data, RectangleF r2,
			RectangleF bounds, int rasterOp, int offBmiSrc, int cbBmiSrc, int offBitsSrc, int cbBitsSrc)
		{
			DibBitmap bmp = new DibBitmap(reader, data, offBmiSrc, cbBmiSrc, offBitsSrc, cbBitsSrc);
			if (!bmp.IsSupported) return;

			if (rasterOp == SRCAND && bmp.IsMonochrome)
			{
				_maskBitmap = bmp;
				return;
			}
			if (_maskBitmap != null && bmp.GetImageSize == _maskBitmap.GetImageSize)
			{
				if (rasterOp == SRCINVERT)
					bmp.SetMask(_maskBitmap);
				if (rasterOp == SRCPAINT && bmp.IsMonochrome)
					bmp = _maskBitmap;
			}

			_doc.DrawEmbeddedImage(bmp, r2);

			_maskBitmap = null;
		}

		/// <summary>
		/// Converts the bounding box and the start and end points into angles in degrees. The x
		/// offset is scaled by ry/rx so the angles are taken as on a circle; a zero ry uses a ratio
		/// of 1.
		/// </summary>
		private void DrawArc(BinaryReader reader, bool pie)
		{
			RectangleF rect = ReadPointRectangle(reader);
			PointF ptStart = ReadPoint(reader);
			PointF ptEnd = ReadPoint(reader);

			float rx = rect.Width / 2;
			float ry = rect.Height / 2;
			float cx = rect.X + rx;
			float cy = rect.Y + ry;
			float ratio = ry > 0 ? ry / rx : 1;

			float startAngle = (float)Math.Atan2(ptStart.Y - cy, ratio * (ptStart.X - cx));
			float endAngle = (float)Math.Atan2(ptEnd.Y - cy, ratio * (ptEnd.X - cx));
			startAngle = (float)Math.Round(startAngle * 180f / Math.PI, 4);
			endAngle = (float)Math.Round(endAngle * 180f / Math.PI, 4);

			// Forward arcs get a sweep at or below zero and backward arcs a sweep at or above
			// zero. Example: start 30 and end 90 going forward gives end -270 and a sweep of -300;
			// start 30 and end 10 going backward gives end 370 and a sweep of 340.
			if (_forwardArc)
			{
				while (endAngle > startAngle)
					endAngle -= 360;
			}
			else
			{
				while (endAngle < startAngle)
					endAngle += 360;
			}

			// Path arcs use the rectangle rounded to whole units.
			if (_path != null && _isInPath)
			{
				if (pie)
					_path.AddPie(Rectangle.Round(rect), startAngle, endAngle - startAngle);
				else
					_path.AddArc(Rectangle.Round(rect), startAngle, endAngle - startAngle);
				return;
			}

			if (pie)
			{
				_doc.FillPie(_brush, rect, startAngle, endAngle - startAngle);
				_doc.DrawPie(_pen, rect, startAngle, endAngle - startAngle);
			}
			else
				_doc.DrawArc(_pen, rect, startAngle, endAngle - startAngle);
		}

		/// <summary>
		/// Clamps a record's element count to what is left in the stream, and a negative count
		/// gives 0. Example: 1000 eight-byte points with 80 bytes left gives 10.
		/// </summary>
		private static int LimitCount(BinaryReader reader, int count, int itemSize)
		{
			if (count < 0)
				return 0;
			long available = (reader.BaseStream.Length - reader.BaseStream.Position) / itemSize;
			if (available < 0)
				available = 0;
			return (int)Math.Min(count, available);
		}

		/// <summary>
		/// Covers Polygon, Polyline and PolylineTo in 32-bit and 16-bit forms; 16-bit points take 4
		/// bytes and 32-bit points 8. The ...To forms put the current position first and leave the
		/// last point as the new current position. Closed shapes are filled and then outlined, and
		/// open ones are stroked.
		/// </summary>
		private void DrawPolygon(BinaryReader reader, bool is16, bool closed, bool fromCurrent)
		{
			ReadPointRectangle(reader); // Bounds
			int count = LimitCount(reader, reader.ReadInt32(), is16 ? 4 : 8);
			if (fromCurrent)
				count++;

			PointF[] points = new PointF[count];
			int start = 0;
			if (fromCurrent)
				points[start++] = _last_move_to;

			for (int i = start; i < count; i++)
				points[i] = is16 ? ReadPoint16(reader) : ReadPoint(reader);

			if (_path != null && _isInPath)
			{
				if (closed)
					_path.AddPolygon(points);
				else
					_path.AddLines(points);
			}
			else if (closed)
			{
				_doc.FillPolygon(_brush, points);
				_doc.DrawPolygon(_pen, points);
			}
			else
				_doc.DrawLines(_pen, points);

			if (fromCurrent)
				_last_move_to = points[count - 1];
		}

		/// <summary>
		/// The header gives the number of polygons and a total point count, which is ignored. The
		/// per-polygon counts follow, then the points of each polygon in turn, each count clamped
		/// to the remaining data.
		/// </summary>
		private void DrawPolyPolygon(BinaryReader reader, bool is16, bool closed)
		{
			ReadPointRectangle(reader); // Bounds
			int polyCount = reader.ReadInt32();
			reader.ReadInt32(); // total point count
			polyCount = LimitCount(reader, polyCount, 4);

			int[] counts = new int[polyCount];
			for (int i = 0; i < polyCount; i++)
				counts[i] = reader.ReadInt32();

			for (int i = 0; i < polyCount; i++)
			{
				int count = LimitCount(reader, counts[i], is16 ? 4 : 8);
				PointF[] points = new PointF[count];
				for (int j = 0; j < count; j++)
					points[j] = is16 ? ReadPoint16(reader) : ReadPoint(reader);

				if (_path != null && _isInPath)
				{
					if (closed)
						_path.AddPolygon(points);
					else
						_path.AddLines(points);
				}
				else if (closed)
				{
					_doc.FillPolygon(_brush, points);
					_doc.DrawPolygon(_pen, points);
				}
				else
					_doc.DrawLines(_pen, points);
			}
		}

		/// <summary>
		/// Same layout as DrawPolygon; the ...To form starts the curve from the current position
		/// and moves that position to the last point read.
		/// </summary>
		private void DrawBezier(BinaryReader reader, bool is16, bool fromCurrent)
		{
			ReadPointRectangle(reader); // Bounds
			int count = LimitCount(reader, reader.ReadInt32(), is16 ? 4 : 8);
			if (fromCurrent)
				count++;

			PointF[] points = new PointF[count];
			int start = 0;
			if (fromCurrent)
				points[start++] = _last_move_to;

			for (int i = start; i < points.Length; i++)
				points[i] = is16 ? ReadPoint16(reader) : ReadPoint(reader);

			if (_path != null && _isInPath)
				_path.AddBeziers(points);
			else
				_doc.DrawBeziers(_pen, points);

			if (fromCurrent)
				_last_move_to = points[points.Length - 1];
		}

		/// <summary>
		/// Reads a device-unit RECTL and converts it with the DPI and the fit transform, but
		/// without LPtoDP; width and height each add one. Example at 96 dpi: (0, 0, 96, 48) gives a
		/// rectangle at 0, 0 that is 73 by 37.
		/// </summary>
		internal RectangleF ReadBoundsRectangle(BinaryReader reader)
		{
			float left = reader.ReadInt32() * 72f / _deviceDpi.X;
			float top = reader.ReadInt32() * 72f / _deviceDpi.Y;
			float right = reader.ReadInt32() * 72f / _deviceDpi.X;
			float bottom = reader.ReadInt32() * 72f / _deviceDpi.Y;
			if (_worldTransform != null)
			{
				left = left * _worldTransform[0] + _worldTransform[2];
				top = top * _worldTransform[1] + _worldTransform[3];
				right = right * _worldTransform[0] + _worldTransform[2];
				bottom = bottom * _worldTransform[1] + _worldTransform[3];
			}
			return new RectangleF(left, top, right - left + 1, bottom - top + 1);
		}

		/// <summary>
		/// Both corners go through LPtoDP, and width and height are the differences plus one; for
		/// example, mapped corners (10, 10) and (20, 30) give 11 by 21.
		/// </summary>
		internal RectangleF ReadPointRectangle(BinaryReader reader)
		{
			PointF topLeft = ReadPoint(reader);
			PointF bottomRight = ReadPoint(reader);
			return new RectangleF(topLeft.X, topLeft.Y, bottomRight.X - topLeft.X + 1, bottomRight.Y - topLeft.Y + 1);
		}

		internal PointF ReadPoint(BinaryReader reader)
		{
			Point pt = Point.Empty;
			pt.X = reader.ReadInt32();
			pt.Y = reader.ReadInt32();
			return ToPagePoint(pt);
		}

		/// <summary>
		/// Used by the ...16 records; the 16-bit values are sign-extended before the same mapping.
		/// </summary>
		internal PointF ReadPoint16(BinaryReader reader)
		{
			Point pt = Point.Empty;
			pt.X = reader.ReadInt16();
			pt.Y = reader.ReadInt16();
			return ToPagePoint(pt);
		}

		/// <summary>
		/// A size is read as a logical point and the mapped origin is subtracted, so window and
		/// viewport origins cancel; the result may be negative when an axis is flipped.
		/// </summary>
		internal SizeF ReadSize(BinaryReader reader)
		{
			PointF ptOrig = ToPagePoint(PointF.Empty);
			PointF pt = ReadPoint(reader);
			return new SizeF(pt.X - ptOrig.X, pt.Y - ptOrig.Y);
		}

		/// <summary>
		/// Reads a LOGBRUSH: BS_NULL becomes transparent, and every other style, hatched included,
		/// becomes a solid brush of the given colour.
		/// </summary>
		private Brush GetBrush(BinaryReader reader)
		{
			int brushStyle = reader.ReadInt32(); //Brush's style;
			int color = reader.ReadInt32(); //Brush's color
			reader.ReadInt32(); // hatched brush styles

			Color winColor = brushStyle == BS_NULL 
				? Color.Transparent 
				: ColorTranslator.FromWin32(color);
			return new SolidBrush(winColor);
		}

		/// <summary>
		/// Reads a LOGPEN, whose width is stored as a point; its mapped x gives the width, and a
		/// zero width becomes 1.
		/// </summary>
		private Pen GetPen(BinaryReader reader)
		{
			int penStyle = reader.ReadInt32();  // Pen's style;
			SizeF width = ReadSize(reader); //Pen's width
			int iColor = reader.ReadInt32(); //Pen's color
			return NewPen(iColor, width.Width == 0 ? 1 : width.Width, penStyle);
		}

		/// <summary>
		/// Skips the bitmap offsets and reads the EXTLOGPEN fields; the width is mapped with
		/// ToPageLength along the vertical axis, and the style value is passed on whole.
		/// </summary>
		private Pen GetExtPen(BinaryReader reader)
		{
			reader.ReadInt32();	// Off. bitmap info
			reader.ReadInt32();	// Byte count of bmp info
			reader.ReadInt32();	// Offset of bmp bits
			reader.ReadInt32();	// Byte count of bmp bits

			int penStyle = reader.ReadInt32();		// Pen's style;
			int width = reader.ReadInt32();			// Pen's width
			reader.ReadInt32();		// Brush style
			int color			= reader.ReadInt32();		// Brush color
			reader.ReadInt32();		// Brush hatch
			reader.ReadInt32();		// Number of entries in style array

			return NewPen(color, ToPageLength(width), penStyle);
		}

		/// <summary>
		/// Matches the pen style as a whole value, so a style with any other bits set is drawn
		/// solid; PS_NULL gives a transparent pen, and a zero width becomes 1.
		/// </summary>
		private Pen NewPen(int color, float width, int penStyle)
		{
			Color winColor = (penStyle == PS_NULL)
				? Color.Transparent
				: ColorTranslator.FromWin32(color);

			Pen pen = new Pen(winColor, width == 0 ? 1 : width);
			switch (penStyle)
			{
				case PS_DASH: // -----
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					break;
				case PS_DOT: // .......
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
					break;
				case PS_DASHDOT: // _._._
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
					break;
				case PS_DASHDOTDOT: // _.._.. 
					pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
					break;
			}
			return pen;
		}

		private EmfFont GetFont(BinaryReader reader)
		{
			return new EmfFont(this, reader);
		}

		/// <summary>
		/// Reads six consecutive 32-bit floats, the XFORM layout used by the transform and blit
		/// records.
		/// </summary>
		private float[] GetFloatArray(BinaryReader reader)
		{
			float[] retVal = new float[6] ;
			for (int i = 0; i < retVal.Length; i++)
			{
				retVal[i] = reader.ReadSingle();
			}
			return retVal;
		}

		/// <summary>
		/// Font built from a LOGFONT in a font-creation record, sized in page units and carrying
		/// the escapement angle in degrees.
		/// </summary>
		private class EmfFont : IDisposable
		{
			private Font _font;
			private float _angle;

			/// <summary>
			/// Name resolved for the last font requested as System; it is shared by all instances
			/// and reused for later System requests.
			/// </summary>
			private static string _lastSystemFont;

			internal EmfFont(MetafileRenderer doc, BinaryReader reader)
			{
				LogFont font = new LogFont();

				font.Height = reader.ReadInt32(); // height
				font.Width = reader.ReadInt32(); // width
				font.Escapement = reader.ReadInt32(); // escapement
				font.Orientation = reader.ReadInt32(); // orientation
				font.Weight = reader.ReadInt32(); // weight
				font.Italic = reader.ReadByte(); // italic
				font.Underline = reader.ReadByte(); // underline
				font.StrikeOut = reader.ReadByte(); // strike out
				font.CharacterSet = reader.ReadByte(); // char set
				font.OutPrecision = reader.ReadByte(); // out precision
				font.ClipPrecision = reader.ReadByte(); // clip precision
				font.Quality = reader.ReadByte(); // quality
				font.PitchAndFamily = reader.ReadByte(); // pitch and family

				// The face name is 32 UTF-16 characters (64 bytes) and is cut at the first NUL.
				byte[] faceName = reader.ReadBytes(64);
				font.FaceName = System.Text.Encoding.Unicode.GetString(faceName, 0, faceName.Length);

				int index = font.FaceName.IndexOf('\0');
				if (index > -1)
					font.FaceName = font.FaceName.Substring(0, index);

				// The main path builds a font from the LOGFONT on the playback DC and rescales its
				// size to page units; any exception is swallowed and leads to the fallback below.
				try
				{
					using (Font lf = Font.FromLogFont(font, doc._hdc))
					{
						bool systemFont = font.FaceName == "System";
						if (systemFont && _lastSystemFont != null)
							font.FaceName = _lastSystemFont;

						float size = doc.ToPageLength(lf.Size);

						if (size <= 0)
							size = 1f;

						_font = new Font(font.FaceName.TrimEnd(new char[] { '\0', ' ' }), size,
							lf.Style, lf.Unit, lf.GdiCharSet, lf.GdiVerticalFont);

						if (systemFont && _font != null)
							_lastSystemFont = _font.Name;
					}
				}
				catch { }

				// Fallback: the size comes from the absolute LOGFONT height mapped to page length,
				// with a minimum of 0.5. A weight of 700 or more makes it bold, and nonzero
				// italic, underline and strikeout bytes set those styles.
				if (_font == null)
				{
					float fontSize = doc.ToPageLength(Math.Abs(font.Height));
					if (fontSize <= 0.5f)
						fontSize = 0.5f;

					FontStyle fontStyle = System.Drawing.FontStyle.Regular;
					if (font.Weight >= FW_BOLD) fontStyle |= FontStyle.Bold;
					if (font.Italic != 0) fontStyle |= FontStyle.Italic;
					if (font.Underline != 0) fontStyle |= FontStyle.Underline;
					if (font.StrikeOut != 0) fontStyle |= FontStyle.Strikeout;

					_font = new Font(font.FaceName, fontSize, fontStyle);
				}


				//Font drawn with an angle
				if (font.Escapement != 0)
				{
					// Logical (0, 0) and (0, 100) are mapped; if y decreases on the page as
					// logical y grows, the escapement sign is flipped.
					PointF a = doc.ToPagePoint(PointF.Empty);
					PointF c = doc.ToPagePoint(new PointF(0, 100));

					// Pixels vs Points: down: (0; positive), up: (0; negative)
					if (c.Y < a.Y) font.Escapement = -font.Escapement;
				}
				// Escapement is in tenths of a degree, so 900 becomes 90.
				_angle = font.Escapement / 10f;
			}

			#region IDisposable Members

			/// <summary>
			/// Disposes the wrapped font, after which GetFont returns null.
			/// </summary>
			void IDisposable.Dispose()
			{
				_font.Dispose();
				_font = null;
			}

			#endregion

			public static Font FontOf(EmfFont _this)
			{
				return _this.GetFont();
			}

			internal Font GetFont()
			{
				return _font;
			}

			internal float GetAngle()
			{
				return _angle;
			}
		}

	}
}
