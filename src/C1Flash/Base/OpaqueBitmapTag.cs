/*
 * Lossless bitmap character that always passes hasAlpha false to its base, which gives 3-byte
 * color entries and a DefineBitsLossless tag.
 */
namespace C1.C1Flash.Base
{
    internal class OpaqueBitmapTag : LosslessBitmapTag
    {
        public OpaqueBitmapTag(BitmapFormat format, ushort width, ushort height, byte[] colorTable, byte[] pixels) : base(format, width, height, colorTable, pixels, false)
        {
        }
    }
}
