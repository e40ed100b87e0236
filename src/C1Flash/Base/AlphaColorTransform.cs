/*
 * Holds an RGBA color transform made of multipliers, where 256 means 1.0, and additive offsets. It
 * can merge further transforms into itself and writes itself as a bit-packed record. Every change
 * recomputes bitCount, the single field width that WriteTo uses for all terms. FromOpacity builds
 * a transform that only multiplies alpha.
 */
using System;

namespace C1.C1Flash.Base
{
	internal class AlphaColorTransform : FACXForm
	{
		private bool hasAddTerms, hasMultTerms;
		private uint bitCount;
		private int redMult, greenMult, blueMult, alphaMult, redAdd, greenAdd, blueAdd, alphaAdd;

		public AlphaColorTransform(bool hasAdd, bool hasMult, int addRed, int addGreen, int addBlue, int addAlpha, int multRed, int multGreen, int multBlue, int multAlpha)
		{
			this.hasAddTerms = hasAdd;
			this.hasMultTerms = hasMult;
			// Multipliers are limited to 0..256, which runs from no contribution to unchanged;
			// offsets are kept as given.
			if(multRed < 0)
			{
				multRed = 0;
			}
			if(multRed > 256)
			{
				multRed = 256;
			}
			if(multGreen < 0)
			{
				multGreen = 0;
			}
			if(multGreen > 256)
			{
				multGreen = 256;
			}
			if(multBlue < 0)
			{
				multBlue = 0;
			}
			if(multBlue > 256)
			{
				multBlue = 256;
			}
			if(multAlpha < 0)
			{
				multAlpha = 0;
			}
			if(multAlpha > 256)
			{
				multAlpha = 256;
			}
			this.redMult = multRed;
			this.greenMult = multGreen;
			this.blueMult = multBlue;
			this.alphaMult = multAlpha;
			this.redAdd = addRed;
			this.greenAdd = addGreen;
			this.blueAdd = addBlue;
			this.alphaAdd = addAlpha;
			this.bitCount = this.ComputeBitCount();
		}

		/// <summary>
		/// The width comes from the largest of all eight terms, as computed by the FSWFStream
		/// helpers.
		/// </summary>
		private uint ComputeBitCount()
		{
			uint maxMult = FSWFStream.MaxNum(this.redMult, this.greenMult, this.blueMult, this.alphaMult);
			uint maxAdd = FSWFStream.MaxNum(this.redAdd, this.greenAdd, this.blueAdd, this.alphaAdd);
			uint maxValue = FSWFStream.MaxNum((int) maxMult, (int) maxAdd, 0, 0);
			return FSWFStream.MinBits(maxValue, 1);
		}

		public bool IsIdentity
		{
			get
			{
				// Only terms whose flag is set are checked, so an unflagged group never blocks
				// identity.
				if(this.hasAddTerms)
				{
					if(this.redAdd != 0 || this.greenAdd != 0 || this.blueAdd != 0 || this.alphaAdd != 0)
					{
						return false;
					}
				}
				if(this.hasMultTerms)
				{
					if(this.redMult != 256 || this.greenMult != 256 || this.blueMult != 256 || this.alphaMult != 256)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void Combine(AlphaColorTransform other)
		{
			if(other == null)
			{
				return;
			}
			// Offsets add channel by channel, and the flag turns on even if this transform had no
			// offsets before.
			if(other.hasAddTerms)
			{
				hasAddTerms = true;
				this.redAdd += other.redAdd;
				this.greenAdd += other.greenAdd;
				this.blueAdd += other.blueAdd;
				this.alphaAdd += other.alphaAdd;
			}
			if(other.hasMultTerms)
			{
				hasMultTerms = true;
				// Multipliers compose as a product rescaled by 256: 128 and 128 give 64, a
				// quarter.
				this.redMult = this.redMult * other.redMult / 256;
				this.greenMult = this.greenMult * other.greenMult / 256;
				this.blueMult = this.blueMult * other.blueMult / 256;
				this.alphaMult = this.alphaMult * other.alphaMult / 256;
			}
			this.bitCount = this.ComputeBitCount();
		}

		/// <summary>
		/// Same merge for a three-channel transform; the alpha terms stay unchanged.
		/// </summary>
		public void Combine(ColorTransform other)
		{
			if(other == null)
			{
				return;
			}
			if(other.hasAddTerms)
			{
				hasAddTerms = true;
				this.redAdd += other.redAdd;
				this.greenAdd += other.greenAdd;
				this.blueAdd += other.blueAdd;
			}
			if(other.hasMultTerms)
			{
				hasMultTerms = true;
				this.redMult = this.redMult * other.redMult / 256;
				this.greenMult = this.greenMult * other.greenMult / 256;
				this.blueMult = this.blueMult * other.blueMult / 256;
			}
			this.bitCount = this.ComputeBitCount();
		}

		public override void WriteTo(FSWFStream stream)
		{
			// Field order is the add flag, the mult flag and a 4-bit width, then the mult terms
			// before the add terms, each bitCount bits wide, padded to a byte.
			stream.WriteBits((uint) (hasAddTerms ? 1 : 0), 1);
			stream.WriteBits((uint) (hasMultTerms ? 1 : 0), 1);
			stream.WriteBits(this.bitCount, 4);
			if(hasMultTerms)
			{
				stream.WriteBits((uint) this.redMult, this.bitCount);
				stream.WriteBits((uint) this.greenMult, this.bitCount);
				stream.WriteBits((uint) this.blueMult, this.bitCount);
				stream.WriteBits((uint) this.alphaMult, this.bitCount);
			}
			if(hasAddTerms)
			{
				stream.WriteBits((uint) this.redAdd, this.bitCount);
				stream.WriteBits((uint) this.greenAdd, this.bitCount);
				stream.WriteBits((uint) this.blueAdd, this.bitCount);
				stream.WriteBits((uint) this.alphaAdd, this.bitCount);
			}
			stream.FlushBits();
		}

		internal static AlphaColorTransform FromOpacity(double opacity)
		{
			if(opacity < 0.0 || opacity > 1.0)
			{
				throw new ArgumentOutOfRangeException("Opacity", C1.Util.Localization.Localizer.GetPhrase("Value should between 0.00 and 1.00."));
			}
			// Full opacity needs no transform, so callers get null.
			if(opacity == 1.0)
			{
				return null;
			}
			// Truncated to 256ths and kept at least 1: 0.5 gives 128, while 0.001 gives 0 and is
			// raised to 1.
			int alpha = (int) (256.0 * opacity);
			if(alpha < 1)
			{
				alpha = 1;
			}
			return new AlphaColorTransform(false, true, 0, 0, 0, 0, 256, 256, 256, alpha);
		}
	}
}
