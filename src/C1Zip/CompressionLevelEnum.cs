namespace C1.C1Zip
{
	/// <summary>
	/// Specifies the compression level used when adding entries.
	/// </summary>
	public enum CompressionLevelEnum
	{
		/// <summary>Data is stored in deflate blocks without compression.</summary>
		NoCompression = 0,
		/// <summary>Fastest compression.</summary>
		BestSpeed = 1,
		/// <summary>Default compression.</summary>
		Normal = 6,
		/// <summary>Smallest output.</summary>
		BestCompression = 9
	}
}
