/*
 * Builds a font-definition tag from glyph shapes, each an EdgeRecordList, by writing the character
 * id, an offset table and then the shape data joined end to end.
 */
namespace C1.C1Flash.Base
{
    using System.Collections;

    internal class DefineFontTag : CharacterTag
    {
        private ArrayList shapes = new ArrayList();

        public DefineFontTag()
        {
        }

        public override void Write(FSWFStream stream)
        {
            // The table holds one 16-bit offset per shape, so its byte size is twice the shape
            // count; offsets are measured from the table's start.
            uint tableSize = (uint) (this.shapes.Count * 2);
            FSWFStream buffer = new FSWFStream();
            FSWFStream shapeData = new FSWFStream();
            ArrayList offsets = new ArrayList();
            offsets.Add(tableSize);
            foreach (EdgeRecordList shape in this.shapes)
            {
                shape.Write(shapeData);
                offsets.Add(tableSize + shapeData.Size);
            }
            // Each pass records where the next shape would begin; e.g. shapes of 10 and 12 bytes
            // with a 4-byte table give 4, 14, 26, and the final 26 is dropped because no shape
            // starts there.
            if (offsets.Count > 0)
            {
                offsets.RemoveAt(offsets.Count - 1);
            }
            buffer.WriteWord(this.CharacterId());
            foreach (uint offset in offsets)
            {
                buffer.WriteWord(offset);
            }
            buffer.Append(shapeData);
            stream.WriteTagHeader(TagCode.DefineFont, buffer.Size, buffer);
        }

        public void Add(EdgeRecordList shape)
        {
            // Every glyph is set to one fill bit and no line bits, whatever the shape held before.
            shape.fillBits = 1u;
            shape.lineBits = 0u;
            this.shapes.Add(shape);
        }

        public int Count()
        {
            return this.shapes.Count;
        }
    }
}
