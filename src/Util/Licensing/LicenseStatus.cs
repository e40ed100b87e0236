namespace C1.Util.Licensing {

    /// <summary>
    /// State of a component license. The About box names the same states as Valid, Expired and
    /// Unlicensed.
    /// </summary>
    internal enum LicenseStatus
    {
        /// <summary>No valid key was found.</summary>
        Issued,
        /// <summary>A valid key was found.</summary>
        Licensed,
        /// <summary>The key has expired.</summary>
        Exception,
        Unlicensed = Issued,
        Valid = Licensed,
        Expired = Exception
    }
}
