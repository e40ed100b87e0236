/*
 * The slide designer's drawing surface. It shows the slide as a rectangle of the slide size in
 * BackColor, with a margin around it, and paints each visible element in its own coordinates on
 * top. A click selects the topmost element under the mouse (or clears the selection); dragging a
 * selected element moves it, and dragging its selection ring on the right or bottom side resizes
 * it. The panel drives its own two scroll bars when the slide and the elements do not fit. Slide
 * size, delay and mode are held here for SlideSizeForm; the dialog copies them to and from the
 * slide.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.C1Flash.SlideDesigner
{
	/// <summary>
	/// Surface that shows, selects, moves and resizes the elements of a slide.
	/// </summary>
	internal class SlideDesignerPanel : Control
	{
		/// <summary>
		/// Space kept around the slide, in pixels.
		/// </summary>
		const int SlideMargin = 10;
		/// <summary>
		/// Width of the selection ring that UIElement.DrawSelector paints outside an element.
		/// </summary>
		const int Ring = 3;

		C1FlashSlide _slide;
		UIElementCollection _elements;
		HorizontalScrollBarWrapper _hScroll;
		VerticalScrollBarHost _vScroll;
		Size _slideSize = new Size(550, 400);
		decimal _slideDelay = 3.0m;
		SlideMode _slideMode = SlideMode.Manual;
		Point _offset = Point.Empty;
		UIElement _selected;

		// Drag state: the element's bounds and the mouse position at mouse down, and which sides
		// a resize drag moves.
		bool _dragging;
		bool _resizeX;
		bool _resizeY;
		Point _dragStart;
		Rectangle _dragBounds;

		/// <summary>
		/// Occurs when an element or the selection changed.
		/// </summary>
		public event EventHandler ElementChanged;

		/// <summary>
		/// Initializes a new panel; the slide draws the push buttons.
		/// </summary>
		public SlideDesignerPanel(C1FlashSlide slide)
		{
			_slide = slide;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			if (UIElement.selectionBrush == null)
				UIElement.selectionBrush = new HatchBrush(HatchStyle.Percent50, Color.Black, Color.White);

			_elements = new UIElementCollection(this);
			_hScroll = new HorizontalScrollBarWrapper(this);
			_vScroll = new VerticalScrollBarHost(this);
			Controls.Add(_hScroll.GetScrollBar());
			Controls.Add(_vScroll.ScrollBar());
			UpdateLayout();
		}

		/// <summary>
		/// Releases the scroll bars.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				((IDisposable)_hScroll).Dispose();
				((IDisposable)_vScroll).Dispose();
			}
			base.Dispose(disposing);
		}

		#region Properties

		/// <summary>
		/// Gets the elements on the slide.
		/// </summary>
		public UIElementCollection Elements
		{
			get { return _elements; }
		}

		/// <summary>
		/// Gets or sets the selected element, or null.
		/// </summary>
		public UIElement SelectedElement
		{
			get { return _selected; }
			set
			{
				if (_selected == value)
					return;
				if (_selected != null)
					_selected.selected = false;
				_selected = value;
				if (_selected != null)
					_selected.selected = true;
				RaiseChanged();
			}
		}

		/// <summary>
		/// Gets or sets the delay between slide pages in seconds.
		/// </summary>
		public decimal SlideDelay
		{
			get { return _slideDelay; }
			set { _slideDelay = value; }
		}

		/// <summary>
		/// Gets or sets the slide mode.
		/// </summary>
		public SlideMode SlideMode
		{
			get { return _slideMode; }
			set { _slideMode = value; }
		}

		/// <summary>
		/// Gets the slide's rectangle in client coordinates.
		/// </summary>
		Rectangle SlideBounds
		{
			get { return new Rectangle(SlideMargin - _offset.X, SlideMargin - _offset.Y, _slideSize.Width, _slideSize.Height); }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets the slide size in pixels.
		/// </summary>
		public Size GetSlideSize()
		{
			return _slideSize;
		}

		/// <summary>
		/// Sets the slide size in pixels and lays the panel out again.
		/// </summary>
		public void SetSlideSize(Size size)
		{
			_slideSize = size;
			UpdateLayout();
		}

		/// <summary>
		/// Called by an element or the element collection after a change. A removed or hidden
		/// element leaves the selection.
		/// </summary>
		internal void OnUIElementChanged(UIElement element, string propertyName)
		{
			if (_selected != null && (element == null || element == _selected && (propertyName == "Remove" || !_selected.Visible)))
			{
				_selected.selected = false;
				_selected = null;
			}
			RaiseChanged();
		}

		void RaiseChanged()
		{
			if (ElementChanged != null)
				ElementChanged(this, EventArgs.Empty);
			Invalidate();
		}

		/// <summary>
		/// Sets the scroll bars from the extent of the slide and the elements, and keeps the
		/// scroll offset within it.
		/// </summary>
		internal void UpdateLayout()
		{
			Size extent = _slideSize;
			foreach (UIElement el in _elements)
			{
				if (el.Visible)
					extent = new Size(Math.Max(extent.Width, el.Right), Math.Max(extent.Height, el.Bottom));
			}
			extent += new Size(2 * SlideMargin, 2 * SlideMargin);

			Size client = ClientSize;
			int barW = SystemInformation.VerticalScrollBarWidth;
			int barH = SystemInformation.HorizontalScrollBarHeight;
			bool h = extent.Width > client.Width;
			bool v = extent.Height > client.Height - (h ? barH : 0);
			if (v && !h)
				h = extent.Width > client.Width - barW;
			Size view = new Size(Math.Max(client.Width - (v ? barW : 0), 1), Math.Max(client.Height - (h ? barH : 0), 1));

			_offset.X = h ? Math.Max(0, Math.Min(_offset.X, extent.Width - view.Width)) : 0;
			_offset.Y = v ? Math.Max(0, Math.Min(_offset.Y, extent.Height - view.Height)) : 0;

			_hScroll.SetVisible(h);
			_hScroll.SetLocation(new Point(0, view.Height));
			_hScroll.SetWidth(view.Width);
			_hScroll.SetHeight(barH);
			_hScroll.SetMaximum(extent.Width - 1);
			_hScroll.SetLargeChange(view.Width);
			_hScroll.SetSmallChange(10);
			_hScroll.SetValue(_offset.X);

			_vScroll.Visible(v);
			_vScroll.Location(new Point(view.Width, 0));
			_vScroll.Width(barW);
			_vScroll.Height(view.Height);
			_vScroll.Maximum(extent.Height - 1);
			_vScroll.LargeChange(view.Height);
			_vScroll.SmallChange(10);
			_vScroll.Value(_offset.Y);

			Invalidate();
		}

		/// <summary>
		/// Draws a push button face the way the slide renders its text buttons.
		/// </summary>
		internal void DrawButton(Graphics g, Rectangle rect, string text, Font font, Color color, ContentAlignment align, ButtonState state)
		{
			_slide.DrawButtonLabel(g, rect, text, font, color, align, state);
		}

		/// <summary>
		/// Scrolls horizontally to the scroll bar's new value.
		/// </summary>
		internal void OnHScroll(ScrollEventArgs e)
		{
			_offset.X = e.NewValue;
			Invalidate();
		}

		/// <summary>
		/// Scrolls vertically to the scroll bar's new value.
		/// </summary>
		internal void OnVerticalScroll(ScrollEventArgs e)
		{
			_offset.Y = e.NewValue;
			Invalidate();
		}

		/// <summary>
		/// Gets the topmost visible element whose bounds, with the selection ring, contain the
		/// point in client coordinates.
		/// </summary>
		UIElement HitTest(Point p)
		{
			Point origin = SlideBounds.Location;
			for (int i = _elements.Count - 1; i >= 0; i--)
			{
				UIElement el = _elements[i];
				Rectangle r = new Rectangle(origin.X + el.Left, origin.Y + el.Top, el.Width, el.Height);
				r.Inflate(Ring, Ring);
				if (el.Visible && r.Contains(p))
					return el;
			}
			return null;
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			UpdateLayout();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle slide = SlideBounds;
			g.Clear(SystemColors.AppWorkspace);
			using (SolidBrush brush = new SolidBrush(BackColor))
				g.FillRectangle(brush, slide);

			foreach (UIElement el in _elements)
			{
				if (!el.Visible)
					continue;
				GraphicsState state = g.Save();
				g.TranslateTransform(slide.X + el.Left, slide.Y + el.Top);
				Rectangle clip = el.ClientRectangle;
				clip.Inflate(Ring, Ring);
				el.OnPaint(new PaintEventArgs(g, clip));
				g.Restore(state);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
			Focus();
			SelectedElement = HitTest(e.Location);
			if (_selected == null)
				return;
			Point p = new Point(e.X - SlideBounds.X, e.Y - SlideBounds.Y);
			_dragging = true;
			_dragStart = e.Location;
			_dragBounds = new Rectangle(_selected.Location, _selected.Size);
			_resizeX = p.X >= _dragBounds.Right;
			_resizeY = p.Y >= _dragBounds.Bottom;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!_dragging)
				return;
			int dx = e.X - _dragStart.X;
			int dy = e.Y - _dragStart.Y;
			if (_resizeX || _resizeY)
			{
				Size size = _dragBounds.Size;
				if (_resizeX)
					size.Width = Math.Max(1, Math.Min(2880, size.Width + dx));
				if (_resizeY)
					size.Height = Math.Max(1, Math.Min(2880, size.Height + dy));
				_selected.Size = size;
			}
			else
				_selected.Location = new Point(_dragBounds.X + dx, _dragBounds.Y + dy);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			_dragging = false;
		}

		#endregion
	}
}
