/*
 * Splits an uncompressed SWF byte array into header fields and a flat list of tags, and supplies a
 * bit reader for the packed fields inside them. Render and FromFile feed bytes from a slide or a
 * file into the constructor, and OfCode and Frames then filter the tag list. BitReader keeps a bit
 * position that callers turn back into a byte offset, rounded up, to resume byte reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace C1Flash.Tests
{
    /// <summary>Reads an uncompressed SWF file back into its header fields and tags.</summary>
    internal class SwfReader
    {
        internal class Tag
        {
            public int Code;
            public byte[] Body;
        }

        public string Signature;
        public int Version;
        public uint FileLength;
        public int Width, Height;
        public double FrameRate;
        public int FrameCount;
        public List<Tag> Tags = new List<Tag>();

        public SwfReader(byte[] data)
        {
            Signature = Encoding.ASCII.GetString(data, 0, 3);
            Version = data[3];
            // Read, but not compared with the array length.
            FileLength = BitConverter.ToUInt32(data, 4);
            var bits = new BitReader(data, 8);
            int n = (int)bits.Read(5);
            int xmin = bits.ReadSigned(n), xmax = bits.ReadSigned(n), ymin = bits.ReadSigned(n), ymax = bits.ReadSigned(n);
            // Differences of the frame bounds, in twips.
            Width = xmax - xmin;
            Height = ymax - ymin;
            int pos = bits.BytePosition;
            // The frame rate is 8.8 fixed point, so 0x0200 reads as 2.0.
            FrameRate = BitConverter.ToUInt16(data, pos) / 256.0;
            FrameCount = BitConverter.ToUInt16(data, pos + 2);
            pos += 4;
            // Runs to the end of the array, so the End tag is listed too, with code 0 and an empty
            // body.
            while (pos < data.Length)
            {
                // Tag header: the code is in the top 10 bits and the length in the low 6, where a
                // length of 0x3F means a 32-bit length follows. For example, 0x0040 is code 1 with
                // an empty body.
                int header = BitConverter.ToUInt16(data, pos);
                pos += 2;
                int length = header & 0x3F;
                if (length == 0x3F)
                {
                    length = BitConverter.ToInt32(data, pos);
                    pos += 4;
                }
                var tag = new Tag { Code = header >> 6, Body = new byte[length] };
                Array.Copy(data, pos, tag.Body, 0, length);
                pos += length;
                Tags.Add(tag);
            }
        }

        public static SwfReader Render(C1.C1Flash.IWebFlashSink sink)
        {
            var ms = new MemoryStream();
            sink.RenderToStream(ms);
            return new SwfReader(ms.ToArray());
        }

        public static SwfReader FromFile(string path)
        {
            return new SwfReader(File.ReadAllBytes(path));
        }

        public List<Tag> OfCode(int code)
        {
            return Tags.FindAll(t => t.Code == code);
        }

        /// <summary>The tag codes of each frame (the tags before each ShowFrame).</summary>
        public List<List<int>> Frames()
        {
            var frames = new List<List<int>>();
            var current = new List<int>();
            foreach (var t in Tags)
            {
                // Code 1 closes a frame and code 0 is skipped; tags after the last ShowFrame are
                // not returned.
                if (t.Code == 1) { frames.Add(current); current = new List<int>(); }
                else if (t.Code != 0) current.Add(t.Code);
            }
            return frames;
        }
    }

    /// <summary>Reads SWF bit fields, most significant bit first.</summary>
    internal class BitReader
    {
        private readonly byte[] data;
        private int bitPos;

        public BitReader(byte[] data, int bytePos)
        {
            this.data = data;
            bitPos = bytePos * 8;
        }

        /// <summary>
        /// Rounds up, so a partly read byte counts as consumed.
        /// </summary>
        public int BytePosition => (bitPos + 7) / 8;

        public uint Read(int n)
        {
            uint v = 0;
            for (int i = 0; i < n; i++, bitPos++)
                v = (v << 1) | (uint)((data[bitPos >> 3] >> (7 - (bitPos & 7))) & 1);
            return v;
        }

        public int ReadSigned(int n)
        {
            // A zero-width field reads as 0, which also avoids a negative shift below.
            if (n == 0) return 0;
            uint v = Read(n);
            // Sign-extends from bit n-1: for n = 3, the bits 101 give -3.
            if ((v & (1u << (n - 1))) != 0) v |= ~0u << n;
            return (int)v;
        }
    }
}
