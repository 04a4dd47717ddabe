/*
 * Checks both programs' CrcCheck against two StartUpdate frames whose last two bytes hold the
 * expected CRC. The shared source is compiled into each assembly; the ARM one is reached through
 * the arm alias.
 */
extern alias arm;
using Xunit;

namespace PrgUpdate.Tests
{
    public class CrcCheckTests
    {
        // Each program's StartUpdate frame ends with the CRC of its first 19 bytes, low byte first.
        [Theory]
        [InlineData(new byte[] { 0xff, 0x01, 0xaa, 0xaa, 0xaa, 0xaa, 0xaa, 0xaa, 0xaa, 0xaa, 0x00, 0x55, 0x55, 0x55, 0x55, 0x55, 0x55, 0x55, 0x55, 0x49, 0xe4 })]
        [InlineData(new byte[] { 254, 1, 170, 170, 1, 2, 3, 4, 5, 170, 0, 85, 1, 2, 3, 4, 5, 85, 85, 179, 164 })]
        public void ReproducesTheStartUpdateFrameCrc(byte[] frame)
        {
            var crc = new CrcCheck();
            crc.App_CRC_Check(frame, 19);
            Assert.Equal(frame[19], crc.u8_CRC_L);
            Assert.Equal(frame[20], crc.u8_CRC_H);
            // The 16-bit result is the two bytes read low first: 0xE449 for the first frame.
            Assert.Equal((frame[20] << 8) | frame[19], crc.u16_Crc);

            var armCrc = new arm::CrcCheck();
            armCrc.App_CRC_Check(frame, 19);
            Assert.Equal(crc.u16_Crc, armCrc.u16_Crc);
        }
    }
}
