/*
 * Builds firmware package files from Intel HEX text. CombineProg writes a factory HEX file: the
 * boot file minus its last 13 bytes, followed by the whole app file. HexCheckSumAndEncrypt walks a
 * HEX file record by record and AES-encrypts each record's header and data as separate 16-byte
 * blocks into a .aprg file. It closes the file with an encrypted end block carrying a 16-bit sum
 * of flash words, then appends the product type unencrypted. Both methods show failures in a
 * warning box and return false.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;


namespace PrgUpdateARM
{
    class PrgFilesDeal
        {
        /// <summary>
        /// Byte position in the HEX text where the next record's ':' is expected; it is reset at
        /// the start of each HexCheckSumAndEncrypt call.
        /// </summary>
        uint HexAddrOffset = 0;				//HEX文件读取指针
        /// <summary>
        /// Running sum of 16-bit flash words; nothing here clears it, so a second
        /// HexCheckSumAndEncrypt call on the same instance adds to the first call's total.
        /// </summary>
        uint CheckSum32 = 0;				//32位校验和
        /// <summary>
        /// Low 16 bits of CheckSum32, set when the end record is reached and left readable by
        /// callers afterwards.
        /// </summary>
        public ushort CheckSum =0;				//16位校验和
        /*****************************************************************
         * Function:	CombineProg() 	合并Boot和App的程序包
         * Description:   	Boot程序、App程序合并
         * Input:		Boot文件路径、App文件路径
         * OutPut:		
         *****************************************************************/
        public bool CombineProg(string BootFilePath, string AppFilePath)
        {
            long FileLength;
            long NewPrgLength = 0x00;
            long ReadAddr = 0x00;
            long WriteAddr = 0x00;
            byte[] tempData = new byte[1];

            try
            {
                // Creates or truncates the output and closes it at once, so the later
                // FileMode.Open calls start from an empty file; the name drops the app extension,
                // so app.hex gives app_Factory.hex.
                using (FileStream NewPrgFs = new FileStream(Path.ChangeExtension(AppFilePath, null) + "_Factory.hex",FileMode.Create,FileAccess.Write));

                //先把boot的程序到新程序中
                System.IO.FileInfo BootFileInfo = new System.IO.FileInfo(BootFilePath);
                FileLength = BootFileInfo.Length;
                using (FileStream SourcePrgFs = new FileStream(BootFilePath, FileMode.Open, FileAccess.Read))
                {
                    tempData = new byte[1];
                    WriteAddr = 0x00;
                    using (FileStream NewPrgFs = new FileStream(Path.ChangeExtension(AppFilePath, null) + "_Factory.hex", FileMode.Open, FileAccess.Write))
                    {

                        SourcePrgFs.Seek(0, SeekOrigin.Begin);
                        // 去掉boot程序最后13个字节
                        for (NewPrgLength = 0; NewPrgLength < FileLength - 13; NewPrgLength++)
                        {
                            // Copies one byte at a time. A boot file of 13 bytes or fewer
                            // contributes nothing because the loop bound is negative or zero.
                            SourcePrgFs.Read(tempData, 0, 1);
                            NewPrgFs.Seek(WriteAddr, SeekOrigin.Begin);
                            NewPrgFs.Write(tempData, 0, 1);
                            WriteAddr += 0x01;

                        }
                    }
                }
                //再把App程序追加
                System.IO.FileInfo AppFileInfo = new System.IO.FileInfo(AppFilePath);
                FileLength = AppFileInfo.Length;
                using (FileStream SourcePrgFs = new FileStream(AppFilePath, FileMode.Open, FileAccess.Read))
                {
                    tempData = new byte[1];
                    // Reopens the output without truncating; WriteAddr still holds the trimmed
                    // boot length, so the app bytes follow the boot bytes directly.
                    using (FileStream NewPrgFs = new FileStream(Path.ChangeExtension(AppFilePath, null) + "_Factory.hex", FileMode.Open, FileAccess.Write))
                    {

                        SourcePrgFs.Seek(0, SeekOrigin.Begin);
                        for (NewPrgLength = 0; NewPrgLength < FileLength; NewPrgLength++)
                        {
                            SourcePrgFs.Read(tempData, 0, 1);
                            NewPrgFs.Seek(WriteAddr, SeekOrigin.Begin);
                            NewPrgFs.Write(tempData, 0, 1);
                            WriteAddr += 0x01;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

        }

        /*****************************************************************
         * Function:	HexCheckSumAndEncrypt() 	HEX文件求校验和并进行加密
         * Description:   	HEX文件求校验和并进行加密
         * Input:		HEX文件路径、产品类型标识
         * OutPut:		
         *****************************************************************/
        public bool HexCheckSumAndEncrypt(string filePath, uint ProdType)
        {
            ushort i;
            ushort j = 0;
            byte[] HexString = new byte[45];
            string HexDataString;
            byte[] HexBytes = new byte[16];
            ushort HexLength = 0x00;
            uint HexHighAddr = 0x00;
            uint HexFlashAddr = 0x00;
            ushort HexType = 0x00;
            ushort CheckData;
            byte[] EnData = new byte[16];
            byte[] WriteData = new byte[16];
            long WriteAddr = 0x00;
            try
            {
                // Creates or empties the .aprg file beside the HEX file and closes it, so every
                // later FileMode.Open write lands at WriteAddr in a fresh file.
                using (FileStream PrgFs = new FileStream(Path.ChangeExtension(filePath, ".aprg"), FileMode.Create, FileAccess.Write)) ;
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    HexAddrOffset = 0;
                    while (true)
                    {
                        for (i = 0; i < HexString.Length; i++)
                        {
                            HexString[i] = 0x00;
                        }
                        for (i = 0; i < HexBytes.Length; i++)
                        {
                            HexBytes[i] = 0x00;
                        }
                        fs.Seek(HexAddrOffset, SeekOrigin.Begin);
                        fs.Read(HexString, 0, 9);

                        if (HexString[0] == 0x3A)
                        {
                            HexDataString = System.Text.Encoding.UTF8.GetString(HexString);
                            j = 0;
                            // Decodes ':LLAAAATT' into HexBytes[0..3]: length, address high,
                            // address low and type. The rest of the 16-byte block stays zero for
                            // encryption.
                            for (i = 1; i < 9; i += 2)
                            {
                                HexBytes[j] = (byte)(Int16.Parse(HexDataString.Substring(i, 2), System.Globalization.NumberStyles.HexNumber));
                                j++;
                            }
                            HexLength = Convert.ToUInt16(HexBytes[0]);
                            HexType = HexBytes[3];
                            //数据包
                            if (HexType == 0x00)
                            {
                                // Builds the full address from the upper half set by the last
                                // type-04 record, e.g. high 0x0800 and address 0x3000 give
                                // 0x08003000.
                                HexFlashAddr = (HexHighAddr << 16) + Convert.ToUInt16((HexBytes[1] << 8) + HexBytes[2]);
                            }
                            //文件结束记录
                            else if (HexType == 0x01)
                            {
                                // The end record's address bytes are replaced by the checksum, low
                                // byte first, before the record is encrypted as the last block.
                                // For example, a sum of 0x1234 gives HexBytes[1]=0x34 and
                                // HexBytes[2]=0x12.
                                CheckSum = Convert.ToUInt16(CheckSum32 & 0xFFFF);
                                HexBytes[1] = (byte)(CheckSum & 0xFF);
                                HexBytes[2] = (byte)((CheckSum >> 8) & 0xFF);
                                HexAddrOffset += 3;
                                EnData = Aes.AESEncrypt(HexBytes);
                                using (FileStream PrgFs = new FileStream(Path.ChangeExtension(filePath, ".aprg"), FileMode.Open, FileAccess.Write))
                                {
                                    PrgFs.Seek(WriteAddr, SeekOrigin.Begin);
                                    PrgFs.Write(EnData, 0, EnData.Length);
                                    WriteAddr += EnData.Length;
                                }
                                break;
                            }

                            // Every other record type yields two encrypted blocks: this header
                            // block, then the data block below.
                            EnData = Aes.AESEncrypt(HexBytes);
                            using (FileStream PrgFs = new FileStream(Path.ChangeExtension(filePath, ".aprg"), FileMode.Open, FileAccess.Write))
                            {

                                PrgFs.Seek(WriteAddr, SeekOrigin.Begin);
                                PrgFs.Write(EnData, 0, EnData.Length);
                                WriteAddr += EnData.Length;

                            }

                            for (i = 0; i < HexString.Length; i++)
                            {
                                HexString[i] = 0x00;
                            }
                            for (i = 0; i < HexBytes.Length; i++)
                            {
                                // Data bytes past the record length stay 0xFF in the encrypted
                                // block, and an odd final byte pairs with 0xFF in the sum.
                                HexBytes[i] = 0xFF;
                            }
                            HexAddrOffset += 9;//实际数据偏移量,非实际数据+9,存储时已经转换为ASCLL码

                            fs.Seek(HexAddrOffset, SeekOrigin.Begin);

                            // Records must carry at most 16 data bytes, the size of HexBytes; a
                            // longer record throws and ends in the catch below.
                            fs.Read(HexString, 0, HexLength * 2);

                            HexDataString = System.Text.Encoding.UTF8.GetString(HexString);
                            j = 0;
                            for (i = 0; i < HexLength * 2; i += 2)
                            {
                                HexBytes[j] = (byte)(Int16.Parse(HexDataString.Substring(i, 2), System.Globalization.NumberStyles.HexNumber));
                                j++;
                            }
                            EnData = Aes.AESEncrypt(HexBytes);
                            using (FileStream PrgFs = new FileStream(Path.ChangeExtension(filePath, ".aprg"), FileMode.Open, FileAccess.Write))
                            {

                                PrgFs.Seek(WriteAddr, SeekOrigin.Begin);
                                PrgFs.Write(EnData, 0, EnData.Length);
                                WriteAddr += EnData.Length;

                            }
                            if (HexType == 0x00)
                            {
                                for (i = 0; i < HexLength; i += 2)
                                {
                                    // Only words at 0x08003000 and above are counted, and erased
                                    // 0xFFFF words are skipped. Words are little-endian, so bytes
                                    // 0x34,0x12 add 0x1234.
                                    if ((HexFlashAddr + i) < 0x08003000)
                                        continue;
                                    CheckData = Convert.ToUInt16((HexBytes[i + 1] << 8) + HexBytes[i]);
                                    if (CheckData == 0xFFFF)
                                        continue;
                                    CheckSum32 += CheckData;
                                }
                            }
                            else if (HexType == 0x04)
                            {
                                // Type 04 sets the upper address half from the first two data
                                // bytes, e.g. data 08 00 gives 0x0800 for the data records that
                                // follow.
                                HexHighAddr = Convert.ToUInt16((HexBytes[0] << 8) + HexBytes[1]);
                            }
                            // Skips the data text plus 4 more characters: the 2-digit record
                            // checksum and a two-character line ending, so lines must end in CR
                            // LF. A full 16-byte record spans 9+32+4 = 45 bytes, the size of
                            // HexString.
                            HexAddrOffset = (uint)(HexAddrOffset + (HexLength * 2) + (2 * 2));
                        }
                        else
                        {
                            // A missing ':' stops processing; the .aprg blocks already written
                            // stay on disk.
                            HexAddrOffset = 0x00;
                            MessageBox.Show("    HEX文件内容不正确，请重新选择正确的HEX文件。    ", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }

                    }
                }




                using (FileStream PrgFs = new FileStream(Path.ChangeExtension(filePath, ".aprg"), FileMode.Open, FileAccess.Write))
                {

                    // Appends ProdType unencrypted and big-endian after the end block, e.g.
                    // 0x01020304 writes 01 02 03 04.
                    WriteData[0] = (byte)((ProdType >> 24) & 0xFF);
                    WriteData[1] = (byte)((ProdType >> 16) & 0xFF);
                    WriteData[2] = (byte)((ProdType >> 8) & 0xFF);
                    WriteData[3] = (byte)(ProdType & 0xFF);
                    PrgFs.Seek(WriteAddr, SeekOrigin.Begin);
                    PrgFs.Write(WriteData, 0, 0x04);
                    WriteAddr += 0x04;
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }

        }
}
