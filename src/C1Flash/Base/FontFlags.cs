namespace C1.C1Flash.Base
{
    /// <summary>
    /// Character encoding flags of the font tags.
    /// </summary>
    internal enum FontFlags
    {
        None = 0,
        Ansi = 1,
        ShiftJis = 2
    }
}
