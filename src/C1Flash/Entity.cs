using System;
using System.Drawing;
using C1.Util.Localization;
using System.ComponentModel;

namespace C1.C1Flash
{
	/// <summary>
	/// Base class for shape and nonshape objects.
	/// </summary>
	[
	TypeConverter(typeof(C1.C1Flash.Design.GenericTypeConverter)),
	Serializable
	]
	public class Entity 
	{
		#region field

		internal string textValue;
		internal Point locationValue = Point.Empty;
		internal Size sizeValue = new Size(60, 20);
		internal bool visibleValue = true;
		internal Font fontValue;
		internal Color foreColorValue = SystemColors.ControlText;
		internal System.Drawing.ContentAlignment textAlignValue = ContentAlignment.MiddleCenter;

		#endregion

		#region constructor
		/// <summary>
		/// Constructor for a default entity.
		/// </summary>
		public Entity()
		{
		}

		/// <summary>
		/// Constructor for an entity, with location and size infomation.
		/// </summary>
		public Entity(Point location, Size size)
		{
			locationValue = location;
			sizeValue = size;
		}

		/// <summary>
		/// Constructor for an entity, with a text information.
		/// </summary>
		public Entity(string text)
		{
			textValue = text;
		}

		/// <summary>
		/// Constructor for an entity, with text, location and size information.
		/// </summary>
		public Entity(string text, Point location, Size size):this(location, size)
		{
			textValue = text;
		}
		#endregion

		#region properties
		/// <summary>
		/// Indicates if the object is visibile.
		/// </summary>
		[
		DefaultValue(true)
		]
		public virtual bool Visible
		{
			get { return visibleValue; }
			set { visibleValue = value; }
		}

		/// <summary>
		/// Gets or sets the position info for the button.
		/// </summary>
		public virtual Point Location
		{
			get { return locationValue; }
			set { locationValue = value; }
		}

		/// <summary>
		/// Gets or sets the size info for the button.
		/// </summary>
		public virtual Size Size
		{
			get { return sizeValue; }
			set 
			{
				if (value.Width <= 0 || value.Width > 2880
					|| value.Height <= 0 || value.Height > 2880)
						throw new ArgumentOutOfRangeException(Localizer.GetPhrase("Please use value between 1 and 2880 for Width and Height."));
				sizeValue = value; 
			}
		}

		/// <summary>
		/// Gets or sets the Text information for the object.
		/// </summary>
		[
		DefaultValue(null)
		]
		public virtual string Text
		{
			get { return textValue; }
			set { textValue = value; }
		}

		/// <summary>
		/// Gets or sets the font information for the object's Text.
		/// </summary>
		[
		DefaultValue(null)
		]
		public virtual Font Font
		{
			get 
			{
				if (fontValue == null)
					return System.Windows.Forms.Control.DefaultFont;
				return fontValue; }
			set { fontValue = value; }
		}

		/// <summary>
		/// Gets or sets the foreground color for the object's Text.
		/// </summary>
		[
		DefaultValue(typeof(System.Drawing.Color), "ControlText")
		]
		public virtual System.Drawing.Color ForeColor
		{
			get 
			{ 
				if (foreColorValue == Color.Empty)
					return System.Windows.Forms.Control.DefaultForeColor;
				return foreColorValue; 
			}
			set { foreColorValue = value; }
		}

		/// <summary>
		/// Gets or sets the text aligment location for the object's Text.
		/// </summary>
		[
		DefaultValue(ContentAlignment.MiddleCenter)
		]
		public virtual System.Drawing.ContentAlignment TextAlign
		{
			get { return textAlignValue; }
			set { textAlignValue = value; }
		}
		#endregion
	}

	/// <summary>
	/// Represents a static text information in Page Header or Page Footer.
	/// </summary>
	[
	TypeConverter(typeof(C1.C1Flash.Design.GenericTypeConverter)),
	Serializable
	]
	public class StaticText:Entity
	{
		/// <summary>
		/// Initializes a new instance of the StaticText with the specified Text.
		/// </summary>
		public StaticText(string text):base(text)
		{
		}

		/// <summary>
		/// Constructor with text and other infomation.
		/// </summary>
		public StaticText(string text, Point location, Size size):base(text, location, size)
		{

		}
	}
}
