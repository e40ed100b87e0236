/*
 * A tag that starts the sound with character id id. Its body is that id word followed by the
 * fields and bits of the given SoundInfoRecord.
 */
namespace C1.C1Flash.Base
{
    internal class StartSoundTag : TagBase
    {
        private ushort id;
        private SoundInfoRecord soundInfo;

        public StartSoundTag(ushort id, SoundInfoRecord soundInfo) : base()
        {
            this.id = id;
            this.soundInfo = soundInfo;
        }

        public override void Write(FSWFStream stream)
        {
            FSWFStream buffer = new FSWFStream();
            buffer.WriteWord(this.id);
            this.soundInfo.Write(buffer);
            stream.WriteTagHeader(TagCode.StartSound, buffer.Size, buffer);
        }
    }
}
