namespace C1.C1Flash.Base
{
    /// <summary>
    /// Mono or stereo sound (SWF SoundType).
    /// </summary>
    internal enum SoundType
    {
        Mono = 0,
        Stereo = 1
    }

    /// <summary>
    /// Sampling rate (SWF SoundRate).
    /// </summary>
    internal enum SoundRate
    {
        Rate5k = 0,
        Rate11k = 1,
        Rate22k = 2,
        Rate44k = 3
    }

    /// <summary>
    /// Size of each sample (SWF SoundSize).
    /// </summary>
    internal enum SoundSize
    {
        Bits8 = 0,
        Bits16 = 1
    }

    /// <summary>
    /// Coding of the sound data (SWF SoundFormat).
    /// </summary>
    internal enum SoundCompression
    {
        Uncompressed = 0,
        Adpcm = 1
    }

    /// <summary>
    /// Bits per ADPCM code.
    /// </summary>
    internal enum SoundFormat
    {
        Adpcm2 = 2,
        Adpcm3 = 3,
        Adpcm4 = 4,
        Adpcm5 = 5
    }

    /// <summary>
    /// Format and data of a sound.
    /// </summary>
    internal struct SoundInfo
    {
        public SoundCompression compression;
        public SoundRate rate;
        public SoundSize size;
        public SoundType type;
        public int sampleCount;
        public byte[] data;
        public int dataLength;
    }

    /// <summary>
    /// Format tags of a RIFF wave file.
    /// </summary>
    internal enum WaveFormatTag : ushort
    {
        Pcm = 1
    }

    /// <summary>
    /// Format of a RIFF wave file (WAVEFORMATEX).
    /// </summary>
    internal class WaveFormat
    {
        public WaveFormatTag FormatTag;
        public ushort Channels;
        public uint SamplesPerSec;
        public uint AvgBytesPerSec;
        public ushort BlockAlign;
        public ushort BitsPerSample;
    }
}
