/*
 * Lossless bitmap character that always passes hasAlpha true to its base, which gives 4-byte color
 * entries and a DefineBitsLossless2 tag.
 */
namespace C1.C1Flash.Base
{
    internal class AlphaBitmapTag : LosslessBitmapTag
    {
        public AlphaBitmapTag(BitmapFormat format, ushort width, ushort height, byte[] colorTable, byte[] pixels) : base(format, width, height, colorTable, pixels, true)
        {
        }
    }
}
