using System;
using System.ComponentModel;

namespace C1.Util.Localization {
    /// <summary>
    /// Specifies a localizable text description for a component's property or event.
    /// The text is looked up by key in the localization table.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
	internal class C1DescriptionAttribute : DescriptionAttribute {
		private string m_Key;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DescriptionAttribute" /> class.
        /// </summary>
        /// <param name="key">The key to use to look up the text description in the table.</param>
        public C1DescriptionAttribute(string key)
			: base(key) {
			m_Key = key;
			DescriptionValue = key;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="C1DescriptionAttribute" /> class.
        /// </summary>
        /// <param name="key">The key to use to look up the text description in the table.</param>
        /// <param name="description">The default text description.</param>
        public C1DescriptionAttribute(string key, string description) {
			m_Key = key;
			DescriptionValue = description;
		}

        /// <summary>
        /// Gets the text description of the property or event.
        /// </summary>
        ///<value>The text description.</value>
		public override string Description {
			get {
				if (m_Key != null) {
					string description = Localizer.GetDescription(m_Key);
					if (description != null)
						DescriptionValue = description;
					m_Key = null;
				}
				return base.Description;
			}
		}
	}
}
