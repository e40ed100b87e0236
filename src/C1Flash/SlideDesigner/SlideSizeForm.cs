/*
 * Edits a slide designer panel's slide size, delay, slide mode and background colour. OnLoad
 * copies the panel's current values into the controls, and the Validating handlers keep each
 * number in range while the user edits. The OK handler writes every value back to the panel and
 * repaints it. Make Default and the colour swatch change only the controls, so the panel keeps its
 * settings unless OK is clicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace C1.C1Flash.SlideDesigner
{
	/// <summary>
	/// Summary description for SlideSize.
	/// </summary>
	internal class SlideSizeForm : Form
	{
		/// <summary>
		/// Panel that OnLoad reads from and the OK handler writes to; it must be non-null for the
		/// dialog to load.
		/// </summary>
		SlideDesignerPanel _slidePanel;

		public SlideSizeForm( SlideDesignerPanel slidePanel )
		{
			_slidePanel = slidePanel;

			// Runs before localization so that the named controls passed to the localizer already
			// exist.
			InitializeComponent();

			// UI layout localization support
			C1.Util.Localization.Localizer.LocalizeNamedControl( this, this.components );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.numDelay = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.numHeight = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.numWidth = new System.Windows.Forms.NumericUpDown();
			this.panelColor = new System.Windows.Forms.Panel();
			this.label4 = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnDefault = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.cbSlideMode = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.numDelay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
			this.SuspendLayout();
			// 
			// numDelay
			// 
			this.numDelay.DecimalPlaces = 2;
			this.numDelay.Increment = new System.Decimal(new int[] {
																	   1,
																	   0,
																	   0,
																	   65536});
			this.numDelay.Location = new System.Drawing.Point(223, 55);
			this.numDelay.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 131072});
			this.numDelay.Name = "numDelay";
			this.numDelay.Size = new System.Drawing.Size(82, 20);
			this.numDelay.TabIndex = 3;
			this.numDelay.Value = new System.Decimal(new int[] {
																   10,
																   0,
																   0,
																   65536});
			this.numDelay.Validating += new System.ComponentModel.CancelEventHandler( this.OnDelayValidating );
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(175, 57);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(44, 14);
			this.label3.TabIndex = 4;
			this.label3.Text = "Delay:";
			// 
			// numHeight
			// 
			this.numHeight.Location = new System.Drawing.Point(223, 19);
			this.numHeight.Maximum = new System.Decimal(new int[] {
																	  2880,
																	  0,
																	  0,
																	  0});
			this.numHeight.Minimum = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.numHeight.Name = "numHeight";
			this.numHeight.Size = new System.Drawing.Size(82, 20);
			this.numHeight.TabIndex = 1;
			this.numHeight.Value = new System.Decimal(new int[] {
																	1,
																	0,
																	0,
																	0});
			this.numHeight.Validating += new System.ComponentModel.CancelEventHandler( this.OnHeightValidating );
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(174, 22);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(44, 14);
			this.label2.TabIndex = 2;
			this.label2.Text = "Height:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(37, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(36, 14);
			this.label1.TabIndex = 1;
			this.label1.Text = "Width:";
			// 
			// numWidth
			// 
			this.numWidth.Location = new System.Drawing.Point(85, 20);
			this.numWidth.Maximum = new System.Decimal(new int[] {
																	 2880,
																	 0,
																	 0,
																	 0});
			this.numWidth.Minimum = new System.Decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.numWidth.Name = "numWidth";
			this.numWidth.Size = new System.Drawing.Size(83, 20);
			this.numWidth.TabIndex = 0;
			this.numWidth.Value = new System.Decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			this.numWidth.Validating += new System.ComponentModel.CancelEventHandler( this.OnWidthValidating );
			// 
			// panelColor
			// 
			this.panelColor.BackColor = System.Drawing.Color.White;
			this.panelColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelColor.Location = new System.Drawing.Point(277, 85);
			this.panelColor.Name = "panelColor";
			this.panelColor.Size = new System.Drawing.Size(25, 25);
			this.panelColor.TabIndex = 4;
			this.panelColor.Click += new System.EventHandler( this.OnShowColorBox );
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(168, 88);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(101, 15);
			this.label4.TabIndex = 7;
			this.label4.Text = "Background Color:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(129, 162);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(87, 22);
			this.btnOk.TabIndex = 6;
			this.btnOk.Text = "&OK";
			this.btnOk.Click += new System.EventHandler( this.OnOk_Click );
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(225, 161);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(87, 22);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnDefault
			// 
			this.btnDefault.Location = new System.Drawing.Point(23, 116);
			this.btnDefault.Name = "btnDefault";
			this.btnDefault.Size = new System.Drawing.Size(91, 22);
			this.btnDefault.TabIndex = 5;
			this.btnDefault.Text = "Make Default";
			this.btnDefault.Click += new System.EventHandler( this.OnMakeDefault_Click );
			// 
			// groupBox1
			// 
			this.groupBox1.Location = new System.Drawing.Point(7, 144);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(302, 5);
			this.groupBox1.TabIndex = 11;
			this.groupBox1.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Location = new System.Drawing.Point(12, 144);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(302, 5);
			this.groupBox2.TabIndex = 11;
			this.groupBox2.TabStop = false;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 57);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(69, 15);
			this.label5.TabIndex = 13;
			this.label5.Text = "Slide Mode:";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cbSlideMode
			// 
			this.cbSlideMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSlideMode.Location = new System.Drawing.Point(85, 54);
			this.cbSlideMode.Name = "cbSlideMode";
			this.cbSlideMode.Size = new System.Drawing.Size(81, 21);
			this.cbSlideMode.TabIndex = 2;
			// 
			// SlideSize
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(322, 192);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cbSlideMode,
																		  this.label5,
																		  this.groupBox1,
																		  this.btnDefault,
																		  this.btnCancel,
																		  this.btnOk,
																		  this.label4,
																		  this.panelColor,
																		  this.label1,
																		  this.label2,
																		  this.numHeight,
																		  this.numWidth,
																		  this.label3,
																		  this.numDelay,
																		  this.groupBox2});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SlideSize";
			this.Text = "Slide Size";
			((System.ComponentModel.ISupportInitialize)(this.numDelay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		#region UI Controls
		NumericUpDown numDelay;
		Label label3;
		NumericUpDown numHeight;
		Label label2;
		Label label1;
		NumericUpDown numWidth;
		Panel panelColor;
		Label label4;
		Button btnOk;
		Button btnCancel;
		Button btnDefault;
		GroupBox groupBox1;
		ColorDialog colorDialog1;
		GroupBox groupBox2;
		Label label5;
		ComboBox cbSlideMode;
		Container components;
		#endregion

		#region Overrides
		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );

			_init = true;

			// Load current content
			Size size = _slidePanel.GetSlideSize();
			numWidth.Value = size.Width;
			numHeight.Value = size.Height;
			numDelay.Value = _slidePanel.SlideDelay;
			panelColor.BackColor = _slidePanel.BackColor;
			// Enum.GetNames lists names in order of their underlying values. The list index
			// therefore equals the enum value only while SlideMode's values run 0, 1, 2 without
			// gaps, and both this line and the OK handler rely on that.
			string[] slideModes = Enum.GetNames( typeof( SlideMode ) );
			cbSlideMode.Items.AddRange( slideModes );
			cbSlideMode.SelectedIndex = (int)_slidePanel.SlideMode;

			_init = false;
		}
		#endregion

		#region Eventhandling
		private void OnOk_Click(object sender,System.EventArgs e)
		{
			Size size = _slidePanel.GetSlideSize();
			// The int cast truncates the decimal values. The button's DialogResult closes the form
			// after this handler returns.
			size.Width = (int)numWidth.Value;
			size.Height = (int)numHeight.Value;
			_slidePanel.SetSlideSize( size );
			_slidePanel.SlideDelay = numDelay.Value;
			_slidePanel.BackColor = panelColor.BackColor;
			_slidePanel.SlideMode = (SlideMode)cbSlideMode.SelectedIndex;
			_slidePanel.Refresh();
			
		}

		/// <summary>
		/// Sets the controls to 550 × 400, a 3.0 delay, the second slide mode and white; the panel
		/// itself is unchanged until OK.
		/// </summary>
		private void OnMakeDefault_Click(object sender, System.EventArgs e)
		{
			numWidth.Value = 550;
			numHeight.Value = 400;
			numDelay.Value = (decimal)3.0;
			cbSlideMode.SelectedIndex = 1;
			panelColor.BackColor = Color.White;
		}

		private void OnWidthValidating(object sender, CancelEventArgs e)
		{			
			if( numWidth.Value <= 0 || numWidth.Value > 2880 )
			{
				MessageBox.Show( "Width and Height must be value between 1 and 2880." );
				// Cancelling keeps focus in the field, so the user must correct the value before
				// leaving it.
				e.Cancel = true;
			}		
		}

		private void OnHeightValidating(object sender, CancelEventArgs e)
		{			
			if( numHeight.Value <= 0 || numHeight.Value > 2880 )
			{
				MessageBox.Show( "Width and Height must be value between 1 and 2880." );
				e.Cancel = true;
			}		
		}

		private void OnDelayValidating(object sender, CancelEventArgs e)
		{
			if( numDelay.Value < (decimal)0.01 || numDelay.Value > (decimal)100.0 )
			{
				MessageBox.Show( C1.Util.Localization.Localizer.GetPhrase( "Delay must be value between 0.10 and 100.00." ) );
				e.Cancel = true;
			}					
		}

		#endregion
		#region Properties
		bool _init = false;
		#endregion

		private void OnShowColorBox(object sender, System.EventArgs e)
		{
			// The dialog opens on the swatch's colour; if the user cancels, the swatch keeps its
			// previous colour.
			colorDialog1.Color = panelColor.BackColor;
			if(colorDialog1.ShowDialog() == DialogResult.OK)
			{
				panelColor.BackColor = colorDialog1.Color;
			}
		}
	}
}
