/*
 * Tests C1ZipFile against System.IO.Compression.ZipArchive: archives written by one are read by
 * the other, and contents, names, sizes, CRCs, dates and comments must agree. Each test instance
 * gets its own temporary folder, created in the constructor and deleted in Dispose. Most tests
 * write or open an archive, change it through C1ZipFile's entry collection, which updates the file
 * on disk, then reopen it to compare. AssertNoDeadBytes adds up the record sizes to check that no
 * space is left over from removed or replaced entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using C1.C1Zip;
using Xunit;

namespace C1Flash.Tests.Zip
{
    /// <summary>
    /// The jobs of C1ZipFile and its entries, with the framework's ZipArchive as the writer or
    /// reader on the other side.
    /// </summary>
    public class ZipTests : IDisposable
    {
        /// <summary>
        /// A random folder name keeps test instances apart.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "c1zip-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The numbers 0 to 2999 joined by newlines, 13889 bytes in all.
        /// </summary>
        readonly byte[] _text = Encoding.ASCII.GetBytes(string.Join("\n", Enumerable.Range(0, 3000)));

        public ZipTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        string At(string name) { return Path.Combine(_dir, name); }

        static Dictionary<string, byte[]> ReadWithZipArchive(string path)
        {
            using (var za = new ZipArchive(File.OpenRead(path), ZipArchiveMode.Read))
            {
                // Maps each full entry name to its inflated bytes.
                return za.Entries.ToDictionary(e => e.FullName, e =>
                {
                    var ms = new MemoryStream();
                    using (var s = e.Open()) s.CopyTo(ms);
                    return ms.ToArray();
                });
            }
        }

        // entries are written through a non-seekable stream when seekable is false, which gives data descriptors
        static void WriteWithZipArchive(string path, bool seekable, params (string Name, byte[] Data)[] entries)
        {
            using (var fs = File.Create(path))
            using (var za = new ZipArchive(seekable ? (Stream)fs : new ForwardOnly(fs), ZipArchiveMode.Create))
            {
                foreach (var (name, data) in entries)
                {
                    var e = za.CreateEntry(name);
                    // A fixed time with even seconds, since zip dates keep 2-second steps, lets
                    // Date and extracted file times be compared exactly.
                    e.LastWriteTime = new DateTime(2020, 5, 17, 13, 45, 30);
                    using (var s = e.Open()) s.Write(data, 0, data.Length);
                }
            }
        }

        // local records follow each other, then the directory and the end record: nothing stale in between
        static void AssertNoDeadBytes(C1ZipFile zip)
        {
            var entries = zip.Entries.Cast<C1ZipEntry>().ToList();
            // Local header 30 bytes + name + data, central record 46 + name + comment, end record
            // 22; this assumes no extra fields and no data descriptors. One entry named e3 with 7
            // compressed bytes, for example, gives 30 + 2 + 7 + 46 + 2 + 22 = 109.
            long size = entries.Sum(e => 30 + e.FileName.Length + e.SizeCompressed + 46 + e.FileName.Length + e.Comment.Length) + 22;
            Assert.Equal(size, new FileInfo(zip.FileName).Length);
        }

        [Fact]
        public void Create_AddsFilesStreamFolderAndWriterAtEachLevel()
        {
            File.WriteAllBytes(At("a.txt"), _text);
            Directory.CreateDirectory(At("dir/sub/empty"));
            File.WriteAllBytes(At("dir/b.txt"), _text);
            File.WriteAllBytes(At("dir/sub/c.txt"), new byte[0]);
            // Runs the whole sequence once per compression level, each into its own file.
            foreach (CompressionLevelEnum level in Enum.GetValues(typeof(CompressionLevelEnum)))
            {
                var zip = new C1ZipFile();
                zip.Create(At(level + ".zip"));
                zip.CompressionLevel = level;
                zip.Entries.Add(At("a.txt"));
                zip.Entries.Add(new MemoryStream(_text), "s.bin");
                zip.Entries.AddFolder(At("dir"));
                using (var w = zip.Entries.OpenWriter("w.bin", true)) w.Write(_text, 0, _text.Length);

                var read = ReadWithZipArchive(zip.FileName);
                // AddFolder stores names relative to the folder, and the empty subfolder becomes
                // an entry ending in a slash.
                Assert.Equal(new[] { "a.txt", "b.txt", "s.bin", "sub/c.txt", "sub/empty/", "w.bin" }, read.Keys.OrderBy(k => k));
                foreach (var name in new[] { "a.txt", "b.txt", "s.bin", "w.bin" }) Assert.Equal(_text, read[name]);
                Assert.Empty(read["sub/c.txt"]);
                AssertNoDeadBytes(zip);
            }

            // an archive with other data in front of it, as a self-extractor has: the new entry goes after the others
            var sfx = At("sfx.zip");
            WriteWithZipArchive(sfx, true, ("a.txt", _text), ("b.txt", Encoding.ASCII.GetBytes("bee")));
            // Prepends 1000 zero bytes, so every offset ZipArchive stored is off by 1000.
            File.WriteAllBytes(sfx, new byte[1000].Concat(File.ReadAllBytes(sfx)).ToArray());
            var added = new C1ZipFile();
            added.Open(sfx);
            added.Entries.Add(new MemoryStream(_text), "c.txt");
            // Reopened so the entries are read back from disk.
            added.Open(sfx);
            foreach (var name in new[] { "a.txt", "b.txt", "c.txt" })
                using (var r = new StreamReader(added.Entries[name].OpenReader()))
                    Assert.Equal(name == "b.txt" ? "bee" : Encoding.ASCII.GetString(_text), r.ReadToEnd());
            // With the prefix stripped, a standard reader must still find c.txt.
            File.WriteAllBytes(sfx, File.ReadAllBytes(sfx).Skip(1000).ToArray());
            Assert.Equal(_text, ReadWithZipArchive(sfx)["c.txt"]);
        }

        [Fact]
        public void Open_ListsEntriesOfAnotherWritersArchive()
        {
            foreach (bool seekable in new[] { true, false })
            {
                var path = At(seekable + ".zip");
                // A folder entry, a small entry with a known CRC, and a large compressed one.
                WriteWithZipArchive(path, seekable, ("dir/", new byte[0]), ("dir/check.txt", Encoding.ASCII.GetBytes("123456789")), ("big.txt", _text));
                var zip = new C1ZipFile();
                zip.Open(path);

                Assert.Equal(new[] { "dir/", "dir/check.txt", "big.txt" }, zip.Entries.Cast<C1ZipEntry>().Select(e => e.FileName));
                var check = zip.Entries["dir/check.txt"];
                Assert.Equal(9, check.SizeUncompressed);
                // The CRC-32 of "123456789", as a signed int.
                Assert.Equal(unchecked((int)0xCBF43926), check.CRC32);
                Assert.Equal(new DateTime(2020, 5, 17, 13, 45, 30), check.Date);
                Assert.Equal("", check.Comment);
                Assert.Equal(_text.Length, zip.Entries["big.txt"].SizeUncompressed);
                using (var za = new ZipArchive(File.OpenRead(path)))
                {
                    Assert.Equal(za.GetEntry("big.txt").CompressedLength, zip.Entries["big.txt"].SizeCompressed);
                }
            }
        }

        [Fact]
        public void Extract_EntryFolderAndAll_ReadsAndChecksCrc()
        {
            var path = At("x.zip");
            WriteWithZipArchive(path, true, ("a.txt", _text), ("dir/", new byte[0]), ("dir/b.txt", Encoding.ASCII.GetBytes("bee")));
            var zip = new C1ZipFile();
            zip.Open(path);

            zip.Entries["a.txt"].Extract(At("one.txt"));
            Assert.Equal(_text, File.ReadAllBytes(At("one.txt")));
            // Extract sets the file time from the entry date.
            Assert.Equal(new DateTime(2020, 5, 17, 13, 45, 30), File.GetLastWriteTime(At("one.txt")));
            zip.Entries["dir/"].Extract(At("folder"));
            Assert.True(Directory.Exists(At("folder")));
            zip.Entries.ExtractFolder(At("all"));
            Assert.Equal(_text, File.ReadAllBytes(At("all/a.txt")));
            Assert.Equal("bee", File.ReadAllText(At("all/dir/b.txt")));
            using (var r = new StreamReader(zip.Entries["dir/b.txt"].OpenReader())) Assert.Equal("bee", r.ReadToEnd());
            Assert.All(zip.Entries.Cast<C1ZipEntry>(), e => Assert.True(e.CheckCRC32()));

            // the local header's CRC, which Open takes over the directory's, no longer matches the data
            var raw = File.ReadAllBytes(path);
            // Byte 14 is the first byte of the first local header's CRC field, after the
            // signature, version, flags, method, time and date.
            raw[14] ^= 1;
            File.WriteAllBytes(path, raw);
            var damaged = new C1ZipFile();
            damaged.Open(path);
            Assert.False(damaged.Entries["a.txt"].CheckCRC32());
        }

        [Fact]
        public void Remove_ByNameIndexAndSeveral()
        {
            var zip = new C1ZipFile();
            zip.Create(At("r.zip"));
            // Entries e0 to e5.
            for (int i = 0; i < 6; i++) zip.Entries.Add(new MemoryStream(Encoding.ASCII.GetBytes("data" + i)), "e" + i);

            zip.Entries.Remove("e1");
            zip.Entries.Remove(0);
            // Trace: removing e1 leaves e0, e2, e3, e4, e5; removing index 0 leaves e2, e3, e4,
            // e5; indices 2, 0, 2 remove e4 and e2 once each, leaving e3 and e5.
            zip.Entries.Remove(new[] { 2, 0, 2 });
            // An unknown name in the list throws, and the next checks show e5 stays.
            Assert.Throws<IndexOutOfRangeException>(() => zip.Entries.Remove(new[] { "e5", "missing" }));
            Assert.Throws<IndexOutOfRangeException>(() => zip.Entries.Remove("e1"));

            var read = ReadWithZipArchive(zip.FileName);
            Assert.Equal(new[] { "e3", "e5" }, read.Keys);
            Assert.Equal("data3", Encoding.ASCII.GetString(read["e3"]));
            Assert.Equal("data5", Encoding.ASCII.GetString(read["e5"]));
            AssertNoDeadBytes(zip);
            zip.Entries.Remove(new[] { "e5", "e3" });
            Assert.Empty(ReadWithZipArchive(zip.FileName));
        }

        [Fact]
        public void Password_EncryptsAndOnlyTheRightOneExtracts()
        {
            // Stored without compression, so unencrypted text would show "2999" in the file.
            var zip = new C1ZipFile { Password = "secret", CompressionLevel = CompressionLevelEnum.NoCompression };
            zip.Create(At("p.zip"));
            zip.Entries.Add(new MemoryStream(_text), "p.txt");
            var raw = File.ReadAllBytes(zip.FileName);
            Assert.DoesNotContain("2999", Encoding.ASCII.GetString(raw));
            // General-purpose flags at offset 6: bit 0 (encrypted) set, bit 3 (data descriptor)
            // clear.
            Assert.Equal(1, BitConverter.ToUInt16(raw, 6) & 9);   // encrypted, no data descriptor promised
            using (var za = new ZipArchive(File.OpenRead(zip.FileName)))
            {
                Assert.Equal(_text.Length, za.GetEntry("p.txt").Length);
                // ZipArchive reads the sizes without decrypting, so they must be right in the
                // headers.
                Assert.Equal(zip.Entries[0].SizeCompressed, za.GetEntry("p.txt").CompressedLength);
            }

            var again = new C1ZipFile { Password = "secret" };
            again.Open(zip.FileName);
            Assert.True(again.Entries[0].IsEncrypted);
            again.Entries[0].Extract(At("p.txt"));
            Assert.Equal(_text, File.ReadAllBytes(At("p.txt")));
            Assert.True(again.Entries[0].CheckCRC32());
            again.Password = "wrong";
            // the header check compares one byte, so 1 wrong password in 256 passes it: inflating then fails or gives other bytes
            if (again.Entries[0].CheckPassword())
            {
                var failed = Record.Exception(() => again.Entries[0].Extract(At("bad.txt"))) != null;
                Assert.True(failed || !File.ReadAllBytes(At("bad.txt")).SequenceEqual(_text));
            }
            else
            {
                Assert.Throws<ZipFileException>(() => again.Entries[0].Extract(At("bad.txt")));
                Assert.False(File.Exists(At("bad.txt")));
            }
        }

        [Fact]
        public void Password_DecryptsReadsIntoAnyPartOfTheBuffer()
        {
            var zip = new C1ZipFile { Password = "pw" };
            // CheckSum supplies the byte that the 12-byte header check compares.
            var entry = new C1ZipEntry(zip) { CheckSum = 0x12345678 };
            var ms = new MemoryStream();
            var header = new byte[12];
            var enc = new ZipCryptoStream(entry, ms);
            enc.WriteEncryptionHeader(entry.CheckSum, header);
            ms.Write(header, 0, 12);
            enc.Write(_text.ToArray(), 0, _text.Length);

            ms.Position = 0;
            var dec = new ZipCryptoStream(entry, ms);
            Assert.True(dec.CheckPassword());
            var buf = new byte[_text.Length];
            // Two reads, the second at offset 10, check that decryption writes at the given
            // offset.
            dec.Read(buf, 0, 10);
            dec.Read(buf, 10, buf.Length - 10);
            Assert.Equal(_text, buf);
        }

        [Fact]
        public void Comment_RewritesDirectoryAndReadsBack()
        {
            var path = At("c.zip");
            WriteWithZipArchive(path, true, ("a.txt", _text), ("b.txt", Encoding.ASCII.GetBytes("bee")));
            var zip = new C1ZipFile();
            zip.Open(path);
            // Setting the comment writes it to the file; the reopened archive must show it and
            // keep the data readable.
            zip.Entries["a.txt"].Comment = "first";

            var again = new C1ZipFile();
            again.Open(path);
            Assert.Equal("first", again.Entries["a.txt"].Comment);
            Assert.Equal("", again.Entries["b.txt"].Comment);
            var read = ReadWithZipArchive(path);
            Assert.Equal(_text, read["a.txt"]);
            Assert.Equal("bee", Encoding.ASCII.GetString(read["b.txt"]));
        }

        [Fact]
        public void Comment_KeepsTheCentralExtraFieldWhenTheLocalOneDiffers()
        {
            // one stored entry "x.txt" = "abc" whose local header has 4 bytes of extra field and whose central record has none
            var path = At("pad.zip");
            using (var w = new BinaryWriter(File.Create(path)))
            {
                // Local header: version 10, zero flags, method, time and date, the CRC-32 of
                // "abc", sizes 3 and 3, name length 5, extra length 4.
                w.Write(0x04034b50); w.Write((short)10); w.Write(0L); w.Write(0x352441C2); w.Write(3); w.Write(3);
                w.Write((short)5); w.Write((short)4); w.Write(Encoding.ASCII.GetBytes("x.txt")); w.Write(0xCAFE); w.Write(Encoding.ASCII.GetBytes("abc"));
                // Central record: versions made by and needed both 10, zeros through the date,
                // then the same CRC and sizes, name length 5, and 12 zero bytes for extra,
                // comment, disk and attributes; the last 4 zero bytes are the local header offset.
                w.Write(0x02014b50); w.Write(10 + (10 << 16)); w.Write(0L); w.Write(0x352441C2); w.Write(3); w.Write(3);
                w.Write((short)5); w.Write(new byte[12]); w.Write(0); w.Write(Encoding.ASCII.GetBytes("x.txt"));
                // End record: disk numbers 0, one entry on this disk and in all, directory size 46
                // + 5 = 51 at offset 30 + 5 + 4 + 3 = 42, no comment.
                w.Write(0x06054b50); w.Write(0); w.Write(0x00010001); w.Write(51); w.Write(42); w.Write((short)0);
            }
            var zip = new C1ZipFile();
            zip.Open(path);
            Assert.Equal("abc", new StreamReader(zip.Entries[0].OpenReader()).ReadToEnd());
            zip.Entries[0].Comment = "padded";

            Assert.Equal("abc", Encoding.ASCII.GetString(ReadWithZipArchive(path)["x.txt"]));
            var again = new C1ZipFile();
            again.Open(path);
            Assert.Equal("padded", again.Entries[0].Comment);
        }

        // a stream that cannot seek, so ZipArchive writes data descriptors
        class ForwardOnly : Stream
        {
            readonly Stream _s;
            public ForwardOnly(Stream s) { _s = s; }
            /// <summary>
            /// Writes pass through and Position can be read, but seeking and setting the length
            /// throw.
            /// </summary>
            public override bool CanRead => false;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => _s.Position; set => throw new NotSupportedException(); }
            public override void Flush() => _s.Flush();
            public override int Read(byte[] b, int o, int c) => throw new NotSupportedException();
            public override long Seek(long o, SeekOrigin so) => throw new NotSupportedException();
            public override void SetLength(long v) => throw new NotSupportedException();
            public override void Write(byte[] b, int o, int c) => _s.Write(b, o, c);
        }
    }
}
