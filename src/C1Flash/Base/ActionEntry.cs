namespace C1.C1Flash.Base
{
    using System;

    internal class ActionEntry
    {
        public EdgeRecordList Action;
        public ushort Order;
        public short Offset;
        public SwfRect Condition;
    }
}
