/*
 * Provides the bit-and-byte writer that all SWF serialization goes through, plus a color value and
 * a color transform that serialize into it. FSWFStream packs values most significant bit first
 * into a partial byte, appends each completed byte to a memory buffer and counts it. Large
 * payloads are kept as chunks tagged with the buffer offset where they belong, rather than being
 * copied. A tag body is built in its own stream; WriteTagHeader then writes the header with the
 * body length, and Append copies the body and re-registers its chunks. The Dump methods interleave
 * buffer bytes and chunk data into a file or memory stream, while MinBits and MaxNum size the
 * variable-width fields.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;

namespace C1.C1Flash.Base
{
    /// <summary>
    /// Specify a RGB(A) color
    /// </summary>
    internal struct SwfColor : IFSerialize
    {
        public Color color;
        /// <summary>
        /// Chooses three-byte RGB or four-byte RGBA output in WriteTo; the one-argument constructor
        /// sets it to true.
        /// </summary>
        public bool hasAlpha;

        public SwfColor(Color color)
        {
            this.color = color;
            this.hasAlpha = true;
        }
        public SwfColor(Color color, bool hasAlpha)
        {
            this.color = color;
            this.hasAlpha = hasAlpha;
        }

        public static SwfColor FromArgb(int alpha, int red, int green, int blue)
        {
            Color color = Color.FromArgb(alpha, red, green, blue);
            return new SwfColor(color);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // obj is unboxed as a SwfColor, so equality requires the same alpha flag and an equal
            // Color.
            SwfColor other = (SwfColor)obj;
            return other.hasAlpha == hasAlpha && other.color.Equals(color);
        }

        public void WriteTo(FSWFStream fswf)
        {
            fswf.WriteByte(color.R);
            fswf.WriteByte(color.G);
            fswf.WriteByte(color.B);
            if (hasAlpha)
                fswf.WriteByte(color.A);
        }
    }

    /// <summary>
    /// specify the color transformations of a symbol placement
    /// </summary>
    internal class FACXForm : IFSerialize
    {
        /// <summary>
        /// Base transform whose WriteTo emits nothing.
        /// </summary>
        public FACXForm()
        {
        }

        /// <summary>
        /// Write the item to be put in the movie file
        /// </summary>
        public virtual void WriteTo(FSWFStream fswf)
        {
        }
    }

    /// <summary>
    /// this color transformation multiplies and/or adds the red, green and blue terms of a symbol.
    /// </summary>
    internal class ColorTransform : FACXForm
    {
        /// <summary>
        /// The flags choose which term groups WriteTo emits; nBits is recomputed whenever the terms
        /// change.
        /// </summary>
        internal bool hasAddTerms;
        internal bool hasMultTerms;
        private uint nBits;
        internal int redMult;
        internal int greenMult;
        internal int blueMult;
        internal int redAdd;
        internal int greenAdd;
        internal int blueAdd;

        public ColorTransform(bool hasAddition, bool hasMultiplication, int redAddTerms, int greenAddTerms, int blueAddTerms,
            int redMultiTerms, int greenMultiTerms, int blueMultiTerms)
        {
            this.hasAddTerms = hasAddition;
            this.hasMultTerms = hasMultiplication;

            //clamp the multiplication terms to 0..256
            if (redMultiTerms < 0)
                redMultiTerms = 0;
            if (redMultiTerms > 256)
                redMultiTerms = 256;

            if (greenMultiTerms < 0)
                greenMultiTerms = 0;
            if (greenMultiTerms > 256)
                greenMultiTerms = 256;

            if (blueMultiTerms < 0)
                blueMultiTerms = 0;
            if (blueMultiTerms > 256)
                blueMultiTerms = 256;

            // 256 is the unit multiplier, since Combine divides products by 256; the addition
            // terms are stored without clamping.
            this.redMult = redMultiTerms;
            this.greenMult = greenMultiTerms;
            this.blueMult = blueMultiTerms;

            this.redAdd = redAddTerms;
            this.greenAdd = greenAddTerms;
            this.blueAdd = blueAddTerms;

            nBits = ComputeNBits();
        }

        private uint ComputeNBits()
        {
            // Two MaxNum calls cover all six terms, and MinBits adds a sign bit: multipliers of
            // 256 with zero additions give 9 magnitude bits plus 1, so nBits is 10.
            uint result = FSWFStream.MaxNum(this.redMult,
                this.greenMult, this.blueMult, this.redAdd);

            result = FSWFStream.MaxNum(this.greenAdd,
                this.blueAdd, (int)result, 0);

            return FSWFStream.MinBits(result, 1);
        }

        public bool IsIdentity
        {
            get
            {
                // Only groups whose flag is set are checked, so a transform with neither flag
                // counts as identity whatever values it stores.
                if (this.hasAddTerms)
                {
                    if (this.redAdd != 0 ||
                        this.greenAdd != 0 ||
                        this.blueAdd != 0)
                        return false;
                }

                if (this.hasMultTerms)
                {
                    if (this.redMult != 256 ||
                        this.greenMult != 256 ||
                        this.blueMult != 256)
                        return false;
                }

                return true;
            }
        }

        public void Combine(ColorTransform newXForm)
        {
            if (newXForm == null)
                return;

            // Addition terms are summed, and multiplication terms compose in 1/256 units, so 128
            // combined with 128 gives 128 * 128 / 256 = 64. A group absent from newXForm is left
            // unchanged, and a null argument does nothing.
            if (newXForm.hasAddTerms)
            {
                this.hasAddTerms = true;
                this.redAdd += newXForm.redAdd;
                this.greenAdd += newXForm.greenAdd;
                this.blueAdd += newXForm.blueAdd;
            }

            if (newXForm.hasMultTerms)
            {
                this.hasMultTerms = true;
                this.redMult = this.redMult * newXForm.redMult / 256;
                this.greenMult = this.greenMult * newXForm.greenMult / 256;
                this.blueMult = this.blueMult * newXForm.blueMult / 256;
            }

            nBits = ComputeNBits();
        }

        public override void WriteTo(FSWFStream fswf)
        {
            // The two flags and a 4-bit width come first, then the multiplication terms before the
            // addition terms, each in nBits bits; FlushBits pads the record to a byte boundary.
            fswf.WriteBits((uint)(this.hasAddTerms ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.hasMultTerms ? 1 : 0), 1);
            fswf.WriteBits(this.nBits, 4);

            if (this.hasMultTerms)
            {
                fswf.WriteBits((uint)this.redMult, this.nBits);
                fswf.WriteBits((uint)this.greenMult, this.nBits);
                fswf.WriteBits((uint)this.blueMult, this.nBits);
            }

            if (this.hasAddTerms)
            {
                fswf.WriteBits((uint)this.redAdd, this.nBits);
                fswf.WriteBits((uint)this.greenAdd, this.nBits);
                fswf.WriteBits((uint)this.blueAdd, this.nBits);
            }

            fswf.FlushBits();
        }
    }

    /// <summary>
      /// This class provides write facility of SWF file.
      /// A SWF file is structured as Header + Tags.
      /// 
      /// All client applications, when write data to this object, can use WriteTagHeader function.
      /// This function will write the Tag Header for you. 
      /// </summary>
    public class FSWFStream
    {
        /// <summary>
        /// Number of complete bytes written to buffer; chunk offsets, Size and Append depend on it,
        /// because the MemoryStream's own array can be longer.
        /// </summary>
        internal uint byteCount;
        /// <summary>
        /// The byte being filled; freeBits says how many of its low bits are still empty, with 8
        /// meaning none are used.
        /// </summary>
        private byte curByte;
        internal MemoryStream buffer = new MemoryStream();
        internal int freeBits = 8;
        /// <summary>
        /// Chunks in the order they were written, each recorded with the byteCount at the moment it
        /// was added.
        /// </summary>
        internal ArrayList largeData = new ArrayList();

        public FSWFStream()
        {
        }

        /// <summary>
        /// write the number of bits of number getting the offset, spliting it into bytes (adding when needed)
        /// and updating the offset and the chunks(bits)
        /// </summary>
        public void WriteBits(uint data, uint size)
        {
            // Bits go most significant first. Shifting left by 32 - numOfBits drops everything
            // above the bits still to be written, and shifting right by 32 - freeBits lines them
            // up with the free part of curByte. Writing 5 in 3 bits into an empty byte gives 0xA0
            // with 5 bits free. A wider value puts its top bits into the current byte, stores that
            // byte and loops with the rest, while size 0 writes nothing.
            int numOfBits = (int)size;
            while (numOfBits != 0)
            {
                if (numOfBits > this.freeBits)
                {
                    // store a complete byte as we have more bits to write out
                    curByte |= (byte)(data << (32 - numOfBits)
                        >> (32 - this.freeBits));

                    buffer.WriteByte(this.curByte);
                    ++this.byteCount;
                    numOfBits -= this.freeBits;

                    // clear for next byte
                    this.curByte = 0;
                    this.freeBits = 8;
                }
                else if (numOfBits <= this.freeBits)
                {
                    // can't fill up a complete byte
                    this.curByte |= (byte)(data << (32 - numOfBits)
                        >> (32 - this.freeBits));

                    this.freeBits -= numOfBits;
                    numOfBits = 0;

                    // A byte that fills exactly is stored at once, so freeBits stays between 1 and
                    // 8 between calls.
                    if (this.freeBits == 0)
                    {
                        // is full now, so store
                        buffer.WriteByte(this.curByte);
                        ++this.byteCount;
                        this.curByte = 0;
                        this.freeBits = 8;
                    }
                }
            }
        }

        /// <summary>
        /// Only records where the data belongs: the offset is the current byteCount, and size may
        /// be smaller than data.Length.
        /// </summary>
        public void WriteLargeData(byte[] data, uint size)
        {
            LargeDataChunk ld = new LargeDataChunk();
            ld.offset = byteCount;
            ld.size = size;
            ld.data = data;

            largeData.Add(ld);
        }

        /// <summary>
        /// ensure the block of 8
        /// </summary>
        public void FlushBits()
        {
            // The unused low bits of the partial byte stay zero as padding.
            if (freeBits != 8)
            {
                buffer.WriteByte(curByte);
                ++byteCount;
                curByte = 0;
                freeBits = 8;
            }
        }

        /// <summary>
        /// Little-endian: 0x12345678 is written as 78 56 34 12, through WriteBits, so it also packs
        /// correctly when the writer is not on a byte boundary.
        /// </summary>
        public void WriteDWord(uint data)
        {
            uint lowByte = data << 24 >> 24;
            WriteBits(lowByte, 8);

            lowByte = data << 16 >> 24;
            WriteBits(lowByte, 8);

            lowByte = data << 8 >> 24;
            WriteBits(lowByte, 8);

            lowByte = data >> 24;
            WriteBits(lowByte, 8);
        }

        /// <summary>
        /// Writes the low 16 bits, low byte first; higher bits are dropped.
        /// </summary>
        public void WriteWord(uint data)
        {
            uint lowByte = data << 24 >> 24;
            WriteBits(lowByte, 8);

            lowByte = data << 16 >> 24;
            WriteBits(lowByte, 8);
        }

        /// <summary>
        /// Only the low 8 bits are kept.
        /// </summary>
        public void WriteByte(uint data)
        {
            WriteBits(data << 24 >> 24, 8);
        }

        /// <summary>
        /// a new function to return how many bytes has been added in the block
        /// it's important to know the lenght (by example, in nesteds object)
        /// (you have to know before each block what is the lenght)
        /// </summary>
        public uint Size
        {
            get
            {
                // Complete bytes plus every chunk's size; a pending partial byte is not included.
                uint size = byteCount;

                foreach (LargeDataChunk ld in largeData)
                {
                    size += ld.size;
                }
                return size;
            }
        }

        /// <summary>
        /// Returns the MemoryStream's whole underlying array, which can be longer than byteCount;
        /// readers here bound their copies by byteCount and the chunk offsets.
        /// </summary>
        public byte[] GetBuffer()
        {
            return buffer.GetBuffer();
        }

        public void Append(FSWFStream srcStream)
        {
            // Copies srcStream's bytes segment by segment between its chunk offsets, calling
            // WriteLargeData for each chunk so it is recorded at this stream's current byteCount.
            // For a 5-byte source with one chunk at offset 2, bytes 0-1 are copied, the chunk is
            // registered, then bytes 2-4 follow. Bytes go straight into buffer, bypassing curByte.
            int CurrIndex = 0;
            byte[] srcBuffer = srcStream.GetBuffer();
            int AddNums = 0;

            for (int i = 0; i < srcStream.largeData.Count; i++)
            {
                LargeDataChunk ld = (LargeDataChunk)srcStream.largeData[i];

                AddNums = (int)((long)ld.offset - CurrIndex);
                buffer.Write(srcBuffer, CurrIndex, AddNums);

                byteCount += (uint)AddNums;

                WriteLargeData(ld.data, ld.size);

                CurrIndex = (int)ld.offset;
            }

            AddNums = (int)((long)srcStream.byteCount - CurrIndex);
            buffer.Write(srcBuffer, CurrIndex, AddNums);

            byteCount += (uint)AddNums;
        }

        #region utility functions
        private int DumpStreamToSWF(Stream theStream)
        {
            // Interleaves buffer bytes and chunk data in chunk order: the buffer up to each
            // chunk's offset, then the chunk, then the rest of the buffer up to byteCount. Returns
            // the byte total, or -1 if any write throws.
            int writtenBytes = 0;
            try
            {
                int IndexPre = 0;
                byte[] data = buffer.GetBuffer();
                foreach (LargeDataChunk ld in largeData)
                {
                    // A chunk at offset 0 skips the zero-length buffer write.
                    if (ld.offset > 0)
                    {
                        theStream.Write(data, IndexPre, (int)ld.offset - IndexPre);
                        writtenBytes += (int)((long)ld.offset - IndexPre);
                    }

                    theStream.Write(ld.data, 0, (int)ld.size);
                    IndexPre = (int)ld.offset;
                    writtenBytes += (int)ld.size;

                }

                if (byteCount > IndexPre)
                {
                    theStream.Write(data, IndexPre, (int)byteCount - IndexPre);
                    writtenBytes += (int)((long)byteCount - IndexPre);
                }
            }
            catch (System.Exception)
            {
                return -1;
            }
            return writtenBytes;
        }

        public int DumpToFile(string swfFile)
        {
            int writtenBytes = 0;
            try
            {
                // FileMode.Create creates the file or truncates an existing one; a failure while
                // opening it gives -1, and so does a failed inner dump through its own return
                // value.
                using (FileStream file = File.Open(swfFile, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    writtenBytes = DumpStreamToSWF(file);

                    file.Flush();
                }
            }
            catch (System.Exception)
            {
                return -1;
            }
            return writtenBytes;
        }

        /// <summary>
        /// Writes at the memory stream's current position.
        /// </summary>
        public int DumpToMemory(MemoryStream stream)
        {
            return DumpStreamToSWF(stream);
        }

        #endregion utility functions

        internal void WriteTagHeader(TagCode id, uint numBytes, FSWFStream dataContent)
        {
            // numBytes is the body length, normally dataContent.Size; a null dataContent writes
            // the header alone.
            ushort identifier = (ushort)id;
            uint size = 0;
            bool requiresWordSize = false;

            // As an optimization - the length prefix for up to
            // 62 bytes is encoded into the flags byte. If length exceeds this,
            // encode 63 in the flags and write an integer length after the flags
            if (numBytes > 62)
            {
                requiresWordSize = true;
                size = numBytes;
                numBytes = 63;
            }
            else
            {
                requiresWordSize = false;
            }

            // The tag code fills the upper 10 bits and the length the lower 6. Because 63 is the
            // marker, a 63-byte body already takes the long form. A 100-byte body writes the code
            // with 63 followed by the 32-bit length 100, while a 40-byte body fits in the word
            // alone.
            ushort flags = (ushort)((identifier << 6) | (ushort)numBytes);
            WriteWord(flags);

            // Write Longer Flag
            if (requiresWordSize)
            {
                WriteDWord(size);
            }

            // Write tag content
            if (dataContent != null)
                Append(dataContent);
        }

        /// <summary>
        /// compute the minimum of bits necessary to reproduce a number 
        /// (normally in conject with the bitcount of the other numbers in a record)
        /// </summary>
        public static uint MinBits(uint number, ushort sign)
        {
            // Zero needs no magnitude bits, so the result is just the sign count as passed.
            if (number == 0)
            {
                return sign;
            }

            uint result = 1;
            uint NCounter = 1;

            // NCounter ends as the bit length of number: for 5, result passes 2 and 4 and first
            // exceeds 5 at 8 with NCounter 3, so MinBits(5, 1) returns 4.
            for (; NCounter <= 32; NCounter++)
            {
                result <<= 1;
                if (result > number)
                {
                    break;
                }
            }
            return NCounter + sign;
        }

        /// <summary>
        /// compute the max int of four numbers
        /// </summary>
        public static uint MaxNum(int a, int b, int c, int d)
        {
            // Works on magnitudes, so signed fields sized from the result still need MinBits' sign
            // bit; Math.Abs throws OverflowException for int.MinValue.
            int A = System.Math.Abs(a);
            int B = System.Math.Abs(b);
            int C = System.Math.Abs(c);
            int D = System.Math.Abs(d);

            // Ties resolve to the later argument, which has the same magnitude.
            if (A > B)
            {
                if (A > C)
                {
                    if (A > D)
                        return (uint)A;
                    else
                        return (uint)D;
                }
                else
                {
                    if (C > D)
                        return (uint)C;
                    else
                        return (uint)D;
                }
            }
            else
            {
                if (B > C)
                {
                    if (B > D)
                        return (uint)B;
                    else
                        return (uint)D;
                }
                else
                {
                    if (C > D)
                        return (uint)C;
                    else
                        return (uint)D;
                }
            }
        }
    }

    /// <summary>
    /// Marks a payload by the owning stream's byteCount where it belongs; the dump methods emit
    /// size bytes of data at that point, and Size counts them.
    /// </summary>
    internal class LargeDataChunk
    {
        public uint offset;
        public uint size;
        public byte[] data;
        public LargeDataChunk()
        {
        }
    }
}
