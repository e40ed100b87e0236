using System;
using System.Drawing.Imaging;
using System.IO;

namespace C1.C1Flash
{
    /// <summary>
    /// Called for each metafile record before the renderer plays it.
    /// </summary>
    /// <param name="page">The page the metafile is drawn on.</param>
    /// <param name="renderer">The renderer playing the metafile.</param>
    /// <param name="recordType">Type of the record.</param>
    /// <param name="flags">Flags of the record.</param>
    /// <param name="data">Data of the record, or null if it has none.</param>
    /// <returns>True to let the renderer play the record, false to skip it.</returns>
    internal delegate bool MetafileRecordCallback(FPage page, MetafileRenderer renderer, EmfPlusRecordType recordType, int flags, BinaryReader data);
}
