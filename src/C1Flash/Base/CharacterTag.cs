/*
 * Base for tags that define a character; each instance takes an id from SwfMovie.NextCharacterId
 * when it is constructed.
 */
namespace C1.C1Flash.Base
{
    internal class CharacterTag : SwfTag
    {
        private ushort characterId;

        public CharacterTag() : base()
        {
            this.characterId = SwfMovie.NextCharacterId();
        }

        public override void Write(FSWFStream stream)
        {
        }

        public virtual ushort CharacterId()
        {
            return this.characterId;
        }

        /// <summary>
        /// Replaces the id assigned at construction and only assigns the field.
        /// </summary>
        public virtual void CharacterId(ushort value)
        {
            this.characterId = value;
        }
    }
}
