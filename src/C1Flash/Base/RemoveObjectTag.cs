/*
 * A removal tag that names both the character id and the depth, written in that order as a 4-byte
 * body, where RemoveObject2Tag writes only the depth. Both values can be changed through their
 * paired methods before Write. CharacterId here reads this class's own field.
 */
namespace C1.C1Flash.Base
{
    internal class RemoveObjectTag : TagBase
    {
        private ushort characterId;
        private ushort depth;

        public RemoveObjectTag(ushort characterId, ushort depth) : base()
        {
            this.characterId = characterId;
            this.depth = depth;
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.characterId);
            buffer.WriteWord(this.depth);
            stream.WriteTagHeader(TagCode.RemoveObject, buffer.Size, buffer);
        }

        public void Depth(ushort value)
        {
            this.depth = value;
        }

        public ushort CharacterId()
        {
            return this.characterId;
        }

        public void CharacterId(ushort value)
        {
            this.characterId = value;
        }

        public ushort Depth()
        {
            return this.depth;
        }
    }
}
