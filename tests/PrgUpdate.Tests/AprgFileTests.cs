/*
 * Runs the ARM program's two hex-file jobs on Intel HEX text built record by record, and checks
 * their outputs byte for byte. Record and End build the input, and HexFile writes it under a fresh
 * lower-case .hex name. The encrypted output is read back through BurningFile.Decrypted with the
 * program's own AESDecrypt. Each job then runs again on an upper-case .HEX copy; its output must
 * match the first run's, and its input must stay unchanged.
 */
extern alias arm;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace PrgUpdate.Tests
{
    using Aes = arm::PrgUpdateARM.Aes;
    using PrgFilesDeal = arm::PrgUpdateARM.PrgFilesDeal;

    /// <summary>
    /// PrgUpdateARM's file jobs, as its buttons call them: "加密APP程序" (HexCheckSumAndEncrypt)
    /// and "合成出厂程序" (CombineProg), on Intel HEX files the tests write.
    /// </summary>
    public class AprgFileTests
    {
        /// <summary>
        /// The end-of-file record: no data, type 1, and checksum 0xFF, since its bytes sum to 0x01.
        /// </summary>
        private const string End = ":00000001FF\r\n";

        /// <summary>An Intel HEX record with its checksum and CR LF.</summary>
        private static string Record(byte type, ushort address, params byte[] data)
        {
            byte[] bytes = new[] { (byte)data.Length, (byte)(address >> 8), (byte)address, type }.Concat(data).ToArray();
            // Two's complement of the byte sum, kept to one byte: for 02 00 00 04 08 00 the sum is
            // 0x0E and the checksum is 0xF2.
            byte checksum = (byte)-bytes.Sum(b => b);
            return ":" + BitConverter.ToString(bytes.Concat(new[] { checksum }).ToArray()).Replace("-", "") + "\r\n";
        }

        private static string HexFile(string content)
        {
            string path = BurningFile.NewHexPath();
            File.WriteAllText(path, content);
            return path;
        }

        private static byte[] Block(byte fill, params byte[] bytes)
        {
            byte[] block = Enumerable.Repeat(fill, 16).ToArray();
            bytes.CopyTo(block, 0);
            return block;
        }

        [Fact]
        public void EncryptsTheApp()
        {
            byte[] data = { 0x01, 0x02, 0xFF, 0xFF, 0x03, 0x04 };
            string path = HexFile(Record(4, 0, 0x08, 0x00) + Record(0, 0x3000, data) + End);
            PrgFilesDeal deal = new PrgFilesDeal();

            // The type-4 record sets the upper address to 0x0800, so the six data bytes lie at
            // 0x08003000.
            Assert.True(deal.HexCheckSumAndEncrypt(path, 0xAA000002));

            // The sum is over little-endian halfwords, with 0xFFFF skipped: 0x0201 + 0x0403 =
            // 0x0604.
            Assert.Equal(0x0604, deal.CheckSum);
            // Each record becomes a zero-padded 16-byte block of length, address high, address low
            // and type, followed by its data padded with 0xFF. The end record carries the
            // checksum, low byte first, where its address was. The product code 0xAA000002 closes
            // the file in 4 plain bytes, high byte first.
            Assert.Equal(new[]
            {
                Block(0, 2, 0x00, 0x00, 4),
                Block(0xFF, 0x08, 0x00),
                Block(0, 6, 0x30, 0x00, 0),
                Block(0xFF, data),
                Block(0, 0, 0x04, 0x06, 1),
                new byte[] { 0xAA, 0x00, 0x00, 0x02 },
            }, BurningFile.Decrypted(path.Replace(".hex", ".aprg"), Aes.AESDecrypt));

            // An upper-case extension must give the same .aprg, written beside the copy.
            string upper = BurningFile.JobOnUpperCaseCopy(path, copy => new PrgFilesDeal().HexCheckSumAndEncrypt(copy, 0xAA000002));
            Assert.Equal(File.ReadAllBytes(path.Replace(".hex", ".aprg")), File.ReadAllBytes(Path.ChangeExtension(upper, ".aprg")));
        }

        [Fact]
        public void ChecksumCountsFlashFrom08003000AndSkipsFFFF()
        {
            // From 0x08002FF8 the halfwords 1, 2, 4 and 8 fall below 0x08003000 and are not
            // counted. From 0x08003000 on, 0x10 + 0x20 + 0x40 = 0x70, with the 0xFFFF at
            // 0x08003002 skipped.
            byte[] straddling = { 0x01, 0x00, 0x02, 0x00, 0x04, 0x00, 0x08, 0x00, 0x10, 0x00, 0xFF, 0xFF, 0x20, 0x00, 0x40, 0x00 };
            string path = HexFile(Record(4, 0, 0x08, 0x00) + Record(0, 0x2FF8, straddling) + End);
            PrgFilesDeal deal = new PrgFilesDeal();

            Assert.True(deal.HexCheckSumAndEncrypt(path, 1));
            Assert.Equal(0x0070, deal.CheckSum);

            // Without the upper address the same record lies below 0x08003000.
            path = HexFile(Record(0, 0x3000, straddling) + End);
            deal = new PrgFilesDeal();
            Assert.True(deal.HexCheckSumAndEncrypt(path, 1));
            Assert.Equal(0, deal.CheckSum);
        }

        [Fact]
        public void RefusesALineThatIsNoRecord()
        {
            // The second line lacks its leading colon, so it is no record.
            string path = HexFile(Record(0, 0x3000, 1, 2) + "00000001FF\r\n");
            using (MessageBoxes boxes = new MessageBoxes())
            {
                Assert.False(new PrgFilesDeal().HexCheckSumAndEncrypt(path, 1));
                Assert.Contains("HEX文件内容不正确", Assert.Single(boxes.Texts));
            }
        }

        [Fact]
        public void CombinesTheBootloaderLessItsEndRecordWithTheApp()
        {
            string boot = HexFile(Record(0, 0, 1, 2, 3) + End);
            string app = HexFile(Record(0, 0x3000, 4, 5) + End);

            Assert.True(new PrgFilesDeal().CombineProg(boot, app));

            // The bootloader's records come first with its end record dropped, then the app file
            // as it is, end record included, in <app>_Factory.hex.
            Assert.Equal(Record(0, 0, 1, 2, 3) + Record(0, 0x3000, 4, 5) + End, File.ReadAllText(app.Replace(".hex", "_Factory.hex")));

            string upper = BurningFile.JobOnUpperCaseCopy(app, copy => new PrgFilesDeal().CombineProg(boot, copy));
            // For the upper-case copy, the output name is the copy's name without its extension,
            // plus _Factory.hex.
            Assert.Equal(File.ReadAllBytes(app.Replace(".hex", "_Factory.hex")), File.ReadAllBytes(Path.ChangeExtension(upper, null) + "_Factory.hex"));
        }
    }
}
