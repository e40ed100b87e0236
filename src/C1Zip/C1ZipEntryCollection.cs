using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;

namespace C1.C1Zip
{
    /// <summary>
	/// Represents a collection of <see cref="C1ZipEntry"/> objects and provides
	/// methods for extracting and removing entries.
	/// </summary>
	[Guid("A1FBE3E2-E49B-4c21-ADF9-3BE160EED2D6")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
    public class C1ZipEntryCollection : System.Collections.ICollection
    {
        private C1ZipFile _zip;

		internal C1ZipEntryCollection(C1ZipFile zip)
		{
            _zip = zip;
        }

        #region ** ICollection interface

        /// <summary>
        /// Gets a value indicating whether access to the collection is 
		/// synchronized (thread-safe).
        /// </summary>
        bool ICollection.IsSynchronized
        {
            get { return _zip._entries.IsSynchronized; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        object ICollection.SyncRoot
        {
            get { return _zip._entries.SyncRoot; }
        }

        /// <summary>
        /// Copies the elements of the collection to an array, starting at a 
		/// particular array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination 
		/// of the elements copied from the collection.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        void ICollection.CopyTo(Array array, int index)
        {
            _zip._entries.CopyTo(array, index);
        }

        #endregion

        #region ** IEnumerable interface

        /// <summary>
        /// Returns an enumerator that can iterate through the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="C1ZipEntryCollection"/> enumerator that can iterate through 
        /// the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _zip._entries.GetEnumerator();
        }

        #endregion

        #region ** public interface

        /// <summary>
		/// Gets the number of objects contained in the collection.
		/// </summary>
        public int Count 
        {
            get { return _zip._entries.Count; }
        }

        /// <summary>
		/// Gets a <see cref="C1ZipEntry"/> by index.
		/// </summary>
        public C1ZipEntry this[int index]
        {
            get { return (C1ZipEntry)_zip._entries[index]; }
        }

        /// <summary>
        /// Gets a <see cref="C1ZipEntry"/> by name.
        /// </summary>
        public C1ZipEntry this[string name]
        {
            get
            {
                int i = IndexOf(name);
                return (i >= 0) ? this[i] : null;
            }
        }

		/// <summary>
		/// Gets a value indicating whether the collection contains an entry
		/// with the specified name.
		/// </summary>
        public bool Contains(string name)
        {
            return IndexOf(name) > -1;
        }

        /// <summary>
        /// Gets a value indicating whether the collection contains the given <see cref="C1ZipEntry"/>.
        /// </summary>
        public bool Contains(C1ZipEntry entry)
        {
            return IndexOf(entry) > -1;
        }

		/// <summary>
		/// Gets the index of the entry with the specified name.
		/// </summary>
        public int IndexOf(string name)
        {
            for (int i = 0; i < this.Count; i++)
            {
                string other = this[i].FileName;
                if (string.Compare(name, other, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

		/// <summary>
		/// Gets the index of the specified <see cref="C1ZipEntry"/>.
		/// </summary>
        public int IndexOf(C1ZipEntry entry)
        {
            return _zip._entries.IndexOf(entry);
        }

		/// <summary>
        /// Adds a file or folder to the collection.
		/// </summary>
		/// <param name="fileName">The file or folder name.</param>
        public void Add(string fileName)
		{
            Add(fileName, 0);
        }

		/// <summary>
        /// Adds an array of files or folders to the collection.
		/// </summary>
		/// <param name="fileNames">An array of file or folder names.</param>
        public void Add(string[] fileNames)
        {
            foreach (string fileName in fileNames)
            {
                Add(fileName, 0);
            }
        }

        /// <summary>
		/// Adds a file with a folder structure to the collection.
		/// </summary>
		/// <param name="fileName">The file or folder name.</param>
		/// <param name="pathLevels">The number of folder levels to keep in the entry.</param>
        public void Add(string fileName, int pathLevels)
        {
            string entryName = BuildEntryName(fileName, pathLevels);
            Add(fileName, entryName);
        }

		/// <summary>
		/// Adds a file with a different name to this collection.
		/// </summary>
		/// <param name="fileName">The real file name.</param>
		/// <param name="entryName">The name of the entry in the zip.</param>
        public void Add(string fileName, string entryName)
		{
            // test recursion
            if (string.Compare(fileName, _zip.FileName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
                string msg = Strings.Get("Can't add a zip file to itself.");
                throw new ArgumentException(msg);
			}

            // test file/folder exists
            bool isFile   = File.Exists(fileName);
            bool isFolder = !isFile && Directory.Exists(fileName);
            if (!isFile && !isFolder)
            {
                string msg = Strings.Get("File not found: '{0}'.");
                msg = string.Format(msg, fileName);
                throw new FileNotFoundException(msg);
            }

            _zip.AddEntry(fileName, entryName);
		}

		/// <summary>
		/// Adds a file to a zip starting from a stream and target zip file name.
		/// </summary>
		/// <param name="stream">The stream to write to the zip.</param>
		/// <param name="entryName">The name of the entry in the zip.</param>
        public void Add(System.IO.Stream stream, string entryName)
		{
            _zip.AddEntry(stream, entryName);
        }

        /// <summary>
		/// Adds a folder and its contents to the collection.
		/// </summary>
		/// <param name="path">The path of the folder to compress.</param>
        public void AddFolder(string path)
        {
            AddFolder(path, "*.*", true, 0);
        }

        /// <summary>
		/// Adds a folder and its contents to the collection.
		/// </summary>
		/// <param name="path">The path of the folder to compress.</param>
        /// <param name="searchPattern">
        /// A search pattern, such as "*.txt", used to determine which 
		/// files in the folder should be added to the collection.
        /// </param>
        public void AddFolder(string path, string searchPattern)
        {
            AddFolder(path, searchPattern, true, 0);
        }

        /// <summary>
		/// Adds a folder and its contents to the collection.
		/// </summary>
		/// <param name="path">The path of the folder to compress.</param>
        /// <param name="searchPattern">
        /// A search pattern, such as "*.txt", used to determine which 
		/// files in the folder should be added to the collection.
        /// </param>
        /// <param name="includeSubfolders">
        /// A value indicating whether files in subfolders should 
		/// be included in the collection.
        /// </param>
        public void AddFolder(string path, string searchPattern, bool includeSubfolders)
        {
            AddFolder(path, searchPattern, includeSubfolders, 0);
        }

        // recursion
        private void AddFolder(string path, string searchPattern, bool includeSubfolders, int pathLevels)
        {
            // get files and subfolders
            string[] files = Directory.GetFiles(path, searchPattern);
            string[] dirs  = Directory.GetDirectories(path);

            // no files and no subdirs? add the folder
            if (files.Length == 0 && dirs.Length == 0 &&
                pathLevels > 0)
            {
                Add(path, pathLevels - 1);
            }

            // add files
            foreach (string file in files)
            {
                Add(file, pathLevels);
            }

            // add subfolders
            if (includeSubfolders)
            {
                foreach (string dir in dirs)
                {
                    AddFolder(dir, searchPattern, true, pathLevels + 1);
                }
            }
        }

		/// <summary>
		/// Extracts a folder to the specified path.
		/// </summary>
		/// <param name="path">The path to extract into.</param>
        public void ExtractFolder(string path)
        {
            foreach (C1ZipEntry en in this)
            {
                // get file info
                string entryName = en.FileName;
                string entryPath = Path.Combine(path, Path.GetDirectoryName(entryName));
                string fileName  = Path.GetFileName(entryName);

                // entries must stay inside the destination folder
                if (!IsInsideFolder(path, Path.Combine(entryPath, fileName)))
                {
                    string msg = Strings.Get("Entry name points outside the destination folder.");
                    throw new ZipFileException(msg, entryName);
                }

                // make sure path exists
                if (!Directory.Exists(entryPath))
                {
                    Directory.CreateDirectory(entryPath);                    
                }

                // extract directly into path
                Extract(en.FileName, Path.Combine(entryPath, fileName));
            }
        }

        /// <summary>
		/// Removes the entry at the specified position.
		/// </summary>
		/// <param name="index">The entry index.</param>
		public void Remove(int index)
        {
            _zip.RemoveAt(index);
        }

        /// <summary>
		/// Removes the entry with the specified name.
		/// </summary>
		/// <param name="fileName">The name of the entry to remove.</param>
        public void Remove(string fileName)
        {
            Remove(IndexOf(fileName));
        }

        /// <summary>
		/// Removes the entries at the specified positions.
		/// </summary>
		/// <param name="indices">An array of entry indices.</param>
        public void Remove(int[] indices)
        {
            _zip.RemoveAt(indices);
        }

        /// <summary>
		/// Removes the entries with the specified names.
		/// </summary>
		/// <param name="entryNames">An array of entry names.</param>
		public void Remove(string[] entryNames)
		{
			var indices = new int[entryNames.Length];
			for (var i = 0; i < entryNames.Length; i++)
			{
				indices[i] = IndexOf(entryNames[i]);
			}
			Remove(indices);
		}

        /// <summary>
        /// Extracts an entry to the specified file.
        /// </summary>
        /// <param name="index">The index of the entry to extract.</param>
        /// <param name="destFileName">The file to create.</param>
        public void Extract(int index, string destFileName)
		{
			if (string.Compare(destFileName, _zip.FileName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
			{
				string msg = Strings.Get("Can't extract entry over parent zip file.");
				throw new ArgumentException(msg, destFileName);
			}
			if (index < 0 || index >= this.Count)
			{
				string msg = Strings.Get("Invalid index or entry name.");
				throw new IndexOutOfRangeException(msg);
			}
			_zip.Extract(index, destFileName);
        }
        
		/// <summary>
		/// Extracts an entry to the specified file.
		/// </summary>
		/// <param name="entryName">The name of the entry to extract.</param>
		/// <param name="destFileName">The file to create.</param>
        public void Extract(string entryName, string destFileName)
        {
            Extract(IndexOf(entryName), destFileName);
        }
        
		/// <summary>
		/// Extracts an entry to the current folder.
		/// </summary>
		/// <param name="index">The index of the entry to extract.</param>
        public void Extract(int index)
		{
            string path = (_zip.FileName.Length > 0) ? Path.GetDirectoryName(_zip.FileName) : string.Empty;
            if (path.Length > 0) path += Path.DirectorySeparatorChar;
            if (index >= 0 && index < this.Count) path += Path.GetFileName(_zip.Entries[index].FileName);
			Extract(index, path);
        }

        /// <summary>
        /// Extracts an entry to the current folder.
        /// </summary>
        /// <param name="entryName">The name of the entry to extract.</param>
        public void Extract(string entryName)
        {
            Extract(IndexOf(entryName));
        }

		/// <summary>
		/// Extracts an entry to a stream for writing.
		/// </summary>
        public Stream OpenWriter(string entryName, bool useMemory)
        {
            return _zip.GetWriterStream(entryName, useMemory);
        }

		#endregion

        #region ** utilities

        // build an entry name from a file name adjusting the path to a fixed number of directory levels
        internal static string BuildEntryName(string fileName, int pathLevels)
		{
			// get file name
			var entryName = Path.GetFileName(fileName);

			// get path levels
			var dir = new DirectoryInfo(fileName);
			for (var i = 0; i < pathLevels; i++)
			{
				entryName = string.Format("{0}{1}{2}", dir.Parent.Name, Path.DirectorySeparatorChar, entryName);
				dir = dir.Parent;
			}

			// return adjusted name
			return entryName;
		}

        // check whether a target path resolves to a location inside a folder
        private static bool IsInsideFolder(string folder, string target)
        {
            string root = Path.GetFullPath(Path.Combine(folder, "."));
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(target);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(full + Path.DirectorySeparatorChar, root, StringComparison.OrdinalIgnoreCase);
        }

		#endregion
	}
}
