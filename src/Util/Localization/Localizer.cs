namespace C1.Util.Localization
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Globalization;
	using System.Reflection;
	using System.Windows.Forms;

	/// <summary>
	/// Localizes strings and control texts from culture-specific tables.
	/// </summary>
	internal class Localizer
	{
		private static Hashtable			descriptionsHashTable;
		private static Hashtable			categoriesHashTable;
		private static Hashtable			localizedResourceHashTable;				// for localized strings
		private static Hashtable			containerStructureHashTable;			// for containers structure (control name, etc)

		private static void Initialize()
		{
			CultureInfo ci = CultureInfo.CurrentCulture;

			Localizer.descriptionsHashTable = new Hashtable();
			Localizer.categoriesHashTable = new Hashtable();
			Localizer.localizedResourceHashTable = new Hashtable();
			Localizer.containerStructureHashTable = new Hashtable();

			LocalizationTables.PopulateTablesForCulture(descriptionsHashTable, categoriesHashTable, localizedResourceHashTable, containerStructureHashTable, ci.Name);
		}

		/// <summary>
		/// Gets the localized description for a key.
		/// </summary>
		/// <param name="info">Key of the string.</param>
		/// <returns>Localized string, or null if not found.</returns>
		internal static string GetDescription(string info) 
		{
			if (descriptionsHashTable == null) 
				Initialize();

			return descriptionsHashTable[info] as string;
		}

		/// <summary>
		/// Gets the localized category name for a key.
		/// </summary>
		/// <param name="info">Key of the label.</param>
		/// <returns>Localized label, or null if not found.</returns>
		internal static string GetCategory(string info) 
		{
			if (categoriesHashTable == null) 
				Initialize();

			return categoriesHashTable[info] as string;
		}

		/// <summary>
		/// Gets the localized phrase for a text.
		/// </summary>
		/// <param name="info">Text to translate.</param>
		/// <returns>Localized phrase, or the text itself if not found.</returns>
		internal static string GetPhrase(string info) 
		{
			if (localizedResourceHashTable == null) 
				Initialize();

			string result = localizedResourceHashTable[info] as string;

			if (result == null) 
				return info;
			else 
				return result;
		}

		/// <summary>
		/// Localizes a container using the table registered under its name.
		/// </summary>
		/// <param name="container">Desired container.</param>
		/// <param name="components">Components of container which must be localized.</param>
		internal static void LocalizeNamedControl(Control container, IContainer components) 
		{
			if (containerStructureHashTable == null) 
				Initialize();

			if (containerStructureHashTable != null) 
				if (containerStructureHashTable.Contains(container.Name)) 
				{
					Hashtable hash = (Hashtable)containerStructureHashTable[container.Name];
					LocalizeControlWith(container, components, hash);
				}
		}

		/// <summary>
		/// Localizes a container using the tables registered under its name and the names of its base control types.
		/// </summary>
		/// <param name="container">Desired container.</param>
		/// <param name="components">Components of container which must be localized.</param>
		/// <param name="additional">Additional objects to localize.</param>
		internal static void LocalizeControlTree(Control container, IContainer components, object[] additional) 
		{
			if (containerStructureHashTable == null) 
				Initialize();

			if (null != containerStructureHashTable) 
			{
				Type type = container.GetType();
				string name = container.Name;

				while (true)
				{
					if (containerStructureHashTable.Contains(name)) 
					{
						Hashtable hash = (Hashtable)containerStructureHashTable[name];
						LocalizeControlWith(container, components, hash);

						if (null != additional) 
							foreach (object o in additional) 
								LocalizeAdditional(o, hash);
					}

					type = type.BaseType;
					if (!typeof(Control).IsAssignableFrom(type))
						break;

					name = type.FullName.Replace(type.Namespace + ".", string.Empty);
				}
			}
		}

		/// <summary>
		/// Localizes a container and its components.
		/// </summary>
		/// <param name="container">Desired container.</param>
		/// <param name="components">Components of container which must be localized.</param>
		internal static void LocalizeControl(Control container, IContainer components) 
		{
			LocalizeControlTree(container, components, null);
		}

		#region LocalizeContainer implementation
		/// <summary>
		/// Set localized control and subcontrol's and component's text from a table of texts.
		/// </summary>
		/// <param name="container">Desired container.</param>
		/// <param name="components">Components of container which must be localized.</param>
		/// <param name="hash">Hashtable of fields in container.</param>
		internal static void LocalizeControlWith(Control container, IContainer components, Hashtable hash) 
		{
			string text = TranslateText(container.Text, hash);
			bool bTranslated = (text != null);
			if (text != null) 
				container.Text = text;

			if (container.ContextMenu != null)
				LocalizeMenuItems(container.ContextMenu.MenuItems, hash);
			
			ToolTip m_tip;

			if (container is UserControl && components == null) 
			{
				FieldInfo[] fis = container.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
				foreach (FieldInfo fi in fis) 
				{
					if (fi.FieldType == typeof(ToolTip)) 
					{
						m_tip = fi.GetValue(container) as ToolTip;
						if (null == components)
							components = (m_tip != null && m_tip.Container != null) ? m_tip.Container : new Container();
						components.Add(m_tip);
					}
				}
			}
	
			if (components != null)
				foreach (IComponent component in components.Components) 
				{
					m_tip = component as ToolTip;
					if (m_tip != null) 
					{
						text = m_tip.GetToolTip(container);
						text = TranslateText(text, hash);
						if (text != null) 
							m_tip.SetToolTip(container, text);
					}
				}

			if (container is LinkLabel) 
			{
				string sText = container.Text;
				LinkLabel lc = null;

				if (container is LinkLabel)
					lc = (LinkLabel)container;

				int iBeginArea = sText.IndexOf('<');
				int iEndArea = sText.IndexOf('>');
				if (iBeginArea > -1 && iEndArea > -1 && iEndArea > iBeginArea)
				{
					sText = sText.Replace("<", "");
					sText = sText.Replace(">", "");
					lc.Text = sText;
					lc.LinkArea = new LinkArea(iBeginArea, iEndArea-iBeginArea-1);
				}
				else if (bTranslated)
					lc.LinkArea = new LinkArea(0, sText.Length);
			}

			if (container is ToolBar) 
			{
				foreach (ToolBarButton tbb in ((ToolBar)container).Buttons) 
				{
					text = TranslateText(tbb.Text, hash);
					if (text != null) 
						tbb.Text = text;

					text = TranslateText(tbb.ToolTipText, hash);
					if (text != null) 
						tbb.ToolTipText = text;

					if ((tbb.DropDownMenu != null) && (tbb.DropDownMenu.MenuItems != null)) 
						LocalizeMenuItems(tbb.DropDownMenu.MenuItems, hash);
				}
			}

			if (container is ToolStrip)
				LocalizeToolStripItems(((ToolStrip)container).Items, hash);

			if (container is StatusStrip)
				LocalizeToolStripItems(((StatusStrip)container).Items, hash);

			{
				if (container is TabPage) 
				{
					TabPage page = (TabPage)container;
					text = TranslateText(page.ToolTipText, hash);
					if (text != null)
						page.ToolTipText = text;
				}

				Form form = container as Form;
				if (form != null && form.Menu != null)
					LocalizeMenuItems(form.Menu.MenuItems, hash);

				DataGrid grid = container as DataGrid;
				if (grid != null)
					LocalizeTableStyles(grid.TableStyles, hash);

				foreach (Control c in container.Controls) 
					LocalizeControlWith(c, components, hash);
			}
		}

		/// <summary>
		/// Set localized MenuItemCollection from Hashtable of fields in container.
		/// </summary>
		/// <param name="items">Collection of MenuItems.</param>
		/// <param name="hash">Hashtable of fields in container.</param>
		internal static void LocalizeMenuItems(Menu.MenuItemCollection items, Hashtable hash)
		{
			foreach (MenuItem mi in items) 
			{
				string text = TranslateText(mi.Text, hash);
				if (text != null) 
					mi.Text = text;

				if (mi.MenuItems != null) 
					LocalizeMenuItems(mi.MenuItems, hash);
			}
		}

		/// <summary>
		/// Set localized addtional text object.
		/// </summary>
		/// <param name="o">object which is recognized. Can be ContextMenu, ListView.ColumnHeaderCollection, IList etc</param>
		/// <param name="hash">Fields of container</param>
		private static void LocalizeAdditional(object o, Hashtable hash)
		{
			if (o is ContextMenu)
				LocalizeMenuItems(((ContextMenu)o).MenuItems, hash);
			else if (o is ListView.ColumnHeaderCollection)
				LocalizeColumnHeaders((ListView.ColumnHeaderCollection)o, hash); 
			else if (o is FileDialog)
				LocalizeFileDialog((FileDialog)o, hash);
			else if (o is IList)
				LocalizeListItems((IList)o, hash);
		}

		/// <summary>
		/// Set localized ColumnHeaders from Hashtable of fields in container.
		/// </summary>
		/// <param name="items">Collection of ColumnHeaders.</param>
		/// <param name="hash">Hashtable of fields in container.</param>
		private static void LocalizeColumnHeaders(ListView.ColumnHeaderCollection items, Hashtable hash)
		{
			if (items != null) 
			{
				foreach (ColumnHeader ch in items) 
				{
					string text = TranslateText(ch.Text, hash);
					if (text != null) 
						ch.Text = text;
				}
			}
		}

		/// <summary>
		/// Set localized FileDialog strings from Hashtable of fields in container.
		/// </summary>
		/// <param name="fileDialog">File dialog to localize.</param>
		/// <param name="hash">Hashtable of fields in container.</param>
		private static void LocalizeFileDialog(FileDialog fileDialog, Hashtable hash)
		{
			if (fileDialog != null) 
			{
				string text = TranslateText(fileDialog.Title, hash);
				if (text != null) 
					fileDialog.Title = text;

				text = TranslateText(fileDialog.Filter, hash);
				if (text != null) 
					fileDialog.Filter = text;
			}
		}

		/// <summary>
		/// Set localized TableStyles from Hashtable of fields in container.
		/// </summary>
		/// <param name="items">Collection of TableStyles.</param>
		/// <param name="hash">Hashtable of fields in container.</param>
		private static void LocalizeTableStyles(GridTableStylesCollection items, Hashtable hash)
		{
			if (items != null) 
				foreach (DataGridTableStyle tab in items) 
					LocalizeColumnStyles(tab.GridColumnStyles, hash);
		}

		/// <summary>
		/// Set localized GridColumnStylesCollection from Hashtable of fields in container.
		/// </summary>
		/// <param name="items">Collection of GridColumnStylesCollection.</param>
		/// <param name="hash">Hashtable of fields in container.</param>
		private static void LocalizeColumnStyles(GridColumnStylesCollection items, Hashtable hash)
		{
			if (items != null) 
				foreach (DataGridColumnStyle cstyle in items) 
				{
					string text = TranslateText(cstyle.HeaderText, hash);
					if (text != null) 
						cstyle.HeaderText = text;
				}
		}

		/// <summary>
		/// Set localized ToolStrip items from Hashtable of fields in container.
		/// </summary>
		/// <param name="items">Collection of ToolStrip items.</param>
		/// <param name="hash">Hashtable of fields in container.</param>
		private static void LocalizeToolStripItems(ToolStripItemCollection items, Hashtable hash)
		{
			if (items != null) 
				foreach (ToolStripItem item in items) 
				{
					string text = TranslateText(item.Text, hash);
					if (text != null) 
						item.Text = text;

					text = TranslateText(item.ToolTipText, hash);
					if (text != null) 
						item.ToolTipText = text;

					if (item is ToolStripDropDownItem) 
						LocalizeToolStripItems(((ToolStripDropDownItem)item).DropDownItems, hash);
					else if (item is ToolStripComboBox) 
						LocalizeListItems(((ToolStripComboBox)item).Items, hash);
				}
		}

		/// <summary>
		/// Get localized string from control text or tip text.
		/// </summary>
		/// <param name="s">Text to translate.</param>
		/// <param name="hash">Hashtable of fields in container.</param>
		/// <returns>Localized text of control or tip.</returns>
		internal static string TranslateText(string s, Hashtable hash)
		{
			if (!string.IsNullOrEmpty(s))
				return (string)(hash[s]);

			return null;
		}
		
		private static void LocalizeListItems(IList combo, Hashtable hash) 
		{
			if (null != combo && !combo.IsReadOnly)
				for (int i=0; i<combo.Count; i++) 
				{
					string element = combo[i] as string;
					if (null != element) 
					{
						element = TranslateText(element, hash);
						if (null != element) 
							combo[i] = element;
					}
				}
		}
		#endregion
	}
}
