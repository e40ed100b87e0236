using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using C1.C1Zip.ZLib;

#nullable enable

namespace C1.C1Zip
{
	/// <summary>
	/// The <see cref="C1ZipEntry"/> class represents a file or folder in a zip archive.
	/// Application code can use it to retrieve information about entries, extract entries,
	/// remove entries, and so on.
	/// </summary>
	[Guid("90E72D84-CBA8-4731-80C6-DB37D449CF3E")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class C1ZipEntry
	{
		internal C1ZipFile archive;
		// central directory structure
		internal static byte[] CentralHeaderSignature = new byte[] { 0x50, 0x4b, 0x01, 0x02 };
		internal const int DirectoryHeaderSize = 46;
		
		internal short VersionMadeBy;			// version made by
		internal short VersionNeeded;		// version needed to extract
		internal short Flags;			// general purpose bit flag
		internal short CompressionMethod;			// compression method
		internal short ModifiedTime;			// last mod file time		
		internal short ModifiedDate;			// last mod file date		
		internal int CheckSum;			// crc-32
		internal int CompressedSize;	// compressed size		
		internal int UncompressedSize;		// uncompressed size		
		internal short NameLength;		// file name length	
		internal short ExtraLength;		// extra field length	
		internal short CommentLength;		// file comment length
		internal short DiskNumber;		// disk number start
		internal short InternalAttributes;	// internal file attributes	
		internal int ExternalAttributes;			// external file attributes	
		internal uint LocalHeaderOffset;		// relative offset of local header

		internal string EntryName;		// real entry name
		internal byte[] Extra;			// extra field (variable size)
		internal string CommentText;		// file comment (variable size)

		// local header
		internal static byte[] LocalHeaderSignature = new byte[] { 0x50, 0x4b, 0x03, 0x04 };
		internal const int LocalHeaderSize = 30;

		// constructor
		internal C1ZipEntry(C1ZipFile zip)
		{
			archive = zip;
		}

#region ** public properties

		/// <summary>
		/// Gets the entry name.
		/// </summary>
		public string FileName
		{
			get { return EntryName; }
		}

        /// <summary>
		/// Gets the uncompressed size of the item.
		/// </summary>
        public int SizeUncompressed
        {
            get { return UncompressedSize; }
        }

        /// <summary>
		/// Gets the compressed size of the item.
		/// </summary>
        public int SizeCompressed
        {
            get { return CompressedSize; }
        }

        /// <summary>
		/// Gets the CRC32 of the item.
		/// </summary>
        public int CRC32
        {
            get { return CheckSum; }
        }

        /// <summary>
		/// Gets the last modified time of the zip entry.
		/// </summary>
        public DateTime Date
        {
            get { return DateTimeFromInts(ModifiedDate, ModifiedTime); }
        }

        /// <summary>
        /// Gets or sets a System.String representing the comment on this item.
        /// </summary>
        public string Comment
        {
            get { return CommentText; }
            set 
            {
                archive.SetComment(this.FileName, value);
            }
        }

        /// <summary>
        /// Gets the file attributes. Uses values defined in
        /// the <see cref="FileAttributes"/> enum.
        /// </summary>
        public FileAttributes Attributes
        {
            get { return (FileAttributes)ExternalAttributes; }
        }

        /// <summary>
		/// Gets a value indicating whether the entry is encrypted.
		/// </summary>
        public bool IsEncrypted
        {
            get { return (Flags & 1) != 0; }
        }

#endregion

#region ** public void methods

        /// <summary>
		/// Checks the CRC-32 value of this entry. This verifies that the 
		/// entry was not damaged while it was compressed.
		/// </summary>
		/// <returns>
		/// Whether the CRC-32 value is correct. If false, the entry is corrupted.
		/// </returns>
		public bool CheckCRC32()
		{
            long crc = 0;
            Stream? strm = null;
			try
			{
				strm = OpenReader();
                var cs = new Crc32();
                var size = UncompressedSize;
                var buf = new byte[32768];
				while (size > 0)
				{
					var read = Math.Min(buf.Length, size);
					var len = strm.Read(buf, 0, read);
					if (len == 0)
					{
						break;
					}
					size -= len;
                    crc = cs.update(crc, buf, 0, len);
				}
            }
            catch
            {
                crc = CheckSum + 1;
                throw;
            }
            finally
            {
                if (strm != null)
                {
                    strm.Close();
                }
            }
            return (uint)crc == (uint)CheckSum;
		}

        /// <summary>
        /// Checks whether the password used to encrypt this entry is correct.
        /// </summary>
        /// <returns>
        /// Whether the password is correct. If true, the password should work
        /// also for other entries in the zip.
        /// </returns>
        public bool CheckPassword()
        {
            return archive.CheckPassword(this);
        }

        /// <summary>
		/// Gets a <see cref="System.IO.Stream"/> for reading the entry data.
		/// </summary>
		/// <returns>A stream used to read the entry data.</returns>
        public Stream OpenReader()
        {
            return archive.OpenReader(this);
        }

		/// <summary>
        /// Extracts the entry to the specified file.
		/// </summary>
		/// <param name="destFileName">The file to create.</param>
        public void Extract(string destFileName)
		{
            archive.Extract(this, destFileName);
		}
		
		/// <summary>
		/// Removes the entry from the owner.
		/// </summary>
        public void Remove()
		{
            archive.Remove(this);
        }

#endregion

#region ** private/internal stuff

        // read the local header of the entry and take the checksum and sizes
        // from it when they are valid there.
        // return true if success.
        internal bool ReadLocalHeader(Stream stream)
        {
            // go to the local header
            stream.Position = archive._archiveOffset + LocalHeaderOffset;
            BinaryReader r = new BinaryReader(stream);

            // read sig and check
            byte[] buf = r.ReadBytes(LocalHeaderSignature.Length);
            if (buf.Length != LocalHeaderSignature.Length ||
                !C1ZipFile.CompareBytes(buf, LocalHeaderSignature, 0))
                return false;

            // read header data
            VersionNeeded = r.ReadInt16();
            Flags = r.ReadInt16();
            CompressionMethod = r.ReadInt16();
            ModifiedTime = r.ReadInt16();
            ModifiedDate = r.ReadInt16();
            int crc = r.ReadInt32();
            int sizeComp = r.ReadInt32();
            int sizeExpd = r.ReadInt32();
            NameLength = r.ReadInt16();
            ExtraLength = r.ReadInt16();

            // use correct values if not in central dir
            // (spanned archives mostly)
            if (!HasDataDescriptor &&
                crc != 0 && sizeComp > 0 && sizeExpd > 0)
            {
                CheckSum = crc;
                CompressedSize = sizeComp;
                UncompressedSize = sizeExpd;
            }

            return true;
        }
        
		// read central directory entry, starting with its signature.
		// return true if success.
		internal bool ReadCentralHeader(Stream stream)
		{
            var enc = ZipEncoding.GetEncoding();
            var bin = new BinaryReader(stream);

			// read central dir header
			byte[] buf = bin.ReadBytes(CentralHeaderSignature.Length);
			if (buf.Length != CentralHeaderSignature.Length || 
                !C1ZipFile.CompareBytes(buf, CentralHeaderSignature, 0))
			{
				return false; // bad signature!
			}
			VersionMadeBy			= bin.ReadInt16();
			VersionNeeded		= bin.ReadInt16();
			Flags		= bin.ReadInt16();
			CompressionMethod		= bin.ReadInt16();
			ModifiedTime		= bin.ReadInt16();		
			ModifiedDate		= bin.ReadInt16();		
			CheckSum		= bin.ReadInt32();
			CompressedSize = bin.ReadInt32();	
			UncompressedSize	= bin.ReadInt32();
			NameLength		= bin.ReadInt16();
			ExtraLength		= bin.ReadInt16();	
			CommentLength		= bin.ReadInt16();
			DiskNumber	= bin.ReadInt16();	
			InternalAttributes	= bin.ReadInt16();
			ExternalAttributes		= bin.ReadInt32();	
			LocalHeaderOffset	= bin.ReadUInt32();

			// read variable-length fields
			
			// name
			buf = bin.ReadBytes(NameLength);
			if (buf.Length != NameLength) 
			{
				string msg = Strings.Get("Zip file is corrupted (wrong entry name size).");
				throw new ZipFileException(msg, FileName);
			}
            EntryName = enc.GetString(buf, 0, buf.Length);

			// extra field
			Extra = null;
			if (ExtraLength > 0)
			{
				Extra = bin.ReadBytes(ExtraLength);
            }
            
			// comment
			CommentText = string.Empty;
			if (CommentLength > 0)
			{
				buf = bin.ReadBytes(CommentLength);
				if (buf.Length != CommentLength) 
				{
					string msg = Strings.Get("Zip file is corrupted (wrong entry comment size).");
					throw new ZipFileException(msg, FileName);
				}
                CommentText = enc.GetString(buf, 0, buf.Length);
			}

			// done!
			return true;
		}

		// write central directory entry. stream is positioned at the start.
		// return count of bytes written
		internal int WriteCentralHeader(Stream stream)
        {
            var enc = ZipEncoding.GetEncoding();

            // allocate only once, remember length
			byte[] fileName = enc.GetBytes(EntryName);
			NameLength = (short)(fileName.Length);

            // allocate only once, remember length
			byte[] comment = enc.GetBytes(CommentText);
			CommentLength	= (short)(comment.Length);

			// the central extra field, whose length may differ from the local one
			ExtraLength = (short)(Extra == null ? 0 : Extra.Length);

			// write header
            BinaryWriter bin = new BinaryWriter(stream);
			bin.Write(CentralHeaderSignature);		// ctrlsig
			bin.Write(VersionMadeBy);				// verby
			bin.Write(VersionNeeded);			// verxt
			bin.Write(Flags);				// flags
			bin.Write(CompressionMethod);				// method
			bin.Write(ModifiedTime);				// time
			bin.Write(ModifiedDate);				// date
			bin.Write(CheckSum);				// crc
			bin.Write(CompressedSize);		// sizec
			bin.Write(UncompressedSize);		// sized
			bin.Write(NameLength);			// lenname
			bin.Write(ExtraLength);			// lenxtra
			bin.Write(CommentLength);			// lencomment
			bin.Write(DiskNumber);			// disk
			bin.Write(InternalAttributes);		// attrint
			bin.Write(ExternalAttributes);			// attrext
			bin.Write(LocalHeaderOffset);		// offset

			// write variable-length fields
			bin.Write(fileName);			// file name
			if (ExtraLength > 0)				// extra field
			{
				bin.Write(Extra);
			}
			bin.Write(comment);				// comment

            // Return the size of the CTR record that was just written
			return DirectoryHeaderSize + NameLength + ExtraLength + CommentLength;
		}

        // write local header. stream is positioned at the start.
        // return the size of the header.
        internal int WriteLocalHeader(Stream stream)
		{
            var enc = ZipEncoding.GetEncoding();

            // allocate only once, remember length
			byte[] fileName = enc.GetBytes(EntryName);
            NameLength = (short)(fileName.Length);

			// write header
			var bin = new BinaryWriter(stream);
			bin.Write(LocalHeaderSignature);	// locsig
			bin.Write(VersionNeeded);		// verxt
			bin.Write(Flags);			// flags
			bin.Write(CompressionMethod);			// method
			bin.Write(ModifiedTime);			// time
			bin.Write(ModifiedDate);			// date
			bin.Write(CheckSum);			// crc
			bin.Write(CompressedSize);	// sizec
			bin.Write(UncompressedSize);	// sized
			bin.Write(NameLength);		// lenname
			bin.Write(ExtraLength);		// lenxtra

			// write variable-length fields
			bin.Write(fileName);		// name
			if (ExtraLength > 0)			// extra field
			{
				bin.Write(Extra);
			}

            // Return the size of the Local record that was just written
			return LocalHeaderSize + NameLength + ExtraLength;
		}

        // create central directory entry from file name/info
        internal void SetFile(string filePath, string entryName)
        {
            // store only forward slashes in entry names
            entryName = NameNoBackslash(entryName);

            // init entry
            EntryName = entryName;
            NameLength = (short)EntryName.Length;
            CommentText = string.Empty;
            CommentLength = 0;

            // central directory header
            CompressionMethod = 8; // deflate
            VersionNeeded = 20;
            VersionMadeBy = 20;
            
            this.SetFlags();

            if (filePath != null && (File.Exists(filePath) || Directory.Exists(filePath)))
            {
                // timestamp entries from file date
                SetDate(File.GetLastWriteTime(filePath));

                // keep original attributes in extended field
                FileInfo fi = new FileInfo(filePath);
                ExternalAttributes = (int)fi.Attributes;
            }
            else
            {
                SetDate(DateTime.Now);
                ExternalAttributes = (int)FileAttributes.Archive;
            }
        }
        
        // whether the entry has a data descriptor
		internal bool HasDataDescriptor
		{
            get { return (Flags & 8) != 0; }
        }

		#region ** static stuff

        // Converts the DOS date and time format into a .NET <see cref="DateTime"/> structure.
        static private DateTime DateTimeFromInts(int date, int time)
        {
            ushort t = (ushort)time;
            ushort d = (ushort)date;

            var sec = (t & 31) << 1;
            var min = (t >>  5) & 63;
            var hrs = (t >> 11) & 31;

            var day = (d >>  0) & 31;
            var mon = (d >>  5) & 15;
            var year = ((d >> 9) & 127) + 1980;

            DateTime tt = DateTime.MinValue;
            if (mon > 0 && day > 0)
            {
                try
                {
                    tt = new DateTime(year, mon, day, hrs, min, sec);
                }
                catch {}
            }
            return tt;
        }

        // Converts a .NET <see cref="DateTime"/> structure into
        // the DOS date and time format.
        private void SetDate(DateTime dt)
        {
            var year = Math.Max(dt.Year - 1980, 0);
            ModifiedDate = (short)(dt.Day + (dt.Month << 5) + (year << 9));
            ModifiedTime = (short)((dt.Second >> 1) + (dt.Minute << 5) + (dt.Hour << 11));
        }

        // compression flags: 2=best compression 4=fastest 6=no compression 0=normal
		private void SetFlags()
        {
            Flags = 0;
            switch(archive.CompressionLevel)
			{
				default:
                    if (archive.CompressionLevel == CompressionLevelEnum.BestCompression)
					{
						Flags = 2; // best compression
					}
					break;
				case CompressionLevelEnum.Normal:
					break; // normal is zero (no flags)
				case CompressionLevelEnum.BestSpeed:
					Flags = 4; // fastest 
					break;
				case CompressionLevelEnum.NoCompression:
					Flags = 6; // stored
					break;
            }
            bool isCrypt = archive.Password.Length > 0;
			if (isCrypt)
			{
				Flags |= 0x1; // encrypted
			}
        }

        // Convert possible backslashes (path separators on Windows)
        // possibly present as a result of converting filenames in FAT systems
        // to Unicode characters. Forward slash is the only acceptable separator
        // according to PKWARE APPNOTE.txt.
        static string NameNoBackslash(string name)
        {
            name = name.Replace(Path.DirectorySeparatorChar, '/');
            return name.Replace(Path.AltDirectorySeparatorChar, '/');
        }

        #endregion

#endregion
    }
}
