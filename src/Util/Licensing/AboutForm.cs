/*
 * Builds the about dialog for a licensed component type. The constructor reads the product name,
 * version and product codes from the type and its assembly, fills the {0} templates that
 * InitializeComponent leaves in control texts, and shows exactly one license-state label. Link and
 * button handlers open web pages. The activate handler finds a utility through the registry,
 * passes it arguments built from the same assembly data and the current license, waits for it and
 * then closes the form. The type, name and license kept in fields are what the constructor shares
 * with that handler.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Reflection;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;
using System.Text;
using System.Collections.Generic;
using C1.Util.Licensing;

namespace C1.Util.Licensing
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    class AboutForm : Form
    {
		private const string ProductGuid = "724e8a91-af12-4a3b-9aeb-ef89612e692e";
		private const string WebSite = @"http://www.vendor.example/";

        /// <summary>
        /// Set once by the constructor, after the prefix strip and trim, and reused by the activate
        /// handler, which replaces its spaces with underscores.
        /// </summary>
        private string _productName;
		private Type _type;
		/// <summary>
		/// Never null once the constructor finishes, because a missing license is replaced by one
		/// from the provider or by an unlicensed fallback.
		/// </summary>
		private ComponentLicense _license;

		private IContainer components;
        private Button _btnOK;
        private Label _lblProductName;
        private Label _lblProductVersion;
        private Button _btnPurchase;
        private Button _btnRegister;
        private Button _btnActivate;
        private PictureBox _picTitle;
        private PictureBox _picLogo;
        private Label _lblIncludedInSE;
        private Label _lblCopyright;
        private LinkLabel _linkHome;
        private LinkLabel _linkForums;
        private LinkLabel _linkContactUs;
        private LinkLabel _linkDownload;
        private LinkLabel _linkStore;
        private LinkLabel _linkSupport;
        private LinkLabel _linkVersionHistory;
        private LinkLabel _linkResellers;
        private LinkLabel _linkSubmitIncident;
        private Label _lblResources;
        private ToolTip _toolTip;
    
        private Panel _panelLicenseInfo;
        private Label _lblStateExpired;
        private Label _lblStateValid;
        private Label _lblStateNag;
        private Label _lblStateEval;
        private Label _lblStateEvalOver;
        private Panel _panelResources;
        private Panel _panelGC;
        private Label _lblGCAddress;
        private Label _lblGCName;
        private LinkLabel _linkGC;
        private Panel _panelLinks;

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		private static extern uint SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

		public AboutForm()
		{
			this.InitializeComponent();
            return;
		}

		/// <summary>
		/// Passes design time as true only when the license manager's current context is in
		/// design-time usage mode.
		/// </summary>
		internal AboutForm(Type type, ComponentLicense license)
			: this(type, license, LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Designtime)
		{
            return;
		}

		internal AboutForm(Type type, ComponentLicense license, bool designTime)
		{
			this.InitializeComponent();
			try
			{
				// Wrapped in try so that any failure in SetShield leaves a plain button instead of
				// stopping the dialog.
				AboutForm.SetShield(_btnActivate, true);
			}
			catch
			{ }
			this._type = type;
			Assembly assembly = type.Assembly;
			// If several of these attributes are found, the last one wins.
			foreach (object attribute in type.GetCustomAttributes(typeof(C1AboutNameAttribute), true))
			{
				this._productName = ((C1AboutNameAttribute)attribute).AboutName;
			}
			if (this._productName == null)
			{
				AssemblyProductAttribute productAttribute = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
				this._productName = productAttribute.Product;
			}
			// Strips the fixed vendor prefix case-insensitively, then trims, so a product of that
			// prefix plus " Grid" is shown as "Grid".
			if (this._productName.StartsWith("VelteNor", StringComparison.OrdinalIgnoreCase))
			{
				this._productName = this._productName.Substring("VelteNor".Length);
			}
			this._productName = this._productName.Trim();

			this.FormatText(this, this._productName);
			this.FormatText(_lblProductName, this._productName);

			// FullName looks like "Name, Version=1.2.20093.5, Culture=...". The second
			// comma-separated part is " Version=1.2.20093.5", and the text after '=' is
			// "1.2.20093.5".
			string fullName = assembly.FullName;
			string versionPart = fullName.Split(new char[] { ',' })[1];
			string version = versionPart.Split(new char[] { '=' })[1];

			this.FormatText(this, version);
			this.FormatText(_lblProductVersion, version);

			// The third version part gives the year only when it has five digits: "20093" yields
			// "2009", and any other length shows "???".
			string year = version.Split(new char[] { '.' })[2];
			year = year.Length == 5 ? year.Substring(0, 4) : "???";
			this.FormatText(_lblCopyright, year);

			_lblIncludedInSE.Visible = false;
			foreach (string code in this.GetProductCodes(assembly))
			{
				if (string.Equals(code, "SE", StringComparison.OrdinalIgnoreCase))
				{
					_lblIncludedInSE.Visible = true;
					break;
				}
			}
			
			this._license = license;
			// With no license supplied, the design-time path is forced so that the detailed states
			// below are used instead of the nag.
			if (this._license == null)
			{
				designTime = true;
				try
				{
					this._license = RuntimeLicenseProvider.LicenseFromProvider(type, null);
				}
				catch
				{
					this._license = new ComponentLicense(type, LicenseStatus.Unlicensed);
					this._license.SetProductInfo(new ProductLicense());
				}
			}
			_btnActivate.Text = (this._license.IsValid() ? "Deactivate" : "Activate");
			// States are tried in a fixed order: valid, then the runtime nag, then expired, then
			// evaluation days left, and finally evaluation over.
			if (this._license.GetStatus() == LicenseStatus.Valid)
			{
				string details = string.Format("{0}\r\n{1}", this._license.GetProductInfo().f(), this._license.GetProductInfo().j());
				this.FormatText(this._lblStateValid, details);
				this.ShowState(this._lblStateValid);
				return;
			}
			if (!designTime)
			{
				this.ShowState(_lblStateNag);
				return;
			}
			if (this._license.GetStatus() == LicenseStatus.Expired)
			{
				// Year is 2000 plus the first value, and month is the second value times four, so
				// only 4, 8 or 12 are valid months. Values 9 and 2 give 1 August 2009, and the
				// following line moves it to August 2010.
				DateTime expiration = new DateTime(2000 + this._license.GetProductInfo().m(), this._license.GetProductInfo().s() * 4, 1);
				expiration = expiration.AddYears(1);
				this.FormatText(this._lblStateExpired, expiration);
				this.ShowState(this._lblStateExpired);
				return;
			}
			int days = this._license.GetDaysRemaining();
			if (days > 0)
			{
				this.FormatText(this._lblStateEval, days);
				this.ShowState(this._lblStateEval);
				return;
			}
			this.ShowState(this._lblStateEvalOver);
			return;

        }

		/// <summary>
		/// Each control's Text is a one-shot template: after the first call its {0} is replaced, so
		/// any later call on the same control has no placeholder left to fill.
		/// </summary>
		private void FormatText(Control control, object value)
		{
			string format = control.Text;
			control.Text = string.Format(format, value);
            return;
		}

		/// <summary>
		/// Every child of the license panel is treated as a Label, and all of them fill the panel,
		/// so hiding all but one decides which message shows.
		/// </summary>
		private void ShowState(Label state)
		{
			foreach (Label label in this._panelLicenseInfo.Controls)
			{
				label.Visible = (label == state);
			}
            return;
		}

		private void _btnRegister_Click(object sender, EventArgs e)
		{
			Process.Start("http://www.vendor.example/Register");
            return;
		}

		private void _btnPurchase_Click(object sender, EventArgs e)
		{
			Process.Start("http://www.vendor.example/Store");
            return;
		}

		private void _link_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			LinkLabel link = sender as LinkLabel;
			string url = (string)link.Tag;
			// Relative tags such as "Store" are appended to the site root. Tags that already start
			// with "http:" are opened as they are.
			if (!url.StartsWith("http:", StringComparison.OrdinalIgnoreCase))
			{
				url = WebSite + url;
			}
			Process.Start(url);
            return;
		}

		private void _btnActivate_Click(object sender, EventArgs e)
		{
			string utilityPath = this.GetActivationUtilityPath();
			if (utilityPath == null)
			{
				MessageBox.Show("Cannot find the 'C1LicenseActivation.exe' utility.\r\n\r\nPlease run Setup to re-install the product.");
			}
			else
			{
				Assembly assembly = this._type.Assembly;
				string fullName = assembly.FullName;
				string versionPart = fullName.Split(new char[] { ',' })[1];
				string version = versionPart.Split(new char[] { '=' })[1];
				// Falls back to "SE" when the assembly has no product code, and otherwise uses
				// only the first code found.
				string productCode = "SE";
				foreach (string code in this.GetProductCodes(assembly))
				{
					productCode = code;
					break;
				}
				StringBuilder arguments = new StringBuilder();
				// Example for product "Grid View" with code "SE" and no valid license: "/p:SE
				// /n:Grid_View /a /x:093", where the build part "20093" is cut to its last three
				// digits.
				arguments.AppendFormat("/p:{0} /n:{1}", productCode, this._productName.Replace(' ', '_'));
				if (this._license != null && this._license.IsValid())
				{
					arguments.AppendFormat(" /d:{0}", this._license.GetProductInfo().o());
				}
				else
				{
					arguments.Append(" /a");
					string versionText = version;
					string build = versionText.Split(new char[] { '.' })[2];
					if (build.Length == 5)
					{
						arguments.AppendFormat(" /x:{0}", build.Substring(2));
					}
				}
				try
				{
					// Blocks the dialog until the utility exits. A failure to start it is ignored,
					// and the form closes either way.
					Process process = Process.Start(utilityPath, arguments.ToString());
					process.WaitForExit();
				}
				catch
				{ }
				this.Close();
			}
            return;
		}

		private string GetActivationUtilityPath()
		{
			string keyName = "Software\\VelteNor\\C1LicenseActivation";
			string path = this.GetApplicationPath(keyName);
			// A 64-bit process, where IntPtr.Size is 8, also looks under the Wow6432Node view when
			// the plain key has no usable path.
			if (path == null && System.IntPtr.Size == 8)
			{
				keyName = keyName.Replace("Software", "Software\\Wow6432Node");
				path = this.GetApplicationPath(keyName);
			}
			return path;
		}

		private string GetApplicationPath(string keyName)
		{			
			// Returns the path only when the key exists and the file it names is on disk.
			// File.Exists returns false for a null value.
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))
			{
				if (key != null)
				{
					string path = (string)key.GetValue("ApplicationPath");
					if (File.Exists(path))
					{
						return path;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Matches attributes by type name and reads ProductCode through reflection, so this code
		/// needs no compile-time reference to the attribute type.
		/// </summary>
		private List<string> GetProductCodes(Assembly assembly)
		{
			List<string> codes = new List<string>();
			foreach (Attribute attribute in assembly.GetCustomAttributes(true))
			{
				if (attribute.GetType().Name == "C1ProductInfoAttribute")
				{
					PropertyInfo property = attribute.GetType().GetProperty("ProductCode");
					if (property != null)
					{
						codes.Add(property.GetValue(attribute, null).ToString());
					}
				}
			}
			return codes;
		}

		private static void SetShield(Button button, bool show)
		{
			// The System flat style hands drawing to the operating system's button, which the
			// message sent next acts on through the handle.
			button.FlatStyle = FlatStyle.System;
			AboutForm.SendMessage(button.Handle, 5644u, IntPtr.Zero, (IntPtr)(show ? 1 : 0));
            return;
		}

		private void _linkGC_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// Uses the link's displayed text as the address to open.
			Process.Start(this._linkGC.Text);
            return;
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
            return;
        }

        /// <summary>
        /// Several control texts are left as {0} templates, such as the caption "About {0}" and the
        /// version label. The five state labels are stacked in one panel with Dock Fill, so
        /// ShowState must later pick one of them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutForm));
            this._btnOK = new Button();
            this._lblProductName = new Label();
            this._lblProductVersion = new Label();
            this._btnPurchase = new Button();
            this._btnRegister = new Button();
            this._btnActivate = new Button();
            this._picTitle = new PictureBox();
            this._picLogo = new PictureBox();
            this._lblIncludedInSE = new Label();
            this._lblCopyright = new Label();
            this._linkHome = new LinkLabel();
            this._linkForums = new LinkLabel();
            this._linkContactUs = new LinkLabel();
            this._linkDownload = new LinkLabel();
            this._linkStore = new LinkLabel();
            this._linkSupport = new LinkLabel();
            this._linkVersionHistory = new LinkLabel();
            this._linkResellers = new LinkLabel();
            this._linkSubmitIncident = new LinkLabel();
            this._lblResources = new Label();
            this._toolTip = new ToolTip(this.components);
            
            this._panelLicenseInfo = new Panel();
            this._lblStateEval = new Label();
            this._lblStateEvalOver = new Label();
            this._lblStateExpired = new Label();
            this._lblStateValid = new Label();
            this._lblStateNag = new Label();
            this._panelResources = new Panel();
            this._panelGC = new Panel();
            this._lblGCName = new Label();
            this._lblGCAddress = new Label();
            this._linkGC = new LinkLabel();
            this._panelLinks = new Panel();
            ((ISupportInitialize)this._picTitle).BeginInit();
            ((ISupportInitialize)this._picLogo).BeginInit();
            this._panelLicenseInfo.SuspendLayout();
            this._panelResources.SuspendLayout();
            this._panelGC.SuspendLayout();
            this._panelLinks.SuspendLayout();
            base.SuspendLayout();
            this._btnOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this._btnOK.BackColor = SystemColors.Control;
            this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._btnOK.Location = new Point(461, 285);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(100, 25);
            this._btnOK.TabIndex = 0;
            this._btnOK.Text = "OK";
            this._btnOK.UseVisualStyleBackColor = false;
            this._lblProductName.AutoSize = true;
            this._lblProductName.Font = new Font("Verdana", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this._lblProductName.ForeColor = Color.Black;
            this._lblProductName.Location = new Point(204, 52);
            this._lblProductName.Name = "_lblProductName";
            this._lblProductName.Size = new System.Drawing.Size(45, 20);
            this._lblProductName.TabIndex = 1;
            this._lblProductName.Text = "{0}";
            this._lblProductVersion.AutoSize = true;
            this._lblProductVersion.Font = new Font("Verdana", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._lblProductVersion.ForeColor = Color.Black;
            this._lblProductVersion.Location = new Point(204, 75);
            this._lblProductVersion.Name = "_lblProductVersion";
            this._lblProductVersion.Size = new System.Drawing.Size(80, 14);
            this._lblProductVersion.TabIndex = 2;
            this._lblProductVersion.Text = "version {0}";
            this._btnPurchase.BackColor = SystemColors.Control;
            this._btnPurchase.ForeColor = Color.Black;
            this._btnPurchase.Location = new Point(204, 179);
            this._btnPurchase.Name = "_btnPurchase";
            this._btnPurchase.Size = new System.Drawing.Size(110, 25);
            this._btnPurchase.TabIndex = 3;
            this._btnPurchase.Tag = "";
            this._btnPurchase.Text = "Purchase";
            this._toolTip.SetToolTip(this._btnPurchase, "Visit our Web Store to purchase the product.");
            this._btnPurchase.UseVisualStyleBackColor = false;
            this._btnPurchase.Click += new EventHandler(this._btnPurchase_Click);
            this._btnRegister.BackColor = SystemColors.Control;
            this._btnRegister.ForeColor = Color.Black;
            this._btnRegister.Location = new Point(450, 179);
            this._btnRegister.Name = "_btnRegister";
            this._btnRegister.Size = new System.Drawing.Size(110, 25);
            this._btnRegister.TabIndex = 5;
            this._btnRegister.Tag = "";
            this._btnRegister.Text = "Register";
            this._toolTip.SetToolTip(this._btnRegister, "Register the product online\r\nto receive regular updates.");
            this._btnRegister.UseVisualStyleBackColor = false;
            this._btnRegister.Click += new EventHandler(this._btnRegister_Click);
            this._btnActivate.BackColor = SystemColors.Control;
            this._btnActivate.ForeColor = Color.Black;
            this._btnActivate.Location = new Point(327, 179);
            this._btnActivate.Name = "_btnActivate";
            this._btnActivate.Size = new System.Drawing.Size(110, 25);
            this._btnActivate.TabIndex = 4;
            this._btnActivate.Text = "Activate";
            this._toolTip.SetToolTip(this._btnActivate, "Activate the product with the License Key\r\nyou received when you purchased it.");
            this._btnActivate.UseVisualStyleBackColor = false;
            this._btnActivate.Click += new EventHandler(this._btnActivate_Click);
            this._picTitle.Image = (Image)resources.GetObject("pictureBox2.Image");
            this._picTitle.Location = new Point(204, 9);
            this._picTitle.Name = "pictureBox2";
            this._picTitle.Size = new System.Drawing.Size(297, 44);
            this._picTitle.SizeMode = PictureBoxSizeMode.AutoSize;
            this._picTitle.TabIndex = 21;
            this._picTitle.TabStop = false;
            this._picLogo.Image = (Image)resources.GetObject("pictureBox1.Image");
            this._picLogo.Location = new Point(12, 9);
            this._picLogo.Name = "pictureBox1";
            this._picLogo.Size = new System.Drawing.Size(186, 137);
            this._picLogo.SizeMode = PictureBoxSizeMode.AutoSize;
            this._picLogo.TabIndex = 22;
            this._picLogo.TabStop = false;
            this._lblIncludedInSE.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this._lblIncludedInSE.AutoSize = true;
            this._lblIncludedInSE.Font = new Font("Verdana", 7f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this._lblIncludedInSE.ForeColor = Color.Silver;
            this._lblIncludedInSE.Location = new Point(9, 284);
            this._lblIncludedInSE.Name = "_lblIncludedInSE";
            this._lblIncludedInSE.Size = new System.Drawing.Size(403, 14);
            this._lblIncludedInSE.TabIndex = 6;
            this._lblIncludedInSE.Text = "This product is part of the VelteNor Studio Enterprise.";
            this._lblCopyright.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            this._lblCopyright.AutoSize = true;
            this._lblCopyright.Font = new Font("Verdana", 7f);
            this._lblCopyright.ForeColor = Color.Silver;
            this._lblCopyright.Location = new Point(10, 301);
            this._lblCopyright.Name = "_lblCopyright";
            this._lblCopyright.Size = new System.Drawing.Size(287, 14);
            this._lblCopyright.TabIndex = 7;
            this._lblCopyright.Text = "Copyright (c) 2001-{0} VelteNor LLC.";
            this._linkHome.AutoSize = true;
            this._linkHome.Font = new Font("Verdana", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._linkHome.Location = new Point(3, 3);
            this._linkHome.Name = "_linkHome";
            this._linkHome.Size = new System.Drawing.Size(43, 14);
            this._linkHome.TabIndex = 8;
            this._linkHome.TabStop = true;
            this._linkHome.Tag = "default.aspx";
            this._linkHome.Text = "Home";
            this._linkHome.LinkClicked += new LinkLabelLinkClickedEventHandler(this._link_LinkClicked);
            this._linkForums.AutoSize = true;
            this._linkForums.Font = new Font("Verdana", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._linkForums.Location = new Point(222, 3);
            this._linkForums.Name = "_linkForums";
            this._linkForums.Size = new System.Drawing.Size(53, 14);
            this._linkForums.TabIndex = 14;
            this._linkForums.TabStop = true;
            this._linkForums.Tag = "http://help.vendor.example/CS/forums/";
            this._linkForums.Text = "Forums";
            this._linkForums.LinkClicked += new LinkLabelLinkClickedEventHandler(this._link_LinkClicked);
            this._linkContactUs.AutoSize = true;
            this._linkContactUs.Font = new Font("Verdana", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._linkContactUs.Location = new Point(3, 22);
            this._linkContactUs.Name = "_linkContactUs";
            this._linkContactUs.Size = new System.Drawing.Size(76, 14);
            this._linkContactUs.TabIndex = 9;
            this._linkContactUs.TabStop = true;
            this._linkContactUs.Tag = "ContactUs";
            this._linkContactUs.Text = "Contact Us";
            this._linkContactUs.LinkClicked += new LinkLabelLinkClickedEventHandler(this._link_LinkClicked);
            this._linkDownload.AutoSize = true;
            this._linkDownload.Font = new Font("Verdana", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._linkDownload.Location = new Point(98, 3);
            this._linkDownload.Name = "_linkDownload";
            this._linkDownload.Size = new System.Drawing.Size(117, 14);
            this._linkDownload.TabIndex = 11;
            this._linkDownload.TabStop = true;
            this._linkDownload.Tag = "Downloads";
            this._linkDownload.Text = "Download Center";
            this._linkDownload.LinkClicked += new LinkLabelLinkClickedEventHandler(this._link_LinkClicked);
            this._linkStore.AutoSize = true;
            this._linkStore.Font = new Font("Verdana", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._linkStore.Location = new Point(98, 22);
            this._linkStore.Name = "_linkStore";
            this._linkStore.Size = new System.Drawing.Size(74, 14);
            this._linkStore.TabIndex = 12;
            this._linkStore.TabStop = true;
            this._linkStore.Tag = "Store";
            this._linkStore.Text = "Web Store";
            this._linkStore.LinkClicked += new LinkLabelLinkClickedEventHandler(this._link_LinkClicked);
            this._linkSupport.AutoSize = true;
            this._linkSupport.Font = new Font("Verdana", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._linkSupport.Location = new Point(222, 22);
            this._linkSupport.Name = "_linkSupport";
            this._linkSupport.Size = new System.Drawing.Size(118, 14);
            this._linkSupport.TabIndex = 15;
            this._linkSupport.TabStop = true;
            this._linkSupport.Tag = "SuperProducts/SupportServices";
            this._linkSupport.Text = "Technical Support";
            this._linkSupport.LinkClicked += new LinkLabelLinkClickedEventHandler(this._link_LinkClicked);
            this._linkVersionHistory.AutoSize = true;
            this._linkVersionHistory.Font = new Font("Verdana", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._linkVersionHistory.Location = new Point(98, 41);
            this._linkVersionHistory.Name = "_linkVersionHistory";
            this._linkVersionHistory.Size = new System.Drawing.Size(102, 14);
            this._linkVersionHistory.TabIndex = 13;
            this._linkVersionHistory.TabStop = true;
            this._linkVersionHistory.Tag = "Redirector/WebRedirector.aspx?RedirectCode=C1VersionHistory";
            this._linkVersionHistory.Text = "Version History";
            this._linkVersionHistory.LinkClicked += new LinkLabelLinkClickedEventHandler(this._link_LinkClicked);
            this._linkResellers.AutoSize = true;
            this._linkResellers.Font = new Font("Verdana", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._linkResellers.Location = new Point(3, 41);
            this._linkResellers.Name = "_linkResellers";
            this._linkResellers.Size = new System.Drawing.Size(64, 14);
            this._linkResellers.TabIndex = 10;
            this._linkResellers.TabStop = true;
            this._linkResellers.Tag = "Resellers";
            this._linkResellers.Text = "Resellers";
            this._linkResellers.LinkClicked += new LinkLabelLinkClickedEventHandler(this._link_LinkClicked);
            this._linkSubmitIncident.AutoSize = true;
            this._linkSubmitIncident.Font = new Font("Verdana", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._linkSubmitIncident.Location = new Point(222, 41);
            this._linkSubmitIncident.Name = "_linkSubmitIncident";
            this._linkSubmitIncident.Size = new System.Drawing.Size(105, 14);
            this._linkSubmitIncident.TabIndex = 16;
            this._linkSubmitIncident.TabStop = true;
            this._linkSubmitIncident.Tag = "SubmitIncident";
            this._linkSubmitIncident.Text = "Submit Incident";
            this._linkSubmitIncident.LinkClicked += new LinkLabelLinkClickedEventHandler(this._link_LinkClicked);
            this._lblResources.AutoSize = true;
            this._lblResources.ForeColor = Color.Black;
            this._lblResources.Location = new Point(3, 3);
            this._lblResources.Name = "_lblResources";
            this._lblResources.Size = new System.Drawing.Size(135, 17);
            this._lblResources.TabIndex = 7;
            this._lblResources.Text = "Online Resources:";
            this._panelLicenseInfo.BackColor = Color.Transparent;
            this._panelLicenseInfo.Controls.Add(this._lblStateEval);
            this._panelLicenseInfo.Controls.Add(this._lblStateEvalOver);
            this._panelLicenseInfo.Controls.Add(this._lblStateExpired);
            this._panelLicenseInfo.Controls.Add(this._lblStateValid);
            this._panelLicenseInfo.Controls.Add(this._lblStateNag);
            this._panelLicenseInfo.Location = new Point(204, 92);
            this._panelLicenseInfo.Name = "_panelLicenseInfo";
            this._panelLicenseInfo.Size = new System.Drawing.Size(357, 81);
            this._panelLicenseInfo.TabIndex = 23;
            this._lblStateEval.BackColor = Color.Transparent;
            this._lblStateEval.Dock = DockStyle.Fill;
            this._lblStateEval.Font = new Font("Verdana", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this._lblStateEval.ForeColor = Color.Red;
            this._lblStateEval.Location = new Point(0, 0);
            this._lblStateEval.Name = "_lblStateEval";
            this._lblStateEval.Size = new System.Drawing.Size(357, 81);
            this._lblStateEval.TabIndex = 2;
            this._lblStateEval.Text = "Not licensed.\r\nYou can use this product for evaluation purposes for an additional {0} days.";
            this._lblStateEvalOver.BackColor = Color.Transparent;
            this._lblStateEvalOver.Dock = DockStyle.Fill;
            this._lblStateEvalOver.Font = new Font("Verdana", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this._lblStateEvalOver.ForeColor = Color.Red;
            this._lblStateEvalOver.Location = new Point(0, 0);
            this._lblStateEvalOver.Name = "_lblStateEvalOver";
            this._lblStateEvalOver.Size = new System.Drawing.Size(357, 81);
            this._lblStateEvalOver.TabIndex = 2;
            this._lblStateEvalOver.Text = "Your 30 day trial period has expired.\r\nPlease visit our site to purchase a license.";
            this._lblStateExpired.BackColor = Color.Transparent;
            this._lblStateExpired.Dock = DockStyle.Fill;
            this._lblStateExpired.Font = new Font("Verdana", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this._lblStateExpired.ForeColor = Color.Red;
            this._lblStateExpired.Location = new Point(0, 0);
            this._lblStateExpired.Name = "_lblStateExpired";
            this._lblStateExpired.Size = new System.Drawing.Size(357, 81);
            this._lblStateExpired.TabIndex = 1;
            this._lblStateExpired.Text = "Your license expired in {0:MMMM yyyy}.\r\nTo use this version, please renew your license and rebuild the application.";
            this._lblStateValid.BackColor = Color.Transparent;
            this._lblStateValid.Dock = DockStyle.Fill;
            this._lblStateValid.Font = new Font("Verdana", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this._lblStateValid.Location = new Point(0, 0);
            this._lblStateValid.Name = "_lblStateValid";
            this._lblStateValid.Size = new System.Drawing.Size(357, 81);
            this._lblStateValid.TabIndex = 0;
            this._lblStateValid.Text = "This product is licensed to:\r\n{0}\r\n";
            this._lblStateNag.BackColor = Color.Transparent;
            this._lblStateNag.Dock = DockStyle.Fill;
            this._lblStateNag.Font = new Font("Verdana", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this._lblStateNag.ForeColor = Color.Red;
            this._lblStateNag.Location = new Point(0, 0);
            this._lblStateNag.Name = "_lblStateNag";
            this._lblStateNag.Size = new System.Drawing.Size(357, 81);
            this._lblStateNag.TabIndex = 0;
            this._lblStateNag.Text = "Evaluation version.\r\nThis dialog will not be shown if you rebuild your application using a licensed version of the product.";
            this._panelResources.BackColor = Color.FromArgb(230, 230, 240);
            this._panelResources.Controls.Add(this._lblResources);
            this._panelResources.Controls.Add(this._panelGC);
            this._panelResources.Controls.Add(this._panelLinks);
            this._panelResources.Location = new Point(12, 210);
            this._panelResources.Name = "_panelResources";
            this._panelResources.Size = new System.Drawing.Size(549, 70);
            this._panelResources.TabIndex = 5;
            this._panelGC.Controls.Add(this._lblGCName);
            this._panelGC.Controls.Add(this._lblGCAddress);
            this._panelGC.Controls.Add(this._linkGC);
            this._panelGC.Location = new Point(144, 0);
            this._panelGC.Name = "_panelGC";
            this._panelGC.Size = new System.Drawing.Size(358, 69);
            this._panelGC.TabIndex = 3;
            this._panelGC.Visible = false;
            this._lblGCName.AutoSize = true;
            this._lblGCName.Font = new Font("Verdana", 7f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this._lblGCName.Location = new Point(3, 3);
            this._lblGCName.Name = "label1";
            this._lblGCName.Size = new System.Drawing.Size(129, 14);
            this._lblGCName.TabIndex = 1;
            this._lblGCName.Text = "サンプル商事株式会社";
            this._lblGCAddress.AutoSize = false;
            this._lblGCAddress.Font = new Font("Verdana", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._lblGCAddress.Location = new Point(3, 21);
            this._lblGCAddress.Name = "label2";
            this._lblGCAddress.Size = new System.Drawing.Size(230, 28);
            this._lblGCAddress.TabIndex = 1;
            this._lblGCAddress.Text = "000-0000  東京都サンプル区1-2-3\r\ne-mail: sales@distributor.example";
            this._linkGC.AutoSize = true;
            this._linkGC.Font = new Font("Verdana", 7f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this._linkGC.Location = new Point(3, 51);
            this._linkGC.Name = "_linkGC";
            this._linkGC.Size = new System.Drawing.Size(218, 14);
            this._linkGC.TabIndex = 0;
            this._linkGC.TabStop = true;
            this._linkGC.Text = "http://www.distributor.example/japan/";
            this._linkGC.LinkClicked += new LinkLabelLinkClickedEventHandler(this._linkGC_LinkClicked);
            this._panelLinks.Controls.Add(this._linkSubmitIncident);
            this._panelLinks.Controls.Add(this._linkHome);
            this._panelLinks.Controls.Add(this._linkSupport);
            this._panelLinks.Controls.Add(this._linkDownload);
            this._panelLinks.Controls.Add(this._linkContactUs);
            this._panelLinks.Controls.Add(this._linkVersionHistory);
            this._panelLinks.Controls.Add(this._linkResellers);
            this._panelLinks.Controls.Add(this._linkForums);
            this._panelLinks.Controls.Add(this._linkStore);
            this._panelLinks.Location = new Point(142, 2);
            this._panelLinks.Name = "_panelLinks";
            this._panelLinks.Size = new System.Drawing.Size(363, 59);
            this._panelLinks.TabIndex = 3;
            this.AcceptButton = this._btnOK;
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.White;
            this.CancelButton = this._btnOK;
            base.ClientSize = new System.Drawing.Size(573, 322);
            base.Controls.Add(this._lblProductName);
            base.Controls.Add(this._panelResources);
            base.Controls.Add(this._panelLicenseInfo);
            base.Controls.Add(this._lblIncludedInSE);
            base.Controls.Add(this._lblCopyright);
            base.Controls.Add(this._picLogo);
            base.Controls.Add(this._picTitle);
            base.Controls.Add(this._btnPurchase);
            base.Controls.Add(this._btnRegister);
            base.Controls.Add(this._btnActivate);
            base.Controls.Add(this._lblProductVersion);
            base.Controls.Add(this._btnOK);
            this.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "AboutForm";
            base.ShowInTaskbar = false;
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About {0}";
            base.TopMost = true;
            ((ISupportInitialize)this._picTitle).EndInit();
            ((ISupportInitialize)this._picLogo).EndInit();
            this._panelLicenseInfo.ResumeLayout(false);
            this._panelResources.ResumeLayout(false);
            this._panelResources.PerformLayout();
            this._panelGC.ResumeLayout(false);
            this._panelGC.PerformLayout();
            this._panelLinks.ResumeLayout(false);
            this._panelLinks.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
	}
}
