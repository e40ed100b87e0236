/*
 * A zip archive on disk. Create or Open names the file; the entries live in memory as the central
 * directory and are handed out through Entries. Every change opens the file, writes the entry data
 * and then the whole central directory and end record after the last entry, and closes it again.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Collections;

namespace C1.C1Zip
{
	/// <summary>
	/// Represents a zip file on disk: creates or opens it and gives access to its entries
	/// through the <see cref="Entries"/> collection.
	/// </summary>
	public class C1ZipFile
	{
		// end of central directory record
		static byte[] EndHeaderSignature = new byte[] { 0x50, 0x4b, 0x05, 0x06 };
		const int EndHeaderSize = 22;

		/// <summary>
		/// The central directory: <see cref="C1ZipEntry"/> objects in directory order.
		/// </summary>
		internal ArrayList _entries = new ArrayList();
		internal string _password = string.Empty;
		/// <summary>
		/// Path of the file that buffers a new entry's data; null or empty takes a new temp file.
		/// Never the archive itself: the buffer is deleted after use.
		/// </summary>
		internal string _source;
		/// <summary>
		/// Number of bytes before the archive proper (e.g. a self-extractor stub); stored offsets
		/// are relative to it.
		/// </summary>
		internal long _archiveOffset;
		internal uint _directoryOffset;
		internal uint _directorySize;

		string _fileName = string.Empty;
		byte[] _comment = new byte[0];
		C1ZipEntryCollection _entryCollection;
		CompressionLevelEnum _level = CompressionLevelEnum.Normal;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ZipFile"/> class. Call <see cref="Create"/>
		/// or <see cref="Open"/> before using its entries.
		/// </summary>
		public C1ZipFile()
		{
			_entryCollection = new C1ZipEntryCollection(this);
		}

#region ** public members

		/// <summary>
		/// Creates a new, empty zip file, replacing any file of that name.
		/// </summary>
		/// <param name="fileName">The name of the zip file to create.</param>
		public void Create(string fileName)
		{
			fileName = Path.GetFullPath(fileName);
			using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
			{
				_entries = new ArrayList();
				_comment = new byte[0];
				_archiveOffset = 0;
				_directoryOffset = 0;
				_WriteDirectory(fs);
			}
			_fileName = fileName;
		}

		/// <summary>
		/// Opens an existing zip file and reads its central directory.
		/// </summary>
		/// <param name="fileName">The name of the zip file to open.</param>
		public void Open(string fileName)
		{
			fileName = Path.GetFullPath(fileName);
			using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				// the end record is the last thing in the file, followed only by the archive comment
				int tailLength = (int)Math.Min(fs.Length, EndHeaderSize + 0xffff);
				byte[] tail = new byte[tailLength];
				fs.Position = fs.Length - tailLength;
				ReadFully(fs, tail);
				int pos = tailLength - EndHeaderSize;
				while (pos >= 0 && !CompareBytes(tail, EndHeaderSignature, pos))
				{
					pos--;
				}
				if (pos < 0)
				{
					throw new ZipFileException(Strings.Get("Zip file is corrupted (end of central directory not found)."), fileName);
				}
				int count = BitConverter.ToUInt16(tail, pos + 10);
				uint size = BitConverter.ToUInt32(tail, pos + 12);
				uint offset = BitConverter.ToUInt32(tail, pos + 16);
				int commentLength = Math.Min(BitConverter.ToUInt16(tail, pos + 20), tailLength - pos - EndHeaderSize);
				_comment = new byte[commentLength];
				Array.Copy(tail, pos + EndHeaderSize, _comment, 0, commentLength);
				_archiveOffset = fs.Length - tailLength + pos - size - offset;
				_directoryOffset = offset;
				_directorySize = size;

				// central directory records, then the local header of each
				var entries = new ArrayList();
				fs.Position = _archiveOffset + offset;
				for (int i = 0; i < count; i++)
				{
					var entry = new C1ZipEntry(this);
					if (!entry.ReadCentralHeader(fs))
					{
						throw new ZipFileException(Strings.Get("Zip file is corrupted (bad central directory record)."), fileName);
					}
					entries.Add(entry);
				}
				foreach (C1ZipEntry entry in entries)
				{
					if (!entry.ReadLocalHeader(fs))
					{
						throw new ZipFileException(Strings.Get("Zip file is corrupted (bad local header)."), entry.FileName);
					}
				}
				_entries = entries;
			}
			_fileName = fileName;
		}

		/// <summary>
		/// Gets the full name of the zip file, or an empty string if none was created or opened.
		/// </summary>
		public string FileName
		{
			get { return _fileName; }
		}

		/// <summary>
		/// Gets the entries of the zip file.
		/// </summary>
		public C1ZipEntryCollection Entries
		{
			get { return _entryCollection; }
		}

		/// <summary>
		/// Gets or sets the compression level of entries added from now on.
		/// </summary>
		public CompressionLevelEnum CompressionLevel
		{
			get { return _level; }
			set { _level = value; }
		}

		/// <summary>
		/// Gets or sets the password used to encrypt entries added from now on and to read
		/// encrypted entries. An empty string means no encryption.
		/// </summary>
		public string Password
		{
			get { return _password; }
			set { _password = (value != null) ? value : string.Empty; }
		}

#endregion

#region ** internal members called by the entries, the collection and the streams

		// set an entry's comment and rewrite the directory
		internal void SetComment(string entryName, string comment)
		{
			C1ZipEntry entry = Entries[entryName];
			entry.CommentText = (comment != null) ? comment : string.Empty;
			Stream zip = OpenFile(_fileName);
			try
			{
				zip.Position = _archiveOffset + _directoryOffset;
				_WriteDirectory(zip);
			}
			finally
			{
				CloseFile(zip);
			}
		}

		// whether the current password opens an entry (true if it is not encrypted)
		internal bool CheckPassword(C1ZipEntry entry)
		{
			if (!entry.IsEncrypted)
			{
				return true;
			}
			using (Stream fs = new FileStream(_fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				fs.Position = GetDataOffset(entry, fs);
				return new ZipCryptoStream(entry, fs).CheckPassword();
			}
		}

		// stream of the entry's uncompressed data
		internal Stream OpenReader(C1ZipEntry entry)
		{
			byte[] data = new byte[entry.CompressedSize];
			using (Stream fs = new FileStream(_fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				fs.Position = GetDataOffset(entry, fs);
				ReadFully(fs, data);
			}
			Stream stream = new MemoryStream(data);
			if (entry.IsEncrypted)
			{
				var crypt = new ZipCryptoStream(entry, stream);
				if (!crypt.CheckPassword())
				{
					throw new ZipFileException(Strings.Get("Invalid password."), entry.FileName);
				}
				stream = crypt;
			}
			switch (entry.CompressionMethod)
			{
				case 0:
					return stream;
				case 8:
					return new DeflateStream(stream, CompressionMode.Decompress);
			}
			stream.Close();
			throw new ZipFileException(Strings.Get("Unsupported compression method."), entry.FileName);
		}

		// extract an entry to a file, or create the folder of a folder entry
		internal void Extract(C1ZipEntry entry, string destFileName)
		{
			if (entry.FileName.EndsWith("/") || (entry.Attributes & FileAttributes.Directory) != 0)
			{
				Directory.CreateDirectory(destFileName);
				return;
			}
			using (Stream reader = OpenReader(entry))
			using (Stream writer = new FileStream(destFileName, FileMode.Create, FileAccess.Write))
			{
				CopyStream(writer, reader, (uint)entry.SizeUncompressed);
			}
			if (entry.Date != DateTime.MinValue)
			{
				File.SetLastWriteTime(destFileName, entry.Date);
			}
		}
		internal void Extract(int index, string destFileName)
		{
			Extract((C1ZipEntry)_entries[index], destFileName);
		}

		// remove entries
		internal void Remove(C1ZipEntry entry)
		{
			RemoveAt(_entries.IndexOf(entry));
		}
		internal void RemoveAt(int index)
		{
			RemoveAt(new int[] { index });
		}
		internal void RemoveAt(int[] indices)
		{
			// check them all before removing any, then remove from the end down
			int[] sorted = (int[])indices.Clone();
			Array.Sort(sorted);
			foreach (int index in sorted)
			{
				if (index < 0 || index >= _entries.Count)
				{
					throw new IndexOutOfRangeException(Strings.Get("Invalid index or entry name."));
				}
			}
			for (int i = sorted.Length - 1; i >= 0; i--)
			{
				if (i == sorted.Length - 1 || sorted[i] != sorted[i + 1])
				{
					RemoveEntryAt(sorted[i]);
				}
			}
		}

		// remove an entry and its data: the data after it moves down, and the
		// directory is rewritten after the last entry.
		internal void RemoveEntryAt(int index)
		{
			C1ZipEntry entry = (C1ZipEntry)_entries[index];
			uint start = entry.LocalHeaderOffset;
			uint end = _directoryOffset;
			foreach (C1ZipEntry e in _entries)
			{
				if (e.LocalHeaderOffset > start && e.LocalHeaderOffset < end)
				{
					end = e.LocalHeaderOffset;
				}
			}
			Stream zip = OpenFile(_fileName);
			try
			{
				byte[] buf = new byte[32768];
				for (long pos = end; pos < _directoryOffset; )
				{
					zip.Position = _archiveOffset + pos;
					int read = zip.Read(buf, 0, (int)Math.Min(buf.Length, _directoryOffset - pos));
					zip.Position = _archiveOffset + pos - (end - start);
					zip.Write(buf, 0, read);
					pos += read;
				}
				_entries.RemoveAt(index);
				foreach (C1ZipEntry e in _entries)
				{
					if (e.LocalHeaderOffset > start)
					{
						e.LocalHeaderOffset -= end - start;
					}
				}
				_directoryOffset -= end - start;
				zip.Position = _archiveOffset + _directoryOffset;
				_WriteDirectory(zip);
			}
			finally
			{
				CloseFile(zip);
			}
		}

		// add a file, or a folder as an empty entry whose name ends with '/'
		internal void AddEntry(string fileName, string entryName)
		{
			if (Directory.Exists(fileName))
			{
				if (!entryName.EndsWith("/") && !entryName.EndsWith("\\"))
				{
					entryName += "/";
				}
				new ZipEntryStreamWriter(this, fileName, entryName, true).Close();
				return;
			}
			using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			{
				AddEntry(stream, fileName, entryName);
			}
		}

		// add the rest of a stream
		internal void AddEntry(Stream stream, string entryName)
		{
			AddEntry(stream, null, entryName);
		}

		// stream that adds a new entry when closed
		internal Stream GetWriterStream(string entryName, bool useMemory)
		{
			return new ZipEntryStreamWriter(this, null, entryName, useMemory);
		}

		// open the zip file for writing
		internal Stream OpenFile(string fileName)
		{
			return new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Read);
		}

		// close a stream from OpenFile (may be null)
		internal void CloseFile(Stream zip)
		{
			if (zip != null)
			{
				zip.Close();
			}
		}

		// write the central directory and end record at the current position
		// (which is _directoryOffset) and cut the file after them
		internal void _WriteDirectory(Stream zip)
		{
			long start = zip.Position;
			foreach (C1ZipEntry entry in _entries)
			{
				entry.WriteCentralHeader(zip);
			}
			_directorySize = (uint)(zip.Position - start);

			var bin = new BinaryWriter(zip);
			bin.Write(EndHeaderSignature);
			bin.Write((short)0);					// this disk
			bin.Write((short)0);					// disk with the directory
			bin.Write((ushort)_entries.Count);		// entries on this disk
			bin.Write((ushort)_entries.Count);		// entries
			bin.Write(_directorySize);
			bin.Write(_directoryOffset);
			bin.Write((ushort)_comment.Length);
			bin.Write(_comment);
			bin.Flush();
			zip.SetLength(zip.Position);
		}

		// whether buf holds the bytes of sig at offset
		internal static bool CompareBytes(byte[] buf, byte[] sig, int offset)
		{
			if (offset < 0 || offset + sig.Length > buf.Length)
			{
				return false;
			}
			for (int i = 0; i < sig.Length; i++)
			{
				if (buf[offset + i] != sig[i])
				{
					return false;
				}
			}
			return true;
		}

		// copy up to len bytes (fewer if the source ends first)
		internal static void CopyStream(Stream dst, Stream src, uint len)
		{
			byte[] buf = new byte[32768];
			while (len > 0)
			{
				int read = src.Read(buf, 0, (int)Math.Min(buf.Length, len));
				if (read == 0)
				{
					break;
				}
				dst.Write(buf, 0, read);
				len -= (uint)read;
			}
		}

#endregion

#region ** private stuff

		// compress a stream into a new entry; the entry is left out if copying fails
		void AddEntry(Stream stream, string filePath, string entryName)
		{
			var writer = new ZipEntryStreamWriter(this, filePath, entryName, false);
			try
			{
				CopyStream(writer, stream, uint.MaxValue);
			}
			catch
			{
				writer.Cancel();
				throw;
			}
			finally
			{
				writer.Close();
			}
		}

		// position of an entry's data (after the local header, whose name and
		// extra field lengths may differ from the central directory's)
		long GetDataOffset(C1ZipEntry entry, Stream fs)
		{
			fs.Position = _archiveOffset + entry.LocalHeaderOffset + 26;
			var bin = new BinaryReader(fs);
			int nameLength = bin.ReadUInt16();
			int extraLength = bin.ReadUInt16();
			return fs.Position + nameLength + extraLength;
		}

		// read a whole buffer
		static void ReadFully(Stream stream, byte[] buf)
		{
			int done = 0;
			while (done < buf.Length)
			{
				int read = stream.Read(buf, done, buf.Length - done);
				if (read == 0)
				{
					throw new EndOfStreamException();
				}
				done += read;
			}
		}

#endregion
	}
}
