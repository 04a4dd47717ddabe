/*
 * Plain field holder: addresses, state, offset, length, CRC-16 and a fixed 16-byte data buffer.
 */
using System;

namespace PrgUpdate
{
    class SciProgUpdate
    {
        //协议报文数据块结构
        public Byte Rx_SrcAddr;
        public Byte Rx_DstAddr;
        public UInt16 Rx_State;
        public UInt32 Rx_OffsetAddr;
        public Byte Rx_Length;
        public UInt16 Rx_Crc16;
        public Byte[] Data = new Byte[16];
    }
}
