namespace C1.C1Flash.Base
{
    public class FActionGotoLabel : FActionRecord, IFSerialize
    {
        private SwfString label;

        public FActionGotoLabel(string label)
        {
            this.label = new SwfString(label, true);
        }
    }
}
