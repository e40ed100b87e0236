/*
 * Tag that stores one name, converted to a SwfString at construction.
 */
namespace C1.C1Flash.Base
{
    internal class ExportNameTag : TagBase
    {
        private SwfString name;

        public ExportNameTag(string name) : base()
        {
            this.name = new SwfString(name, true);
        }
    }
}
