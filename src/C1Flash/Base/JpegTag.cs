/*
 * Defines a bitmap character from JPEG bytes, which are taken as-is from an array, saved from a
 * JPEG Image, or read whole from a file, and writes them as a DefineBitsJPEG2 tag.
 */
namespace C1.C1Flash.Base
{
    using C1.Util.Localization;
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;

    internal class JpegTag : CharacterTag
    {
        private byte[] jpegData;

        public JpegTag(byte[] data) : base()
        {
            this.jpegData = data;
        }

        public JpegTag(Image image) : base()
        {
            // Only images whose raw format is JPEG are accepted, so the saved bytes stay
            // JPEG-encoded.
            if (!image.RawFormat.Equals(ImageFormat.Jpeg))
                throw new ArgumentException(Localizer.GetPhrase("Not a JPEG image."));
            MemoryStream stream = new MemoryStream();
            image.Save(stream, image.RawFormat);
            this.jpegData = stream.ToArray();
            stream.Close();
        }

        public JpegTag(string fileName) : base()
        {
            FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            // The file size comes from seeking to the end; the position is then reset before a
            // single read of that many bytes.
            int count = (int) stream.Seek(0L, SeekOrigin.End);
            stream.Seek(0L, SeekOrigin.Begin);
            byte[] buffer = new byte[count];
            stream.Read(buffer, 0, count);
            this.jpegData = buffer;
            stream.Close();
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.CharacterId());
            // The data is framed by the JPEG end-of-image and start-of-image markers in front and
            // an end-of-image marker after it.
            buffer.WriteByte(0xffu);
            buffer.WriteByte(0xd9u);
            buffer.WriteByte(0xffu);
            buffer.WriteByte(0xd8u);
            buffer.WriteLargeData(this.jpegData, (uint) this.jpegData.Length);
            buffer.WriteByte(0xffu);
            buffer.WriteByte(0xd9u);
            stream.WriteTagHeader(TagCode.DefineBitsJPEG2, buffer.Size, buffer);
        }
    }
}
