/*
 * Tag codes that the tag classes pass to WriteTagHeader. The numbers are the SWF tag type values,
 * and the gaps are codes with no member here.
 */
namespace C1.C1Flash.Base
{
    /// <summary>
    /// SWF tag codes.
    /// </summary>
    internal enum TagCode : ushort
    {
        /// <summary>
        /// End closes the tag list, and ShowFrame closes each frame.
        /// </summary>
        End = 0,
        ShowFrame = 1,
        DefineShape = 2,
        RemoveObject = 5,
        DefineBits = 6,
        JpegTables = 8,
        SetBackgroundColor = 9,
        DefineFont = 10,
        DoAction = 12,
        DefineSound = 14,
        StartSound = 15,
        SoundStreamHead = 18,
        DefineBitsLossless = 20,
        DefineBitsJPEG2 = 21,
        DefineShape2 = 22,
        PlaceObject2 = 26,
        RemoveObject2 = 28,
        DefineShape3 = 32,
        DefineButton2 = 34,
        DefineBitsJPEG3 = 35,
        DefineBitsLossless2 = 36,
        DefineEditText = 37,
        DefineFont2 = 48
    }
}
