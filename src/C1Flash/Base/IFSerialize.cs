namespace C1.C1Flash.Base
{
    /// <summary>
    /// Marks the classes that serialize themselves into an SWF stream.
    /// </summary>
    internal interface IFSerialize
    {
    }
}
