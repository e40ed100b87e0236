/*
 * Defines a bitmap character from JPEG bytes plus separate alpha bytes, written as a
 * DefineBitsJPEG3 tag.
 */
namespace C1.C1Flash.Base
{
    internal class JpegAlphaTag : CharacterTag
    {
        private byte[] jpegData;
        private byte[] alphaData;

        public JpegAlphaTag(byte[] jpegData, byte[] alphaData) : base()
        {
            this.jpegData = jpegData;
            this.alphaData = alphaData;
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.CharacterId());
            // The offset counts the whole JPEG section, which is 4 marker bytes before the data
            // and 2 after; a 1000-byte JPEG gives 1006.
            uint alphaOffset = (uint) (this.jpegData.Length + 6);
            buffer.WriteDWord(alphaOffset);
            buffer.WriteByte(0xffu);
            buffer.WriteByte(0xd9u);
            buffer.WriteByte(0xffu);
            buffer.WriteByte(0xd8u);
            buffer.WriteLargeData(this.jpegData, (uint) this.jpegData.Length);
            buffer.WriteByte(0xffu);
            buffer.WriteByte(0xd9u);
            // The alpha bytes carry no length of their own and run to the end of the tag body.
            buffer.WriteLargeData(this.alphaData, (uint) this.alphaData.Length);
            stream.WriteTagHeader(TagCode.DefineBitsJPEG3, buffer.Size, buffer);
        }
    }
}
