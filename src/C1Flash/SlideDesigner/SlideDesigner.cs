/*
 * The slide designer dialog opened by the "Design..." verb. On opening it copies the slide's size,
 * delay, background colour, mode, navigation buttons, header, footer and page number into a
 * SlideDesignerPanel as working copies; the selected element is edited in a property grid, and
 * "Slide Size..." opens SlideSizeForm on the panel. Only OK writes the working copies back to the
 * slide; Cancel leaves it as it was.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.C1Flash.SlideDesigner
{
	/// <summary>
	/// Dialog that edits the layout of a <see cref="C1FlashSlide"/>.
	/// </summary>
	internal class SlideDesigner : Form
	{
		C1FlashSlide _slide;
		UIElement _firstButton;
		UIElement _prevButton;
		UIElement _nextButton;
		UIElement _lastButton;
		UIText _pageHeader;
		UIText _pageFooter;
		UIText _pageNumber;

		/// <summary>
		/// Initializes the dialog with the values of the slide.
		/// </summary>
		public SlideDesigner(C1FlashSlide slide)
		{
			_slide = slide;
			InitializeComponent();

			// UI layout localization support
			C1.Util.Localization.Localizer.LocalizeNamedControl(this, this.components);

			_panel.SetSlideSize(new Size(slide.Width, slide.Height));
			_panel.SlideDelay = slide.Interval / 1000m;
			// The slide's colour is Empty until set; the designer shows it as the white the movie
			// gets.
			Color color = slide.BackgroundColor;
			_panel.BackColor = color.IsEmpty ? Color.White : color;
			_panel.SlideMode = slide.SlideMode;

			_firstButton = AddButton(slide.FirstButton, ButtonType.First);
			_prevButton = AddButton(slide.PrevButton, ButtonType.Back);
			_nextButton = AddButton(slide.NextButton, ButtonType.Next);
			_lastButton = AddButton(slide.LastButton, ButtonType.Last);
			_pageHeader = AddText(slide.PageHeader);
			_pageFooter = AddText(slide.PageFooter);
			_pageNumber = AddText(slide.PageNumber);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The button images were loaded for this dialog only.
				foreach (UIElement el in _panel.Elements)
				{
					UIImage image = el as UIImage;
					if (image != null && image.image != null)
						image.image.Dispose();
				}
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new Container();
			this._panel = new SlideDesignerPanel(_slide);
			this._grid = new PropertyGrid();
			this._bottom = new Panel();
			this._btnSize = new Button();
			this._btnOk = new Button();
			this._btnCancel = new Button();
			this._bottom.SuspendLayout();
			this.SuspendLayout();
			//
			// _panel
			//
			this._panel.Dock = DockStyle.Fill;
			this._panel.Name = "slidePanel";
			this._panel.TabIndex = 0;
			this._panel.ElementChanged += new EventHandler(this.OnElementChanged);
			//
			// _grid
			//
			this._grid.Dock = DockStyle.Right;
			this._grid.Name = "propertyGrid";
			this._grid.Size = new Size(240, 520);
			this._grid.TabIndex = 1;
			this._grid.ToolbarVisible = false;
			//
			// _btnSize
			//
			this._btnSize.Location = new Point(8, 9);
			this._btnSize.Name = "btnSlideSize";
			this._btnSize.Size = new Size(100, 23);
			this._btnSize.TabIndex = 0;
			this._btnSize.Text = "Slide Size...";
			this._btnSize.Click += new EventHandler(this.OnSlideSize_Click);
			//
			// _btnOk
			//
			this._btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this._btnOk.DialogResult = DialogResult.OK;
			this._btnOk.Location = new Point(626, 9);
			this._btnOk.Name = "btnOk";
			this._btnOk.Size = new Size(87, 23);
			this._btnOk.TabIndex = 1;
			this._btnOk.Text = "&OK";
			this._btnOk.Click += new EventHandler(this.OnOk_Click);
			//
			// _btnCancel
			//
			this._btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this._btnCancel.DialogResult = DialogResult.Cancel;
			this._btnCancel.Location = new Point(723, 9);
			this._btnCancel.Name = "btnCancel";
			this._btnCancel.Size = new Size(87, 23);
			this._btnCancel.TabIndex = 2;
			this._btnCancel.Text = "&Cancel";
			//
			// _bottom
			//
			this._bottom.Controls.AddRange(new Control[] { this._btnSize, this._btnOk, this._btnCancel });
			this._bottom.Dock = DockStyle.Bottom;
			this._bottom.Name = "buttonPanel";
			this._bottom.Size = new Size(820, 40);
			this._bottom.TabIndex = 2;
			//
			// SlideDesigner
			//
			this.AcceptButton = this._btnOk;
			this.CancelButton = this._btnCancel;
			this.ClientSize = new Size(820, 560);
			// The fill control comes first, so it is docked last, into the space left over.
			this.Controls.AddRange(new Control[] { this._panel, this._grid, this._bottom });
			this.MinimizeBox = false;
			this.Name = "SlideDesigner";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "C1FlashSlide Designer";
			this._bottom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region UI Controls
		SlideDesignerPanel _panel;
		PropertyGrid _grid;
		Panel _bottom;
		Button _btnSize;
		Button _btnOk;
		Button _btnCancel;
		Container components;
		#endregion

		/// <summary>
		/// Adds a navigation button: drawn with its text for image index 0, else as its image.
		/// </summary>
		UIElement AddButton(Entity entity, ButtonType type)
		{
			Rectangle rect = new Rectangle(entity.Location, entity.Size);
			int index = _slide.ImageIndex;
			UIElement el;
			if (index == 0)
				el = new UIButton(rect, null);
			else
				el = new UIImage(rect, _slide.LoadButtonImage(index, type, ButtonState.Normal));
			el.CopyFrom(entity);
			// A button without text shows its type's name in the movie; the designer shows it too.
			if (el.Text == null)
				el.Text = type.ToString().ToUpper();
			_panel.Elements.Add(el);
			return el;
		}

		UIText AddText(StaticText text)
		{
			UIText el = new UIText(new Rectangle(text.Location, text.Size), text.Text);
			el.CopyFrom(text);
			_panel.Elements.Add(el);
			return el;
		}

		static void SaveButton(UIElement el, Entity entity, ButtonType type)
		{
			el.CopyTo(entity);
			if (entity.Text == type.ToString().ToUpper())
				entity.Text = null;
		}

		#region Eventhandling
		private void OnElementChanged(object sender, EventArgs e)
		{
			// Edits made in the grid refresh it themselves; drags on the panel refresh it here.
			if (_grid.SelectedObject != _panel.SelectedElement)
				_grid.SelectedObject = _panel.SelectedElement;
			else if (!_grid.ContainsFocus)
				_grid.Refresh();
		}

		private void OnSlideSize_Click(object sender, EventArgs e)
		{
			// SlideSizeForm writes straight into the panel, so the slide still changes only on OK.
			using (SlideSizeForm form = new SlideSizeForm(_panel))
			{
				form.ShowDialog(this);
			}
		}

		private void OnOk_Click(object sender, EventArgs e)
		{
			Size size = _panel.GetSlideSize();
			_slide.Width = size.Width;
			_slide.Height = size.Height;
			_slide.Interval = (int)Math.Round(_panel.SlideDelay * 1000);
			_slide.BackgroundColor = _panel.BackColor;
			_slide.SlideMode = _panel.SlideMode;

			SaveButton(_firstButton, _slide.FirstButton, ButtonType.First);
			SaveButton(_prevButton, _slide.PrevButton, ButtonType.Back);
			SaveButton(_nextButton, _slide.NextButton, ButtonType.Next);
			SaveButton(_lastButton, _slide.LastButton, ButtonType.Last);
			_pageHeader.CopyTo(_slide.PageHeader);
			_pageFooter.CopyTo(_slide.PageFooter);
			_pageNumber.CopyTo(_slide.PageNumber);
		}
		#endregion
	}
}
