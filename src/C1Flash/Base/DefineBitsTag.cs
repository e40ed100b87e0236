/*
 * Wraps already encoded image bytes in a DefineBits tag. The body is the character id followed by
 * the bytes unchanged, and the header is sized from the buffered body.
 */
namespace C1.C1Flash.Base
{
    internal class DefineBitsTag : CharacterTag
    {
        private byte[] data;

        public DefineBitsTag(byte[] data) : base()
        {
            this.data = data;
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.CharacterId());
            buffer.WriteLargeData(this.data, (uint) this.data.Length);
            stream.WriteTagHeader(TagCode.DefineBits, buffer.Size, buffer);
        }
    }
}
