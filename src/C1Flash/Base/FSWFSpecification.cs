/*
 * Builds SWF tag bodies and nested records: sound definitions, a raw-byte tag, a streaming-sound
 * head, fill and line style lists, shape edge and style-change records, and text records. One
 * sound class parses a RIFF WAVE stream and hands its PCM samples to an ADPCM encoder. Each Write
 * serializes into an FSWFStream through its bit writer. Tags first fill a private FSWFStream, then
 * call WriteTagHeader on the target, so the body length is known before the header is written.
 * Containers must push index widths into shape records through SetFillBits and SetLineBits before
 * each record writes, and text records depend on SetGlyphBits and SetAdvanceBits being called the
 * same way.
 */
using System;
using System.IO;
using System.Collections;

namespace C1.C1Flash.Base
{
    /// <summary>
    /// Sound to be written into the movie
    /// </summary>
    internal class SoundDefinition : CharacterTag
    {
        /// <summary>
        /// Format fields and payload read by the properties and by Write; ReadWave resets it
        /// wholesale with default(SoundInfo), so any field that is not parsed keeps its default.
        /// </summary>
        internal SoundInfo soundInfo;
        /// <summary>
        /// Encoded bytes produced by WavSoundDefinition; stays null when the WAVE stream could not
        /// be read.
        /// </summary>
        internal byte[] soundData;

        public SoundDefinition()
        {
        }

        public int SampleCount
        {
            get
            {
                return soundInfo.sampleCount;
            }
        }

        public int FormatFlags
        {
            get
            {
                // Packs rate, size and channel type into four bits in the same order that Write
                // emits them after the compression nibble; for example rate 2, size 1 and type 1
                // give 8 | 2 | 1 = 11.
                return (int)soundInfo.rate << 2 | (int)soundInfo.size << 1 | (int)soundInfo.type;
            }
        }

        public SoundType Channels
        {
            get
            {
                return soundInfo.type;
            }
        }

        public override void Write(FSWFStream fswf)
        {
            // The body is built in a separate stream so its full length, including the sample data
            // held as a large-data chunk, is known when WriteTagHeader writes the header. The
            // layout is the character id, 4-bit compression, 2-bit rate, 1-bit size, 1-bit type, a
            // 32-bit sample count, then the data.
            FSWFStream tag = new FSWFStream();
            tag.WriteWord(this.CharacterId());
            tag.WriteBits((uint)soundInfo.compression, 4);
            tag.WriteBits((uint)soundInfo.rate, 2);
            tag.WriteBits((uint)soundInfo.size, 1);
            tag.WriteBits((uint)soundInfo.type, 1);
            tag.WriteDWord((uint)soundInfo.sampleCount);
            // The payload is referenced rather than copied into the bit buffer; Size and Append
            // account for it through its recorded offset.
            tag.WriteLargeData(soundInfo.data, (uint)soundInfo.dataLength);
            fswf.WriteTagHeader(TagCode.DefineSound, tag.Size, tag);
        }
    }

    /// <summary>
    /// Sound read from a WAVE file and compressed before it is written
    /// </summary>
    internal class WavSoundDefinition : SoundDefinition
    {
        private byte[] waveData;
        private uint waveDataLength;

        /// <summary>
        /// Parses the WAVE stream, then ADPCM-encodes the samples into soundData and
        /// soundInfo.data. When ReadWave fails, the constructor returns early, leaving soundData
        /// null and soundInfo only partly filled.
        /// </summary>
        public WavSoundDefinition(FileStream file, SoundFormat format)
        {
            soundData = null;
            if (!ReadWave(file))
            {
                return;
            }

            // The header carries the packed format flags, the sample count and the raw sample
            // bytes; startPosition receives the data length and endPosition receives zero.
            SoundHeader header = new SoundHeader();
            header.flags = this.FormatFlags;
            header.sampleCount = soundInfo.sampleCount;
            header.data = waveData;
            header.startPosition = waveDataLength;
            header.endPosition = 0L;

            // Finish runs after EncodeBytes and before ToArray, so anything it writes to the
            // memory stream is part of the copied bytes.
            AdpcmEncoder encoder = new AdpcmEncoder(header, (int)format);
            MemoryStream memoryStream = new MemoryStream();
            encoder.EncodeBytes(waveData, header.sampleCount, memoryStream);
            encoder.Finish(memoryStream);

            soundData = memoryStream.ToArray();
            memoryStream.Close();

            // Pointing soundInfo at the encoded bytes makes the inherited Write emit them, with
            // the compression field already set to Adpcm by ReadWave.
            soundInfo.data = soundData;
            soundInfo.dataLength = soundData.Length;
        }

        /// <summary>
        /// reads the format and the samples of a RIFF WAVE stream
        /// </summary>
        private bool ReadWave(FileStream file)
        {
            // Walks the RIFF chunks, filling soundInfo from the format chunk and loading the
            // sample bytes from the data chunk. It returns true only when a PCM format chunk
            // precedes a complete data chunk. A wrong header, an unsupported rate, a non-PCM
            // format, a data chunk that comes first, a short read or a missing data chunk each
            // return false.
            soundInfo = default(SoundInfo);
            soundInfo.compression = SoundCompression.Adpcm;
            // Rewinding makes parsing independent of where the caller left the stream.
            file.Seek(0L, SeekOrigin.Begin);

            BinaryReader reader = new BinaryReader(file);
            // The first and third 32-bit little-endian values are compared with fixed constants; a
            // mismatch prints a message and fails.
            uint riffId = reader.ReadUInt32();
            if (riffId != 1179011410u)
            {
                Console.WriteLine("Not a RIFF format file.");
                return false;
            }

            // The RIFF size counts the bytes after the size field, so adding the position just
            // past that field gives the absolute end that bounds the chunk loop.
            long riffEnd = reader.ReadUInt32();
            riffEnd += file.Position;
            uint waveId = reader.ReadUInt32();
            if (waveId != 1163280727u)
            {
                Console.WriteLine("Not a WAVE file.");
                return false;
            }

            uint formatTag = 0u;
            // Each pass seeks to the next chunk header, so chunks other than the format and data
            // chunks are skipped by that seek alone.
            long chunkPosition = file.Position;
            while (chunkPosition < riffEnd)
            {
                file.Seek(chunkPosition, SeekOrigin.Begin);
                uint chunkId = reader.ReadUInt32();
                long chunkSize = reader.ReadUInt32();
                // The position is now just past the 8-byte chunk header, so this sum is the start
                // of the following chunk.
                chunkPosition = chunkSize + file.Position;

                switch (chunkId)
                {
                    case 544501094u: // "fmt "
                        formatTag = reader.ReadUInt16();
                        int channels = reader.ReadUInt16();
                        // One channel maps to type 0 and two channels map to type 1.
                        soundInfo.type = (SoundType)(channels - 1);
                        uint samplesPerSecond = reader.ReadUInt32();
                        // The integer quotient picks the rate: 5512 gives 1, 11025 gives 2, 22050
                        // gives 4 and 44100 gives 8. Any other quotient, such as 9 from 48000,
                        // rejects the file.
                        switch (samplesPerSecond / 5000u)
                        {
                            case 1:
                                soundInfo.rate = SoundRate.Rate5k;
                                break;
                            case 2:
                                soundInfo.rate = SoundRate.Rate11k;
                                break;
                            case 4:
                                soundInfo.rate = SoundRate.Rate22k;
                                break;
                            case 8:
                                soundInfo.rate = SoundRate.Rate44k;
                                break;
                            default:
                                return false;
                        }

                        // Skips the average-bytes-per-second and block-alignment fields that come
                        // before the bit depth.
                        reader.ReadUInt32();
                        reader.ReadUInt16();
                        int bitsPerSample = reader.ReadUInt16();
                        // Bit depths other than 8 or 16 leave size at its default value.
                        if (bitsPerSample == 8)
                        {
                            soundInfo.size = SoundSize.Bits8;
                        }
                        else if (bitsPerSample == 16)
                        {
                            soundInfo.size = SoundSize.Bits16;
                        }

                        // Only uncompressed PCM is accepted; any other format tag fails after one
                        // further word is read.
                        if (formatTag != (uint)WaveFormatTag.Pcm)
                        {
                            reader.ReadUInt16();
                            return false;
                        }
                        break;

                    case 1635017060u: // "data"
                        // formatTag is still zero when no format chunk has been seen, so a data
                        // chunk that arrives first fails.
                        if (formatTag == 0u)
                        {
                            return false;
                        }
                        // Bytes per sample frame are (size + 1) times (type + 1); for example,
                        // 40000 bytes with size 1 and type 1 give 40000 / 2 / 2 = 10000 samples.
                        soundInfo.sampleCount = (int)chunkSize / ((int)soundInfo.size + 1) / ((int)soundInfo.type + 1);
                        waveDataLength = (uint)chunkSize;
                        waveData = reader.ReadBytes((int)waveDataLength);
                        // A data chunk cut short by the end of the file yields fewer bytes than
                        // its declared size and fails.
                        if (waveData.Length != waveDataLength)
                        {
                            return false;
                        }
                        return true;
                }
            }
            // Reached when the RIFF end is passed without finding a data chunk.
            return false;
        }
    }

    internal class DefineTextTag : CharacterTag
    {
        private SwfRect bounds;
        private SwfMatrix matrix;
        private bool extended;
        private ArrayList records = new ArrayList();

        public DefineTextTag(SwfRect bounds, SwfMatrix matrix)
        {
            this.bounds = bounds;
            this.matrix = matrix;
        }

        /// <summary>
        /// The two-argument constructor leaves extended false; this one sets it explicitly.
        /// </summary>
        public DefineTextTag(SwfRect bounds, SwfMatrix matrix, bool extended)
        {
            this.bounds = bounds;
            this.matrix = matrix;
            this.extended = extended;
        }

        public void AddRecord(TextRecord record)
        {
            // Records are kept in insertion order.
            this.records.Add(record);
        }
    }

    /// <summary>
    /// A tag holding raw bytes
    /// </summary>
    internal class JpegTablesTag : CharacterTag
    {
        private byte[] data;

        public JpegTablesTag(byte[] data)
        {
            this.data = data;
        }

        public override void Write(FSWFStream fswf)
        {
            // The whole array becomes the tag body as one large-data chunk, so the header length
            // equals data.Length; a null array throws when Length is read.
            FSWFStream tag = new FSWFStream();
            tag.WriteLargeData(data, (uint)data.Length);
            fswf.WriteTagHeader(TagCode.JpegTables, tag.Size, tag);
        }
    }

    internal class SoundStreamHeadTag : CharacterTag
    {
        private byte playbackFlags;
        private SoundType soundType;
        private ushort sampleCount;

        public SoundStreamHeadTag(byte playbackFlags, SoundType soundType, ushort sampleCount)
        {
            this.playbackFlags = playbackFlags;
            this.soundType = soundType;
            this.sampleCount = sampleCount;
        }

        public override void Write(FSWFStream fswf)
        {
            // After the playback byte, the next byte uses the same 4/2/1/1 bit split as
            // SoundDefinition.Write. The first three fields are fixed at 1, 0 and 1, and only the
            // channel type comes from the instance. The 16-bit sample count follows, giving a
            // 4-byte body.
            FSWFStream tag = new FSWFStream();
            tag.WriteByte(playbackFlags);
            tag.WriteBits(1u, 4);
            tag.WriteBits(0u, 2);
            tag.WriteBits(1u, 1);
            tag.WriteBits((uint)this.soundType, 1);
            tag.WriteWord(this.sampleCount);
            fswf.WriteTagHeader(TagCode.SoundStreamHead, tag.Size, tag);
        }
    }

    /// <summary>
    /// Base for fill entries; its own Write emits nothing, so only subclasses add bytes to a
    /// FillStyleList.
    /// </summary>
    internal class FillStyle : SwfTag
    {
        public FillStyle()
        {
        }

        public override void Write(FSWFStream fswf)
        {
        }
    }

    internal class GradientFillStyle : FillStyle
    {
        public bool linear;
        private SwfMatrix matrix;
        private GradientList gradient;

        public GradientFillStyle(bool linear, SwfMatrix matrix, GradientList gradient)
        {
            // Write dereferences both values, so a null matrix or gradient is rejected here and in
            // the setters with ArgumentNullException.
            if (matrix == null || gradient == null)
            {
                throw new System.ArgumentNullException();
            }
            this.linear = linear;
            this.matrix = matrix;
            this.gradient = gradient;
        }

        public override void Write(FSWFStream fswf)
        {
            // The type byte is 0x10 when linear and 0x12 otherwise, followed by the matrix and the
            // gradient records.
            fswf.WriteByte(this.linear ? 0x10u : 0x12u);
            this.matrix.Write(fswf);
            this.gradient.Write(fswf);
        }

        public SwfMatrix Matrix()
        {
            return this.matrix;
        }

        public void SetMatrix(SwfMatrix matrix)
        {
            if (matrix == null)
            {
                throw new System.ArgumentNullException();
            }
            this.matrix = matrix;
        }

        public GradientList Gradient()
        {
            return this.gradient;
        }

        public void SetGradient(GradientList gradient)
        {
            if (gradient == null)
            {
                throw new System.ArgumentNullException();
            }
            this.gradient = gradient;
        }
    }

    internal class BitmapFillStyle : FillStyle
    {
        public bool clipped;
        public bool smoothed;
        public ushort bitmapId;
        private SwfMatrix matrix;

        /// <summary>
        /// Defaults clipped and smoothed to true.
        /// </summary>
        public BitmapFillStyle(SwfMatrix matrix, ushort bitmapId) : this(true, true, bitmapId, matrix)
        {
        }

        /// <summary>
        /// Defaults smoothed to true.
        /// </summary>
        public BitmapFillStyle(bool clipped, ushort bitmapId, SwfMatrix matrix) : this(clipped, true, bitmapId, matrix)
        {
        }

        public BitmapFillStyle(bool clipped, bool smoothed, ushort bitmapId, SwfMatrix matrix)
        {
            if (matrix == null)
            {
                throw new System.ArgumentNullException();
            }
            this.clipped = clipped;
            this.smoothed = smoothed;
            this.matrix = matrix;
            this.bitmapId = bitmapId;
        }

        public override void Write(FSWFStream fswf)
        {
            // The type byte starts at 0x40, adds 1 when clipped and adds 2 when not smoothed:
            // clipped and smoothed gives 0x41, while repeating and unsmoothed gives 0x42.
            fswf.WriteByte((uint)(0x40 | (this.clipped ? 1 : 0) | (this.smoothed ? 0 : 2)));
            fswf.WriteWord(this.bitmapId);
            this.matrix.Write(fswf);
        }

        public SwfMatrix Matrix()
        {
            return this.matrix;
        }

        public void SetMatrix(SwfMatrix matrix)
        {
            if (matrix == null)
            {
                throw new System.ArgumentNullException();
            }
            this.matrix = matrix;
        }
    }

    internal class FillStyleList : SwfTag
    {
        private ArrayList styles = new ArrayList();

        public FillStyleList()
        {
        }

        public int Count
        {
            get
            {
                return this.styles.Count;
            }
        }

        public int Add(FillStyle record)
        {
            // The returned count after adding is the 1-based position of the new style.
            this.styles.Add(record);
            return this.styles.Count;
        }

        public override void Write(FSWFStream fswf)
        {
            // Counts below 255 take one byte; counts of 255 or more are written as a 0xFF escape
            // byte followed by a 16-bit count, so 300 becomes FF 2C 01.
            int count = this.styles.Count;
            if (count >= 255)
            {
                fswf.WriteByte(255u);
                fswf.WriteWord((uint)count);
            }
            else
            {
                fswf.WriteByte((uint)count);
            }
            // Entries are written in insertion order, which matches the positions returned by Add.
            foreach (FillStyle record in this.styles)
            {
                record.Write(fswf);
            }
        }
    }

    internal class LineStyle : SwfTag
    {
        public SwfColor color;
        public int width;

        public LineStyle(int width, SwfColor color)
        {
            this.width = width;
            this.color = color;
        }

        public override void Write(FSWFStream fswf)
        {
            // The width is a 16-bit word; the color adds three or four bytes depending on its
            // hasAlpha flag.
            fswf.WriteWord((uint)this.width);
            this.color.WriteTo(fswf);
        }
    }

    internal class MorphLineStyle : SwfTag
    {
        public SwfColor startColor;
        public SwfColor endColor;
        public int startWidth;
        public int endWidth;

        public MorphLineStyle(int startWidth, int endWidth, SwfColor startColor, SwfColor endColor)
        {
            this.startWidth = startWidth;
            this.endWidth = endWidth;
            this.startColor = startColor;
            this.endColor = endColor;
        }

        public override void Write(FSWFStream fswf)
        {
            // Both widths come first, then both colors, each color sized by its own hasAlpha flag.
            fswf.WriteWord((uint)this.startWidth);
            fswf.WriteWord((uint)this.endWidth);
            this.startColor.WriteTo(fswf);
            this.endColor.WriteTo(fswf);
        }
    }

    internal class LineStyleList : SwfTag
    {
        private ArrayList entries = new ArrayList();

        public LineStyleList()
        {
        }

        public int Count
        {
            get
            {
                return this.entries.Count;
            }
        }

        public int Add(LineStyle entry)
        {
            // The returned count is the 1-based position of the new entry.
            this.entries.Add(entry);
            return this.entries.Count;
        }

        public override void Write(FSWFStream fswf)
        {
            // Uses the same count encoding as FillStyleList: one byte, or 0xFF followed by a word
            // once the count reaches 255.
            int count = this.entries.Count;
            if (count >= 255)
            {
                fswf.WriteByte(255u);
                fswf.WriteWord((uint)count);
            }
            else
            {
                fswf.WriteByte((uint)count);
            }
            foreach (LineStyle entry in this.entries)
            {
                entry.Write(fswf);
            }
        }
    }

    /// <summary>
    /// A list of shape records
    /// </summary>
    internal class EdgeRecordList : SwfTag
    {
        /// <summary>
        /// Index widths for style-change records, set by the caller before Write; only their low
        /// four bits reach the 4-bit fields written first.
        /// </summary>
        public uint fillBits;
        public uint lineBits;
        private ArrayList records = new ArrayList();

        public EdgeRecordList()
        {
        }

        /// <summary>
        /// add a new record to this list
        /// </summary>
        public void AddRecord(ShapeRecord record)
        {
            this.records.Add(record);
        }

        /// <summary>
        /// write this list to swf
        /// </summary>
        public override void Write(FSWFStream fswf)
        {
            // The widths precede the records, and each record receives them just before it is
            // written because style-change records size their index fields from them.
            fswf.WriteBits(this.fillBits, 4);
            fswf.WriteBits(this.lineBits, 4);
            foreach (ShapeRecord record in this.records)
            {
                record.SetFillBits(this.fillBits);
                record.SetLineBits(this.lineBits);
                record.Write(fswf);
            }
        }
    }

    /// <summary>
    /// Base for shape records; the setters do nothing here, so edge records ignore the widths while
    /// StyleChangeRecord overrides the setters to receive them.
    /// </summary>
    internal class ShapeRecord : SwfTag
    {
        public ShapeRecord()
        {
        }

        public virtual void SetFillBits(uint bits)
        {
        }

        public virtual void SetLineBits(uint bits)
        {
        }
    }

    /// <summary>
    /// Provide end flag for shape record list
    /// </summary>
    internal class EndShapeRecord : ShapeRecord
    {
        public EndShapeRecord()
        {
        }

        public override void Write(FSWFStream fswf)
        {
            // Six zero bits: the leading 0 marks a non-edge record and all five flags are clear,
            // which forms the end marker; FlushBits then pads to a byte boundary.
            fswf.WriteBits(0u, 6);
            fswf.FlushBits();
        }
    }

    internal class StraightEdgeRecord : ShapeRecord
    {
        private uint nBits;
        private uint generalLine;
        private int deltaX;
        private int deltaY;
        private uint verticalLine;
        private int horizontalDelta;
        private int verticalDelta;

        public StraightEdgeRecord(int dx, int dy)
        {
            this.generalLine = 0u;
            this.deltaX = 0;
            this.deltaY = 0;
            this.verticalLine = 0u;
            this.horizontalDelta = 0;
            this.verticalDelta = 0;
            // Picks the most compact form. When both deltas are non-zero, it is a general line
            // storing both. When dx is zero, it is a vertical line with dy, which also covers both
            // being zero. Otherwise it is a horizontal line with dx, so dx 3 and dy 0 give
            // horizontalDelta 3.
            if (dx != 0 && dy != 0)
            {
                this.generalLine = 1u;
                this.deltaX = dx;
                this.deltaY = dy;
            }
            else if (dx == 0)
            {
                this.verticalLine = 1u;
                this.verticalDelta = dy;
            }
            else
            {
                this.verticalLine = 0u;
                this.horizontalDelta = dx;
            }
            this.nBits = this.ComputeNBits();
        }

        private uint ComputeNBits()
        {
            // The unused deltas are zero, so the maximum comes from the stored ones, and MinBits
            // adds a sign bit: a delta of -5 has magnitude 5, which needs 3 bits, so nBits is 4.
            uint result = FSWFStream.MaxNum(this.deltaX, this.deltaY, this.horizontalDelta, this.verticalDelta);
            return FSWFStream.MinBits(result, 1);
        }

        public override void Write(FSWFStream fswf)
        {
            // 1 followed by 1 marks a straight edge record.
            fswf.WriteBits(1u, 1);
            fswf.WriteBits(1u, 1);
            // The 4-bit field holds the width minus 2, with widths below 2 treated as 2, so nBits
            // 4 writes 2.
            fswf.WriteBits(((this.nBits < 2u) ? 2u : this.nBits) - 2u, 4);
            fswf.WriteBits(this.generalLine, 1);
            if (this.generalLine == 1u)
            {
                // Negative deltas are cast to uint, and WriteBits keeps the low nBits bits, which
                // is their two's complement at that width.
                fswf.WriteBits((uint)this.deltaX, this.nBits);
                fswf.WriteBits((uint)this.deltaY, this.nBits);
                return;
            }
            // A 0 flag selects a horizontal delta and a 1 flag selects a vertical one.
            fswf.WriteBits(this.verticalLine, 1);
            if (this.verticalLine == 0u)
            {
                fswf.WriteBits((uint)this.horizontalDelta, this.nBits);
                return;
            }
            fswf.WriteBits((uint)this.verticalDelta, this.nBits);
        }
    }

    internal class CurvedEdgeRecord : ShapeRecord
    {
        private uint nBits;
        private int controlDeltaX;
        private int controlDeltaY;
        private int anchorDeltaX;
        private int anchorDeltaY;

        public CurvedEdgeRecord(int controlDeltaX, int controlDeltaY, int anchorDeltaX, int anchorDeltaY)
        {
            this.controlDeltaX = controlDeltaX;
            this.controlDeltaY = controlDeltaY;
            this.anchorDeltaX = anchorDeltaX;
            this.anchorDeltaY = anchorDeltaY;
            this.nBits = this.ComputeNBits();
        }

        private uint ComputeNBits()
        {
            // All four deltas share one width, sized by the largest magnitude plus a sign bit.
            uint result = FSWFStream.MaxNum(this.controlDeltaX, this.controlDeltaY, this.anchorDeltaX, this.anchorDeltaY);
            return FSWFStream.MinBits(result, 1);
        }

        public override void Write(FSWFStream fswf)
        {
            // 1 followed by 0 marks a curved edge record.
            fswf.WriteBits(1u, 1);
            fswf.WriteBits(0u, 1);
            fswf.WriteBits(((this.nBits < 2u) ? 2u : this.nBits) - 2u, 4);
            // Deltas are written control first, then anchor, each in two's complement within nBits
            // bits.
            fswf.WriteBits((uint)this.controlDeltaX, this.nBits);
            fswf.WriteBits((uint)this.controlDeltaY, this.nBits);
            fswf.WriteBits((uint)this.anchorDeltaX, this.nBits);
            fswf.WriteBits((uint)this.anchorDeltaY, this.nBits);
        }
    }

    internal class StyleChangeRecord : ShapeRecord
    {
        private bool newStyles;
        private bool lineStyleChange;
        private bool fillStyle0Change;
        private bool fillStyle1Change;
        private bool moveTo;
        private uint moveBits;
        private uint fillBits;
        private uint lineBits;
        private int moveDeltaX;
        private int moveDeltaY;
        private uint fillStyle0;
        private uint fillStyle1;
        private uint lineStyle;
        private FillStyleList fillStyles;
        private LineStyleList lineStyles;

        public StyleChangeRecord(bool newStyles, bool lineStyleChange, bool fillStyle0Change, bool fillStyle1Change, bool moveTo,
            int moveDeltaX, int moveDeltaY, uint fillStyle0, uint fillStyle1, uint lineStyle, FillStyleList fillStyles, LineStyleList lineStyles)
        {
            this.newStyles = newStyles;
            this.lineStyleChange = lineStyleChange;
            this.fillStyle0Change = fillStyle0Change;
            this.fillStyle1Change = fillStyle1Change;
            this.moveTo = moveTo;
            this.moveDeltaX = moveDeltaX;
            this.moveDeltaY = moveDeltaY;
            this.fillStyle0 = fillStyle0;
            this.fillStyle1 = fillStyle1;
            this.lineStyle = lineStyle;
            this.fillStyles = fillStyles;
            this.lineStyles = lineStyles;
            this.moveBits = this.ComputeNBits();
        }

        private uint ComputeNBits()
        {
            // Only the move deltas size moveBits, plus a sign bit; the zeros fill MaxNum's other
            // two arguments.
            uint result = FSWFStream.MaxNum(this.moveDeltaX, this.moveDeltaY, 0, 0);
            return FSWFStream.MinBits(result, 1);
        }

        public override void SetFillBits(uint bits)
        {
            // Called by ShapeDefinition or EdgeRecordList before Write. Until then fillBits and
            // lineBits are zero, and WriteBits with size 0 writes nothing for a selected index.
            this.fillBits = bits;
        }

        public override void SetLineBits(uint bits)
        {
            this.lineBits = bits;
        }

        public override void Write(FSWFStream fswf)
        {
            // The leading 0 marks a non-edge record. The flags follow in the order new styles,
            // line, fill 1, fill 0, move, while the values below come in the order move, fill 0,
            // fill 1, line.
            fswf.WriteBits(0u, 1);
            fswf.WriteBits((uint)(this.newStyles ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.lineStyleChange ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.fillStyle1Change ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.fillStyle0Change ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.moveTo ? 1 : 0), 1);
            if (this.moveTo)
            {
                // moveBits goes into a 5-bit field, and both deltas follow in that many bits.
                fswf.WriteBits(this.moveBits, 5);
                fswf.WriteBits((uint)this.moveDeltaX, this.moveBits);
                fswf.WriteBits((uint)this.moveDeltaY, this.moveBits);
            }
            if (this.fillStyle0Change)
            {
                fswf.WriteBits(this.fillStyle0, this.fillBits);
            }
            if (this.fillStyle1Change)
            {
                fswf.WriteBits(this.fillStyle1, this.fillBits);
            }
            if (this.lineStyleChange)
            {
                fswf.WriteBits(this.lineStyle, this.lineBits);
            }
            if (this.newStyles)
            {
                this.fillStyles.Write(fswf);
                this.lineStyles.Write(fswf);
                // New style lists are followed by the bit widths for their counts, without a sign
                // bit: 3 fill styles give MinBits(3, 0) = 2, and an empty list gives 0.
                uint fillCountBits = FSWFStream.MinBits((uint)this.fillStyles.Count, 0);
                uint lineCountBits = FSWFStream.MinBits((uint)this.lineStyles.Count, 0);
                fswf.WriteBits(fillCountBits, 4);
                fswf.WriteBits(lineCountBits, 4);
            }
        }
    }

    /// <summary>
    /// This is used to create vector formated shape using SWF style.
    /// </summary>
    internal class ShapeDefinition : SwfTag
    {
        /// <summary>
        /// Decides whether colors added through this shape carry an alpha byte.
        /// </summary>
        internal bool useExtendedStyles;
        private FillStyleList fillStyles;
        private LineStyleList lineStyles;
        private ArrayList records = new ArrayList();

        public ShapeDefinition()
        {
        }

        public ShapeDefinition(FillStyleList fillStyles, LineStyleList lineStyles)
        {
            this.fillStyles = fillStyles;
            this.lineStyles = lineStyles;
        }

        /// <summary>
        /// The list is created on first use, so Write and the Add methods work even when no lists
        /// were passed in.
        /// </summary>
        private FillStyleList FillStyles
        {
            get
            {
                if (this.fillStyles == null)
                {
                    this.fillStyles = new FillStyleList();
                }
                return this.fillStyles;
            }
        }

        private LineStyleList LineStyles
        {
            get
            {
                if (this.lineStyles == null)
                {
                    this.lineStyles = new LineStyleList();
                }
                return this.lineStyles;
            }
        }

        public int AddFillStyle(FillStyle fillStyle)
        {
            return this.FillStyles.Add(fillStyle);
        }

        public int AddSolidFill(SwfColor color)
        {
            // SwfColor is a struct, so setting hasAlpha changes only this copy, which is the one
            // stored in the new fill.
            color.hasAlpha = this.useExtendedStyles;
            FillStyle fillStyle = new SolidFillStyle(color);
            return this.AddFillStyle(fillStyle);
        }

        public int AddLineStyle(LineStyle lineStyle)
        {
            // This changes the color held by the given LineStyle object itself, so the caller's
            // instance sees the new flag.
            lineStyle.color.hasAlpha = this.useExtendedStyles;
            return this.LineStyles.Add(lineStyle);
        }

        public int AddLineStyle(int width, SwfColor color)
        {
            color.hasAlpha = this.useExtendedStyles;
            LineStyle lineStyle = new LineStyle(width, color);
            return this.AddLineStyle(lineStyle);
        }

        public int AddRecord(ShapeRecord record)
        {
            // Records are written in the order added; Write does not append an end record itself.
            this.records.Add(record);
            return this.records.Count;
        }

        public override void Write(FSWFStream fswf)
        {
            this.FillStyles.Write(fswf);
            this.LineStyles.Write(fswf);
            // Index widths follow from the style counts without a sign bit: 2 fill styles need
            // MinBits(2, 0) = 2 bits, and no styles need 0.
            uint fillBits = FSWFStream.MinBits((uint)this.FillStyles.Count, 0);
            uint lineBits = FSWFStream.MinBits((uint)this.LineStyles.Count, 0);
            fswf.WriteBits(fillBits, 4);
            fswf.WriteBits(lineBits, 4);
            foreach (ShapeRecord record in this.records)
            {
                record.SetFillBits(fillBits);
                record.SetLineBits(lineBits);
                record.Write(fswf);
            }
            // Pads the final partial byte so that whatever is written next starts byte-aligned.
            fswf.FlushBits();
        }
    }

    /// <summary>
    /// Base for text records; the width getters return 0 here, and the setters store the widths
    /// that GlyphTextRecord.Write uses.
    /// </summary>
    internal class TextRecord : SwfTag
    {
        protected int glyphBits;
        protected int advanceBits;

        public TextRecord()
        {
        }

        public virtual int GlyphBits()
        {
            return 0;
        }

        public virtual void SetGlyphBits(int bits)
        {
            this.glyphBits = bits;
        }

        public virtual int AdvanceBits()
        {
            return 0;
        }

        public virtual void SetAdvanceBits(int bits)
        {
            this.advanceBits = bits;
        }
    }

    internal class GlyphTextRecord : TextRecord
    {
        private ArrayList pairs = new ArrayList();

        public GlyphTextRecord()
        {
        }

        public void AddPair(ushort index, ushort advance)
        {
            IndexPair pair = new IndexPair(index, advance);
            this.pairs.Add(pair);
        }

        public override int GlyphBits()
        {
            // Returns the widest MinBits(index, 1) across all pairs, so a sign bit is included:
            // indices 3 and 9 give max(3, 5) = 5, and no pairs give 0.
            int bits = 0;
            foreach (IndexPair pair in this.pairs)
            {
                bits = (int)Math.Max(FSWFStream.MinBits(pair.index, 1), (uint)bits);
            }
            return bits;
        }

        public override void SetGlyphBits(int bits)
        {
            base.SetGlyphBits(bits);
        }

        public override int AdvanceBits()
        {
            // Same computation over the advances.
            int bits = 0;
            foreach (IndexPair pair in this.pairs)
            {
                bits = (int)Math.Max(FSWFStream.MinBits(pair.advance, 1), (uint)bits);
            }
            return bits;
        }

        public override void SetAdvanceBits(int bits)
        {
            base.SetAdvanceBits(bits);
        }

        public override void Write(FSWFStream fswf)
        {
            int count = this.pairs.Count;
            // A 0 bit marks a glyph record and the count takes 7 bits, of which WriteBits keeps
            // only the low 7. Each pair is then written with the widths set through SetGlyphBits
            // and SetAdvanceBits, which stay 0 until set.
            fswf.WriteBits(0u, 1);
            fswf.WriteBits((uint)count, 7);
            foreach (IndexPair pair in this.pairs)
            {
                fswf.WriteBits(pair.index, (uint)this.glyphBits);
                fswf.WriteBits(pair.advance, (uint)this.advanceBits);
            }
        }

        private class IndexPair
        {
            public ushort index;
            public ushort advance;

            public IndexPair(ushort index, ushort advance)
            {
                this.index = index;
                this.advance = advance;
            }
        }
    }

    internal class TextStyleRecord : TextRecord
    {
        private bool hasFont;
        private bool hasColor;
        private bool hasOffsetY;
        private bool hasOffsetX;
        private ushort fontId;
        private SwfColor color;
        private short offsetX;
        private short offsetY;
        private ushort textHeight;

        public TextStyleRecord(bool hasFont, bool hasColor, bool hasOffsetX, bool hasOffsetY,
            ushort fontId, ushort textHeight, SwfColor color, short offsetX, short offsetY)
        {
            this.hasFont = hasFont;
            this.hasColor = hasColor;
            this.hasOffsetX = hasOffsetX;
            this.hasOffsetY = hasOffsetY;
            this.fontId = fontId;
            this.textHeight = textHeight;
            this.color = color;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }

        public override void Write(FSWFStream fswf)
        {
            // A 1 bit and three zero bits come first, then the four flags, with Y before X. Only
            // fields whose flag is set follow, with X before Y and the text height last, present
            // only with a font. The eight header bits leave the writer byte-aligned if it started
            // aligned.
            fswf.WriteBits(1u, 1);
            fswf.WriteBits(0u, 3);
            fswf.WriteBits((uint)(this.hasFont ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.hasColor ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.hasOffsetY ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.hasOffsetX ? 1 : 0), 1);
            if (this.hasFont)
            {
                fswf.WriteWord(this.fontId);
            }
            if (this.hasColor)
            {
                this.color.WriteTo(fswf);
            }
            if (this.hasOffsetX)
            {
                fswf.WriteWord((uint)this.offsetX);
            }
            if (this.hasOffsetY)
            {
                fswf.WriteWord((uint)this.offsetY);
            }
            if (this.hasFont)
            {
                fswf.WriteWord(this.textHeight);
            }
        }
    }
}
