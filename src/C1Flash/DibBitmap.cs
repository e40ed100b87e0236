/*
 * Reads a bitmap's info header (laid out like the BMP BITMAPINFOHEADER) at a given offset and
 * turns the pixel bytes of a shared buffer into flat arrays. The constructor reads the header
 * through the reader. IsSupported checks the format and, for uncompressed data, that every row
 * fits in the buffer; GetPaletteAndData depends on those checks, since the writers index the
 * buffer without bounds checks. GetPaletteAndData returns an RGB palette plus either the raw JPEG
 * bytes or the decoded rows. ComputePixelHash and IsSameAs let callers detect identical bitmaps,
 * and SetMask attaches a monochrome bitmap as a mask.
 */
using System;
using System.Drawing;
using System.IO;

namespace C1.C1Flash
{
	internal class DibBitmap
	{
		#region ** const
		private const int xOffset = 0;
		private const int yOffset = 1;
		private const int zOffset = 2;
		private const int _countOffset = 3;
		private const int _imageHeightOffset = 4;
		private const int _rgbOffset = 5;
		#endregion ** const

		#region ** fields
		private BitmapInfoHeader _bitmapInfo;
		private int _startHeader;
		private int _lengthHeader;
		private int _startBits;
		private int _lengthBits;
		/// <summary>
		/// Shared source bytes: the header and pixel ranges are read by index using _startHeader
		/// and _startBits, not copied.
		/// </summary>
		private byte[] _buffer;
		private bool _isMask = false;
		private bool _invertMask = false;
		private DibBitmap _mask;
		#endregion ** fields

		#region ** inits

		/// <summary>
		/// Intializes a new instance of the <see cref="DibBitmap"/> class.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="buffer">The buffer.</param>
		/// <param name="startHeader">The start of the bitmap header.</param>
		/// <param name="lengthHeader">The length of the bitmap header.</param>
		/// <param name="startBits">The start of the pixel data.</param>
		/// <param name="lengthBits">The length of the pixel data.</param>
		internal DibBitmap(BinaryReader reader, byte[] buffer, int startHeader, int lengthHeader, int startBits, int lengthBits)
		{
			// Both offsets are stored 8 lower than passed, and those adjusted values serve both as
			// the reader position and as indices into _buffer.
			_startHeader = startHeader - 8;
			_lengthHeader = lengthHeader;
			_startBits = startBits - 8;
			_lengthBits = lengthBits;
			reader.BaseStream.Position = _startHeader;
			_bitmapInfo = new BitmapInfoHeader(reader);
			_buffer = buffer;
		} 
		#endregion ** inits

		#region ** object model

		/// <summary>
		/// Gets whether the bitmap format is supported.
		/// </summary>
		internal bool IsSupported
		{
			get
			{
				if (_bitmapInfo == null || _buffer == null)
				{ 
					return false;
				}
				// Only uncompressed data (0) or JPEG (4) with exactly one plane gets past here.
				if ((_bitmapInfo.Compression != 0 && !IsJpeg) || _bitmapInfo.Planes != 1)
				{
					return false;
				}
				if(IsPng)
				{ 
					return false;
				}
				var bitCount = _bitmapInfo.BitCount;
				switch (bitCount)
				{
					case 1:
					case 4:
					case 8:
					case 16:
					case 24:
					case 32:
						break;
					default:
						return false;
				} 
				// JPEG bytes are passed through undecoded, so the row-size check below does not
				// apply to them.
				if (IsJpeg)
				{
					return true;
				}
				return HasPixelDataInBuffer();
			}
		}

		private bool HasPixelDataInBuffer()
		{
			// Rejecting a zero height also keeps the later divisions by height from dividing by
			// zero.
			if (_bitmapInfo.Width <= 0 || _bitmapInfo.Height == 0 || _startBits < 0)
			{
				return false;
			}
			// Rows are padded to a multiple of 4 bytes, computed in long to avoid overflow; for
			// example 24 bits at width 5 gives (120 + 31) / 32 * 4 = 16 bytes.
			var stride = ((long)_bitmapInfo.BitCount * _bitmapInfo.Width + 31) / 32 * 4;
			var required = stride * Math.Abs((long)_bitmapInfo.Height);
			// ImageSize was recomputed with int arithmetic in the header, so it must agree with
			// this long result for the int-based indexing in the writers to match.
			if (required > int.MaxValue || stride != _bitmapInfo.ImageSize / Math.Abs((long)_bitmapInfo.Height))
			{
				return false;
			}
			// Every padded row must lie between _startBits and the end of the buffer.
			return required <= (long)_buffer.Length - _startBits;
		}

		internal bool IsMonochrome
		{
			get
			{
				return !IsJpeg && !IsPng && _bitmapInfo.BitCount == 1;
			}
		}

		internal bool IsJpeg
		{
			get
			{
				return _bitmapInfo.Compression == 4;
			}
		}

		internal bool IsPng
		{
			get
			{
				return _bitmapInfo.Compression == 5;
			}
		}

		internal int GetBitsPerPixel
		{
			get
			{
				return _bitmapInfo.BitCount;
			}
		}

		internal Size GetImageSize
		{
			get
			{
				return new Size(_bitmapInfo.Width, Math.Abs(_bitmapInfo.Height));
			}
		}
		internal int GetStride
		{
			get
			{
				// ImageSize holds padded row length times absolute height, so this division gives
				// back the padded row length used to step between rows.
				return _bitmapInfo.ImageSize / GetImageSize.Height;
			}
		}

		internal void SetMask(DibBitmap mask)
		{ 
			SetMaskWithInversion(mask, false);
		}

		internal void SetMaskWithInversion(DibBitmap mask, bool invert)
		{
			if (!mask.IsMonochrome)
			{
				throw new ArgumentException("Mask images must be monochrome.");
			}
			_mask = mask;
			// The mask flags are set on the mask object, not on this bitmap.
			mask._invertMask = invert;
			mask._isMask = true;
		}

		public int ComputePixelHash()
		{
			// The hash is seeded with the pixel length, then each pixel byte is folded in with a
			// factor of 31; int overflow wraps. Header bytes are not included.
			var hash = _lengthBits;
			for (var i = _startBits; i < _startBits + _lengthBits; i++)
			{
				hash = hash * 31 + _buffer[i];
			}
			return hash;
		}

		public bool IsSameAs(object o)
		{
			var s = o as DibBitmap;
			if (s == null)
			{
				return false;
			}
			if (_isMask != s._isMask)
			{
				return false;
			}
			// Bitmaps at different offsets never count as the same, even with identical bytes; the
			// byte loops below index both buffers at the same positions.
			if (_lengthHeader != s._lengthHeader || _startHeader != s._startHeader ||
				_lengthBits != s._lengthBits || _startBits != s._startBits)
			{
				return false;
			}
			var sa = _startHeader;
			var ea = _startHeader + _lengthHeader;
			for (var i = sa; i < ea; i++)
			{
				if (_buffer[i] != s._buffer[i])
				{
					return false;
				}
			}
			sa = _startBits;
			ea = _startBits + _lengthBits;
			for (var i = sa; i < ea; i++)
			{
				if (_buffer[i] != s._buffer[i])
				{
					return false;
				}
			}
			return true;
		}

		internal void GetPaletteAndData(ref byte[] colorData, ref byte[] imageData)
		{
			if (IsJpeg)
			{
				colorData = null;
				imageData = new byte[_lengthBits];
				Array.Copy(_buffer, _startBits, imageData, 0, _lengthBits);
				return;
			}
			colorData = null;
			if (_bitmapInfo.Palette.Length > 0)
			{
				// Always 256 RGB triples; entries past the palette's length stay zero.
				colorData = new byte[256 * 3];
				for (var i = 0; i < _bitmapInfo.Palette.Length; i++)
				{
					var c = _bitmapInfo.Palette[i];
					// A palette int read little-endian from blue, green, red, reserved bytes holds
					// red in bits 16 to 23, so the triple is written in R, G, B order.
					colorData[i * 3] = (byte)(c >> 16);
					colorData[i * 3 + 1] = (byte)(c >> 8);
					colorData[i * 3 + 2] = (byte)(c);
				}
			}
			imageData = GetDataEx();
		}

		private byte[] GetDataEx()
		{
			// Bit counts without a case leave the stream empty, giving a zero-length array.
			// ToArray still works after Close.
			var ms = new MemoryStream();
			switch (_bitmapInfo.BitCount)
			{
				case 1:
					Write1(ms);
					break;
				case 4:
					Write4(ms);
					break;
				case 8:
					Write8(ms);
					break;
				case 16:
					Write16(ms);
					break;
				case 24:
				case 32:
					Write24_32(ms);
					break;
			}
			ms.Close();
			return ms.ToArray();
		}

		private void Write1(Stream s)
		{
			int h, c;
			var bottomUp = false;
			var l = GetImageSize;
			h = l.Height;
			c = GetStride;
			var maskZeroToOne = false;
			// Bytes holding one row of 1-bit pixels, rounded up; width 10 gives 2 bytes, so 16
			// values are written per row, padding bits included.
			var scanLineLength = l.Width / 8;
			if (GetImageSize.Width % 8 != 0)
			{
				scanLineLength++;
			}
			// With palette entry 0 non-black and entry 1 black, the bits are inverted. The output
			// then follows the common order where 0 stands for the black entry.
			if (_bitmapInfo.Palette.Length > 1 && _bitmapInfo.Palette[0] != 0 && _bitmapInfo.Palette[1] == 0)
			{
				maskZeroToOne = true;
			}

			for (var i = 0; i < h; i++)
			{
				// Since bottomUp is false, rows are read from the last stored row to the first. A
				// bottom-up bitmap therefore comes out top row first; every writer below does the
				// same.
				var il = bottomUp ? i : h - i - 1;
				for (var k = 0; k < scanLineLength; k++)
				{
					int dataindex = il * c + k;
					byte b = _buffer[_startBits + dataindex];
					if (maskZeroToOne)
					{
						b = (byte)~b;
					}
					// One output byte per bit, most significant bit first, each 0 or 1.
					for (var bitcount = 7; bitcount >= 0; bitcount--)
					{
						var bit = (b >> bitcount) & 1;
						s.WriteByte((byte)bit);
					}
				}
			}
		}

		private void Write4(Stream s)
		{
			var l = GetImageSize;
			var h = l.Height;
			var c = GetStride;
			var bottomUp = false;
			for (var i = 0; i < h; i++)
			{
				for (var j = 0; j < _bitmapInfo.Width; j += 2)
				{
					var il = bottomUp ? i : h - i - 1;
					var dataIndex = il * c + j / 2;
					// The high nibble is the left pixel. Each pixel is emitted as palette R, G, B
					// and a zero byte.
					var colorKey = (_buffer[_startBits + dataIndex] >> 4) & 0x0F;
					var argb = _bitmapInfo.Palette[colorKey];
					s.WriteByte((byte)((argb >> 16) & 0xFF));
					s.WriteByte((byte)((argb >> 8) & 0xFF));
					s.WriteByte((byte)(argb & 0xFF));
					s.WriteByte((byte)0);
					// For an odd width the last byte's low nibble is padding; width 5 visits j =
					// 0, 2, 4 and stops after the high nibble, giving 5 pixels.
					if (j + 1 >= _bitmapInfo.Width)
					{
						break;
					}
					colorKey = _buffer[_startBits + dataIndex] & 0x0F;
					argb = _bitmapInfo.Palette[colorKey];
					s.WriteByte((byte)((argb >> 16) & 0xFF));
					s.WriteByte((byte)((argb >> 8) & 0xFF));
					s.WriteByte((byte)(argb & 0xFF));
					s.WriteByte((byte)0);
				}
			}
		}

		private void Write8(Stream s)
		{
			var l = GetImageSize;
			var h = l.Height;
			var c = GetStride;
			var bottomUp = false;
			for (var i = 0; i < h; i++)
			{
				for (var j = 0; j < _bitmapInfo.Width; j++)
				{
					var il = bottomUp ? i : h - i - 1;
					var dataIndex = il * c + j;
					var colorKey = _buffer[_startBits + dataIndex];
					var argb = _bitmapInfo.Palette[colorKey];
					s.WriteByte((byte)((argb >> 16) & 0xFF));
					s.WriteByte((byte)((argb >> 8) & 0xFF));
					s.WriteByte((byte)(argb & 0xFF));
					s.WriteByte((byte)0);
				}
			}
		}

		private void Write16(Stream s)
		{
			var l = GetImageSize;
			var h = l.Height;
			var c = GetStride;
			var bottomUp = false;
			for (var i = 0; i < h; i++)
			{
				for (var j = 0; j < _bitmapInfo.Width; j++)
				{
					var il = bottomUp ? i : h - i - 1;
					var dataIndex = il * c + 2 * j;
					// Little-endian 5-5-5 word. Red is bits 10 to 14, green 5 to 9 and blue 0 to
					// 4, and bit 15 is ignored.
					var w = (short)(_buffer[_startBits + dataIndex] | (_buffer[_startBits + dataIndex + 1] << 8));
					// Shifting left by 3 widens 5 bits to 8, so the maximum 31 becomes 248.
					s.WriteByte((byte)(((w >> 10) & 0x1F) << 3));
					s.WriteByte((byte)(((w >> 5) & 0x1F) << 3));
					s.WriteByte((byte)((w & 0x1F) << 3));
					s.WriteByte((byte)0);
				}
			}
		}

		private void Write24_32(Stream s)
		{
			var l = GetImageSize;
			var h = l.Height;
			var c = GetStride;
			var bottomUp = false;
			// Bytes per pixel; a 32-bit pixel's fourth byte is skipped.
			var n = _bitmapInfo.BitCount == 24 ? 3 : 4;
			for (var i = 0; i < h; i++)
			{
				for (var j = 0; j < _bitmapInfo.Width; j++)
				{
					var il = bottomUp ? i : h - i - 1;
					var dataIndex = il * c + j * n;
					// Stored order is blue, green, red, so the bytes are emitted reversed as R, G,
					// B plus a zero byte.
					s.WriteByte(_buffer[_startBits + dataIndex + 2]);
					s.WriteByte(_buffer[_startBits + dataIndex + 1]);
					s.WriteByte(_buffer[_startBits + dataIndex + 0]);
					s.WriteByte((byte)0);
				}
			}
		}

		#endregion ** object model

		#region ** classes

		/// <summary>
		/// Reads the 40 fixed header bytes in order, then the color table directly after them,
		/// whatever HeaderSize holds.
		/// </summary>
		private class BitmapInfoHeader
		{
			internal int HeaderSize;
			internal int Width;
			internal int Height;
			internal short Planes;
			internal short BitCount;
			internal int Compression;
			internal int ImageSize;
			internal int XPixelsPerMeter;
			internal int YPixelsPerMeter;
			internal int ColorsUsed;
			internal int ColorsImportant;
			internal int[] Palette;
			internal BitmapInfoHeader(BinaryReader reader)
			{
				HeaderSize = reader.ReadInt32();
				Width = reader.ReadInt32();
				Height = reader.ReadInt32();
				Planes = reader.ReadInt16();
				BitCount = reader.ReadInt16();
				Compression = reader.ReadInt32();
				ImageSize = reader.ReadInt32();
				XPixelsPerMeter = reader.ReadInt32();
				YPixelsPerMeter = reader.ReadInt32();
				ColorsUsed = reader.ReadInt32();
				ColorsImportant = reader.ReadInt32();
				// ImageSize from the file is replaced by padded row length times absolute height;
				// GetStride and HasPixelDataInBuffer rely on this value.
				var ls = (BitCount * Width + 31) / 32 * 4;
				var lenRaw = ls * Math.Abs(Height);
				ImageSize = lenRaw;
				var len = 0;
				// now the color tables.
				if (BitCount < 16)
				{
					// Palette length is ColorsUsed capped at 2^BitCount. When ColorsUsed is 0 it
					// defaults to 2, 16 or 256 for 1, 4 or 8 bits. Bit counts of 16 or more read
					// no palette.
					if (ColorsUsed > 0 && BitCount > 0)
					{
						len = Math.Min(ColorsUsed, 1 << BitCount);
					}
					else
					{
						switch (BitCount)
						{
							case 1:
								len = (1 << 1);
								break;
							case 4:
								len = (1 << 4);
								break;
							case 8:
								len = (1 << 8);
								break;
							default:
								len = 0;
								break;
						}
					}
				}
				Palette = new int[len];
				for (var i = 0; i < len; i++)
				{
					Palette[i] = reader.ReadInt32();
				}
			}
		}
		#endregion ** classes
	}
}
