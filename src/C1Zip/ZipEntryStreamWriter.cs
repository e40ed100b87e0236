/*
 * Builds a new archive entry from data written through the stream and adds it to a C1ZipFile when
 * the stream is closed. The constructor picks a memory buffer or a file on disk to receive the
 * compressed bytes. Close then writes them after a local header at the offset where the archive's
 * directory sat, and rewrites the header and directory. Cancel must be called before Close to keep
 * the entry out of the archive.
 */
using System;
using System.IO;

namespace C1.C1Zip
{
	/// <summary>
	/// Provides functionality to add a new entry to a C1Zip archive.
	/// </summary>
	internal class ZipEntryStreamWriter : C1ZStreamWriter
	{
		C1ZipFile _zip;
		string _fileName;
		/// <summary>
		/// Path of the on-disk buffer, or null when the buffer is a MemoryStream; Close deletes
		/// this path when the buffer is a FileStream.
		/// </summary>
		string _tempFile;
		string _entryName;
		/// <summary>
		/// Set only by Cancel; when true, Close discards the buffered data.
		/// </summary>
		bool	_Cancelled;

		internal ZipEntryStreamWriter(C1ZipFile zip, string fileName, string entryName, bool isMemoryStream)
		{
			Stream baseStream;
			if (isMemoryStream)
			{
				_tempFile = null;
				baseStream = new MemoryStream();
			}
			else
			{
				_tempFile = zip._source;
				if (_tempFile == null || _tempFile.Length == 0)
					_tempFile = Path.GetTempFileName();
				baseStream = new FileStream(_tempFile, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
			}
			_zip			= zip;
			_fileName		= fileName;
			_entryName		= entryName;
			_Cancelled	= false;
			base.Initialize(baseStream, zip.CompressionLevel, false, true);
			// Cleared so that this class keeps control of the buffer: Close reads it back and then
			// closes it itself in its finally block.
			this.OwnsBaseStream = false;
		}

		// cancel: the entry is not added when the stream is closed.
		public void Cancel()
		{
			// After this call, Close skips AddEntry, so nothing is written to the archive.
			_Cancelled = true;	
		}

		//-------------------------------------------------------------
		#region ** overrides

		public override void Close()
		{
			// The base class finishes its output first, so the sizes and checksum that AddEntry
			// reads are complete.
			base.Close ();
			try
			{
				if( !_Cancelled)
				{
					BaseStream.Position = 0;
					AddEntry();
				}
			}
			finally
			{
				// Runs even if AddEntry throws, so the buffer is always closed.
				BaseStream.Close();
				FileStream fs = BaseStream as FileStream;
				if (fs != null)
				{ // release temp file
					File.Delete(_tempFile);
				}
			}
		}

		#endregion

		#region ** impl methods
		// add a new entry to a C1Zip archive. 
		private void AddEntry()
		{
			// setup the new entry
			C1ZipEntry entry = new C1ZipEntry(_zip);
			entry.SetFile(_fileName, _entryName);

			// if an item by the same filename exists, delete it (consistent with WinZip)
			int pos = _zip.Entries.IndexOf(entry.FileName);
			// An existing entry with the same name is replaced and not duplicated.
			if (pos >= 0)
				_zip.RemoveEntryAt(pos);

			// check we don't have too many files in the archive
			if (_zip.Entries.Count >= 65535)
				throw new ZipFileException(Strings.Get("Zip files cannot contain more than 65,535 entries."), _zip.FileName);

			// open zip file stream
			Stream zip = null;
			try
			{
				zip = _zip.OpenFile(_zip.FileName);

				// add the new entry at the end of the .zip file
				_zip._entries.Add(entry);
				// The new local header goes where the directory began, and the stream is cut
				// there, so the old directory is dropped and rewritten after the new data.
				entry.LocalHeaderOffset = _zip._directoryOffset;
				zip.SetLength(_zip._archiveOffset + entry.LocalHeaderOffset);
				zip.Position = _zip._archiveOffset + entry.LocalHeaderOffset;

				// this assumes the original zip directory is valid: if we just 
				// overwrite it with the new entry, we position ourselves at the 
				// beginning of the data section and leave enough room at the 
				// beginning of the stream to save the directory later 
				entry.WriteLocalHeader(zip);

				// copy deflated file into output
				Stream input = BaseStream;
				input.Position = 0;

				// encrypted items start with a 12-byte encryption header,
				// which is counted in the compressed size
				if( entry.IsEncrypted)
				{
					ZipCryptoStream enc = new ZipCryptoStream(entry, zip);
					byte[] buffer = new byte[ZipCryptoStream.EncryptionHeaderSize];
					// The header's last byte is the high byte of the CRC, which readers check
					// the password against.
					enc.WriteEncryptionHeader(this.Checksum, buffer);
					zip.Write(buffer, 0, buffer.Length);

					C1ZipFile.CopyStream(enc, input, (uint)input.Length);				
					// The 12 header bytes count as compressed data, so 1000 compressed bytes give
					// a CompressedSize of 1012.
					entry.CompressedSize = this.SizeCompressed + ZipCryptoStream.EncryptionHeaderSize;
				}
				else
				{
					C1ZipFile.CopyStream(zip, input, (uint)input.Length);
					entry.CompressedSize = this.SizeCompressed;
				}
				entry.UncompressedSize	 = this.SizeUncompressed;
				entry.CheckSum = this.Checksum;

				// re-position before writing updated directory record
				zip.Position = _zip._archiveOffset + entry.LocalHeaderOffset;
				// The first header was written before the sizes and checksum were known, so it is
				// written again in place with the final values.
				entry.WriteLocalHeader(zip);
				zip.Position = zip.Length;

				// update the data stream with new directory location
				_zip._directoryOffset = (uint)(zip.Position - _zip._archiveOffset);

				// re-write directory record and end-zip record
				_zip._WriteDirectory(zip);
			}
			finally
			{
				// Runs whether or not writing failed, so the archive file is not left open.
				_zip.CloseFile(zip);
			}
		}
		#endregion
	}
}
