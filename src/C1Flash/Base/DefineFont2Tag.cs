/*
 * Builds a DefineFont2 tag from glyphs and kerning pairs added before Write. Write first
 * serializes every glyph shape on its own to learn its size, then chooses 16- or 32-bit offsets
 * from the total. It then emits the flags, the name, the offset table, the shapes, the code table
 * and the layout block, in that order. The layout block is the ascent, descent and leading, the
 * advances, the bounds and the kerning records.
 */
namespace C1.C1Flash.Base
{
    using System;
    using System.Collections;

    internal class DefineFont2Tag : CharacterTag
    {
        /// <summary>
        /// Nothing in this class changes this field, so the layout block is always written.
        /// </summary>
        private bool hasLayout = true;
        private FontFlags flags;
        private bool isBold;
        private bool isItalic;
        private SwfString name;
        private short ascent;
        private short descent;
        private short leading;
        private ArrayList glyphs = new ArrayList();
        private ArrayList kernings = new ArrayList();

        public DefineFont2Tag(string name) : this(name, FontFlags.Ansi, false, false)
        {
        }

        public DefineFont2Tag(string name, FontFlags flags, bool isBold, bool isItalic) : base()
        {
            this.flags = flags;
            this.isBold = isBold;
            this.isItalic = isItalic;
            this.name = new SwfString(name, false);
        }

        public DefineFont2Tag(string name, FontFlags flags, bool isBold, bool isItalic, short ascent, short descent, short leading) : base()
        {
            this.flags = flags;
            this.isBold = isBold;
            this.isItalic = isItalic;
            this.name = new SwfString(name);
            this.ascent = ascent;
            this.descent = descent;
            this.leading = leading;
        }

        public string Name()
        {
            return this.name.Value;
        }

        public void Name(string value)
        {
            this.name = new SwfString(value, false);
        }

        public bool IsBold()
        {
            return this.isBold;
        }

        public void IsBold(bool value)
        {
            this.isBold = value;
        }

        public bool IsItalic()
        {
            return this.isItalic;
        }

        public void IsItalic(bool value)
        {
            this.isItalic = value;
        }

        public short Ascent()
        {
            return this.ascent;
        }

        public void Ascent(short value)
        {
            this.ascent = value;
        }

        public short Descent()
        {
            return this.descent;
        }

        public void Descent(short value)
        {
            this.descent = value;
        }

        public short Leading()
        {
            return this.leading;
        }

        public void Leading(short value)
        {
            this.leading = value;
        }

        private ushort GlyphIndexBits()
        {
            // Returns 0 for an empty font; otherwise it returns what MinBits gives for the largest
            // glyph index, count - 1.
            if (this.glyphs.Count <= 0)
            {
                return 0;
            }
            return (ushort) FSWFStream.MinBits((uint) (this.glyphs.Count - 1), 0);
        }

        public void AddKerning(KerningRecord kerning)
        {
            this.kernings.Add(kerning);
        }

        public void AddGlyph(EdgeRecordList shape, ushort code, short advance, SwfRect bounds)
        {
            // Glyph shapes are given a one-bit fill index and no line-style bits, as SWF font
            // glyphs use only a single fill and no lines.
            shape.fillBits = 1u;
            shape.lineBits = 0u;
            GlyphEntry entry = new GlyphEntry();
            entry.Advance = advance;
            entry.Bounds = bounds;
            entry.Code = code;
            entry.Shape = shape;
            this.glyphs.Add(entry);
        }

        public override void Write(FSWFStream stream)
        {
            int count = this.glyphs.Count;
            FSWFStream[] shapes = new FSWFStream[count];
            uint shapesSize = 0;
            // Each shape goes into its own stream so that its byte size is known before the offset
            // table is written.
            for (int index = 0; index < count; index++)
            {
                shapes[index] = new FSWFStream();
                ((GlyphEntry) this.glyphs[index]).Shape.Write(shapes[index]);
                shapes[index].FlushBits();
                shapesSize += shapes[index].Size;
            }
            // The offset table has count + 1 entries, the last one pointing at the code table. For
            // example, 100 glyphs give 202 table bytes, and wide offsets are chosen once 202 plus
            // the shape bytes exceeds 65535.
            bool wideOffsets = (count + 1) * 2 + shapesSize > 0xffff;
            uint offsetSize = wideOffsets ? 4u : 2u;

            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.CharacterId());
            buffer.WriteBits(this.hasLayout ? 1u : 0u, 1);
            buffer.WriteBits((this.flags & FontFlags.ShiftJis) != 0 ? 1u : 0u, 1);
            // The flag between ShiftJIS and ANSI is always written as 0.
            buffer.WriteBits(0u, 1);
            buffer.WriteBits((this.flags & FontFlags.Ansi) != 0 ? 1u : 0u, 1);
            buffer.WriteBits(wideOffsets ? 1u : 0u, 1);
            // The wide-codes bit is always set, because the code table below writes every code as
            // a 16-bit word.
            buffer.WriteBits(1u, 1);
            buffer.WriteBits(this.isItalic ? 1u : 0u, 1);
            buffer.WriteBits(this.isBold ? 1u : 0u, 1);
            buffer.WriteByte(0u);
            // The length prefix counts UTF-8 bytes, not characters: "éa" takes 3 bytes, because é
            // encodes as two.
            byte[] nameBytes = System.Text.Encoding.UTF8.GetBytes(this.name.Value);
            buffer.WriteByte((uint) nameBytes.Length);
            foreach (byte item in nameBytes)
            {
                buffer.WriteByte(item);
            }
            buffer.WriteWord((uint) count);

            // Offsets are measured from the start of the table, so the first one skips the whole
            // table. For example, two narrow glyphs of 10 and 12 bytes give the entries 6, 16 and
            // 28, and 28 is the start of the code table.
            uint offset = (uint) (count + 1) * offsetSize;
            for (int index = 0; index <= count; index++)
            {
                if (wideOffsets)
                {
                    buffer.WriteDWord(offset);
                }
                else
                {
                    buffer.WriteWord(offset);
                }
                // On the last pass there is no shape left to add; this guard stops shapes from
                // being indexed past its end.
                if (index < count)
                {
                    offset += shapes[index].Size;
                }
            }
            foreach (FSWFStream shape in shapes)
            {
                buffer.Append(shape);
            }
            foreach (GlyphEntry entry in this.glyphs)
            {
                buffer.WriteWord(entry.Code);
            }

            if (this.hasLayout)
            {
                // Signed values pass through ushort so that a negative value keeps its 16-bit
                // two's complement pattern; for example, -5 becomes 0xFFFB.
                buffer.WriteWord((uint) (ushort) this.ascent);
                buffer.WriteWord((uint) (ushort) this.descent);
                buffer.WriteWord((uint) (ushort) this.leading);
                foreach (GlyphEntry entry in this.glyphs)
                {
                    buffer.WriteWord((uint) (ushort) entry.Advance);
                }
                foreach (GlyphEntry entry in this.glyphs)
                {
                    entry.Bounds.Write(buffer);
                }
                buffer.WriteWord((uint) this.kernings.Count);
                foreach (KerningRecord kerning in this.kernings)
                {
                    // Every kerning record is forced to wide codes to match the wide-codes flag.
                    // The change is made on the record itself, so it stays wide afterwards.
                    kerning.IsWide(true);
                    kerning.Write(buffer);
                }
            }
            stream.WriteTagHeader(TagCode.DefineFont2, buffer.Size, buffer);
        }
    }
}
