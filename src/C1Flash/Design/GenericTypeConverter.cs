/*
 * Shows an expandable property as its type name in brackets and refuses text input, so the value
 * is edited only through its sub-properties.
 */
using System;
using System.ComponentModel;
using C1.C1Flash;
using System.Globalization;

namespace C1.C1Flash.Design
{
    internal class GenericTypeConverter : ExpandableObjectConverter
    {
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			// Do not convert from string
			return (sourceType != typeof(string)) && base.CanConvertFrom(context, sourceType);
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
	    {
			if (destinationType == null) 
			{
				throw new ArgumentNullException("destinationType");
			}

			if (destinationType.Equals(typeof(string)) && (value != null)) 
			{
				// Prettify the string
				string s = value.GetType().ToString();
				// Only the part after the last dot is kept, so a value of type N.T shows as "[T]".
				// A type name with no dot is returned unchanged and without brackets.
				int idx = s.LastIndexOf('.');
				if (idx != -1)
				{
					return "[" + s.Substring(idx+1) + "]";
				}
				else
				{
					return s;
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
    }
}
