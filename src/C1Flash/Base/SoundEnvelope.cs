/*
 * One sound envelope point: a 32-bit position counted in 44 kHz samples, followed by the left and
 * the right level as 16-bit words.
 */
namespace C1.C1Flash.Base
{
	internal class SoundEnvelope
	{
		private uint position;
		private ushort leftLevel;
		private ushort rightLevel;

		public SoundEnvelope(uint position44, ushort left, ushort right)
		{
			this.position = position44;
			this.leftLevel = left;
			this.rightLevel = right;
		}

		public void Write(FSWFStream stream)
		{
			stream.WriteDWord(this.position);
			stream.WriteWord(this.leftLevel);
			stream.WriteWord(this.rightLevel);
		}
	}
}
