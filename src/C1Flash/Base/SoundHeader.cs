/*
 * Decodes a packed sound-format flags word into rate, channel count, sample width and codec, and
 * fills a PCM wave format from it. Bit 0 means stereo and bit 1 means 16-bit samples. Bits 2-3
 * pick one of four rates, and bits 4-7 hold the codec.
 */
namespace C1.C1Flash.Base
{
	internal class SoundHeader
	{
		private const uint Rate5512 = 5512;

		private const uint Rate11025 = 11025;

		private const uint Rate22050 = 22050;

		private const uint Rate44100 = 44100;

		private static uint[] rates = new uint[]
		{
			SoundHeader.Rate5512, 
			SoundHeader.Rate11025, 
			SoundHeader.Rate22050, 
			SoundHeader.Rate44100
		};

		private const int MonoFlag = 0;

		private const int StereoFlag = 1;

		private const int Sample8BitFlag = 0;

		private const int Sample16BitFlag = 2;

		private const int Rate5kFlag = 0;

		private const int Rate11kFlag = 4;

		private const int Rate22kFlag = 8;

		private const int Rate44kFlag = 12;

		/// <summary>
		/// Shift per rate index: a count at 5512 scales by 8, and a count at 44100 scales by 1.
		/// </summary>
		private static int[] rateShifts = new int[]
		{
			3, 
			2, 
			1, 
			0
		};

		private const int CodecUncompressed = 0;

		private const int CodecAdpcm = 16;

		private const int CodecMp3 = 32;

		private const int CodecUncompressedLittleEndian = 48;

		private const int RateMask = 12;

		private const int CodecMask = 240;

		public int flags;

		/// <summary>
		/// Raw count stored at the header's own rate; SampleCount and ByteLength read it
		/// differently.
		/// </summary>
		public int sampleCount;

		public byte[] data;

		public long startPosition;

		public long endPosition;

		public uint Rate
		{
			get
			{
				return SoundHeader.rates[this.flags >> 2 & 3];
			}
		}

		public int RateShift
		{
			get
			{
				return SoundHeader.rateShifts[this.flags >> 2 & 3];
			}
		}

		public bool IsStereo
		{
			get
			{
				return(this.flags & SoundHeader.StereoFlag) != 0;
			}
		}

		public ushort Channels
		{
			get
			{
				return(ushort) (((this.flags & SoundHeader.StereoFlag) != 0) ? 2 : 1);
			}
		}

		public bool Is8Bit
		{
			get
			{
				return(this.flags & SoundHeader.Sample16BitFlag) == 0;
			}
		}

		public ushort BitsPerSample
		{
			get
			{
				return(ushort) (((this.flags & SoundHeader.Sample16BitFlag) != 0) ? 16 : 8);
			}
		}

		public int BytesPerSample
		{
			get
			{
				if((this.flags & SoundHeader.Sample16BitFlag) == 0)
				{
					return 1;
				}
				return 2;
			}
		}

		public int CodecBits
		{
			get
			{
				return this.flags & SoundHeader.CodecMask;
			}
		}

		public bool IsCompressed
		{
			get
			{
				return(this.flags & SoundHeader.CodecMask) != 0;
			}
		}

		/// <summary>
		/// Scales by the rate shift: at 22050 the shift is 1, so setting 1000 stores 500 and
		/// reading returns 1000, while odd values lose their low bit.
		/// </summary>
		public int SampleCount
		{
			get
			{
				return this.sampleCount << this.RateShift;
			}
			set
			{
				this.sampleCount = value >> this.RateShift;
			}
		}

		public int FrameSize
		{
			get
			{
				return this.BytesPerSample * this.Channels;
			}
		}

		public long ByteLength
		{
			get
			{
				// Uses the stored count directly: 500 frames of 16-bit stereo give 2000 bytes.
				return this.sampleCount * this.FrameSize;
			}
		}

		public void ApplyFormat(WaveFormat format)
		{
			format.FormatTag = WaveFormatTag.Pcm;
			format.SamplesPerSec = this.Rate;
			format.Channels = this.Channels;
			format.BitsPerSample = this.BitsPerSample;
			// 16-bit stereo gives 4 bytes per frame, and 4 × 44100 = 176400 bytes per second.
			format.BlockAlign = (ushort) (format.BitsPerSample * format.Channels / 8);
			format.AvgBytesPerSec = format.BlockAlign * format.SamplesPerSec;
		}
	}
}
