/*
 * Action record naming a target as a string; the name goes into a body buffer, which is passed
 * with code 139 to FActionRecord.WriteRecord.
 */
namespace C1.C1Flash.Base
{
    public class FActionSetTarget : FActionRecord, IFSerialize
    {
        private SwfString targetName;

        public FActionSetTarget(string targetName)
        {
            this.targetName = new SwfString(targetName, true);
        }

        public override void WriteToSWFStream(FSWFStream stream)
        {
            FSWFStream body = new FSWFStream();
            this.targetName.Write(body);
            FActionRecord.WriteRecord(stream, 139u, body);
        }
    }
}
