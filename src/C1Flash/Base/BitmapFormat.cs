namespace C1.C1Flash.Base
{
    /// <summary>
    /// Pixel formats of the lossless bitmap tags (SWF BitmapFormat).
    /// </summary>
    internal enum BitmapFormat : byte
    {
        Rgb32 = 5
    }
}
