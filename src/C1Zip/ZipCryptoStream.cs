using System;
using System.IO;
using System.Security.Cryptography;
using C1.C1Zip.ZLib;

#nullable enable

// Stream that handles password encryption and decryption.
namespace C1.C1Zip
{
    internal class ZipCryptoStream : Stream
    {
        internal const int EncryptionHeaderSize = 12;

        Stream _baseStream;
        C1ZipFile _zip;
        C1ZipEntry _entry;
        string _password;
        uint []_keys;
        long _crc32;
        IChecksum _chk;

#region ** ctor
		internal ZipCryptoStream(C1ZipEntry entry, Stream stream)
        {
            _keys = new uint[3];
            _baseStream = stream;
            _entry = entry;
            _zip = entry.archive;
            _password = _zip._password;
            _chk = new Crc32();
        }
#endregion

#region ** overrides
        public override bool CanRead { get { return _baseStream.CanRead; } }
        public override bool CanWrite { get { return _baseStream.CanWrite; } }
        public override bool CanSeek { get { return _baseStream.CanSeek; } }
        public override long Length { get { return _baseStream.Length; } }
        public override long Position { get { return _baseStream.Position; } set { _baseStream.Position = value; } }
        public override long Seek(long offset, SeekOrigin origin) { return _baseStream.Seek(offset, origin); }
        public override void SetLength(long value) { _baseStream.SetLength(value); }
        public override void Flush() { _baseStream.Flush(); }
        public override void Close() { _baseStream.Close(); }
        public override int Read(byte[] buf, int index, int count) 
        { 
            count = _baseStream.Read(buf, index, count);
            DecryptBuffer(buf, index, count);
            return count;
        }
        public override void Write(byte[] buf, int index, int count) 
        {
            EncryptBuffer(buf, index, count);
            _crc32 = _chk.update(_crc32, buf, index, count);
            _baseStream.Write(buf, index, count);
        }
#endregion

        /// <summary>
        /// Initializes the keys from the password and checks the encryption header.
        /// </summary>
        /// <returns>Whether the password matches the encryption header.</returns>
        internal bool CheckPassword()
        {
            StartEncrypt();
            return CheckHeader();
        }

        /// <summary>
        /// Decrypts an array of bytes.
        /// </summary>
        /// <param name="buf">The bytes to decrypt.</param>
        /// <param name="index">The starting index to decrypt from.</param>
        /// <param name="len">The number of bytes to decrypt.</param>
        internal void DecryptBuffer(byte[] buf, int index, int len)
        {
            for (int i = index; i < index + len; i++)
            {
                buf[i] = (byte)(DecryptByte() ^ buf[i]);
                UpdateKeys((char)buf[i]);
            }
        }

        /// <summary>
        /// Encrypts a single byte.
        /// </summary>
        /// <param name="b">The byte to encrypt.</param>
        /// <returns>The encrypted byte.</returns>
        internal byte EncryptByte(byte b)
        {
            byte d = DecryptByte();
            UpdateKeys((char)(b));
            return (byte)(d ^ b);
        }

        /// <summary>
        /// Encrypts an array of bytes.
        /// </summary>
        /// <param name="buf">The bytes to encrypt.</param>
        /// <param name="index">The starting index to encrypt from.</param>
        /// <param name="len">The length of the array to encrypt.</param>
        internal void EncryptBuffer(byte[] buf, int index, int len)
        {
            for (int i = 0; i < len; i++)
            {
                buf[index + i] = EncryptByte(buf[index + i]);
            }
        }

        /// <summary>
        /// Creates an encryption header to verify passwords when reading.
        /// It is an array of 12 random bytes used to validate passwords.
        /// </summary>
        /// <param name="time">The _crc32 or timestamp.</param>
        /// <param name="buf">The random Encryption header buffer.</param>
        internal void WriteEncryptionHeader(long time, byte[] buf)
        {
            StartEncrypt();
            Byte algoRes;
            using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
            {
                byte[] rndBytes = new byte[4];

                for (int i = 0; i < EncryptionHeaderSize - 2; i++)
                {
                    rnd.GetBytes(rndBytes);
                    int rndInt = BitConverter.ToInt32(rndBytes, 0);
                    algoRes = (byte)(rndInt >> 6);
                    if (algoRes == 0)
                        algoRes = (byte)rndInt;

                    buf[i] = EncryptByte(algoRes);
                }
            }

            algoRes = (byte)((time & 0x00ff0000) >> 16);
            buf[EncryptionHeaderSize - 2] = EncryptByte(algoRes);

            algoRes = (byte)((time & 0xff000000) >> 24);
            buf[EncryptionHeaderSize - 1] = EncryptByte(algoRes);
        }

        /// <summary>
        /// Initialized the encryption keys, then takes the characters 
        /// from the password and updates the keys.
        /// </summary>
        private void StartEncrypt()
        {
            _keys[0] = 0x12345678;
            _keys[1] = 0x23456789;
            _keys[2] = 0x34567890;

            for (int i = 0; i < _password.Length; ++i)
            {
                UpdateKeys(_password[i]);
            }
        }

        /// <summary>
        /// Updates the 3 keys based on a character.
        /// </summary>
        /// <param name="c">The character to update the keys with.</param>
        private void UpdateKeys(char c)
        {
            _keys[0] = crc32(_keys[0], c);
            _keys[1] += (_keys[0] & 0xff);
            _keys[1] = _keys[1] * 134775813 + 1;
            c = (char)(_keys[1] >> 24);
            _keys[2] = crc32(_keys[2], c);
        }

        private static uint crc32(uint oldCrc, char c)
        {
            return(Crc32.c_crcTable[(oldCrc ^ c) & 0xff] ^ (oldCrc >> 8));            
        }

        /// <summary>
        /// Reads and decrypts the encryption header and compares its last byte
        /// with the checksum or the timestamp of the entry.
        /// </summary>
        /// <returns>Whether the header matches.</returns>
        private bool CheckHeader()
        {
            byte last = 0;
            byte[] buf = new byte[32768];
            _baseStream.Read(buf, 0, EncryptionHeaderSize);
            for (int i = 0; i < EncryptionHeaderSize; i++)
            {
                last = DecryptByte(buf[i]);
            }
            if (!_entry.HasDataDescriptor)
            {
                return (byte)(_entry.CheckSum >> 24) == last;
            }
            return (byte)(_entry.ModifiedTime >> 8) == last;
        }

        /// <summary>
        /// Retrieve one byte from the encryption stream.
        /// </summary>
        /// <returns>The next byte in the encryption stream.</returns>
        private byte DecryptByte()
        {
            uint temp = _keys[2] & 0xffff | 2;
            return (byte)((temp * (temp ^ 1)) >> 8 & 0xff);
        }

        /// <summary>
        /// Decrypts one byte and updates the keys.
        /// </summary>
        /// <param name="c">The byte to decrypt.</param>
        /// <returns>The decrypted character.</returns>
        private byte DecryptByte(byte c)
        {
            c ^= DecryptByte();
            UpdateKeys((char)c);
            return c;
        }
}
}
