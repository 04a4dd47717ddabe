using System;

namespace PrgUpdateARM
{
    /// <summary>
    /// 升级数据的结构
    /// </summary>
    class SciProgUpdate
    {
        public byte Rx_SrcAddr;				//源地址
        public byte Rx_DstAddr;				//目标地址
        public UInt16 Rx_State;				//状态
        public uint Rx_OffsetAddr;			//flash偏移地址(读到不正确的包，返回请求包反馈时，填写实际已经收到的数据长度)
        /// <summary>
        /// Starts as a 16-byte buffer; Rx_Length is a separate field, so the two can differ.
        /// </summary>
        public byte[] Data = new byte[16];			//程序数据
        public byte Rx_Length;			//数据长度
        public UInt16 Rx_Crc16;				//CRC16校验

        public SciProgUpdate()
        {
        }
    }
}
