/*
 * Describes how a sound is started. The sync flags and four presence bits fill the first byte,
 * followed only by the optional fields whose bits are set. Those fields come in the fixed order
 * in-point, out-point, loop count and envelope.
 */
using System;

namespace C1.C1Flash.Base
{
	internal class SoundInfoRecord : SwfTag
	{
		private SoundInfoRecord.SyncFlags flags;

		private bool hasEnvelope;
		private bool hasLoops;
		private bool hasOutPoint;
		private bool hasInPoint;

		private uint inPoint;
		private uint outPoint;
		private ushort loopCount;

		private byte envelopePoints;
		private SoundEnvelope envelope;

		public SoundInfoRecord(SoundInfoRecord.SyncFlags syncFlags, bool withEnvelope, bool withLoops, bool withOutPoint, bool withInPoint, uint inPointValue, uint outPointValue, ushort loops, byte points, SoundEnvelope envelopeRecord)
		{
			this.flags = syncFlags;
			this.hasEnvelope = withEnvelope;
			this.hasLoops = withLoops;
			this.hasOutPoint = withOutPoint;
			this.hasInPoint = withInPoint;
			this.inPoint = inPointValue;
			this.outPoint = outPointValue;
			this.loopCount = loops;
			this.envelopePoints = points;
			this.envelope = envelopeRecord;
		}

		public virtual void Write(FSWFStream stream)
		{
			// The flags fill the high four bits of the byte: Stop|NoMultiple = 3 gives 0011. The
			// four presence bits follow in the order envelope, loops, out-point, in-point.
			stream.WriteBits((uint) this.flags, 4);
			stream.WriteBits((uint) (this.hasEnvelope ? 1 : 0), 1);
			stream.WriteBits((uint) (this.hasLoops ? 1 : 0), 1);
			stream.WriteBits((uint) (this.hasOutPoint ? 1 : 0), 1);
			stream.WriteBits((uint) (this.hasInPoint ? 1 : 0), 1);
			// The optional fields must follow the order the format fixes, which is not the order
			// of the presence bits above.
			if(this.hasInPoint)
			{
				stream.WriteDWord(this.inPoint);
			}
			if(this.hasOutPoint)
			{
				stream.WriteDWord(this.outPoint);
			}
			if(this.hasLoops)
			{
				stream.WriteWord(this.loopCount);
			}
			if(this.hasEnvelope)
			{
				// The stored point count is written as given, followed by the single envelope
				// record this object holds.
				stream.WriteByte(this.envelopePoints);
				this.envelope.Write(stream);
			}
		}

		/// <summary>
		/// The Flags attribute lets both values be combined; they map onto the two low bits of the
		/// 4-bit sync field.
		/// </summary>
		[Flags]
		public enum SyncFlags
		{
			NoMultiple = 1,

			Stop = 2
		}
	}
}
