/*
 * Holds a character id, depth, matrix and color transform for placing an object; the constructor
 * rejects a null matrix with ArgumentNullException, while the color transform may be null.
 */
namespace C1.C1Flash.Base
{
    using System;

    internal class PlaceObjectTag : TagBase
    {
        private ushort characterId;
        private ushort depth;
        private SwfMatrix matrix;
        private ColorTransform colorTransform;

        public PlaceObjectTag(ushort characterId, ushort depth, SwfMatrix matrix, ColorTransform colorTransform) : base()
        {
            if (matrix == null)
                throw new ArgumentNullException();
            this.characterId = characterId;
            this.depth = depth;
            this.matrix = matrix;
            this.colorTransform = colorTransform;
        }
    }
}
