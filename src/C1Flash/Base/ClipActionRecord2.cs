namespace C1.C1Flash.Base
{
	internal class ClipActionRecord2
	{
		private uint eventFlags;
		private ushort firstValue;
		private ushort secondValue;

		public ClipActionRecord2(uint flags, ushort first, ushort second)
		{
			this.eventFlags = flags;
			this.firstValue = first;
			this.secondValue = second;
		}

		public void Write(FSWFStream stream)
		{
			stream.WriteDWord(this.eventFlags);
			stream.WriteWord(this.firstValue);
			stream.WriteWord(this.secondValue);
		}
	}
}
