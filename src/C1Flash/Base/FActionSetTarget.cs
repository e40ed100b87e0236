namespace C1.C1Flash.Base
{
    public class FActionSetTarget : FActionRecord, IFSerialize
    {
        private SwfString targetName;

        public FActionSetTarget(string targetName)
        {
            this.targetName = new SwfString(targetName, true);
        }
    }
}
