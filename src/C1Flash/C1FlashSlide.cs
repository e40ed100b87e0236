/*
 * Builds a slide show on one C1FlashMovie, where each slide page is an FPage added through
 * AddPage. Layout is kept in pixels and multiplied by Constants.TWIPS (20) wherever the movie is
 * involved. At render time the slide creates the navigation buttons and the header, footer and
 * page-number texts and attaches them to the pages already in the list, then sets the movie size
 * and frame rate and renders. Button faces come from one of three sources chosen by ImageIndex:
 * text drawn with ThemedPainter, bitmaps embedded as assembly resources, or the twelve custom
 * images. Pages must therefore be added before RenderToFile or RenderToStream is called.
 */
namespace C1.C1Flash
{
	using System;
	using System.IO;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Imaging;
	using System.Windows.Forms;
	using System.Reflection;
	using C1.Util.Licensing;
	using C1.Util.Localization;
	using C1.C1Flash.Base;
	using Util;

	/// <summary>
	/// Provides the basic functions for a flash slide,
	/// supports slide pages, navigation buttons, page header, page footer, page number.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1FlashSlide), "C1FlashSlide.png")]
	[Designer(typeof(C1.C1Flash.Design.C1FlashSlideDesigner))]
	[LicenseProvider(typeof(LicenseProvider))]
	public class C1FlashSlide : Component, IWebFlashSink, IDisposable
	{
		#region fields

		private C1FlashMovie	_movie;
		/// <summary>
		/// 0 draws each button from its text; 1 to 3 pick an embedded image set, and 4 picks the
		/// custom images, as read through the ImageIndex property.
		/// </summary>
		private int _imageIndex = 0;
		private Entity _firstButton;
		private Entity _prevButton;
		private Entity _nextButton;
		private Entity _lastButton;
		private StaticText _pageHeader;
		private StaticText _pageFooter;
		private PageNumber	_pageNumber;

		/// <summary>
		/// Pages in creation order; a page's position here equals the index AddPage passed to its
		/// constructor.
		/// </summary>
		private ArrayList _PageList = new ArrayList();
		private int _interval = 3000; //millisecond
		private SlideMode _slideMode = SlideMode.Manual;
		private int _width = 550;
		private int _height = 400;
		/// <summary>
		/// Twelve slots, three per button, for First, Back, Next and Last in that order;
		/// GetCustomButtonImage shows how a button and state map to a slot.
		/// </summary>
		private Image[] _customButtonImages = new Image[12];	//customed button images

		private ThemedPainter _renderer;
		/// <summary>
		/// Filled by DefineButtons at each render and shared by every page; null when the matching
		/// button is hidden.
		/// </summary>
		private FButton _firstBtn;
		private FButton _prevBtn;
		private FButton _nextBtn;
		private FButton _lastBtn;

		#endregion

		#region constructor

		[
		C1Description(@"Initialize a new instance of C1FlashSlide object.")
		]
		public C1FlashSlide()
			: this(550, 400)
		{
		}

		[
		C1Description(@"Initialize a new instance of C1FlashSlide object.")
		]
		public C1FlashSlide(int width, int height)
		{
			RuntimeLicenseProvider.ResolveLicense(typeof(C1FlashSlide), this);

			if (width <= 0
				|| width > 2880
				|| height <= 0
				|| height > 2880
				)
				throw new ArgumentOutOfRangeException(
					Localizer.GetPhrase("Please use value between 1 and 2880 for Width and Height.")
					);

			_width = width;
			_height = height;
			// The movie is sized in twips, so the default 550 by 400 becomes 11000 by 8000; both
			// render methods set the size again from the current Width and Height.
			int movieWidth = width * Constants.TWIPS;
			int movieHeight = height * Constants.TWIPS;
			_movie = new C1FlashMovie(movieWidth, movieHeight, true);
			// ButtonSize loads intrinsic set 1 from the assembly resources, so the embedded images
			// set the default size of all four navigation buttons.
			Size btnSize = ButtonSize;
			// The buttons form a row along the bottom edge, each one button width plus 10 pixels
			// after the previous; for a 40 by 20 image on a 550 by 400 slide, the first lands at
			// (550 - 50*5, 400 - 20 - 10) = (300, 370) and the others at x 350, 400 and 450.
			Point p = new Point(_width - (btnSize.Width + 10) * 5, _height - btnSize.Height - 10);
			_firstButton = new Entity(p, btnSize);
			p.Offset(btnSize.Width  + 10, 0);
			_prevButton = new Entity(p, btnSize);
			p.Offset(btnSize.Width + 10, 0);
			_nextButton = new Entity(p, btnSize);
			p.Offset(btnSize.Width + 10, 0);
			_lastButton = new Entity(p, btnSize);
			_renderer = new ThemedPainter();
		}

		#endregion

		#region IDisposable
		/// <summary>
		/// Disposes every image still held in the custom slots, so images handed in through
		/// CustomButtonImages or CBIDump must not be used after disposal. Only a call through the
		/// IDisposable interface reaches this method; a direct call to the public Dispose inherited
		/// from Component binds to the base method instead.
		/// </summary>
		void IDisposable.Dispose()
		{
			if (_customButtonImages != null)
			{
				for (int i = 0; i < _customButtonImages.Length; i++)
				{
					Image image = _customButtonImages[i];
					if (image != null)
						image.Dispose();
				}
			}
		}
		#endregion

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			// _movie is assigned only in the constructor, so this hash stays fixed for the slide's
			// lifetime.
			return _movie.GetHashCode();
		}

		/// <summary>
		/// Cleans all the slide pages.
		/// </summary>
		[
		C1Description("Cleans all the slide pages.")
		]
		public void Clean()
		{
			// Calls Clean on the movie and also empties the page list, so PageCount drops to 0 and
			// the next AddPage gets index 0 again.
			if (_movie != null)
				_movie.Clean();
			_PageList.Clear();
		}

		#region drawing methods
		internal void DrawButtonLabel(Graphics g, Rectangle r, string text, Font font, Color color, ContentAlignment textAlign, ButtonState state)
		{
			// The frame is drawn one pixel larger on every side, then the rectangle shrinks by
			// two, which puts the text one pixel inside the rectangle passed in; for r =
			// (-2,-2,40,20) the frame uses (-3,-3,42,22) and the text (-1,-1,38,18).
			r.Inflate(1, 1);
			_renderer.DrawPushButton(g, r, state);
			r.Inflate(-2, -2);

			StringAlignment hAlign = StringAlignment.Center;
			StringAlignment vAlign = StringAlignment.Center;
			// Each of the nine ContentAlignment values maps to a horizontal and a vertical
			// StringAlignment; any other value keeps the centered defaults set above.
			switch (textAlign)
			{
				case ContentAlignment.TopLeft:
					hAlign = StringAlignment.Near;
					vAlign = StringAlignment.Near;
					break;
				case ContentAlignment.TopCenter:
					hAlign = StringAlignment.Center;
					vAlign = StringAlignment.Near;
					break;
				case ContentAlignment.TopRight:
					hAlign = StringAlignment.Far;
					vAlign = StringAlignment.Near;
					break;
				case ContentAlignment.MiddleLeft:
					hAlign = StringAlignment.Near;
					vAlign = StringAlignment.Center;
					break;
				case ContentAlignment.MiddleCenter:
					hAlign = StringAlignment.Center;
					vAlign = StringAlignment.Center;
					break;
				case ContentAlignment.MiddleRight:
					hAlign = StringAlignment.Far;
					vAlign = StringAlignment.Center;
					break;
				case ContentAlignment.BottomLeft:
					hAlign = StringAlignment.Near;
					vAlign = StringAlignment.Far;
					break;
				case ContentAlignment.BottomCenter:
					hAlign = StringAlignment.Center;
					vAlign = StringAlignment.Far;
					break;
				case ContentAlignment.BottomRight:
					hAlign = StringAlignment.Far;
					vAlign = StringAlignment.Far;
					break;
			}

			StringFormat format = new StringFormat(StringFormat.GenericDefault);
			format.Alignment = hAlign;
			format.LineAlignment = vAlign;

			SolidBrush brush = new SolidBrush(color);
			g.DrawString(
				text,
				font,
				brush,
				r,
				format
				);

			brush.Dispose();
		}

		internal Image RenderButtonImage(ButtonType buttonType, ButtonState state)
		{
			Size size = Size.Empty;
			string text = "";
			Font font = null;
			Color color = Color.Empty;
			ContentAlignment textAlign = ContentAlignment.MiddleCenter;

			Entity e = null;
			switch (buttonType)
			{
				case ButtonType.First:
					e = _firstButton;
					break;
				case ButtonType.Back:
					e = _prevButton;
					break;
				case ButtonType.Next:
					e = _nextButton;
					break;
				case ButtonType.Last:
					e = _lastButton;
					break;
			}

			size = e.Size;
			text = e.Text;
			font = e.Font;
			color = e.ForeColor;
			textAlign = e.TextAlign;

			// A button without its own text shows its enum name in capitals; for example,
			// ButtonType.Back is drawn as BACK.
			if (text == null)
				text = buttonType.ToString().ToUpper();

			return RenderLabelImage(size, text, font, color, textAlign, state);
		}

		internal Image RenderLabelImage(Size size, string text, Font font, Color color, ContentAlignment textAlign, ButtonState state)
		{
			// The bitmap is exactly size pixels, but drawing starts at (-2,-2), so part of the
			// frame drawn by DrawButtonLabel falls outside the top and left of the bitmap. The
			// caller owns the returned bitmap and must dispose it.
			Rectangle rect = new Rectangle(-2, -2, size.Width, size.Height);

			// A 24 bpp format has no alpha channel, so text-drawn faces are fully opaque.
			Bitmap img = new Bitmap(rect.Width, rect.Height, PixelFormat.Format24bppRgb);
			Graphics g = Graphics.FromImage(img);
			DrawButtonLabel(g, rect, text, font, color, textAlign, state);
			g.Dispose();
			return img;
		}

		internal Image LoadButtonImage(int imageIndex, ButtonType buttonType, ButtonState state)
		{
			// An index of 0 or less means text-drawn buttons and has no image to load; DrawButton
			// renders instead of calling here in that case.
			if (imageIndex <= 0)
				return null;

			bool useCustomButtons = false;
			// Indexes from MaxIntrinsicButtons (4) upward use the custom images, but only when all
			// four Normal slots are filled; otherwise the embedded resources are searched.
			if (HasCustomButtons
				&& imageIndex >= MaxIntrinsicButtons)
			{
				useCustomButtons = true;
			}

			// The suffix names the button and the state: Normal gives .up, Flat gives .over,
			// Pushed gives .down, and any other state falls back to .up. For example, Next in the
			// Pushed state yields .next.down.
			string suffix = "." + buttonType.ToString().ToLower();
			switch (state)
			{
				case ButtonState.Pushed:
					suffix += ".down";
					break;
				case ButtonState.Flat:
					suffix += ".over";
					break;
				default:
					suffix += ".up";
					break;
			}

			Assembly myAssembly = Assembly.GetExecutingAssembly();
			// The name joins the resource prefix, ButtonImages._, the index and the suffix, for
			// example prefix.ButtonImages._2.next.down, and the .jpg form is tried first.
			string resName = this.GetNamespaceName() + ".ButtonImages._" + imageIndex.ToString() + suffix;
			//jpg support
			Bitmap img;
			if (useCustomButtons)
				img = GetCustomButtonImage(buttonType, state);
			else
			{
				// When no .jpg resource exists, GetManifestResourceStream returns null and the
				// Bitmap constructor throws, which sends control to the .bmp fallback; if the .bmp
				// is missing too, that second exception reaches the caller.
				try
				{
					img = new Bitmap(myAssembly.GetManifestResourceStream(resName + ".jpg"));
				}
				catch (Exception)
				{
					img = new Bitmap(myAssembly.GetManifestResourceStream(resName + ".bmp"));
					// Pure red pixels in the .bmp form become transparent, while .jpg images keep
					// every pixel.
					img.MakeTransparent(Color.Red);
				}
			}
			return img;
		}

		Size ButtonSize
		{
			get
			{
				// The probe uses set 1, the Back button and the Normal state, and is disposed once
				// its size is read; each read of ButtonSize loads the resource again.
				Image temp = LoadButtonImage(1, ButtonType.Back, ButtonState.Normal);
				Size size = new Size(temp.Width, temp.Height);
				temp.Dispose();
				return size;
			}
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the buttion image index, this property is used for persisting and not visible for user.
		/// </summary>
		/// <remarks>
		/// 0 means buttons drawn with their text;
		/// 1 to 3 use intrinsic button images; 4 uses the custom button images.
		/// </remarks>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		C1Description("Gets or sets the buttion image index, this property is used for persisting and not visible for user.")
		]
		public int ImageIndex
		{
			get
			{
				// If the index asks for custom images but the four Normal slots are not all
				// filled, the field itself is reset to 0. The buttons then fall back to drawn
				// text, and the index stays 0 even if custom images are set later.
				if (_imageIndex >= MaxIntrinsicButtons	&& !HasCustomButtons)
					_imageIndex = 0;
				return _imageIndex;
			}
			set
			{
				if (value < 0 || value > 4)
					throw new ArgumentOutOfRangeException(Localizer.GetPhrase("The index value must be between 0 and 3."));
				_imageIndex = value;
			}
		}

		internal int MaxIntrinsicButtons
		{
			get { return 4; }
		}

		internal bool HasCustomButtons
		{
			get
			{
				bool res = false;
				// Only the Normal image of each button, in slots 0, 3, 6 and 9, is required; an
				// empty Flat or Pushed slot is filled from the Normal slot by
				// GetCustomButtonImage.
				if (CustomButtonImages != null
					&& CustomButtonImages.Length == 12
					&& CustomButtonImages[0] != null
					&& CustomButtonImages[3] != null
					&& CustomButtonImages[6] != null
					&& CustomButtonImages[9] != null
					)
					res = true;
				return res;
			}
		}

		/// <summary>
		/// Gets or sets the images for customized buttons.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		C1Description("Gets or sets the images for customized buttons.")
		]
		public Image[] CustomButtonImages
		{
			get { return _customButtonImages; }
			set 
			{
				if (value == null)
					throw new ArgumentNullException();
				if (value.Length != 12)
					throw new ArgumentException("12 Custom Images needed!");
				// The new array replaces the old one without disposing the images held in the old
				// one.
				_customButtonImages = value;	
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(false)
		]
		public object[] CBIDump
		{
			get
			{
				// Serialization proxy for the custom images: null slots are written as the string
				// Empty, so the result always carries twelve entries.
				object[] ret = new object[12];
				for (int i = 0; i < _customButtonImages.Length; i++)
				{
					if (_customButtonImages[i] == null)
						ret[i] = "Empty";
					else
						ret[i] = _customButtonImages[i];
				}
				return ret;
			}
			set
			{
				if (value == null)
					throw new ArgumentNullException();
				if (value.Length != 12)
					throw new ArgumentException("12 Custom Images needed!");
				// Entries are copied into the existing array rather than replacing it, and any
				// entry that is not an Image, including the Empty marker, becomes null.
				for (int i = 0; i < _customButtonImages.Length; i++)
				{
					if (!(value[i] is Image))
						_customButtonImages[i] = null;
					else
						_customButtonImages[i] = (Image)value[i];
				}
			}
		}

		/// <summary>
		/// Gets or sets the layout information for the navigation button.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		C1Description("Gets or sets the layout information for the navigation button.")
		]
		public Entity FirstButton
		{
			get { return _firstButton; }
			set 
			{ 
				if (value == null)
					throw new ArgumentNullException();
				_firstButton = value;
			}
		}

		/// <summary>
		/// Gets or sets the layout information for the navigation button.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		C1Description("Gets or sets the layout information for the navigation button.")
		]
		public Entity PrevButton
		{
			get { return _prevButton; }
			set 
			{ 
				if (value == null)
					throw new ArgumentNullException();
				_prevButton = value;
			}
		}

		/// <summary>
		/// Gets or sets the layout information for the navigation button.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		C1Description("Gets or sets the layout information for the navigation button.")
		]
		public Entity NextButton
		{
			get { return _nextButton; }
			set 
			{ 
				if (value == null)
					throw new ArgumentNullException();
				_nextButton = value;
			}
		}

		/// <summary>
		/// Gets or sets the layout information for the navigation button.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		C1Description("Gets or sets the layout information for the navigation button.")
		]
		public Entity LastButton
		{
			get { return _lastButton; }
			set 
			{ 
				if (value == null)
					throw new ArgumentNullException();
				_lastButton = value;
			}
		}

		/// <summary>
		/// Gets or sets properties for Page Header.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		C1Description("Gets or sets properties for Page Header.")
		]
		public StaticText PageHeader
		{
			get 
			{ 
				if (_pageHeader == null)
				{
					_pageHeader = new StaticText(Localizer.GetPhrase("Page Header"));
					Size size = new Size(80, 20);
					_pageHeader.Location = new Point(20, 5);
					_pageHeader.Size = size;
				}
				return _pageHeader; 
			}
			set 
			{ 
				if (value == null)
					throw new ArgumentNullException();
				_pageHeader = value;
			}
		}

		/// <summary>
		/// Gets or sets properties for Page Footer.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		C1Description("Gets or sets properties for Page Footer.")
		]
		public StaticText PageFooter
		{
			get 
			{ 
				if (_pageFooter == null)
				{
					_pageFooter = new StaticText(Localizer.GetPhrase("Page Footer"));
					Size size = new Size(80, 20);
					// The footer sits 20 pixels above the bottom, using the Height in effect at
					// the first access; changing Height afterwards does not move a footer that has
					// already been created.
					_pageFooter.Location = new Point(20, _height - 20);
					_pageFooter.Size = size;
				}
				return _pageFooter; 
			}
			set 
			{ 
				if (value == null)
					throw new ArgumentNullException();
				_pageFooter = value;
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		C1Description("Gets or sets properties for Page Number.")
		]
		public PageNumber PageNumber
		{
			get 
			{ 
				if (_pageNumber == null)
				{
					// The default number box sits 60 pixels from the right and 20 from the bottom,
					// for example (490, 380) on a 550 by 400 slide, and keeps the position
					// computed at the first access.
					_pageNumber = new PageNumber(new Point(_width - 60, _height - 20), new Size(40, 20));
				}
				return _pageNumber; 
			}
			set 
			{ 
				if (value == null)
					throw new ArgumentNullException();
				_pageNumber = value;
			}
		}

		/// <summary>
		/// Gets the number of slide pages.
		/// </summary>
		[
		Browsable(false),
		C1Description("Gets the number of slide pages.")
		]
		public int PageCount
		{
			get
			{
				if (_PageList != null)
					return _PageList.Count;
				return 0;
			}
		}

		/// <summary>
		/// Gets or sets the back ground color.
		/// </summary>
		[
		DefaultValue(typeof(System.Drawing.Color), "White"),
		C1Category("Appearance"),
		C1Description("Gets or sets the back ground color.")
		]
		public Color BackgroundColor
		{
			get { return _movie.BackgroundColor; }
			set { _movie.BackgroundColor = value; }
		}

		/// <summary>
		/// Gets or sets the width of the slide.
		/// </summary>
		[
		DefaultValue(550),
		C1Category("Size"),
		C1Description("Gets or sets the width of the slide.")
		]
		public int Width
		{
			get { return _width; }
			set
			{
				if (value <= 0 || value > 2880)
					throw new ArgumentOutOfRangeException(Localizer.GetPhrase("Please use value between 1 and 2880 for Width and Height."));
				// Only the pixel value is stored here; it reaches the movie, converted to twips,
				// when a render method runs.
				_width = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the slide.
		/// </summary>
		[
		DefaultValue(400),
		C1Category("Size"),
		C1Description("Gets or sets the height of the slide.")
		]
		public int Height
		{
			get { return _height; }
			set
			{
				if (value <= 0 || value > 2880)
					throw new ArgumentOutOfRangeException(Localizer.GetPhrase("Please use value between 1 and 2880 for Width and Height."));
				_height = value;
			}
		}

		/// <summary>
		/// Gets or sets slide mode.
		/// </summary>
		[
		DefaultValue(SlideMode.Manual),
		C1Category("Behavior"),
		C1Description("Gets or sets slide mode.")
		]
		public SlideMode SlideMode
		{
			get { return _slideMode; }
			set { _slideMode = value; }
		}

		/// <summary>
		/// Gets or sets the interval time between pages in millisecond.
		/// </summary>
		[
		DefaultValue(3000),
		C1Category("Behavior"),
		C1Description("Gets or sets the interval time between pages in millisecond.")
		]
		public int Interval
		{
			get { return _interval; }
			set
			{
				// At render time the frame rate is set to 1000 / Interval, so 10 ms gives 100
				// frames per second and 100000 ms gives 0.01.
				if (value < 10 || value > 100000)
					throw new ArgumentOutOfRangeException(Localizer.GetPhrase("The valid value for Interval property is between 10 to 100000."));
				_interval = value;
			}
		}

		/// <summary>
		/// Adds a new slide page.
		/// </summary>
		[
		C1Description("Adds a new slide page.")
		]
		public FPage AddPage()
		{
			// A page's index is the count before it is added, so pages are numbered 0, 1, 2 in
			// creation order, and all pages share the one movie.
			FPage nextPage = new FPage(_movie, _PageList.Count);
			nextPage.slide = this;
			// Every page after the first calls ClearObjects before it is appended; the first page
			// is left as created.
			if (_PageList.Count>0)
				nextPage.ClearObjects();
			_PageList.Add(nextPage);
			return nextPage;
		}

		/// <summary>
		/// Gets a FPage object by the index.
		/// </summary>
		[
		DefaultValue(true),
		C1Description("Gets a FPage object by the index.")
		]
		public FPage this[int index]
		{
			get
			{
				if (index < 0 || index >= _PageList.Count)
					throw new ArgumentOutOfRangeException();
				return (FPage) _PageList[index];
			}
		}

		private Bitmap GetCustomButtonImage(ButtonType buttonType, ButtonState state)
		{
			// Custom images are stored three per button, starting at 0 for First, 3 for Back, 6
			// for Next and 9 for Last, in the order Normal, Flat, Pushed; Next in the Pushed state
			// therefore reads slot 6 + 2 = 8.
			int start = 0;
			switch (buttonType)
			{
				case ButtonType.First:
					start = 0;
					break;
				case ButtonType.Back:
					start = 3;
					break;
				case ButtonType.Next:
					start = 6;
					break;
				case ButtonType.Last:
					start = 9;
					break;
			}

			int offset = 0;
			switch (state)
			{
				case ButtonState.Normal:
					offset = 0;
					break;
				case ButtonState.Flat:
					offset = 1;
					break;
				case ButtonState.Pushed:
					offset = 2;
					break;
				default:
					offset = 0;
					break;
			}

			int index = start + offset;
			Image res = CustomButtonImages[index];
			// An empty Flat or Pushed slot falls back to the button's Normal image, which
			// HasCustomButtons requires to be present.
			if (res == null)
			{
				res = CustomButtonImages[start];
			}
			// A clone is returned so the caller can dispose it without touching the stored image;
			// the stored image must be a Bitmap for the cast to succeed.
			return (Bitmap)res.Clone();
		}

		private string GetNamespaceName()
		{
			Assembly myAssembly = Assembly.GetExecutingAssembly();
			string res = myAssembly.GetName().Name;
			res = res.Replace(".2", "");
			return res;	
		}

		private FButton DrawButton(int imageIndex, ButtonType buttonType, Rectangle rect)
		{
			// Entity positions are in pixels and the movie works in twips, so each value is
			// multiplied by 20; for example, (300, 370, 40, 20) becomes (6000, 7400, 800, 400).
			rect = new Rectangle(rect.Left * Constants.TWIPS, rect.Top * Constants.TWIPS, rect.Width * Constants.TWIPS, rect.Height * Constants.TWIPS);

			// Three faces are built, for the Normal, Flat and Pushed states; each is rendered from
			// the button's text when imageIndex is 0 or loaded from images otherwise, and each
			// source image is disposed once its FImage has been created.
			Image img = null;
			if (imageIndex == 0)
				img = RenderButtonImage(buttonType, ButtonState.Normal);
			else
				img = LoadButtonImage(imageIndex, buttonType, ButtonState.Normal);

			FImage image1 = new FImage(rect, img);
			img.Dispose();

			img = null;
			if (imageIndex == 0)
				img = RenderButtonImage(buttonType, System.Windows.Forms.ButtonState.Flat);
			else
				img = LoadButtonImage(imageIndex, buttonType, ButtonState.Flat);

			FImage image2 = new FImage(rect, img);
			img.Dispose();

			if (imageIndex == 0)
				img = RenderButtonImage(buttonType, System.Windows.Forms.ButtonState.Pushed);
			else
				img = LoadButtonImage(imageIndex, buttonType, ButtonState.Pushed);

			FImage image3 = new FImage(rect, img);
			img.Dispose();

			// The clickable area is the whole button rectangle in twips.
			FShape hitArea = new FRectangle(rect);

			FButton button = new FButton(image1, image2, image3, hitArea);

			// The action fires on release: Back and Next step one frame, First goes to frame 0,
			// and Last goes to the final page's frame, for example frame 4 when there are five
			// pages.
			FActionRecord action = null;
			switch (buttonType)
			{
				case ButtonType.Back:
					action = new FActionPrevFrame();
					break;
				case ButtonType.Next:
					action = new FActionNextFrame();
					break;
				case ButtonType.First:
					action = new FActionGotoFrame(0);
					break;
				case ButtonType.Last:
					// With no pages, ushort.MaxValue (65535) is used as the target. The count is
					// read now, so pages added after a render are covered only by the next render,
					// which builds the buttons again.
					int pageCount = PageCount;
					if (pageCount > 0)
						action = new FActionGotoFrame((ushort)(pageCount - 1));
					else
						action = new FActionGotoFrame(ushort.MaxValue);
					break;
			}
			button.AddAction(FButtonEvent.RELEASE, action);
			// This depth is replaced afterwards, because DefineButtons assigns the fixed values
			// 65435 to 65438.
			button.Depth = (ushort)(65535 - 100 + (int)buttonType);

			return button;
		}
		#endregion

		#region OnDefine..
		/// <summary>
		/// Creates the button object for First Button.
		/// </summary>
		[
		C1Description("Creates the button object for First Button.")
		]
		protected virtual FButton CreateFirstButton()
		{
			// A hidden button yields null, and DefineButtons then skips it on every page;
			// overrides may also return null to leave a button out.
			if (!_firstButton.Visible)
				return null;

			return DrawButton(ImageIndex, ButtonType.First, new Rectangle(_firstButton.Location, _firstButton.Size));
		}

		/// <summary>
		/// Creates the button object for Previous Button.
		/// </summary>
		[
		C1Description("Creates the button object for Previous Button.")
		]
		protected virtual FButton CreatePrevButton()
		{
			if (!_prevButton.Visible)
				return null;

			return DrawButton(ImageIndex, ButtonType.Back, new Rectangle(_prevButton.Location, _prevButton.Size));
		}

		/// <summary>
		/// Creates the button object for Next Button.
		/// </summary>
		[
		C1Description("Creates the button object for Next Button.")
		]
		protected virtual FButton CreateNextButton()
		{
			if (!_nextButton.Visible)
				return null;

			return DrawButton(ImageIndex, ButtonType.Next, new Rectangle(_nextButton.Location, _nextButton.Size));
		}

		/// <summary>
		/// Creates the button object for Last Button.
		/// </summary>
		[
		C1Description("Creates the button object for Last Button.")
		]
		protected virtual FButton CreateLastButton()
		{
			if (!_lastButton.Visible)
				return null;

			return DrawButton(ImageIndex, ButtonType.Last, new Rectangle(_lastButton.Location, _lastButton.Size));
		}

		/// <summary>
		/// Creates the text object for page header.
		/// </summary>
		[
		C1Description("Creates the text object for page header.")
		]
		protected virtual FEditText CreatePageHeader()
		{
			// Reading the PageHeader property first creates the lazy default, which the field
			// checks below rely on; a hidden header, or one with null or empty text, yields null.
			StaticText ph = PageHeader;
			if (!_pageHeader.Visible
				|| _pageHeader.Text == null
				|| _pageHeader.Text.Length == 0
				)
				return null;
			Rectangle rect = new Rectangle(ph.Location, ph.Size);
			SolidBrush brush = new SolidBrush(ph.ForeColor);
			FEditText edit = FPage.BuildTextBox(ph.Text, ph.Font, brush, rect, true, StringFormat.GenericDefault);
			brush.Dispose();
			return edit;
		}

		/// <summary>
		/// Creates the text object for page footer.
		/// </summary>
		[
		C1Description("Creates the text object for page footer.")
		]
		protected virtual FEditText CreatePageFooter()
		{
			// As with the header, the property read creates the default footer before the field is
			// checked.
			StaticText pf = PageFooter;
			if (!_pageFooter.Visible
				|| _pageFooter.Text == null
				|| _pageFooter.Text.Length == 0
				)
				return null;
			Rectangle rect = new Rectangle(pf.Location, pf.Size);
			SolidBrush brush = new SolidBrush(pf.ForeColor);
			FEditText edit = FPage.BuildTextBox(pf.Text, pf.Font, brush, rect, true, StringFormat.GenericDefault);
			brush.Dispose();
			return edit;
		}

		/// <summary>
		/// Creates the text object for page number by the index.
		/// </summary>
		[
		C1Description("Creates the text object for page number by the index.")
		]
		protected virtual FEditText CreatePageNumber(int index,int count)
		{
			// The property read creates the default page number before the field is checked.
			PageNumber pn = PageNumber;
			if (!_pageNumber.Visible)
				return null;
			Rectangle rect = new Rectangle(pn.Location, pn.Size);
			SolidBrush brush = new SolidBrush(pn.ForeColor);
			string text = pn.Text;
			// A null Text falls back to Page {0}. In the format, {0} is the one-based page number
			// and {1} the page count, so {0} / {1} gives 3 / 5 for index 2 of 5 pages; any higher
			// placeholder makes string.Format throw a FormatException.
			if (text == null)
				text = "Page {0}";
			text = string.Format(text, index + 1, count);
			FEditText edit = FPage.BuildTextBox(text, pn.Font, brush, rect, true, StringFormat.GenericDefault);
			brush.Dispose();
			return edit;
		}

		void DefineButtons()
		{
			// Each button is built once, and the same FButton object is placed on every page.
			_firstBtn = CreateFirstButton();
			_prevBtn = CreatePrevButton();
			_nextBtn = CreateNextButton();
			_lastBtn = CreateLastButton();
			// The fixed depths put the buttons in the order First, Back, Next, Last, at depths
			// below the header (65455), footer (65456) and page number (65457) set by DefineTexts.
			if (_firstBtn != null)
				_firstBtn.Depth = 65435;
			if (_prevBtn != null)
				_prevBtn.Depth = 65436;
			if (_nextBtn != null)
				_nextBtn.Depth = 65437;
			if (_lastBtn != null)
				_lastBtn.Depth = 65438;
			int count = _PageList.Count;
			for (int i = 0; i < count; i++)
			{
				FPage page = (FPage)_PageList[i];
				page.ResetTransform();
				if (i == 0)
				{
					if (_firstBtn != null)
						page.AddButtonWithStop(_firstBtn);
					if (_prevBtn != null)
						page.AddButtonWithStop(_prevBtn);
					if (_nextBtn != null)
						page.AddButtonWithStop(_nextBtn);
					if (_lastBtn != null)
						page.AddButtonWithStop(_lastBtn);
				}
				else
				{
					// On pages after the first, each shared button is removed and then added
					// again, while the first page only adds them.
					if (_firstBtn != null)
					{
						page.RemoveButton(_firstBtn);
						page.AddButtonWithStop(_firstBtn);
					}
					if (_prevBtn != null)
					{
						page.RemoveButton(_prevBtn);
						page.AddButtonWithStop(_prevBtn);
					}
					if (_nextBtn != null)
					{
						page.RemoveButton(_nextBtn);
						page.AddButtonWithStop(_nextBtn);
					}
					if (_lastBtn != null)
					{
						page.RemoveButton(_lastBtn);
						page.AddButtonWithStop(_lastBtn);
					}
				}
				// Each page gets a stop action here, which happens only in Manual mode because
				// DefineButtons is called only then.
				page.AddStopAction();
			}
		}

		void DefineTexts()
		{
			FEditText pageHeaderText = CreatePageHeader();
			FEditText pageFooterText = CreatePageFooter();

			FPage page = null;
			int count = _PageList.Count;
			// The header and footer are added to the first page only; with no pages they are built
			// but never placed.
			if (count > 0)
				page = (FPage)_PageList[0];

			if (pageHeaderText != null && page != null)
			{
				pageHeaderText.Depth = 65455;
				page.AddObject(pageHeaderText);
			}
			if (pageFooterText != null && page != null)
			{
				pageFooterText.Depth = 65456;
				page.AddObject(pageFooterText);
			}

			FEditText prev = null;
			// Each page gets its own number text at depth 65457, and the previous page's number
			// object is removed on the following page before the new one is added; when the number
			// is hidden, prev stays null and nothing is removed.
			for (int i = 0; i < count; i++)
			{
				page = (FPage)_PageList[i];
				FEditText pageNumberText = CreatePageNumber(i, count);
				if (prev != null)
					page.RemoveObject(prev);
				if (pageNumberText != null)
				{
					pageNumberText.Depth = 65457;
					page.AddObject(pageNumberText);
				}
				prev = pageNumberText;
			}
		}
		#endregion

#region FileInOut
		/// <summary>
		/// Renders all the pages to a SWF file.
		/// </summary>
		[
		C1Description("Renders all the pages to a SWF file.")
		]
		public void RenderToFile(string fileName)
		{
			// Buttons and their stop actions are added only in Manual mode, while every mode gets
			// the header, footer and page numbers; all of these must be attached before the movie
			// is sized and rendered.
			if( _slideMode == SlideMode.Manual)
				DefineButtons();
			DefineTexts();

			_movie.Width = _width * Constants.TWIPS;
			_movie.Height = _height * Constants.TWIPS;
			// With the default 3000 ms interval, the frame rate is 1000 / 3000, about 0.33 frames
			// per second.
			_movie.FrameRate = (float)1000 / (float)_interval;
			_movie.RenderToFile(fileName);
		}
#endregion

#region MemoryStreamOutput

		/// <summary>
		/// Renders all the pages to a memory stream.
		/// </summary>
		[
		C1Description("Renders all the pages to a memory stream.")
		]
		public void RenderToStream(MemoryStream memStream)
		{
			// Same steps as RenderToFile, but the movie is written to the given stream instead of
			// a file.
			if( _slideMode == SlideMode.Manual)
				DefineButtons();
			DefineTexts();

			_movie.Width = _width * Constants.TWIPS;
			_movie.Height = _height * Constants.TWIPS;
			_movie.FrameRate = (float)1000 / (float)_interval;
			_movie.RenderToStream(memStream);
		}
#endregion
	}
}
