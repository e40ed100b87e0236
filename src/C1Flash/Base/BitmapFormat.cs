namespace C1.C1Flash.Base
{
    /// <summary>
    /// Pixel formats of the lossless bitmap tags (SWF BitmapFormat).
    /// </summary>
    internal enum BitmapFormat : byte
    {
        a = 0,
        b = 1,
        c = 2,
        Colormapped8 = 3,
        Rgb15 = 4,
        f = 5
    }
}
