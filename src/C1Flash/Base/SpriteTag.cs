namespace C1.C1Flash.Base
{
    internal class SpriteTag : TagBase
    {
        private ushort id;
        private PlaceObject placeObject;

        public SpriteTag(ushort id, PlaceObject placeObject) : base()
        {
            this.id = id;
            this.placeObject = placeObject;
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.id);
            this.placeObject.Write(buffer);
            stream.WriteTagHeader(TagCode.StartSound, buffer.Size, buffer);
        }
    }
}
