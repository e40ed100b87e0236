namespace C1.C1Flash.Base
{
	internal class ActionEndTag : ActionRecord
	{
		public SwfColor body;
		public ActionEndTag(SwfColor body)
		{
			this.body = body;
		}
		public override void Write(FSWFStream stream)
		{
			stream.WriteByte(0);
			this.body.WriteTo(stream);
		}
	}
}
