/*
 * Holds the start and end stops of a gradient that morphs between two shapes, each a ratio and a
 * color, and writes the start stop first.
 */
using System;

namespace C1.C1Flash.Base
{
	internal class MorphGradientRecord : IFSerialize
	{
		private uint startRatio;
		private SwfColor startColor;
		private uint endRatio;
		private SwfColor endColor;

		public MorphGradientRecord(uint startRatioValue, SwfColor startColorValue, uint endRatioValue, SwfColor endColorValue)
		{
			// Both ratios are written as single bytes, so each must be 0..255; the setters repeat
			// this check.
			if(startRatioValue > 255 || endRatioValue > 255)
			{
				throw new ArgumentOutOfRangeException(C1.Util.Localization.Localizer.GetPhrase("Ratio must be between 0 to 255"));
			}
			this.startRatio = startRatioValue;
			this.startColor = startColorValue;
			this.endRatio = endRatioValue;
			this.endColor = endColorValue;
		}

		public uint StartRatio
		{
			get
			{
				return this.startRatio;
			}
			set
			{
				if(value > 255)
				{
					throw new ArgumentOutOfRangeException(C1.Util.Localization.Localizer.GetPhrase("Ratio must be between 0 to 255"));
				}
				this.startRatio = value;
			}
		}

		public SwfColor StartColor
		{
			get
			{
				return this.startColor;
			}
			set
			{
				this.startColor = value;
			}
		}

		public uint EndRatio
		{
			get
			{
				return this.endRatio;
			}
			set
			{
				if(value > 255)
				{
					throw new ArgumentOutOfRangeException(C1.Util.Localization.Localizer.GetPhrase("Ratio must be between 0 to 255"));
				}
				this.endRatio = value;
			}
		}

		public SwfColor EndColor
		{
			get
			{
				return this.endColor;
			}
			set
			{
				this.endColor = value;
			}
		}

		public void Write(FSWFStream stream)
		{
			// The order is start ratio byte, start color, end ratio byte, end color.
			stream.WriteByte(this.startRatio);
			this.startColor.WriteTo(stream);
			stream.WriteByte(this.endRatio);
			this.endColor.WriteTo(stream);
		}
	}
}
