/*
 * A DefineShape3 character. Its definition is created on the first GetShape call with extended
 * styles switched on. Write emits the id, the bounds and that shape.
 */
namespace C1.C1Flash.Base
{
	internal class DefineShape3Tag : CharacterTag
	{
		private SwfRect bounds;
		private ShapeDefinition definition;
		public DefineShape3Tag(SwfRect bounds)
		{
			this.bounds = bounds;
		}
		public ShapeDefinition GetShape()
		{
			// Because Write also calls GetShape, a tag whose shape was never asked for still
			// writes an empty definition.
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
			this.GetShape().Write(bw);
			stream.WriteTagHeader(TagCode.DefineShape3, bw.Size, bw);
		}
	}
}
