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

        internal void SetMask(AlphaColorTransform mask)
        {
            if (this.colorTransform == null)
            {
                this.colorTransform = mask;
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
