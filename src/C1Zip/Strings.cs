using C1.Util.Localization;

namespace C1.C1Zip
{
	/// <summary>
	/// Messages of the zip classes, in the current culture where a translation exists.
	/// </summary>
	internal static class Strings
	{
		/// <summary>
		/// Returns the message whose English text is <paramref name="text"/>.
		/// </summary>
		internal static string Get(string text)
		{
			return Localizer.GetPhrase(text);
		}
	}
}
