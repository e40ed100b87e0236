/*
 * Compresses PCM sound into an ADPCM bit stream. EncodeBytes turns 8-bit unsigned or 16-bit
 * little-endian input into signed 16-bit samples and passes them to EncodeSamples. EncodeSamples
 * writes a 2-bit code-size header once and, at the start of each 4096-frame block, a raw 16-bit
 * sample and a 6-bit step index per channel. Otherwise it writes one sign-plus-magnitude code per
 * channel. WriteBits and FlushBits share a 32-bit bit buffer, so Finish must run last, and a null
 * stream only counts bytes.
 */
using System;
using System.IO;

namespace C1.C1Flash.Base
{
	internal class AdpcmEncoder : IDisposable
	{
		private bool isStereo;
		private bool is8Bit;
		private int codeSize;

		/// <summary>
		/// Frames seen across all calls; the values 1, 4097, 8193 and so on start a block, and 0
		/// means the code-size header is still unwritten.
		/// </summary>
		private int sampleCounter;

		private int[] predictions = new int[2];

		private int[] stepIndices = new int[2];

		private int bytesWritten;

		private uint bitBuffer;

		private int bitCount;

		private static int[] indexTable2 = new int[]
		{
			-1, 
			2
		};

		private static int[] indexTable3 = new int[]
		{
			-1, 
			-1, 
			2, 
			4
		};

		private static int[] indexTable4 = new int[]
		{
			-1, 
			-1, 
			-1, 
			-1, 
			2, 
			4, 
			6, 
			8
		};

		private static int[] indexTable5 = new int[]
		{
			-1, 
			-1, 
			-1, 
			-1, 
			-1, 
			-1, 
			-1, 
			-1, 
			1, 
			2, 
			4, 
			6, 
			8, 
			10, 
			13, 
			16
		};

		/// <summary>
		/// Step index adjustments chosen by code size minus 2, then indexed by a code's magnitude
		/// bits.
		/// </summary>
		private static int[][] indexTables = new int[][]
		{
			AdpcmEncoder.indexTable2, 
			AdpcmEncoder.indexTable3, 
			AdpcmEncoder.indexTable4, 
			AdpcmEncoder.indexTable5
		};

		/// <summary>
		/// This table has 89 entries, so step indices are clamped to 0..88.
		/// </summary>
		private static int[] stepSizes = new int[]
		{
			7, 
			8, 
			9, 
			10, 
			11, 
			12, 
			13, 
			14, 
			16, 
			17, 
			19, 
			21, 
			23, 
			25, 
			28, 
			31, 
			34, 
			37, 
			41, 
			45, 
			50, 
			55, 
			60, 
			66, 
			73, 
			80, 
			88, 
			97, 
			107, 
			118, 
			130, 
			143, 
			157, 
			173, 
			190, 
			209, 
			230, 
			253, 
			279, 
			307, 
			337, 
			371, 
			408, 
			449, 
			494, 
			544, 
			598, 
			658, 
			724, 
			796, 
			876, 
			963, 
			1060, 
			1166, 
			1282, 
			1411, 
			1552, 
			1707, 
			1878, 
			2066, 
			2272, 
			2499, 
			2749, 
			3024, 
			3327, 
			3660, 
			4026, 
			4428, 
			4871, 
			5358, 
			5894, 
			6484, 
			7132, 
			7845, 
			8630, 
			9493, 
			10442, 
			11487, 
			12635, 
			13899, 
			15289, 
			16818, 
			18500, 
			20350, 
			22385, 
			24623, 
			27086, 
			29794, 
			32767
		};

		/// <summary>
		/// bitsPerCode must be 2 to 5, both to select an index table and to fit the 2-bit header.
		/// </summary>
		public AdpcmEncoder(SoundHeader header, int bitsPerCode)
		{
			this.isStereo = header.IsStereo;
			this.is8Bit = header.Is8Bit;
			this.codeSize = bitsPerCode;
		}

		void IDisposable.Dispose()
		{
		}

		public void EncodeBytes(byte[] data, int count, Stream output)
		{
			if(this.is8Bit)
			{
				int channels = (this.isStereo ? 2 : 1);
				var offset = 0;
				var samples = new short[4096];
				count *= channels;
				while(count > 0)
				{
					int chunkSize = Math.Min(4096, count);
					var chunk = new byte[chunkSize];
					Array.Copy(data, offset, chunk, 0, chunkSize);
					offset += chunkSize;
					this.ConvertToSigned16(chunk, samples, chunkSize);
					this.EncodeSamples(samples, chunkSize / channels, output);
					count -= chunkSize;
				}
			}
			else
			{
				var memory = new MemoryStream(data);
				var reader = new BinaryReader(memory);
				// Rounded up to leave room for an odd trailing byte; reading that byte throws at
				// the end of the stream, and the empty catch leaves its slot at 0.
				var samples = new short[(data.Length + 1) / 2];
				try
				{
					for(int index = 0; index < samples.Length; index++)
					{
						samples[index] = reader.ReadInt16();
					}
				}
				catch
				{
				}
				memory.Close();
				this.EncodeSamples(samples, count, output);
			}
		}

		/// <summary>
		/// Pads any 1 to 7 leftover bits with zeros so the stream ends on a byte boundary.
		/// </summary>
		public void Finish(Stream output)
		{
			this.FlushBits(output);
			if(this.bitCount > 0)
			{
				this.WriteBits(0, 8 - this.bitCount, output);
				this.FlushBits(output);
			}
		}

		private void ConvertToSigned16(byte[] source, short[] target, int count)
		{
			var index = count;
			while(index-- > 0)
			{
				// An input of 0 becomes -32768, 128 becomes 0, and 255 becomes 32512.
				target[index] = (short)((source[index] - 128) << 8);
			}
		}

		private void FlushBits(Stream output)
		{
			if(output != null)
			{
				while(this.bitCount >= 8)
				{
					output.WriteByte((byte) (this.bitBuffer >> this.bitCount - 8));
					this.bitCount -= 8;
					this.bytesWritten++;
				}
			}
			else
			{
				this.bytesWritten += this.bitCount / 8;
				this.bitCount &= 7;
			}
		}

		private void WriteBits(int value, int bits, Stream output)
		{
			// Flush first so the shift below never pushes unsent bits out of the 32-bit buffer.
			if(this.bitCount + bits > 32)
			{
				this.FlushBits(output);
			}
			this.bitBuffer = (uint) ((long) (ulong) (this.bitBuffer << bits) | (long) value & ~(-1L << bits));
			this.bitCount += bits;
		}

		private void EncodeSamples(short[] samples, int count, Stream output)
		{
			if(this.sampleCounter == 0)
			{
				this.WriteBits(this.codeSize - 2, 2, output);
			}
			int position = 0;
			int channels = (this.isStereo ? 2 : 1);
			var indexTable = AdpcmEncoder.indexTables[this.codeSize - 2];
			while(count-- > 0 && position < samples.Length)
			{
				this.sampleCounter++;
				int channel, difference, stepIndex, current, delta, signBit, step, code, predictedDelta, bit;
				if((this.sampleCounter & 4095) == 1)
				{
					for(channel = 0; channel < channels; channel++)
					{
						// The initial step is the smallest one that reaches the gap to this
						// channel's next sample, capped at 63 to fit 6 bits; a gap of 20 picks
						// index 11, step 21.
						difference = (position + channels < samples.Length ? Math.Abs(samples[position + channels] - samples[position]) : 0);
						stepIndex = 0;
						while(stepIndex < 63 && AdpcmEncoder.stepSizes[stepIndex] < difference)
						{
							stepIndex++;
						}
						this.WriteBits(this.predictions[channel] = samples[position++], 16, output);
						this.WriteBits(this.stepIndices[channel] = stepIndex, 6, output);
					}
				}
				else
				{
					for(current = 0; current < channels; current++)
					{
						delta = samples[position++] - this.predictions[current];
						if(delta < 0)
						{
							signBit = 1 << this.codeSize - 1;
							delta = -delta;
						}
						else
						{
							signBit = 0;
						}
						step = AdpcmEncoder.stepSizes[this.stepIndices[current]];
						code = 0;
						predictedDelta = 0;
						// With codeSize 4, step 16 and delta 25: bit 4 is taken (left 9, sum 16),
						// bit 2 is taken (left 1, sum 24), bit 1 is missed, and the code is 6.
						bit = 1 << this.codeSize - 2;
						do
						{
							if(delta >= step)
							{
								code |= bit;
								delta -= step;
								predictedDelta += step;
							}
							step >>= 1;
							bit >>= 1;
						}
						while(bit > 0);
						// Adds half the last step, as a decoder would: 24 + 2 = 26 in that
						// example.
						predictedDelta += step;
						if(signBit != 0)
						{
							this.predictions[current] -= predictedDelta;
						}
						else
						{
							this.predictions[current] += predictedDelta;
						}
						// Casting to short changes the value only when it has left 16-bit range,
						// and then it is saturated.
						if(this.predictions[current] != (short) this.predictions[current])
						{
							this.predictions[current] = ((this.predictions[current] < 0) ? - 32768 : 32767);
						}
						this.stepIndices[current] += indexTable[code];
						if(this.stepIndices[current] < 0)
						{
							this.stepIndices[current] = 0;
						}
						else
						{
							if(this.stepIndices[current] > 88)
							{
								this.stepIndices[current] = 88;
							}
						}
						code |= signBit;
						this.WriteBits(code, this.codeSize, output);
					}
				}
			}
		}
	}
}
