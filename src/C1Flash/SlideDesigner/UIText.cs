/*
 * Slide element showing a plain string inside a dotted outline. With AutoSize on, it resizes
 * itself to the measured text whenever the text or font changes and when it joins a slide.
 * Measuring needs the owner's window, so an element that is empty or has no owner falls back to 2
 * × 2.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.C1Flash.SlideDesigner
{
	/// <summary>
	/// Summary description for UIText.
	/// </summary>
	public class UIText : UIElement
	{
		#region Fields (1) 

		/// <summary>
		/// Off by default, so the element keeps the rectangle it was given until AutoSize is turned
		/// on.
		/// </summary>
		bool _autoSize = false;
		
		#endregion Fields 
		#region Constructors (1) 

		/// <summary>
		/// Initialize a new instance of UIText class.
		/// </summary>
		/// <param name="rect">A <see cref="System.Drawing.Rectangle"/> represents the location and size of the text element.</param>
		/// <param name="text">Text content</param>
		public UIText( Rectangle rect, string text ) : base( rect )
		{
			// Goes through the setter, which raises TextChanged. AutoSize is still false here and
			// the owner is null, so the rectangle is kept and nothing repaints.
			Text = text;
		}

		#endregion Constructors 
		#region Properties (6) 

		/// <summary>
		/// Gets or sets the value determines whether the UI element resize itself automatically base on its content.
		/// </summary>
		[C1.Util.Localization.C1Description( "Gets or sets the value determines whether the UI element resize itself automatically base on its content." ) ]
		[Browsable( false )]
		public virtual bool AutoSize
		{			
			get
			{
				return _autoSize;
			}
			set
			{
				if (value != _autoSize)
				{
					_autoSize = value;
					// Turning AutoSize on resizes at once; turning it off keeps the current size.
					EnsureAutoSize();
				}
			}
		}

		/// <summary>
		/// Gets or sets the text alignment of the UI element.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false ) ]
		public override ContentAlignment TextAlign
		{			
			get
			{
				return base.TextAlign;
			}
			set
			{
				base.TextAlign = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the visibility of the UI element.
		/// </summary>
		[C1.Util.Localization.C1Description( "Gets or sets the visibility of the UI element." ), Browsable( false ) ] 
		public override bool Visible
		{			
			get
			{
				return base.Visible;
			}
			set
			{
				base.Visible = value;
			}
		}
		#endregion Properties 
		#region Methods (6) 

		// Private Methods (2) 

        private void EnsureAutoSize()
		{
            if (_autoSize)
            {
                Size = DefaultSize;              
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
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
			// The text is already stored when this runs, so the resize measures the new string.
			EnsureAutoSize();
		}
		/// <summary>
		/// Raises the <see cref="E:FontChanged"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		/// <remarks>
		/// Inherits this class and override this method to add specific
		/// processing when the event is raised.
		/// </remarks>	
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			EnsureAutoSize();
			Refresh();
		}
		
		// Public Methods (4) 

		/// <summary>
		/// Gets the default size of the text.
		/// </summary>
		[Browsable( false )]
        public override Size DefaultSize
		{
            get
			{			
				string s = Text;
				if (s == null || s.Length == 0)
				{
					return base.DefaultSize;
				}

				if (owner == null)
				{
					return base.DefaultSize;
				}

				// A Graphics created from the owner's window handle measures the string in the
				// current font; it is disposed straight after measuring.
				Graphics g = Graphics.FromHwnd(owner.Handle);
				SizeF sf = g.MeasureString(s, Font);
				
				g.Dispose();
                // The measured size is truncated and then padded by 4 across and 2 down: a
                // measurement of 57.6 × 13.8 gives 61 × 15.
                return new Size((int)sf.Width + 4, (int)sf.Height + 2);
			}
		}

		/// <summary>
		/// Called when the object was attached to the slide.
		/// </summary>
		protected internal override void OnAttached()
		{
			// Resizes on attach because DefaultSize needs the owner, which the collection sets
			// just before this call.
			EnsureAutoSize();
		}
		
		/// <summary>
		/// Raises the <see cref="M:Paint"/> event.
		/// </summary>
		/// <remarks>
		/// Inherits this class and override this method to add specific
		/// processing when the event is raised.
		/// </remarks>	
		public override void OnPaint( PaintEventArgs e )
		{
			// Draw the content
			Rectangle rect = ClientRectangle;
			string s = Text;
			if (s != null && s.Length != 0)
			{				
				// The text is drawn with the effective fore colour and font, wrapped within the
				// client rectangle; nothing is drawn for an empty string.
				SolidBrush brClr = new SolidBrush( ForeColor );
				e.Graphics.DrawString(s, Font, brClr, ClientRectangle, StringFormat.GenericDefault );
				brClr.Dispose();
			}	

			// Draw the dot outline
			rect.Width -= 1;
			// Like the width above, the height shrinks by one because a rectangle drawn with a
			// 1-pixel pen covers size + 1 pixels. A 61 × 15 element therefore gets an outline
			// spanning 0 to 60 across and 0 to 14 down.
			rect.Height -= 1;
			Pen pen = new Pen(Color.Black, 1.0f);
			pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			e.Graphics.DrawRectangle( pen, rect);
			pen.Dispose();
			
			// The base paint adds the selection frame last, just outside the dotted outline.
			base.OnPaint (e);
		}
		#endregion Methods 
	}
}
