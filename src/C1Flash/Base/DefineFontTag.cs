namespace C1.C1Flash.Base
{
    using System;
    using System.Collections;

    internal class DefineFontTag : CharacterTag
    {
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

        public DefineFontTag(string name) : this(name, FontFlags.Ansi, false, false)
        {
        }

        public DefineFontTag(string name, FontFlags flags, bool isBold, bool isItalic) : base()
        {
            this.flags = flags;
            this.isBold = isBold;
            this.isItalic = isItalic;
            this.name = new SwfString(name, false);
        }

        public DefineFontTag(string name, FontFlags flags, bool isBold, bool isItalic, short ascent, short descent, short leading) : base()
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
            if (this.glyphs.Count <= 0)
            {
                return 0;
            }
            return (ushort) FSWFStream.MinBits((uint) (this.glyphs.Count - 1), 0);
        }

        public void AddKerning(OffsetPairTag kerning)
        {
            this.kernings.Add(kerning);
        }

        public void AddGlyph(EdgeRecordList shape, ushort code, short advance, SwfRect bounds)
        {
            shape.fillBits = 1u;
            shape.lineBits = 0u;
            ActionEntry entry = new ActionEntry();
            entry.Offset = advance;
            entry.Condition = bounds;
            entry.Order = code;
            entry.Action = shape;
            this.glyphs.Add(entry);
        }
    }
}
