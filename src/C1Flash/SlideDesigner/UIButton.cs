/*
 * Slide element shown as a push button. The owning panel draws the button face with the element's
 * text, font, colour and alignment, and the base class adds the selection frame on top. After a
 * reset, the button is 62 × 23.
 */
using System.Drawing;
using System.Windows.Forms;

namespace C1.C1Flash.SlideDesigner
{
	/// <summary>
	/// Summary description for UIButton.
	/// </summary>
	public class UIButton : UIElement
	{
		/// <summary>
		/// Initialize a new instance of UIButton class.
		/// </summary>
		/// <param name="rect">A <see cref="System.Drawing.Rectangle"/> represents the location and size of the button.</param>
		/// <param name="text">Text to label on the button.</param>
		public UIButton( Rectangle rect, string text ) : base( rect )
		{
			// The text is written to the field directly, so construction raises no TextChanged
			// event and no repaint.
			caption = text;
		}

		/// <summary>
		/// Gets default size of the button.
		/// </summary>
		public override Size DefaultSize
		{
			get
			{
				return new Size( 62, 23 );
			}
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
            // Painting goes through the owner, so the button can be painted only once it is
            // attached. It is drawn in the Normal state whether or not it is selected.
            owner.DrawButton( e.Graphics, ClientRectangle, Text, Font, ForeColor, TextAlign, ButtonState.Normal );
			base.OnPaint (e);
		}

		/// <summary>
		/// Gets or sets the font of the UI element.
		/// </summary>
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
		/// Gets or sets the fore ground color of the UI element.
		/// </summary>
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

	}
}
