using System.ComponentModel;
using System;

namespace C1.Util.Localization {
	/// <summary>
	/// Specifies a localizable category name for a component's property or event.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class C1CategoryAttribute : CategoryAttribute {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1CategoryAttribute" /> class.
        /// </summary>
		public C1CategoryAttribute(string name) : base(name) {
		}

		/// <summary>
		/// Retrieves the localized category string for the specified value.
		/// </summary>
		/// <param name="value">value</param>
		/// <returns>Localized category string for the given value.</returns>
		protected override string GetLocalizedString(string value) {
			string str = Localizer.GetCategory(value);
			if (str == null) return value;
			return str;
		}
	}
}
