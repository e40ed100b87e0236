namespace C1.C1Flash.Base
{
    internal class ButtonRecord2 : IFSerialize
    {
        private bool stateUp;
        private bool stateOver;
        private bool stateDown;
        private bool stateHitTest;
        private ushort placeDepth;
        private SwfMatrix matrix;
        private FACXForm colorTransform;
        private ushort characterId;

        public ButtonRecord2(bool stateHitTest, bool stateDown, bool stateOver, bool stateUp, ushort characterId, ushort placeDepth, SwfMatrix matrix, FACXForm colorTransform)
        {
            this.stateHitTest = stateHitTest;
            this.stateDown = stateDown;
            this.stateOver = stateOver;
            this.stateUp = stateUp;
            this.characterId = characterId;
            this.placeDepth = placeDepth;
            this.matrix = matrix;
            this.colorTransform = colorTransform;
        }
    }
}
