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
            stream.WriteByte(140u);
            stream.WriteWord(body.Size);
            stream.Append(body);
        }
    }
}
