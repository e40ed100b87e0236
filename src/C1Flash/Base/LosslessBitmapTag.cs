/*
 * Builds a lossless bitmap character. The constructor compresses the optional color table and the
 * pixel bytes with C1ZStreamWriter, and Write emits the character id, format, size and optional
 * color count, then that compressed block. The alpha flag picks the tag code.
 */
namespace C1.C1Flash.Base
{
    using C1.C1Zip;
    using System.IO;

    internal class LosslessBitmapTag : CharacterTag
    {
        private BitmapFormat format;
        private ushort width;
        private ushort height;
        private int colorCount;
        private bool hasAlpha;
        private byte[] compressedData;

        public LosslessBitmapTag(BitmapFormat format, ushort width, ushort height, byte[] colorTable, byte[] pixels, bool hasAlpha) : base()
        {
            this.format = format;
            this.width = width;
            this.height = height;
            this.hasAlpha = hasAlpha;
            this.colorCount = 0;
            // Color entries are 4 bytes with alpha and 3 without; e.g. a 768-byte opaque table
            // gives 256 colors, and no table gives 0.
            int entrySize = hasAlpha ? 4 : 3;
            if (colorTable != null)
            {
                this.colorCount = colorTable.Length / entrySize;
            }
            MemoryStream output = new MemoryStream();
            C1ZStreamWriter writer = new C1ZStreamWriter(output);
            BinaryWriter binaryWriter = new BinaryWriter(writer);
            if (this.colorCount > 0)
            {
                binaryWriter.Write(colorTable);
            }
            else if (!hasAlpha)
            {
                byte padding = 0;
                binaryWriter.Write(padding);
            }
            binaryWriter.Write(pixels);
            binaryWriter.Flush();
            this.compressedData = output.ToArray();
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.CharacterId());
            buffer.WriteByte((uint) this.format);
            buffer.WriteWord(this.width);
            buffer.WriteWord(this.height);
            if (this.colorCount > 0)
            {
                // The count is stored as colorCount minus one, so 256 colors are written as 255;
                // with no table this byte is left out.
                buffer.WriteByte((uint) (this.colorCount - 1));
            }
            buffer.WriteLargeData(this.compressedData, (uint) this.compressedData.Length);
            // Alpha bitmaps go out as DefineBitsLossless2 and opaque ones as DefineBitsLossless,
            // with the same body layout.
            if (this.hasAlpha)
            {
                stream.WriteTagHeader(TagCode.DefineBitsLossless2, buffer.Size, buffer);
            }
            else
            {
                stream.WriteTagHeader(TagCode.DefineBitsLossless, buffer.Size, buffer);
            }
        }
    }
}
