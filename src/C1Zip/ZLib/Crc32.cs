namespace C1.C1Zip.ZLib
{
	/// <summary>
	/// Computes CRC-32 checksums (polynomial 0xEDB88320, as zip files use), starting from 0.
	/// </summary>
	internal class Crc32 : IChecksum
	{
		/// <summary>
		/// CRC of each byte value.
		/// </summary>
		internal static uint[] c_crcTable = MakeTable();

		private static uint[] MakeTable()
		{
			uint[] table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				table[n] = c;
			}
			return table;
		}

		public long update(long crc, byte[] buf, int index, int len)
		{
			uint c = (uint)crc ^ 0xFFFFFFFF;
			for (int i = index; i < index + len; i++)
				c = c_crcTable[(c ^ buf[i]) & 0xFF] ^ (c >> 8);
			return c ^ 0xFFFFFFFF;
		}
	}
}
