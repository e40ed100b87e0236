/*
 * Action record that carries a URL and a target window as strings and writes them, URL first, as
 * the body of action code 131.
 */
namespace C1.C1Flash.Base
{
    public class FActionGetURL : FActionRecord, IFSerialize
    {
        private SwfString url;
        private SwfString window;

        public FActionGetURL(string url) : this(url, null)
        {
        }

        public FActionGetURL(string url, string window)
        {
            // Null arguments become empty strings, so both strings are always written; the
            // one-argument constructor passes a null window.
            if (url == null)
                url = "";
            if (window == null)
                window = "";
            this.url = new SwfString(url, true);
            this.window = new SwfString(window, true);
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            FSWFStream body = new FSWFStream();
            this.url.Write(body);
            this.window.Write(body);
            FActionRecord.WriteRecord(stream, 131u, body);
        }
    }
}
