using System;
using System.IO;
using System.IO.Compression;
using C1.C1Zip.ZLib;

namespace C1.C1Zip
{
	/// <summary>
	/// A stream that compresses the data written to it into a base stream, either as a zlib stream
	/// (header, deflate data, Adler-32) or as raw deflate data with a CRC-32 checksum, as zip entries
	/// hold them. The deflating is done by <see cref="DeflateStream"/>.
	/// </summary>
	internal class C1ZStreamWriter : Stream
	{
		Stream _baseStream;
		DeflateStream _deflater;
		IChecksum _chk;
		long _checksum;
		long _start;
		int _sizeCompressed;
		int _sizeUncompressed;
		bool _zlib;
		bool _ownsBaseStream = true;

		protected C1ZStreamWriter()
		{
		}

		/// <summary>
		/// Writes a zlib stream into <paramref name="baseStream"/>.
		/// </summary>
		public C1ZStreamWriter(Stream baseStream)
		{
			Initialize(baseStream, CompressionLevelEnum.Normal, true, false);
		}

		/// <summary>
		/// Starts the compressed output: a zlib stream if <paramref name="zlib"/> is set, else raw
		/// deflate data; the checksum is a CRC-32 if <paramref name="crc32"/> is set, else an Adler-32.
		/// </summary>
		protected void Initialize(Stream baseStream, CompressionLevelEnum level, bool zlib, bool crc32)
		{
			_baseStream = baseStream;
			_zlib = zlib;
			_chk = crc32 ? (IChecksum)new Crc32() : new Adler32Checksum();
			_checksum = crc32 ? 0 : 1;
			_start = baseStream.Position;
			if (zlib)
			{
				baseStream.WriteByte(0x78);
				baseStream.WriteByte(0x9C);
			}
			CompressionLevel cl = level == CompressionLevelEnum.NoCompression ? CompressionLevel.NoCompression
				: level == CompressionLevelEnum.BestSpeed ? CompressionLevel.Fastest : CompressionLevel.Optimal;
			_deflater = new DeflateStream(baseStream, cl, true);
		}

		public bool OwnsBaseStream
		{
			get { return _ownsBaseStream; }
			set { _ownsBaseStream = value; }
		}

		public Stream BaseStream
		{
			get { return _baseStream; }
		}

		/// <summary>Bytes written to the base stream (complete once the stream is finished).</summary>
		public int SizeCompressed
		{
			get { return _sizeCompressed; }
		}

		/// <summary>Bytes written to this stream.</summary>
		public int SizeUncompressed
		{
			get { return _sizeUncompressed; }
		}

		/// <summary>Checksum of the bytes written to this stream.</summary>
		public int Checksum
		{
			get { return (int)_checksum; }
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return _deflater != null; } }
		public override long Length { get { return _sizeUncompressed; } }
		public override long Position
		{
			get { return _sizeUncompressed; }
			set { throw new NotSupportedException(); }
		}
		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }

		public override void Write(byte[] buffer, int offset, int count)
		{
			_deflater.Write(buffer, offset, count);
			_checksum = _chk.update(_checksum, buffer, offset, count);
			_sizeUncompressed += count;
		}

		/// <summary>
		/// Finishes a zlib stream, so that the base stream holds all of it; raw deflate data goes on.
		/// </summary>
		public override void Flush()
		{
			if (_zlib)
				FinishOutput();
			_baseStream.Flush();
		}

		public override void Close()
		{
			FinishOutput();
			if (_ownsBaseStream)
				_baseStream.Close();
			base.Close();
		}

		// ends the deflate data (an empty input still gives an empty final block) and writes
		// the zlib trailer; later calls do nothing
		void FinishOutput()
		{
			if (_deflater == null)
				return;
			_deflater.Close();
			_deflater = null;
			long end = _baseStream.Position;
			if (end == _start + (_zlib ? 2 : 0))
			{
				_baseStream.WriteByte(0x03);
				_baseStream.WriteByte(0x00);
			}
			if (_zlib)
			{
				uint adler = (uint)_checksum;
				_baseStream.WriteByte((byte)(adler >> 24));
				_baseStream.WriteByte((byte)(adler >> 16));
				_baseStream.WriteByte((byte)(adler >> 8));
				_baseStream.WriteByte((byte)adler);
			}
			_sizeCompressed = (int)(_baseStream.Position - _start);
		}
	}
}
