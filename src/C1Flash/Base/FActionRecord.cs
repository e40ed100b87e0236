namespace C1.C1Flash.Base
{
	/// <summary>
	/// All action record need to be inherited from this class.
	/// </summary>
	public abstract class FActionRecord : IFSerialize
	{
		/// <summary>
		/// Initialize a new instance of FActionRecord.
		/// </summary>
		public FActionRecord()
		{
		}

		#region IFSerialize Members

		/// <summary>
		/// SWF serialize routine.
		/// </summary>
		public virtual void Serialize(FSWFStream stream)
		{
			this.WriteToSWFStream(stream);
		}

		/// <summary>
		/// Writes the action record.
		/// </summary>
		public virtual void WriteToSWFStream(FSWFStream stream)
		{
		}

		/// <summary>
		/// Writes an action record whose code is 0x80 or more: the code, the length of the body, the body.
		/// </summary>
		internal static void WriteRecord(FSWFStream stream, uint code, FSWFStream body)
		{
			stream.WriteByte(code);
			stream.WriteWord(body.Size);
			stream.Append(body);
		}

		#endregion
	}
}
