/*
 * Places or moves a character at a depth and writes only the optional fields that are present.
 * Write builds a flag byte announcing which fields follow the depth, then writes them in the same
 * fixed order as the flag bits, from character id up to clip depth.
 */
namespace C1.C1Flash.Base
{
    internal class PlaceObject2Tag : TagBase
    {
        private bool move;
        private bool hasCharacter;
        private bool hasMatrix;
        private bool hasColorTransform;
        private ushort depth;
        private ushort characterId;
        private SwfMatrix matrix;
        private AlphaColorTransform colorTransform;
        private ushort ratio;
        private SwfString name;
        private ushort clipDepth;

        public PlaceObject2Tag(bool move, bool hasCharacter, bool hasMatrix, bool hasColorTransform, ushort depth, ushort characterId, SwfMatrix matrix, AlphaColorTransform colorTransform, ushort ratio, SwfString name, ushort clipDepth) : base()
        {
            this.move = move;
            this.hasCharacter = hasCharacter;
            this.hasMatrix = hasMatrix;
            this.hasColorTransform = hasColorTransform;
            this.depth = depth;
            this.characterId = characterId;
            this.matrix = matrix;
            this.colorTransform = colorTransform;
            this.ratio = ratio;
            this.name = name;
            this.clipDepth = clipDepth;
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            // Presence is taken from values: a zero ratio or clip depth and a null name or color
            // transform count as absent, so a ratio of 0 cannot be sent; e.g. a new character with
            // a matrix and nothing else gives flags 0x06.
            uint flags = 0;
            if (this.clipDepth != 0)
            {
                flags |= 0x40;
            }
            if (this.name != null)
            {
                flags |= 0x20;
            }
            if (this.ratio != 0)
            {
                flags |= 0x10;
            }
            if (this.colorTransform != null)
            {
                flags |= 0x08;
            }
            // The matrix counts only when hasMatrix is set and the matrix is non-null; the write
            // below tests this same flag bit, so a null matrix is never written.
            if (this.hasMatrix && this.matrix != null)
            {
                flags |= 0x04;
            }
            if (this.hasCharacter)
            {
                flags |= 0x02;
            }
            if (this.move)
            {
                flags |= 0x01;
            }
            buffer.WriteByte(flags);
            buffer.WriteWord(this.depth);
            // The character id follows the depth only when hasCharacter is set, whatever
            // characterId holds.
            if (this.hasCharacter)
            {
                buffer.WriteWord(this.characterId);
            }
            if ((flags & 0x04) != 0)
            {
                this.matrix.Write(buffer);
            }
            if (this.colorTransform != null)
            {
                this.colorTransform.WriteTo(buffer);
            }
            if (this.ratio != 0)
            {
                buffer.WriteWord(this.ratio);
            }
            if (this.name != null)
            {
                this.name.Write(buffer);
            }
            if (this.clipDepth != 0)
            {
                buffer.WriteWord(this.clipDepth);
            }
            stream.WriteTagHeader(TagCode.PlaceObject2, buffer.Size, buffer);
        }

        /// <summary>
        /// Sets the color transform only if none is held yet, so the first one given wins and later
        /// calls are ignored.
        /// </summary>
        internal void SetColorTransform(AlphaColorTransform colorTransform)
        {
            if (this.colorTransform == null)
            {
                this.colorTransform = colorTransform;
            }
        }

        public ushort CharacterId()
        {
            return this.characterId;
        }

        public ushort Depth()
        {
            return this.depth;
        }

        public void Depth(ushort value)
        {
            this.depth = value;
        }
    }
}
