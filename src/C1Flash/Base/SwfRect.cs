/*
 * Holds an axis-aligned rectangle whose corners are normalized so that left ≤ right and top ≤
 * bottom. It converts to and from System.Drawing.Rectangle and writes itself as a bit-packed
 * record sized to its largest coordinate.
 */
using System;
using System.Drawing;

namespace C1.C1Flash.Base
{
	internal struct SwfRect : IFSerialize
	{
		public int left;

		public int top;

		public int right;

		public int bottom;

		public SwfRect(int x1, int y1, int x2, int y2)
		{
			// Corners may come in any order: (10, 5, 2, 8) gives left 2, right 10, top 5 and
			// bottom 8.
			this.left = Math.Min(x1, x2);
			this.right = Math.Max(x1, x2);
			this.top = Math.Min(y1, y2);
			this.bottom = Math.Max(y1, y2);
		}

		public SwfRect(System.Drawing.Rectangle rectangle) : this(rectangle.Left, rectangle.Top, rectangle.Right, rectangle.Bottom)
		{
		}

		public static SwfRect Empty
		{
			get
			{
				return new SwfRect(0, 0, 0, 0);
			}
		}

		public System.Drawing.Rectangle ToRectangle()
		{
			return new System.Drawing.Rectangle(this.left, this.top, this.Width, this.Height);
		}

		public int Width
		{
			get
			{
				return this.right - this.left;
			}
		}

		public int Height
		{
			get
			{
				return this.bottom - this.top;
			}
		}

		private uint GetBitCount()
		{
			// One width serves all four edges, so the largest edge value decides it.
			uint maxValue = FSWFStream.MaxNum(this.left, this.right, this.top, this.bottom);
			return FSWFStream.MinBits(maxValue, 1);
		}

		public static SwfRect FromRectangle(System.Drawing.Rectangle rectangle)
		{
			return new SwfRect(rectangle);
		}

		public static bool IsEqual(SwfRect first, SwfRect second)
		{
			return first.Equals(second);
		}

		public static bool IsNotEqual(SwfRect first, SwfRect second)
		{
			return !first.Equals(second);
		}

		public override bool Equals(object obj)
		{
			if(obj == null)
			{
				return false;
			}
			// Compares all four edges after unboxing obj as a SwfRect.
			SwfRect other = (SwfRect) obj;
			return other.left == this.left && other.top == this.top && other.right == this.right && other.bottom == this.bottom;
		}

		public void Write(FSWFStream stream)
		{
			uint bits = this.GetBitCount();
			// A 5-bit width, then x-min, x-max, y-min and y-max in that width, padded to a byte.
			stream.WriteBits(bits, 5);
			stream.WriteBits((uint) this.left, bits);
			stream.WriteBits((uint) this.right, bits);
			stream.WriteBits((uint) this.top, bits);
			stream.WriteBits((uint) this.bottom, bits);
			stream.FlushBits();
		}
	}
}
