namespace C1.C1Flash.Base
{
	internal class SpriteTag2 : CharacterTag
	{
		private SwfRect bounds;
		private ShapeDefinition definition;
		public SpriteTag2(SwfRect bounds)
		{
			this.bounds = bounds;
		}
		public ShapeDefinition GetActions()
		{
			if (this.definition == null)
			{
				this.definition = new ShapeDefinition();
				this.definition.useExtendedStyles = true;
			}
			return this.definition;
		}
		public override void Write(FSWFStream stream)
		{
			FSWFStream bw = new FSWFStream();
			bw.WriteWord(this.CharacterId());
			this.bounds.Write(bw);
			this.GetActions().Write(bw);
			stream.WriteTagHeader(TagCode.DefineShape3, bw.Size, bw);
		}
	}
}
