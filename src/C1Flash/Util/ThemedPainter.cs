/*
 * Paints combo-box buttons, push buttons, check boxes, tree glyphs, header items and text-box
 * borders for custom-drawn controls. Each Draw method first checks whether visual styles are
 * active and, if so, paints with the matching renderer and returns true. Otherwise most of them
 * fall back to classic ControlPaint or NativeMethods.DrawBorder3D drawing and return false, so
 * callers can tell which path ran. The painter keeps no state, so Reset and Dispose have nothing
 * to do.
 */
namespace C1.C1Flash.Util
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;

	class ThemedPainter : IDisposable
	{
		#region Theme Layout & Other

		// Determines whether a visual style for the current application is active.
		internal bool UseVisualStyles()
		{
			return Application.RenderWithVisualStyles;
		}

		internal void Reset()
		{
		}

		internal bool DrawComboBoxButton(Graphics g, Rectangle rect, ButtonState state)
		{
			// The combo button also needs ComboBoxRenderer.IsSupported, and the styled path always
			// draws ComboBoxState.Normal, so state only matters for the fallback.
			if(UseVisualStyles() && ComboBoxRenderer.IsSupported) 
			{
				ComboBoxRenderer.DrawDropDownButton(g, rect, ComboBoxState.Normal);
				return true;
			}

			// Default
			ControlPaint.DrawComboButton(g, rect, state);
			return false;
		}
		
		internal bool DrawPushButton(Graphics g, Rectangle rect, ButtonState state)
		{
			if(UseVisualStyles()) 
			{
				var bs = PushButtonState.Normal;

				// Pushed maps to Pressed and Flat to Hot; every other ButtonState stays Normal.
				switch(state) 
				{
					case ButtonState.Pushed:
						bs = PushButtonState.Pressed;
						break;
					case ButtonState.Flat:
						bs = PushButtonState.Hot;
						break;
				}
				
				ButtonRenderer.DrawButton(g, rect, bs); 

				return true;
			}
	
			// Default
			ControlPaint.DrawButton(g, rect, state);
			return false;
		}

		internal bool DrawCheckBox(Graphics g, Rectangle rect, CheckState state)
		{
			if(UseVisualStyles()) 
			{
				// The themed box is drawn at rect.Location at the theme's own glyph size, so
				// rect's size is ignored here.
				switch(state)
				{
					case CheckState.Checked:
						CheckBoxRenderer.DrawCheckBox(g, rect.Location, CheckBoxState.CheckedNormal);
						break;
					case CheckState.Indeterminate:
						CheckBoxRenderer.DrawCheckBox(g, rect.Location, CheckBoxState.MixedNormal);
						break;
					case CheckState.Unchecked:
						CheckBoxRenderer.DrawCheckBox(g, rect.Location, CheckBoxState.UncheckedNormal);
						break;
				}

				return true;
			}

			// Default
			var bs = ButtonState.Normal;
			if(state == CheckState.Checked)
				bs = ButtonState.Checked;
			if(state == CheckState.Indeterminate)
				bs = ButtonState.Inactive;

			ControlPaint.DrawCheckBox(g, rect, bs);
			return false;
		}

		internal bool DrawTreeGlyph(Graphics g, Rectangle rect, bool isExpand)
		{
			if(UseVisualStyles()) 
			{
				// An expandable node (isExpand true) gets the Closed glyph.
				var ch = isExpand ? 
					VisualStyleElement.TreeView.Glyph.Closed 
					: VisualStyleElement.TreeView.Glyph.Opened;

				// If the current theme lacks the element, nothing is drawn but the method goes on
				// as usual.
				if(VisualStyleRenderer.IsElementDefined(ch))
				{
					var vsr = new VisualStyleRenderer(ch);
					vsr.DrawBackground(g, rect, Rectangle.Truncate(g.ClipBounds));
				}
			}

			// Always false, and without visual styles no glyph is drawn at all.
			return false;
		}

		internal bool DrawHeaderItem(Graphics g, Rectangle rect, Brush hBack, Border3DStyle hBorderStyle, int state)
		{
			if(UseVisualStyles())
			{
				// A state of 1 gives the Normal item; any other value gives Hot.
				var ch = (state == 1) ?
					VisualStyleElement.Header.Item.Normal
					: VisualStyleElement.Header.Item.Hot;

				if(VisualStyleRenderer.IsElementDefined(ch))
				{
					var vsr = new VisualStyleRenderer(ch);
					vsr.DrawBackground(g, rect, Rectangle.Truncate(g.ClipBounds));
				}
				
				return true;
			}

			if(hBack != null)
				g.FillRectangle(hBack, rect);

			// Adjust is skipped because DrawBorder3D throws ArgumentException for any style it
			// does not handle.
			if(hBorderStyle != Border3DStyle.Adjust)
				NativeMethods.DrawBorder3D(g, rect, hBorderStyle);

			// Default
			return false;
		}
		
		internal bool DrawTextBoxBorder(Graphics g, Rectangle rect, bool enabled)
		{
			if(UseVisualStyles())
			{
				var ch = enabled ? 
					VisualStyleElement.TextBox.TextEdit.Normal 
					: VisualStyleElement.TextBox.TextEdit.Disabled;

				if(VisualStyleRenderer.IsElementDefined(ch))
				{
					var vsr = new VisualStyleRenderer(ch);
					// The solid border takes its color from the theme, not from
					// SystemColors.WindowFrame.
					var color = vsr.GetColor(ColorProperty.BorderColor);
					ControlPaint.DrawBorder(g, rect, color, ButtonBorderStyle.Solid);
				}

				return true;
			}

			// Default
			ControlPaint.DrawBorder(g, rect, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
			return false;
		}
		#endregion

		internal ThemedPainter() {}

		void IDisposable.Dispose() {}
	}
}
