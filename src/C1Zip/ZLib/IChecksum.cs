namespace C1.C1Zip.ZLib
{
	/// <summary>
	/// Running checksum over a sequence of buffers.
	/// </summary>
	internal interface IChecksum
	{
		/// <summary>
		/// Returns the checksum of the bytes that gave <paramref name="oldValue"/> followed by
		/// <paramref name="len"/> bytes of <paramref name="buf"/> starting at <paramref name="index"/>.
		/// </summary>
		long update(long oldValue, byte[] buf, int index, int len);
	}
}
