/*
 * A plain holder for one glyph: DefineFont2Tag fills it in AddGlyph and reads it back in Write.
 */
namespace C1.C1Flash.Base
{
    using System;

    internal class GlyphEntry
    {
        public EdgeRecordList Shape;
        public ushort Code;
        public short Advance;
        public SwfRect Bounds;
    }
}
