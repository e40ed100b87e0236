/*
 * Pairs a gradient ratio with a color and writes the ratio as one byte followed by the color.
 */
using System;

namespace C1.C1Flash.Base
{
	internal class GradientRecord : IFSerialize
	{
		private uint ratio;
		private SwfColor color;

		public GradientRecord(uint gradientRatio, SwfColor gradientColor)
		{
			// Checked here and in the setter because Write emits the ratio as a single byte, so
			// 0..255 is the whole valid range.
			if(gradientRatio > 255)
			{
				throw new ArgumentOutOfRangeException(C1.Util.Localization.Localizer.GetPhrase("Ratio must be between 0 to 255"));
			}
			this.ratio = gradientRatio;
			this.color = gradientColor;
		}

		public uint Ratio
		{
			get
			{
				return this.ratio;
			}
			set
			{
				if(value > 255)
				{
					throw new ArgumentOutOfRangeException(C1.Util.Localization.Localizer.GetPhrase("Ratio must be between 0 to 255"));
				}
				this.ratio = value;
			}
		}

		public SwfColor Color
		{
			get
			{
				return this.color;
			}
			set
			{
				this.color = value;
			}
		}

		public void Write(FSWFStream stream)
		{
			stream.WriteByte(this.ratio);
			this.color.WriteTo(stream);
		}
	}
}
