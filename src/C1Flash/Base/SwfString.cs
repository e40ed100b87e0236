/*
 * Writes text as bytes, either as UTF-8 or as one byte per character, optionally followed by a
 * zero terminator.
 */
using System;

namespace C1.C1Flash.Base
{
	internal class SwfString : SwfTag
	{
		private string value = string.Empty;

		public bool isUtf8;

		public bool nullTerminated = true;

		public SwfString(string text)
		{
			// Null text becomes empty, so Write and Length always have a string to work on.
			if(text == null)
			{
				text = string.Empty;
			}
			this.value = text;
		}

		public SwfString(string text, bool terminate) : this(text)
		{
			this.nullTerminated = terminate;
		}

		public string Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		public int Length
		{
			get
			{
				// Counts characters, not encoded bytes.
				return this.value.Length;
			}
		}

		public override bool Equals(object obj)
		{
			if(obj == null)
			{
				return false;
			}
			SwfString other = (SwfString) obj;
			// The encoding mode is not compared, only the text and the termination.
			return other.nullTerminated == this.nullTerminated && other.value.Equals(this.value);
		}

		public override void Write(FSWFStream stream)
		{
			if(this.isUtf8)
			{
				char[] characters = this.value.ToCharArray();
				int count = characters.Length;
				var list = new System.Collections.ArrayList();
				for(int index = 0; index < count; index++)
				{
					char character = characters[index];
					// Drops a line feed that directly follows a carriage return, so "a\r\nb" is
					// written as "a\rb".
					if(index < 1 || character != '\n' || characters[index - 1] != '\r')
					{
						list.Add(character);
					}
				}
				characters = (char[]) list.ToArray(typeof(char));
				var encoding = new System.Text.UTF8Encoding();
				var bytes = encoding.GetBytes(characters);
				foreach(byte item in bytes)
				{
					stream.WriteByte(item);
				}
			}
			else
			{
				char[] plainCharacters = this.value.ToCharArray();
				foreach(char character in plainCharacters)
				{
					// Each character is passed to WriteByte as its numeric code.
					stream.WriteByte(character);
				}
			}
			if(this.nullTerminated)
			{
				stream.WriteByte(0);
			}
		}
	}
}
