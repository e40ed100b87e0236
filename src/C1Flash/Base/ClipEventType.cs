namespace C1.C1Flash.Base
{
    /// <summary>
    /// Events of a clip action; the values are the SWF event flag bits.
    /// </summary>
    internal enum ClipEventType
    {
        Load = 0x01,
        EnterFrame = 0x02,
        Unload = 0x04,
        MouseMove = 0x08,
        MouseDown = 0x10,
        MouseUp = 0x20,
        KeyDown = 0x40,
        KeyUp = 0x80,
        Data = 0x100
    }
}
