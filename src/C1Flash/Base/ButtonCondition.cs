namespace C1.C1Flash.Base
{
    /// <summary>
    /// Conditions of a button action; the values are the SWF condition flag bits.
    /// </summary>
    internal enum ButtonCondition
    {
        IdleToOverUp = 0x01,
        OverUpToIdle = 0x02,
        OverUpToOverDown = 0x04,
        OverDownToOverUp = 0x08,
        OverDownToOutDown = 0x10,
        OutDownToOverDown = 0x20,
        OutDownToIdle = 0x40,
        IdleToOverDown = 0x80,
        OverDownToIdle = 0x100
    }
}
