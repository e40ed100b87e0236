using System;
using System.Text;

namespace C1.C1Zip
{
	/// <summary>
	/// Gives the encoding of entry names and comments.
	/// </summary>
	internal static class ZipEncoding
	{
		/// <summary>
		/// Gets the encoding of entry names and comments: IBM code page 437, which the zip format
		/// prescribes when the language encoding flag (bit 11) is clear.
		/// </summary>
		internal static Encoding GetEncoding()
		{
			return Encoding.GetEncoding(437);
		}
	}
}
