/*
 * Stores a 2D transform as 16.16 fixed-point scale and skew terms plus an integer translation. It
 * edits the transform by round-tripping through a System.Drawing Matrix and writes it as a
 * bit-packed record. IsIdentity refreshes the hasScale and hasRotate flags as a side effect, and
 * Write depends on calling it first.
 */
using System;
using System.Drawing.Drawing2D;

namespace C1.C1Flash.Base
{
	internal class SwfMatrix : SwfTag
	{
		private bool hasScale;
		private uint scaleBits;
		private bool hasRotate;
		private uint rotateBits;
		internal int rotateSkew0, rotateSkew1;
		private uint translateBits;
		internal int translateX, translateY;
		/// <summary>
		/// 1 &lt;&lt; 16 is 1.0, so a new matrix is the identity.
		/// </summary>
		internal int scaleX = (1 << 16), scaleY = (1 << 16);


		public SwfMatrix()
		{
		}

		public bool IsIdentity
		{
			get
			{
				this.hasScale = this.scaleX != (1 << 16) || this.scaleY != (1 << 16);
				this.hasRotate = this.rotateSkew0 != 0 || this.rotateSkew1 != 0;
				return(!this.hasScale && !this.hasRotate && this.translateX == 0 && this.translateY == 0);
			}
		}

		public SwfMatrix(int scaleXValue, int scaleYValue, int skew0, int skew1, int moveX, int moveY)
		{
			this.scaleX = scaleXValue;
			this.scaleY = scaleYValue;
			this.rotateSkew0 = skew0;
			this.rotateSkew1 = skew1;
			this.translateX = moveX;
			this.translateY = moveY;
		}

		private uint GetBitCount(int first, int second)
		{
			int firstAbs = Math.Abs(first);
			int secondAbs = Math.Abs(second);
			// Both values share one width sized for the larger magnitude.
			return FSWFStream.MinBits((uint) Math.Max(firstAbs, secondAbs), 1);
		}

		private Matrix ToMatrix(SwfMatrix source)
		{
			// Maps to the Matrix elements m11, m12, m21, m22, dx and dy, in that order.
			return new Matrix(source.scaleX, source.rotateSkew0, source.rotateSkew1, source.scaleY, source.translateX, source.translateY);
		}

		private void FromMatrix(Matrix matrix)
		{
			// Float elements are truncated toward zero, so fractional results are lost.
			this.scaleX = (int) matrix.Elements[0];
			this.scaleY = (int) matrix.Elements[3];
			this.rotateSkew0 = (int) matrix.Elements[1];
			this.rotateSkew1 = (int) matrix.Elements[2];
			this.translateX = (int) matrix.Elements[4];
			this.translateY = (int) matrix.Elements[5];
		}

		public void Rotate(float angle)
		{
			Matrix matrix = this.ToMatrix(this);
			// The angle is in degrees, and the rotation is prepended, so the translation is
			// unchanged.
			matrix.Rotate(angle);
			this.FromMatrix(matrix);
			matrix.Dispose();
		}

		public void ScaleBy(float scaleXFactor, float scaleYFactor)
		{
			Matrix matrix = this.ToMatrix(this);
			// Also prepended, so the scale multiplies the existing factors and leaves the
			// translation alone.
			matrix.Scale(scaleXFactor, scaleYFactor);
			this.FromMatrix(matrix);
			matrix.Dispose();
		}

		public void Scale(float scaleXFactor, float scaleYFactor)
		{
			Matrix matrix = this.ToMatrix(this);
			matrix.Scale(scaleXFactor, scaleYFactor);
			this.FromMatrix(matrix);
			matrix.Dispose();
		}

		public void Concatenate(SwfMatrix other)
		{
			Matrix matrix = this.ToMatrix(this);
			Matrix otherMatrix = this.ToMatrix(other);
			// this matrix's 16.16 factors as plain numbers, so the product keeps 16.16 factors and twips
			matrix.Scale(1f / (1 << 16), 1f / (1 << 16));
			matrix.Multiply(otherMatrix);
			this.FromMatrix(matrix);
			matrix.Dispose();
			otherMatrix.Dispose();
		}

		public void Reset()
		{
			this.scaleX = (1 << 16);
			this.scaleY = (1 << 16);
			this.rotateSkew0 = 0;
			this.rotateSkew1 = 0;
			this.translateX = 0;
			this.translateY = 0;
		}

		public void Translate(int offsetX, int offsetY)
		{
			// Adds to the offsets directly, in the units of translateX and translateY, without
			// passing through Matrix.
			this.translateX += offsetX;
			this.translateY += offsetY;
		}

		public override bool Equals(object obj)
		{
			if(obj == null)
			{
				return false;
			}
			SwfMatrix other = (SwfMatrix) obj;
			return other.rotateSkew0 == this.rotateSkew0 && other.rotateSkew1 == this.rotateSkew1 && other.scaleX == this.scaleX && other.scaleY == this.scaleY && other.translateX == this.translateX && other.translateY == this.translateY;
		}

		public override void Write(FSWFStream stream)
		{
			if(this.IsIdentity)
			{
				// An identity matrix is a single zero byte: both flags are clear and the translate
				// width is zero.
				stream.WriteByte(0);
				return;
			}
			this.scaleBits = this.GetBitCount(this.scaleX, this.scaleY);
			this.rotateBits = this.GetBitCount(this.rotateSkew0, this.rotateSkew1);
			this.translateBits = this.GetBitCount(this.translateX, this.translateY);
			// Scale and rotate each write a presence bit and, if it is set, a 5-bit width and two
			// values; translation has no presence bit and is always written.
			stream.WriteBits((uint) (this.hasScale ? 1 : 0), 1);
			if(this.hasScale)
			{
				stream.WriteBits(this.scaleBits, 5);
				stream.WriteBits((uint) this.scaleX, this.scaleBits);
				stream.WriteBits((uint) this.scaleY, this.scaleBits);
			}
			stream.WriteBits((uint) (this.hasRotate ? 1 : 0), 1);
			if(this.hasRotate)
			{
				stream.WriteBits(this.rotateBits, 5);
				stream.WriteBits((uint) this.rotateSkew0, this.rotateBits);
				stream.WriteBits((uint) this.rotateSkew1, this.rotateBits);
			}
			stream.WriteBits(this.translateBits, 5);
			stream.WriteBits((uint) this.translateX, this.translateBits);
			stream.WriteBits((uint) this.translateY, this.translateBits);
			// Pads the last byte so the next field starts aligned.
			stream.FlushBits();
		}
	}
}
