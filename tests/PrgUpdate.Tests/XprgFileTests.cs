/*
 * Runs PrgUpdate's burning-file jobs on boot tables built in memory. Each table holds the key
 * bytes AA 08 and 20 header bytes, then blocks of a word count, a 32-bit word address and the
 * words, all little-endian. A zero-length terminator, two bytes and the stored checksum end it.
 * HexCheckSum sums the words in a fixed address range and rewrites the stored checksum only when
 * it differs. FileEncrypt writes the .xprg of 16-byte AES blocks followed by the plain product
 * code, which is read back with the program's AESDecrypt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace PrgUpdate.Tests
{
    /// <summary>
    /// PrgUpdate's "Generate burning files": HexCheckSum, then FileEncrypt, as ButtGenXprg_Click
    /// calls them, on boot tables the tests write.
    /// </summary>
    public class XprgFileTests
    {
        /// <summary>
        /// These are 22 bytes, so when encrypted they fill one whole block and 6 bytes of the next.
        /// </summary>
        private static readonly byte[] Header = new byte[] { 0xAA, 0x08 }.Concat(Enumerable.Range(1, 20).Select(i => (byte)i)).ToArray();

        /// <summary>A block: length in words, address high word then low word, the words; all little-endian.</summary>
        private static byte[] Block(uint address, params ushort[] words)
        {
            // Block(0x3E8000, 0x1111) gives 01 00 3E 00 00 80 11 11: the count, the high word
            // 0x003E, the low word 0x8000, then the word.
            return new[] { (ushort)words.Length, (ushort)(address >> 16), (ushort)address }.Concat(words)
                .SelectMany(word => new[] { (byte)word, (byte)(word >> 8) }).ToArray();
        }

        /// <summary>Writes a boot table: header, blocks, the terminator with 2 bytes and the stored checksum.</summary>
        private static string BootTable(ushort storedCheckSum, params byte[][] blocks)
        {
            string path = BurningFile.NewHexPath();
            // A zero count ends the table; 12 34 are the two bytes before the stored checksum,
            // which is written low byte first.
            byte[] terminator = { 0, 0, 0x12, 0x34, (byte)storedCheckSum, (byte)(storedCheckSum >> 8) };
            File.WriteAllBytes(path, Header.Concat(blocks.SelectMany(block => block)).Concat(terminator).ToArray());
            return path;
        }

        private static byte[] Padded(IEnumerable<byte> bytes)
        {
            byte[] block = new byte[16];
            bytes.ToArray().CopyTo(block, 0);
            return block;
        }


        [Fact]
        public void GeneratesTheBurningFile()
        {
            byte[] inRange = Block(0x3E8000, 0x1111, 0xFFFF, 0x2222);
            byte[] outOfRange = Block(0x3F2000, 0x4444);
            string path = BootTable(0, inRange, outOfRange);
            PrgFilesDeal deal = new PrgFilesDeal();

            Assert.True(deal.HexCheckSum(path));
            Assert.True(deal.FileEncrypt(path, 0xAA000002));

            // This is 0x1111 + 0x2222: the 0xFFFF is skipped, and the block at 0x3F2000 lies
            // outside the range.
            Assert.Equal(0x3333, deal.CheckSum);
            // After a mismatch, HexCheckSum leaves the terminator as four zero bytes followed by
            // the new sum, 33 33.
            byte[] terminator = { 0, 0, 0, 0, 0x33, 0x33 };
            Assert.Equal(terminator, File.ReadAllBytes(path).Skip(Header.Length + inRange.Length + outOfRange.Length));
            // The expected blocks are the header in two zero-padded blocks, then the in-range
            // block as its 6-byte head and its 6 data bytes. The out-of-range block is left out,
            // and the terminator and the product code (high byte first) follow.
            Assert.Equal(new[]
            {
                Padded(Header.Take(16)),
                Padded(Header.Skip(16)),
                Padded(inRange.Take(6)),
                Padded(inRange.Skip(6)),
                Padded(terminator),
                new byte[] { 0xAA, 0x00, 0x00, 0x02 },
            }, BurningFile.Decrypted(path.Replace(".hex", ".xprg"), Aes.AESDecrypt));

            string upper = BurningFile.JobOnUpperCaseCopy(path, copy => new PrgFilesDeal().FileEncrypt(copy, 0xAA000002));
            Assert.Equal(File.ReadAllBytes(path.Replace(".hex", ".xprg")), File.ReadAllBytes(Path.ChangeExtension(upper, ".xprg")));
        }

        [Fact]
        public void ChecksumCountsWordsFrom3E8000To3F1FFDAndSkipsFFFF()
        {
            // Each word has its own address. In the first block, 0x0001 at 0x3E7FFF is left out
            // and 0x0010 at 0x3E8000 counts. In the second, 0xFFFF at 0x3F1FFC is skipped, 0x0100
            // at 0x3F1FFD counts, and 0x1000 and 0x2000 lie beyond the range, giving 0x0110.
            string path = BootTable(0,
                Block(0x3E7FFF, 0x0001, 0x0010),
                Block(0x3F1FFC, 0xFFFF, 0x0100, 0x1000, 0x2000));
            PrgFilesDeal deal = new PrgFilesDeal();

            Assert.True(deal.HexCheckSum(path));
            Assert.Equal(0x0110, deal.CheckSum);
        }

        [Fact]
        public void ChecksumThatMatchesIsLeftAsItIs()
        {
            // The stored 0x0110 equals 0x0100 + 0x0010, so not a byte may change, 12 34 included.
            string path = BootTable(0x0110, Block(0x3E8000, 0x0100, 0x0010));
            byte[] before = File.ReadAllBytes(path);

            Assert.True(new PrgFilesDeal().HexCheckSum(path));
            Assert.Equal(before, File.ReadAllBytes(path));
        }

        [Fact]
        public void EncryptsOnlyBlocksAt3E8000To3F1FFFAndPadsTheLastDataBlock()
        {
            // This block starts at 0x3F1FFF but runs 10 words past it, yet it is written whole, so
            // a block is chosen by its start address.
            byte[] first = Block(0x3F1FFF, Enumerable.Range(1, 10).Select(i => (ushort)i).ToArray());
            byte[] below = Block(0x3E7FFF, 0x0001);
            byte[] above = Block(0x3F2000, 0x0002);
            byte[] last = Block(0x3F1FFF, 0x0003);
            string path = BootTable(0, first, below, above, last);

            // Only FileEncrypt runs here, so the terminator keeps 12 34 and its stored zero
            // checksum.
            Assert.True(new PrgFilesDeal().FileEncrypt(path, 0x01020304));

            // Skip(2) passes the header's two blocks. The first block's 20 data bytes split into
            // 16 and 4 with the rest zero-padded, below and above are left out, and the product
            // code 0x01020304 ends the file as 01 02 03 04.
            Assert.Equal(new[]
            {
                Padded(first.Take(6)),
                Padded(first.Skip(6).Take(16)),
                Padded(first.Skip(22)),
                Padded(last.Take(6)),
                Padded(last.Skip(6)),
                Padded(new byte[] { 0, 0, 0x12, 0x34, 0, 0 }),
                new byte[] { 1, 2, 3, 4 },
            }, BurningFile.Decrypted(path.Replace(".hex", ".xprg"), Aes.AESDecrypt).Skip(2));
        }

        [Fact]
        public void RefusesAFileThatIsNoBootTable()
        {
            string path = BurningFile.NewHexPath();
            // The key bytes are in the wrong order, 08 AA, so this is no boot table.
            File.WriteAllBytes(path, new byte[] { 0x08, 0xAA, 0, 0, 0, 0 });
            using (MessageBoxes boxes = new MessageBoxes())
            {
                Assert.False(new PrgFilesDeal().HexCheckSum(path));
                Assert.Contains("HEX文件内容不正确", Assert.Single(boxes.Texts));
            }
        }
    }
}
