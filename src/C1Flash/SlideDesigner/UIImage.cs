/*
 * Slide element that shows a picture stretched to its bounds, with the selection frame drawn on
 * top. Its natural size comes from the image. The text-related properties are hidden from the
 * property grid and from editors but still work through the base class.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.C1Flash.SlideDesigner
{
	/// <summary>
	/// UIImage.
	/// </summary>
	public class UIImage : UIElement
	{
		#region Fields (1) 

		/// <summary>
		/// May be null, in which case the element paints only the selection frame and falls back to
		/// the base 2 × 2 size.
		/// </summary>
		internal Image image = null;
		
		#endregion Fields 
		#region Constructors (1) 

		/// <summary>
		/// Initialize a new instance of the UIImage class.
		/// </summary>
		/// <param name="rect">A <see cref="System.Drawing.Rectangle"/> represents the size and location of the UI element.</param>
		/// <param name="image">Image to put in the UI element.</param>
		public UIImage( Rectangle rect, Image image ) : base( rect )
		{
			this.image = image;
		}

		#endregion Constructors 
		#region Properties (6) 

		/// <summary>
		/// Gets the default size of the image.
		/// </summary>
		public override Size DefaultSize
		{
			get
			{
				// ResetDefault sizes the element to the image's own size, and the Size setter's
				// 1-to-2880 check still applies. Resetting with an image wider or taller than 2880
				// therefore throws ArgumentOutOfRangeException.
				if (image != null)
					return image.Size;

				return base.DefaultSize;
			}
		}
		
		/// <summary>
		/// Gets or sets the font of the UI element.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public override Font Font
		{			
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the text of the UI element.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public override string Text
		{			
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the text alignment UI element.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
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
		/// Gets or sets the fore ground color of the UI element.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		public override Color ForeColor
		{
			
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}
		#endregion Properties 
		#region Methods (1) 

		// Public Methods (1) 

        /// <summary>
        /// Raises the <see cref="M:Paint"/> event.
        /// </summary>
        /// <remarks>
        /// Inherits this class and override this method to add specific
        /// processing when the event is raised.
        /// </remarks>
        public override void OnPaint(PaintEventArgs e)
        {
            if (image != null)
            {
                // Drawing into the client rectangle scales the image to the element's size, so a
                // 100 × 50 image in a 200 × 50 element appears stretched to double width.
                e.Graphics.DrawImage(image, ClientRectangle);
            }

            base.OnPaint(e);
        }
		
		#endregion Methods 
	}
}
