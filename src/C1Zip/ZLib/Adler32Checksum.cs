/*
 * Computes the Adler-32 checksum: s1 sums the bytes plus one, s2 sums the running values of s1,
 * and both are taken modulo 65521. The two sums are packed into one value, with s2 in the high 16
 * bits and s1 in the low 16 bits. Input is summed in blocks of at most NMAX bytes, and both sums
 * are reduced after each block.
 */
using System;

namespace C1.C1Zip.ZLib
{
	/// <summary>
	/// Computes Adler-32 checksums.
	/// </summary>
	internal class Adler32Checksum : IChecksum
	{
		// largest prime smaller than 65536
		private const uint BASE = 65521;
		// NMAX is the largest n such that 255n(n+1)/2 + (n+1)(BASE-1) <= 2^32-1
		private const int NMAX		= 5552;
		private uint _checksum = 1;

		public long update(long oldValue, byte[] value, int offset, int length)
		{
			// An old value of 1 or a null buffer starts the checksum over. With a null buffer the
			// result is 1.
			if (oldValue == 1 || value == null) 
				Reset();

			// update if our buffer is not empty
			if (value != null)
				this.Update(value, offset, length);
			return Value;
		}

		private void Reset()	{ _checksum = 1; }
		private long Value		{ get { return _checksum; } }

		private void Update(byte[] buffer, int index, int len)
		{
			// Any range that leaves the buffer throws, so a bad offset or length never reaches the
			// loop.
			if (buffer == null || index < 0 || len < 0 || index + len > buffer.Length)
				throw new ArgumentException(Strings.Get("Bad parameters in call to Adler.update."));

			long s1 = _checksum & 0xFFFF;
			long s2 = _checksum >> 16 & 0xFFFF;

			while (len > 0)
			{
				int k = len < NMAX ? len : NMAX;
				len -= k;

				// Sixteen bytes are summed per pass; the loop below sums the rest of the block.
				while (k >= 16)
				{
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					s2 += s1 += (buffer[index++] & 0xFF);
					k -= 16;
				}

				while (k != 0)
				{
					s2 += s1 += (buffer[index++] & 0xFF);
					k--;
				}
				s1 %= BASE; 
				s2 %= BASE; 
			}
			// Starting from 1, the single byte 97 gives s1 = 98 and s2 = 98, so the result is
			// 0x00620062.
			_checksum = (uint)((s2 << 16) | s1);
		}
	}
}
