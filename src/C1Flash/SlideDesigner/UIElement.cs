/*
 * Base for elements placed on a designer slide: it holds bounds, caption, font, colour, alignment,
 * visibility and selection state, and paints a hatched selection frame when selected. Every setter
 * compares with the current value first and does nothing when it is unchanged. Otherwise it stores
 * the value and either raises a change event followed by a repaint of the owning panel, or, for
 * bounds and visibility, reports the change to the owner by property name and asks it to lay out
 * again. Font and fore colour fall back to the owner's values when unset. The owner is null until
 * a collection attaches the element, and all notifications are skipped while it is null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.C1Flash.SlideDesigner
{
	/// <summary>
	/// UIElement.
	/// </summary>
	public class UIElement
	{		
		#region Fields (7) 

		/// <summary>
		/// Panel that contains the element, set and cleared by the element collection. While it is
		/// null, Refresh and layout notifications do nothing, and the font and colour defaults come
		/// from Control.
		/// </summary>
		internal SlideDesignerPanel owner = null;
		/// <summary>
		/// Position and size on the slide. The public setters route changes through
		/// InternalSetRectangle or ApplySize so that the owner is told.
		/// </summary>
		internal Rectangle bounds;
		internal string caption = "";
		/// <summary>
		/// Null means the element has no font of its own, and the Font getter then returns
		/// DefaultFont.
		/// </summary>
		internal Font customFont = null;
		/// <summary>
		/// An Empty colour means the element has no colour of its own, and the ForeColor getter
		/// then returns DefaultForeColor.
		/// </summary>
		internal Color textColor = SystemColors.ControlText;
		internal bool isVisible = true;
		internal ContentAlignment textAlignment = ContentAlignment.MiddleCenter;
		internal bool selected = false;
		
		// Event handlers for changed text align
		private EventHandler _textAlignChangedHandler = null;
		
		/// <summary>
		/// Shared by all elements to fill the selection frame. It must be assigned before any
		/// selected element paints, because FillRegion throws on a null brush.
		/// </summary>
		internal static HatchBrush selectionBrush;

		#endregion Fields 
		#region Events (4) 

		// Event handlers for changed font
		private EventHandler _fontChangedHandler = null;
		// Event handlers for changed text
		private EventHandler  _textChangedHandler = null;      
		// Event handlers for changed fore color
		private EventHandler  _foreColorChangedHandler = null;


		/// <summary>
		/// Occurs when the <see cref="Font"/> property value changed.
		/// </summary>
		/// <remarks>
		/// An event of this type is raised when the <see cref="Font"/> property
		/// changed.
		/// </remarks>
		/// <seealso cref="Font" property/>
		public event EventHandler FontChanged
		{
			// Lock-free add: combine the new handler with the list that was read, then swap it in
			// only if the field still holds that list. If another thread changed the field
			// meanwhile, CompareExchange returns the newer list and the loop retries with it.
			add
			{
				EventHandler handler = _fontChangedHandler;
				EventHandler oldVal;
				do 
				{
					oldVal = handler;
					EventHandler newVal = (EventHandler)Delegate.Combine(oldVal, value);
					handler = System.Threading.Interlocked.CompareExchange( ref _fontChangedHandler, newVal, oldVal );
				} 
				while ( handler != oldVal );
			}
			// Same retry loop as add but using Delegate.Remove; removing a handler that is not in
			// the list leaves the list unchanged.
			remove
			{
				EventHandler handler = _fontChangedHandler;
				EventHandler oldVal;
				do 
				{
					oldVal = handler;
					EventHandler newVal = (EventHandler)Delegate.Remove(oldVal, value);
					handler = System.Threading.Interlocked.CompareExchange( ref _fontChangedHandler, newVal, oldVal );
				} 
				while ( handler != oldVal );
			}
		}

		/// <summary>
		/// Raises the <see cref="E:FontChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// Inherits this class and override this method to add specific
		/// processing when the event is raised.
		/// </remarks>	
		protected virtual void OnFontChanged(EventArgs e)
		{      
			// Subscribers run before the owner repaints, so they see the new font and can adjust
			// the element before it is drawn.
			if (_fontChangedHandler != null)
				_fontChangedHandler(this, e);

			Refresh();
		}

		/// <summary>
		/// Occurs when the <see cref="Text"/> property value changed.
		/// </summary>
		/// <remarks>
		/// An event of this type is raised when the <see cref="Text"/> property
		/// changed.
		/// </remarks>
		/// <seealso cref="Text" property/>
		public event EventHandler TextChanged
		{
			// Uses the same compare-and-swap loop as FontChanged.
			add
			{
				EventHandler handler = _textChangedHandler;
				EventHandler oldVal;
				do 
				{
					oldVal = handler;
					EventHandler newVal = (EventHandler)Delegate.Combine(oldVal, value);
					handler = System.Threading.Interlocked.CompareExchange( ref _textChangedHandler, newVal, oldVal );
				} 
				while ( handler != oldVal );
			}
			remove
			{
				EventHandler handler = _textChangedHandler;
				EventHandler oldVal;
				do 
				{
					oldVal = handler;
					EventHandler newVal = (EventHandler)Delegate.Remove(oldVal, value);
					handler = System.Threading.Interlocked.CompareExchange( ref _textChangedHandler, newVal, oldVal );
				} 
				while ( handler != oldVal );
			}
		}

		/// <summary>
		/// Raises the <see cref="E:TextChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// Inherits this class and override this method to add specific
		/// processing when the event is raised.
		/// </remarks>	
		protected virtual void OnTextChanged(EventArgs e)
		{      
			if (_textChangedHandler != null)
				_textChangedHandler(this, e);

			Refresh();
		}

		/// <summary>
		/// Occurs when the <see cref="ForeColor"/> property value changed.
		/// </summary>
		/// <remarks>
		/// An event of this type is raised when the <see cref="ForeColor"/> property
		/// changed.
		/// </remarks>
		/// <seealso cref="ForeColor" property/>
		public event EventHandler ForeColorChanged
		{
			add
			{
				EventHandler handler = _foreColorChangedHandler;
				EventHandler oldVal;
				do 
				{
					oldVal = handler;
					EventHandler newVal = (EventHandler)Delegate.Combine(oldVal, value);
					handler = System.Threading.Interlocked.CompareExchange( ref _foreColorChangedHandler, newVal, oldVal );
				} 
				while ( handler != oldVal );
			}
			remove
			{
				EventHandler handler = _foreColorChangedHandler;
				EventHandler oldVal;
				do 
				{
					oldVal = handler;
					EventHandler newVal = (EventHandler)Delegate.Remove(oldVal, value);
					handler = System.Threading.Interlocked.CompareExchange( ref _foreColorChangedHandler, newVal, oldVal );
				} 
				while ( handler != oldVal );
			}
		}

		/// <summary>
		/// Raises the <see cref="E:ForeColorChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// Inherits this class and override this method to add specific
		/// processing when the event is raised.
		/// </remarks>	
		protected virtual void OnForeColorChanged(EventArgs e)
		{      
			if (_foreColorChangedHandler != null)
				_foreColorChangedHandler(this, e);

			Refresh();
		}

		/// <summary>
		/// Occurs when the <see cref="TextAlign"/> property value changed.
		/// </summary>
		/// <remarks>
		/// An event of this type is raised when the <see cref="TextAlign"/> property
		/// changed.
		/// </remarks>
		/// <seealso cref="TextAlign" property/>
		public event EventHandler TextAlignChanged
		{
			add
			{
				EventHandler handler = _textAlignChangedHandler;
				EventHandler oldVal;
				do 
				{
					oldVal = handler;
					EventHandler newVal = (EventHandler)Delegate.Combine(oldVal, value);
					handler = System.Threading.Interlocked.CompareExchange( ref _textAlignChangedHandler, newVal, oldVal );
				} 
				while ( handler != oldVal );
			}
			remove
			{
				EventHandler handler = _textAlignChangedHandler;
				EventHandler oldVal;
				do 
				{
					oldVal = handler;
					EventHandler newVal = (EventHandler)Delegate.Remove(oldVal, value);
					handler = System.Threading.Interlocked.CompareExchange( ref _textAlignChangedHandler, newVal, oldVal );
				} 
				while ( handler != oldVal );
			}
		}

		/// <summary>
		/// Raises the <see cref="E:TextAlignChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// Inherits this class and override this method to add specific
		/// processing when the event is raised.
		/// </remarks>	
		protected virtual void OnTextAlignChanged(EventArgs e)
		{      
			if (_textAlignChangedHandler != null)
				_textAlignChangedHandler(this, e);

			Refresh();
		}
		
		#endregion Events 
		#region Constructors (2) 

		/// <summary>
		/// Initializes a new instance of the UIElement class.
		/// </summary>
		public UIElement()
		{			
			// An element built this way has zero size until Size or ResetDefault sets one.
			bounds = Rectangle.Empty;
		}

		/// <summary>
		/// Initialize a new instance of the UIElement class.
		/// </summary>
		/// <param name="rect">A <see cref="System.Drawing.Rectangle"/> that represents the location and size of the UI element.</param>
		public UIElement( Rectangle rect )
		{
			bounds = rect;
		}

		#endregion Constructors 
		#region Properties (13) 

		/// <summary>
		/// Gets the size and location of the UI element.
		/// </summary>
		[Browsable( false ) ]
		public Rectangle ClientRectangle
		{
			get
			{
				// The origin is fixed at (0, 0) and the size is the element's own: bounds of (40,
				// 10, 62, 23) give (0, 0, 62, 23). Subclass OnPaint methods draw into this
				// rectangle.
				return new Rectangle( new Point( 0, 0), bounds.Size );
			}
		}

		/// <summary>
		/// Gets or sets the x-coordinate of the UI element's location.
		/// </summary>
		[Browsable( false )]
		public int Left
		{
			get
			{
				return bounds.Left;
			}
			set
			{
				// Rectangle is a struct, so editing the copy changes nothing until
				// InternalSetRectangle stores it and notifies the owner. Left and Top accept any
				// value, with no range check.
				Rectangle rect = bounds;
				rect.X = value;
				InternalSetRectangle( rect );
			}
		}
		
		/// <summary>
		/// Gets or sets the y-coordinate of the UI element's location.
		/// </summary>
		[Browsable( false )]
		public int Top
		{
			get
			{
				return bounds.Top;
			}
			set
			{
				Rectangle rect = bounds;
				rect.Y = value;
				InternalSetRectangle( rect );
			}
		}
		
		/// <summary>
		/// Gets the right x-coordinate of the UI element according to its location and width.
		/// </summary>
		[Browsable( false )]
		public int Right
		{
			get
			{
				return bounds.Right;
			}
		}

		/// <summary>
		/// Gets the bottom y-coordinate of the UI element according to its location and height.
		/// </summary>
		[Browsable( false )]
		public int Bottom
		{
			get
			{
				return bounds.Bottom;
			}
		}

		/// <summary>
		/// Gets or sets the width of the UI element.
		/// </summary>
		[Browsable( false )]
		public int Width
		{
			get
			{
				return bounds.Width;
			}
			set
			{
                // Each side is limited to 1 through 2880. For example, Width = 0 or Width = 3000
                // throws before bounds changes.
                if (value <= 0 || value > 2880 )
				{
					throw new ArgumentOutOfRangeException( C1.Util.Localization.Localizer.GetPhrase( "Please use value between 1 and 2880 for Width and Height." ) );
				}

				Rectangle rect = bounds;
				rect.Width = value;
				// Only the size is passed on; the location stays as it is.
				ApplySize(rect.Size, true); 
			}
		}
		
		/// <summary>
		/// Gets or sets the height of the UI element.
		/// </summary>
		[Browsable( false )]
		public int Height
		{
			get
			{
				return bounds.Height;
			}
			set
			{
                if (value <= 0 || value > 2880)
				{
					throw new ArgumentOutOfRangeException( C1.Util.Localization.Localizer.GetPhrase( "Please use value between 1 and 2880 for Width and Height." ) );
				}

				Rectangle rect = bounds;
				rect.Height = value;
				ApplySize(rect.Size, true); 
			}
		}
		
		/// <summary>
		/// Gets or sets the location of the UI element.
		/// </summary>
		[C1.Util.Localization.C1Description( "Gets or sets the location of the UI element." ) ]
		[NotifyParentProperty( true ) ]
		[RefreshProperties( RefreshProperties.All )]
		public Point Location
		{
			get 
			{ 
				return bounds.Location;
			}
			set 
			{
				Rectangle rect = bounds;
				rect.Location = value;
				InternalSetRectangle( rect );
			}
		}

		/// <summary>
		/// Gets or sets the size of the UI element.
		/// </summary>
		[NotifyParentProperty( true ) ]
		[C1.Util.Localization.C1Description( "Gets or sets the size of the UI element." )]
		[RefreshProperties( RefreshProperties.All )]
		public Size Size
		{
			get
			{
				return bounds.Size;
			}
			set
			{
				// Both sides are checked before either is applied, so a Size of (100, 0) throws
				// and leaves the element unchanged.
				if (value.Width <= 0 || value.Width > 2880 ||
					value.Height <= 0 || value.Height > 2880)
				{
					throw new ArgumentOutOfRangeException( C1.Util.Localization.Localizer.GetPhrase( "Please use value between 1 and 2880 for Width and Height." ) );
				}

				ApplySize(value, true);
			}
		}

		/// <summary>
		/// Gets or sets the text of the UI element.
		/// </summary>
		[C1.Util.Localization.C1Description( "Gets or sets the text of the UI element." ) ]
		public virtual string Text
		{			
			get
			{
				return caption;
			}
			set
			{
				// Assigning an equal string raises nothing. When caption is null the check is
				// skipped, so assigning null again still raises TextChanged.
				if (caption != null && caption.Equals(value))
					return;

				caption = value;
				OnTextChanged( EventArgs.Empty );
			}
		}
		
		/// <summary>
		/// Gets or sets the font of the UI element.
		/// </summary>
		[C1.Util.Localization.C1Description( "Gets or sets the font of the UI element." ) ]
		[RefreshProperties( RefreshProperties.All )]
		public virtual Font Font
		{			
			get
			{
				if (customFont != null)
					return customFont;

				return DefaultFont;
			}
			set
			{
				// The same short-cut applies only while a custom font is set; assigning null while
				// customFont is already null still raises FontChanged.
				if (customFont != null && customFont.Equals(value))
					return;
				
				Font oldVal = customFont ;
				customFont = value;

				// If OnFontChanged throws, whether from a subscriber or from the repaint, the
				// previous font is put back and the exception goes no further. Handlers that
				// already ran have seen the new font.
				try 
				{
					OnFontChanged( EventArgs.Empty );
				}
				catch
				{
					customFont = oldVal;
				}

			}
		}

		/// <summary>
		/// Gets or sets the fore ground color of the UI element.
		/// </summary>
		[C1.Util.Localization.C1Description( "Gets or sets the fore ground color of the UI element." ) ]
		[DefaultValue( typeof( Color ), "ControlText" ) ]
		public virtual Color ForeColor
		{			
			get
			{
				// An Empty colour is treated as unset. After ResetDefault, the element therefore
				// follows the owner's fore colour, or Control.DefaultForeColor when it has no
				// owner.
				if (textColor != Color.Empty)
					return textColor;

				return DefaultForeColor;
			}
			set
			{
				if (!textColor.Equals(value))
				{
					textColor = value;
					OnForeColorChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Gets or sets the text alignment of the UI element.
		/// </summary>
		[DefaultValue( ContentAlignment.MiddleCenter ) ]
		public virtual ContentAlignment TextAlign
		{			
			get
			{
				return textAlignment;
			}
			set
			{
				if (textAlignment != value)
				{
					textAlignment = value;
					OnTextAlignChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// Gets or sets the visibility of the UI element.
		/// </summary>
		[C1.Util.Localization.C1Description( "Gets or sets the visibility of the UI element." ), DefaultValue( true ) ] 
		public virtual bool Visible
		{			
			get
			{
				return isVisible;
			}
			set
			{
				if (value != isVisible)
				{
					isVisible = value;
					// Visibility counts as a layout change: the owner is told with the name
					// "Visible" and lays out again. An element without an owner just stores the
					// flag.
					if( owner != null )
					{
						owner.OnUIElementChanged( this, "Visible" );
						owner.UpdateLayout();
					}
				}			 
			}
		}
		
		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		[Browsable( false )]
		public virtual Size DefaultSize
		{
			get
			{
				// Size that ResetDefault applies; subclasses return their own.
				return new Size( 2, 2 );
			}			 
		}
		
		/// <summary>
		/// Gets the font currently specified for the UI element.
		/// </summary>
		[Browsable( false )]
		public virtual Font DefaultFont
		{
			get
			{
				if (owner != null)
				{
					return owner.Font;
				}

				return Control.DefaultFont;
			}
		}

		/// <summary>
		/// Gets the fore ground color currently specified for the UI element.
		/// </summary>
		[Browsable( false )]
		public virtual Color DefaultForeColor
		{
			get
			{
				if (owner != null)
				{
					return owner.ForeColor;
				}

				return Control.DefaultForeColor;
			}
		}
		#endregion Properties 
		#region Methods (19) 

		// Public Methods (7) 

		/// <summary>
		/// Raises the <see cref="M:Paint"/> event.
		/// </summary>
		/// <remarks>
		/// Inherits this class and override this method to add specific
		/// processing when the event is raised.
		/// </remarks>
		public virtual void OnPaint(PaintEventArgs e)
		{
			// The base paint only draws the selection frame. Subclasses draw their content first
			// and call this last so that the frame lies on top.
			if( selected )
				DrawSelector( e.Graphics, ClientRectangle );
		}

		/// <summary>
		/// Draws the selector around the UIElement if it's selected.
		/// </summary>
		/// <param name="graphics">Graphics to use for drawing</param>
		/// <param name="rectangle">Selection rectangle</param>
		internal virtual void DrawSelector( Graphics graphics, Rectangle rectangle )
		{
			// Inflating by 3 on each side and cutting out the original rectangle leaves a 3-pixel
			// ring just outside the element. For (0, 0, 62, 23), the outer rectangle is (-3, -3,
			// 68, 29).
			Rectangle selectedRectangle = rectangle;
			
			selectedRectangle.Inflate(3, 3);
			Region selectorRegion = new Region( selectedRectangle );
			selectorRegion.Exclude(rectangle);
			graphics.FillRegion(selectionBrush, selectorRegion);
			// A Region wraps a GDI+ object, so it is disposed as soon as the fill is done.
			selectorRegion.Dispose();
		}
		/// <summary>
		/// Forces the UI element to invalidate and immediately repaint itself and any child UI element.	
		/// </summary>
		public virtual void Refresh()
		{
			// A change to one element repaints the whole owning panel; an element without an owner
			// skips the repaint.
			if (owner != null)
				owner.Refresh();
		}

		/// <summary>
		/// Called when the object was attached to the slide.
		/// </summary>
		protected internal virtual void OnAttached()
		{}
		
		/// <summary>
		/// Called when the object was removed from the slide.
		/// </summary>
		protected internal virtual void OnRemoved()
		{}

		/// <summary>
		/// Resets all values to default value.
		/// </summary>
		protected internal virtual void ResetDefault()
		{
			// Each assignment goes through its setter, so the owner is notified and subclass
			// overrides take part. Color.Empty and a null font make the element inherit the
			// owner's colour and font again.
			Size = DefaultSize;
			ForeColor = Color.Empty;
			Font = null;
            ForeColor = Color.Empty;
            TextAlign = ContentAlignment.MiddleCenter;
		}

		internal void CopyTo(Entity entity)
		{
			// Values are read through the getters, so the entity receives the effective font and
			// colour, including ones inherited from the owner.
			entity.Location = Location;
			entity.Size = Size;
			entity.Text = Text;
			entity.ForeColor = ForeColor;
			entity.Font = Font;
			entity.TextAlign = TextAlign;
			entity.Visible = Visible;
		}

		internal void CopyFrom(Entity entity)
		{			
			// Location and size are not copied back. Each value that differs goes through its
			// setter and raises its change event and a repaint.
			Text = entity.Text;
			ForeColor = entity.ForeColor;
			Font = entity.Font;
			TextAlign = entity.TextAlign;
			Visible = entity.Visible;
		}

        // Internal Methods (3) 

        /// <summary>
        /// Forces the UI element to set rectangle internally
        /// </summary>
        public void InternalSetRectangle(Rectangle rect)
        {
            // An equal rectangle returns early without notifying anyone. Any other change,
            // including a change of location alone, is reported to the owner as "Size" and
            // followed by a layout update.
            if (bounds.Equals(rect))
                return;

            bounds = rect;
            if (owner != null)
            {
                owner.OnUIElementChanged(this, "Size");
                owner.UpdateLayout();
            }
        }

        /// <summary>
        /// Forces the UI element to set size internally
        /// </summary>
        internal void ApplySize(Size size, bool raiseSizeChanged)
        {
            // Compares and replaces only the size, leaving the location as it is. The callers
            // range-check the value first; this method does not.
            if (bounds.Size.Equals(size))
                return;
            
			bounds.Size = size;
            if (owner != null)
            {
                owner.OnUIElementChanged(this, "Size");
                owner.UpdateLayout();
            }
        }
#endregion Methods 
    }
}
