/*
 * Holds one button record's state flags, character, depth, matrix and optional color transform,
 * and writes them to the stream in a fixed field order.
 */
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

        /// <summary>
        /// The first byte is four zero bits followed by the hit-test, down, over and up flags, one
        /// bit each; the constructor takes these flags in that same order.
        /// </summary>
        public void Write(FSWFStream stream)
        {
            stream.WriteBits(0u, 4u);
            stream.WriteBits(this.stateHitTest ? 1u : 0u, 1u);
            stream.WriteBits(this.stateDown ? 1u : 0u, 1u);
            stream.WriteBits(this.stateOver ? 1u : 0u, 1u);
            stream.WriteBits(this.stateUp ? 1u : 0u, 1u);
            // Character id and depth are 16-bit words written after the flag byte, then the
            // matrix, which must be non-null here.
            stream.WriteWord(this.characterId);
            stream.WriteWord(this.placeDepth);
            this.matrix.Write(stream);
            if (this.colorTransform != null)
            {
                this.colorTransform.WriteTo(stream);
            }
            else
            {
                // Without a color transform, a single zero byte is written in its place.
                stream.WriteByte(0u);
            }
        }
    }
}
