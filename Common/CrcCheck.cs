/// <summary>
/// CRC-16/MODBUS of the serial frames (reflected polynomial 0xA001, initial value 0xFFFF),
/// sent low byte first. Both programs compile this one file.
/// </summary>
class CrcCheck
{
    public ushort u16_Crc;
    public byte u8_CRC_L;
    public byte u8_CRC_H;

    public void App_CRC_Check(byte[] buffer, ushort length)
    {
        u16_Crc = 0xFFFF;
        for (int i = 0; i < length; i++)
        {
            u16_Crc ^= buffer[i];
            for (int bit = 0; bit < 8; bit++)
            {
                u16_Crc = (ushort)((u16_Crc & 1) != 0 ? (u16_Crc >> 1) ^ 0xA001 : u16_Crc >> 1);
            }
        }
        u8_CRC_L = (byte)(u16_Crc & 0xFF);
        u8_CRC_H = (byte)(u16_Crc >> 8);
    }
}
