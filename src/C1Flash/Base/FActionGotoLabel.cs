/*
 * Action record naming a frame label; the label string is built in its own buffer and passed with
 * code 140 to FActionRecord.WriteRecord.
 */
namespace C1.C1Flash.Base
{
    public class FActionGotoLabel : FActionRecord, IFSerialize
    {
        private SwfString label;

        public FActionGotoLabel(string label)
        {
            this.label = new SwfString(label, true);
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            FSWFStream body = new FSWFStream();
            this.label.Write(body);
            FActionRecord.WriteRecord(stream, 140u, body);
        }
    }
}
