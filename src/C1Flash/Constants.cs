using System;

namespace C1.C1Flash
{
	/// <summary>
	/// Contains Flash Dimension Constants.
	/// </summary>
	public class Constants
	{
		/// <summary>
		/// One twip equals 1/20 of a point...
		/// </summary>
		public const int TWIPS = 20; 

		/// <summary>
		/// Fixed-point 16.16 representation of 1.
		/// </summary>
		public const int FIXED_1 = 65536;

		/// <summary>
		/// Fixed-point 16.16 representation of 2.
		/// </summary>
		public const int FIXED_2 = 131072;
		/// <summary>
		/// Fixed-point 16.16 representation of 0.5.
		/// </summary>
		public const int FIXED_HALF = 32768;

		/// <summary>
		/// Infinity represented in Flash initial max value.
		/// </summary>
		public const int INFINITY = int.MaxValue;

		/// <summary>
		/// Fixed-point 16.16 representation of sqrt(2).
		/// </summary>
		public const int FIXED_SQR2 = 92682;

		/// <summary>
		/// Convert a number from Fixed-point 16.16 to a float poingt number.
		/// </summary>
		public static float FixedToFloat(int num)
		{
			return num / (float)C1.C1Flash.Constants.FIXED_1;
		}


		/// <summary>
		/// Convert a float poingt number to fixed-point 16.16.
		/// </summary>
		public static int FloatToFixed(float num)
		{
			return (int)(num * C1.C1Flash.Constants.FIXED_1);
		}
	}
}
