using System;
using System.IO;

namespace C1.C1Flash
{
    /// <summary>
    /// The render methods shared by <see cref="C1FlashMovie"/>, <see cref="C1FlashCanvas"/> and <see cref="C1FlashSlide"/>.
    /// </summary>
    public interface IWebFlashSink
    {
        /// <summary>
        /// Renders the flash content to a SWF file.
        /// </summary>
        /// <param name="fileName">The name of the file to write.</param>
        void RenderToFile(string fileName);

        /// <summary>
        /// Renders the flash content to a memory stream.
        /// </summary>
        /// <param name="memStream">The stream to write to.</param>
        void RenderToStream(MemoryStream memStream);
    }
}
