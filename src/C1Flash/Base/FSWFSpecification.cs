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
        internal SoundInfo soundInfo;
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
            FSWFStream tag = new FSWFStream();
            tag.WriteWord(this.CharacterId());
            tag.WriteBits((uint)soundInfo.compression, 4);
            tag.WriteBits((uint)soundInfo.rate, 2);
            tag.WriteBits((uint)soundInfo.size, 1);
            tag.WriteBits((uint)soundInfo.type, 1);
            tag.WriteDWord((uint)soundInfo.sampleCount);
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

        public WavSoundDefinition(FileStream file, SoundFormat format)
        {
            soundData = null;
            if (!ReadWave(file))
            {
                return;
            }

            SoundHeader header = new SoundHeader();
            header.flags = this.FormatFlags;
            header.sampleCount = soundInfo.sampleCount;
            header.data = waveData;
            header.startPosition = waveDataLength;
            header.endPosition = 0L;

            AdpcmEncoder encoder = new AdpcmEncoder(header, (int)format);
            MemoryStream memoryStream = new MemoryStream();
            encoder.EncodeBytes(waveData, header.sampleCount, memoryStream);
            encoder.Finish(memoryStream);

            soundData = memoryStream.ToArray();
            memoryStream.Close();

            soundInfo.data = soundData;
            soundInfo.dataLength = soundData.Length;
        }

        /// <summary>
        /// reads the format and the samples of a RIFF WAVE stream
        /// </summary>
        private bool ReadWave(FileStream file)
        {
            soundInfo = default(SoundInfo);
            soundInfo.compression = SoundCompression.Adpcm;
            file.Seek(0L, SeekOrigin.Begin);

            BinaryReader reader = new BinaryReader(file);
            uint riffId = reader.ReadUInt32();
            if (riffId != 1179011410u)
            {
                Console.WriteLine("Not a RIFF format file.");
                return false;
            }

            long riffEnd = reader.ReadUInt32();
            riffEnd += file.Position;
            uint waveId = reader.ReadUInt32();
            if (waveId != 1163280727u)
            {
                Console.WriteLine("Not a WAVE file.");
                return false;
            }

            uint formatTag = 0u;
            long chunkPosition = file.Position;
            while (chunkPosition < riffEnd)
            {
                file.Seek(chunkPosition, SeekOrigin.Begin);
                uint chunkId = reader.ReadUInt32();
                long chunkSize = reader.ReadUInt32();
                chunkPosition = chunkSize + file.Position;

                switch (chunkId)
                {
                    case 544501094u: // "fmt "
                        formatTag = reader.ReadUInt16();
                        int channels = reader.ReadUInt16();
                        soundInfo.type = (SoundType)(channels - 1);
                        uint samplesPerSecond = reader.ReadUInt32();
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

                        reader.ReadUInt32();
                        reader.ReadUInt16();
                        int bitsPerSample = reader.ReadUInt16();
                        if (bitsPerSample == 8)
                        {
                            soundInfo.size = SoundSize.Bits8;
                        }
                        else if (bitsPerSample == 16)
                        {
                            soundInfo.size = SoundSize.Bits16;
                        }

                        if (formatTag != 1u)
                        {
                            reader.ReadUInt16();
                            return false;
                        }
                        break;

                    case 1635017060u: // "data"
                        if (formatTag == 0u)
                        {
                            return false;
                        }
                        soundInfo.sampleCount = (int)chunkSize / ((int)soundInfo.size + 1) / ((int)soundInfo.type + 1);
                        waveDataLength = (uint)chunkSize;
                        waveData = reader.ReadBytes((int)waveDataLength);
                        if (waveData.Length != waveDataLength)
                        {
                            return false;
                        }
                        return true;
                }
            }
            return false;
        }
    }

    internal class PlaceObjectTag2 : CharacterTag
    {
        private SwfRect bounds;
        private SwfMatrix matrix;
        private bool extended;
        private ArrayList records = new ArrayList();

        public PlaceObjectTag2(SwfRect bounds, SwfMatrix matrix)
        {
            this.bounds = bounds;
            this.matrix = matrix;
        }

        public PlaceObjectTag2(SwfRect bounds, SwfMatrix matrix, bool extended)
        {
            this.bounds = bounds;
            this.matrix = matrix;
            this.extended = extended;
        }

        public void AddRecord(StyleIndexRecord record)
        {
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

    internal class ActionRecord : SwfTag
    {
        public ActionRecord()
        {
        }

        public override void Write(FSWFStream fswf)
        {
        }
    }

    internal class ClipActionRecord : ActionRecord
    {
        public bool keyPressed;
        private SwfMatrix handler;
        private GradientList actions;

        public ClipActionRecord(bool keyPressed, SwfMatrix handler, GradientList actions)
        {
            if (handler == null || actions == null)
            {
                throw new System.ArgumentNullException();
            }
            this.keyPressed = keyPressed;
            this.handler = handler;
            this.actions = actions;
        }

        public override void Write(FSWFStream fswf)
        {
            fswf.WriteByte(this.keyPressed ? 0x10u : 0x12u);
            this.handler.Write(fswf);
            this.actions.Write(fswf);
        }

        public SwfMatrix Handler()
        {
            return this.handler;
        }

        public void SetHandler(SwfMatrix handler)
        {
            if (handler == null)
            {
                throw new System.ArgumentNullException();
            }
            this.handler = handler;
        }

        public GradientList Actions()
        {
            return this.actions;
        }

        public void SetActions(GradientList actions)
        {
            if (actions == null)
            {
                throw new System.ArgumentNullException();
            }
            this.actions = actions;
        }
    }

    internal class ButtonRecord : ActionRecord
    {
        public bool isHitTest;
        public bool isVisible;
        public ushort depth;
        private SwfMatrix action;

        public ButtonRecord(SwfMatrix action, ushort depth) : this(true, true, depth, action)
        {
        }

        public ButtonRecord(bool isHitTest, ushort depth, SwfMatrix action) : this(isHitTest, true, depth, action)
        {
        }

        public ButtonRecord(bool isHitTest, bool isVisible, ushort depth, SwfMatrix action)
        {
            if (action == null)
            {
                throw new System.ArgumentNullException();
            }
            this.isHitTest = isHitTest;
            this.isVisible = isVisible;
            this.action = action;
            this.depth = depth;
        }

        public override void Write(FSWFStream fswf)
        {
            fswf.WriteByte((uint)(0x40 | (this.isHitTest ? 1 : 0) | (this.isVisible ? 0 : 2)));
            fswf.WriteWord(this.depth);
            this.action.Write(fswf);
        }

        public SwfMatrix Action()
        {
            return this.action;
        }

        public void SetAction(SwfMatrix action)
        {
            if (action == null)
            {
                throw new System.ArgumentNullException();
            }
            this.action = action;
        }
    }

    internal class ActionList : SwfTag
    {
        private ArrayList actions = new ArrayList();

        public ActionList()
        {
        }

        public int Count
        {
            get
            {
                return this.actions.Count;
            }
        }

        public int Add(ActionRecord record)
        {
            this.actions.Add(record);
            return this.actions.Count;
        }

        public override void Write(FSWFStream fswf)
        {
            int count = this.actions.Count;
            if (count >= 255)
            {
                fswf.WriteByte(255u);
                fswf.WriteWord((uint)count);
            }
            else
            {
                fswf.WriteByte((uint)count);
            }
            foreach (ActionRecord record in this.actions)
            {
                record.Write(fswf);
            }
        }
    }

    internal class IndexedColorEntry : SwfTag
    {
        public SwfColor color;
        public int index;

        public IndexedColorEntry(int index, SwfColor color)
        {
            this.index = index;
            this.color = color;
        }

        public override void Write(FSWFStream fswf)
        {
            fswf.WriteWord((uint)this.index);
            this.color.WriteTo(fswf);
        }
    }

    internal class GradientEntry : SwfTag
    {
        public SwfColor startColor;
        public SwfColor endColor;
        public int startRatio;
        public int endRatio;

        public GradientEntry(int startRatio, int endRatio, SwfColor startColor, SwfColor endColor)
        {
            this.startRatio = startRatio;
            this.endRatio = endRatio;
            this.startColor = startColor;
            this.endColor = endColor;
        }

        public override void Write(FSWFStream fswf)
        {
            fswf.WriteWord((uint)this.startRatio);
            fswf.WriteWord((uint)this.endRatio);
            this.startColor.WriteTo(fswf);
            this.endColor.WriteTo(fswf);
        }
    }

    internal class ColorTable : SwfTag
    {
        private ArrayList entries = new ArrayList();

        public ColorTable()
        {
        }

        public int Count
        {
            get
            {
                return this.entries.Count;
            }
        }

        public int Add(IndexedColorEntry entry)
        {
            this.entries.Add(entry);
            return this.entries.Count;
        }

        public override void Write(FSWFStream fswf)
        {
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
            foreach (IndexedColorEntry entry in this.entries)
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
            uint result = FSWFStream.MaxNum(this.deltaX, this.deltaY, this.horizontalDelta, this.verticalDelta);
            return FSWFStream.MinBits(result, 1);
        }

        public override void Write(FSWFStream fswf)
        {
            fswf.WriteBits(1u, 1);
            fswf.WriteBits(1u, 1);
            fswf.WriteBits(((this.nBits < 2u) ? 2u : this.nBits) - 2u, 4);
            fswf.WriteBits(this.generalLine, 1);
            if (this.generalLine == 1u)
            {
                fswf.WriteBits((uint)this.deltaX, this.nBits);
                fswf.WriteBits((uint)this.deltaY, this.nBits);
                return;
            }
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
            uint result = FSWFStream.MaxNum(this.controlDeltaX, this.controlDeltaY, this.anchorDeltaX, this.anchorDeltaY);
            return FSWFStream.MinBits(result, 1);
        }

        public override void Write(FSWFStream fswf)
        {
            fswf.WriteBits(1u, 1);
            fswf.WriteBits(0u, 1);
            fswf.WriteBits(((this.nBits < 2u) ? 2u : this.nBits) - 2u, 4);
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
        private ActionList fillStyles;
        private ColorTable lineStyles;

        public StyleChangeRecord(bool newStyles, bool lineStyleChange, bool fillStyle0Change, bool fillStyle1Change, bool moveTo,
            int moveDeltaX, int moveDeltaY, uint fillStyle0, uint fillStyle1, uint lineStyle, ActionList fillStyles, ColorTable lineStyles)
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
            uint result = FSWFStream.MaxNum(this.moveDeltaX, this.moveDeltaY, 0, 0);
            return FSWFStream.MinBits(result, 1);
        }

        public override void SetFillBits(uint bits)
        {
            this.fillBits = bits;
        }

        public override void SetLineBits(uint bits)
        {
            this.lineBits = bits;
        }

        public override void Write(FSWFStream fswf)
        {
            fswf.WriteBits(0u, 1);
            fswf.WriteBits((uint)(this.newStyles ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.lineStyleChange ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.fillStyle1Change ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.fillStyle0Change ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.moveTo ? 1 : 0), 1);
            if (this.moveTo)
            {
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
        internal bool useExtendedStyles;
        private ActionList fillStyles;
        private ColorTable lineStyles;
        private ArrayList records = new ArrayList();

        public ShapeDefinition()
        {
        }

        public ShapeDefinition(ActionList fillStyles, ColorTable lineStyles)
        {
            this.fillStyles = fillStyles;
            this.lineStyles = lineStyles;
        }

        private ActionList FillStyles
        {
            get
            {
                if (this.fillStyles == null)
                {
                    this.fillStyles = new ActionList();
                }
                return this.fillStyles;
            }
        }

        private ColorTable LineStyles
        {
            get
            {
                if (this.lineStyles == null)
                {
                    this.lineStyles = new ColorTable();
                }
                return this.lineStyles;
            }
        }

        public int AddFillStyle(ActionRecord fillStyle)
        {
            return this.FillStyles.Add(fillStyle);
        }

        public int AddSolidFill(SwfColor color)
        {
            color.hasAlpha = this.useExtendedStyles;
            ActionRecord fillStyle = new ActionEndTag(color);
            return this.AddFillStyle(fillStyle);
        }

        public int AddLineStyle(IndexedColorEntry lineStyle)
        {
            lineStyle.color.hasAlpha = this.useExtendedStyles;
            return this.LineStyles.Add(lineStyle);
        }

        public int AddIndexedFill(int index, SwfColor color)
        {
            color.hasAlpha = this.useExtendedStyles;
            IndexedColorEntry lineStyle = new IndexedColorEntry(index, color);
            return this.AddLineStyle(lineStyle);
        }

        public int AddRecord(ShapeRecord record)
        {
            this.records.Add(record);
            return this.records.Count;
        }

        public override void Write(FSWFStream fswf)
        {
            this.FillStyles.Write(fswf);
            this.LineStyles.Write(fswf);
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
            fswf.FlushBits();
        }
    }

    internal class StyleIndexRecord : SwfTag
    {
        protected int fillIndexBits;
        protected int lineIndexBits;

        public StyleIndexRecord()
        {
        }

        public virtual int FillIndexBits()
        {
            return 0;
        }

        public virtual void SetFillIndexBits(int bits)
        {
            this.fillIndexBits = bits;
        }

        public virtual int LineIndexBits()
        {
            return 0;
        }

        public virtual void SetLineIndexBits(int bits)
        {
            this.lineIndexBits = bits;
        }
    }

    internal class IndexMapRecord : StyleIndexRecord
    {
        private ArrayList pairs = new ArrayList();

        public IndexMapRecord()
        {
        }

        public void AddPair(ushort first, ushort second)
        {
            IndexPair pair = new IndexPair(first, second);
            this.pairs.Add(pair);
        }

        public override int FillIndexBits()
        {
            int bits = 0;
            foreach (IndexPair pair in this.pairs)
            {
                bits = (int)Math.Max(FSWFStream.MinBits(pair.first, 1), (uint)bits);
            }
            return bits;
        }

        public override void SetFillIndexBits(int bits)
        {
            base.SetFillIndexBits(bits);
        }

        public override int LineIndexBits()
        {
            int bits = 0;
            foreach (IndexPair pair in this.pairs)
            {
                bits = (int)Math.Max(FSWFStream.MinBits(pair.second, 1), (uint)bits);
            }
            return bits;
        }

        public override void SetLineIndexBits(int bits)
        {
            base.SetLineIndexBits(bits);
        }

        public override void Write(FSWFStream fswf)
        {
            int count = this.pairs.Count;
            fswf.WriteBits(0u, 1);
            fswf.WriteBits((uint)count, 7);
            foreach (IndexPair pair in this.pairs)
            {
                fswf.WriteBits(pair.first, (uint)this.fillIndexBits);
                fswf.WriteBits(pair.second, (uint)this.lineIndexBits);
            }
        }

        private class IndexPair
        {
            public ushort first;
            public ushort second;

            public IndexPair(ushort first, ushort second)
            {
                this.first = first;
                this.second = second;
            }
        }
    }

    internal class TransformRecord : StyleIndexRecord
    {
        private bool hasIdentifiers;
        private bool hasColor;
        private bool hasOffsetY;
        private bool hasOffsetX;
        private ushort firstId;
        private SwfColor color;
        private short offsetX;
        private short offsetY;
        private ushort secondId;

        public TransformRecord(bool hasIdentifiers, bool hasColor, bool hasOffsetX, bool hasOffsetY,
            ushort firstId, ushort secondId, SwfColor color, short offsetX, short offsetY)
        {
            this.hasIdentifiers = hasIdentifiers;
            this.hasColor = hasColor;
            this.hasOffsetX = hasOffsetX;
            this.hasOffsetY = hasOffsetY;
            this.firstId = firstId;
            this.secondId = secondId;
            this.color = color;
            this.offsetX = offsetX;
            this.offsetY = offsetY;
        }

        public override void Write(FSWFStream fswf)
        {
            fswf.WriteBits(1u, 1);
            fswf.WriteBits(0u, 3);
            fswf.WriteBits((uint)(this.hasIdentifiers ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.hasColor ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.hasOffsetY ? 1 : 0), 1);
            fswf.WriteBits((uint)(this.hasOffsetX ? 1 : 0), 1);
            if (this.hasIdentifiers)
            {
                fswf.WriteWord(this.firstId);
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
            if (this.hasIdentifiers)
            {
                fswf.WriteWord(this.secondId);
            }
        }
    }
}
