/*
 * Collects the tags of one movie and serializes them, followed by an end tag, behind a header.
 * WriteMovie reserves 22 bytes and writes the tags. It then builds the header with the now-known
 * total size and copies it over the reserved bytes. Character ids come from a static counter
 * shared by all movies, which only WriteTo resets to 0.
 */
using System;
using System.IO;
using System.Collections;

namespace C1.C1Flash.Base
{
	internal class SwfMovie : IFSerialize
	{
		private const int HeaderSize = 22;

		private const byte Version = 7;

		internal static ushort characterCounter;

		private int frameCount;

		private ArrayList tags = new ArrayList();

		public static ushort NextCharacterId()
		{
			// Pre-increments, so the first id after a reset is 1; after 65535 it wraps to 0.
			return characterCounter = (ushort) (characterCounter + 1);
		}

		public void AddTag(SwfTag tag)
		{
			if(tag.IsShowFrame())
			{
				this.frameCount++;
			}
			this.tags.Add(tag);
		}

		public void WriteTo(FSWFStream stream, int width, int height, uint frameRate)
		{
			this.WriteTags(stream);
			this.WriteEndTag(stream);
			characterCounter = 0;
		}

		public void SaveToFile(string fileName, int width, int height, float frameRate)
		{
			FSWFStream movieStream = new FSWFStream();
			this.WriteMovie(movieStream, width, height, frameRate);
			movieStream.DumpToFile(fileName);
		}

		public void SaveToMemory(MemoryStream memory, int width, int height, float frameRate)
		{
			FSWFStream movieStream = new FSWFStream();
			this.WriteMovie(movieStream, width, height, frameRate);
			movieStream.DumpToMemory(memory);
		}

		public void WriteMovie(FSWFStream stream, int width, int height, float frameRate)
		{
			for(int index = 0; index < HeaderSize; index++)
			{
				stream.WriteByte(0);
			}
			this.WriteTags(stream);
			this.WriteEndTag(stream);
			this.WriteHeader(stream, stream.Size, width, height, frameRate);
		}

		private void WriteHeader(FSWFStream stream, uint fileLength, int width, int height, float frameRate)
		{
			FSWFStream header = new FSWFStream();
			header.WriteByte(70u);
			header.WriteByte(87u);
			header.WriteByte(83u);
			header.WriteByte(Version);
			header.WriteDWord(fileLength);
			// A 5-bit width of 17, then four 17-bit bounds: 73 bits padded to 10 bytes. With 4
			// signature and version bytes, the 4-byte length and two words, the total is
			// HeaderSize, 22.
			header.WriteBits(17u, 5);
			header.WriteBits(0u, 17);
			header.WriteBits((uint) width, 17);
			header.WriteBits(0u, 17);
			header.WriteBits((uint) height, 17);
			header.FlushBits();
			// Frame rate in 256ths: 12 fps becomes 3072.
			uint rate = (uint) (frameRate * 256f);
			header.WriteWord(rate);
			header.WriteWord((uint) this.frameCount);
			byte[] target = stream.GetBuffer();
			byte[] source = header.GetBuffer();
			Array.Copy(source, 0, target, 0, HeaderSize);
		}

		private void WriteEndTag(FSWFStream stream)
		{
			stream.WriteTagHeader(TagCode.End, 0, null);
		}

		public void WriteTags(FSWFStream stream)
		{
			foreach(SwfTag tag in this.tags)
			{
				tag.Write(stream);
			}
		}

		public void Write(FSWFStream stream)
		{
			this.WriteTags(stream);
		}
	}
}
