using System;

namespace C1.C1Zip
{
	/// <summary>
	/// The exception thrown when a zip file is corrupted or cannot be read or written.
	/// </summary>
	public class ZipFileException : Exception
	{
		string _fileName;

		/// <summary>
		/// Initializes a new instance of the <see cref="ZipFileException"/> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="fileName">The name of the zip file or entry the error is about.</param>
		public ZipFileException(string message, string fileName) : base(message)
		{
			_fileName = fileName;
		}

		/// <summary>
		/// Gets the name of the zip file or entry the error is about.
		/// </summary>
		public string FileName
		{
			get { return _fileName; }
		}
	}
}
