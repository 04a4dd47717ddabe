/*
 * Processes an image made of a 22-byte head followed by word blocks, each tagged with a 6-byte
 * length/address header, ending with a zero-length block. HexCheckSum walks the blocks and sums
 * the 16-bit words whose addresses fall in 0x3E8000..0x3F1FFD, skipping 0xFFFF. When the checksum
 * stored in the terminating block differs, it rewrites that checksum in place. FileEncrypt walks
 * the same layout and writes a sibling .xprg file holding the AES-encrypted head, the blocks
 * starting in 0x3E8000..0x3F1FFF with their headers, and the terminator, then a plain 4-byte
 * product identifier. Both methods report exceptions in a message box and return false.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace PrgUpdate
{
    class PrgFilesDeal
    {
        /// <summary>
        /// Byte position in the file; after the walk it points just past the terminator's two
        /// length bytes, where the corrected checksum field is written.
        /// </summary>
        private uint HexAddrOffset;
        /// <summary>
        /// Running sum; it may wrap, but only its low 16 bits are kept, and these equal the sum
        /// modulo 65536 either way.
        /// </summary>
        private uint CheckSum32;
        /// <summary>
        /// Result of the last HexCheckSum run, readable by callers; reset to 0 at the start of each
        /// run.
        /// </summary>
        public UInt16 CheckSum;
        //校验HEX文件
        public bool HexCheckSum(string filePath)
        {
            // Returns true when the stored checksum matches or has just been rewritten; returns
            // false on a wrong head marker or on any exception, each case after a warning box.
            ushort words_left;
            byte[] read_data = new byte[8] ;
            byte[] struct_data = new byte[4];
            UInt16 block_len=0;//有效数据长度
            UInt32 block_hex_addr=0;//有效数据起始HEX文件地址
            UInt16 hex_read_data=0;//HEX文件中数据
            UInt16 HexCheckSum=0;//HEX文件中校验和
            HexAddrOffset = 0;
            CheckSum32 = 0;
            CheckSum = 0;

            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    HexAddrOffset = 0;
                    fs.Seek(HexAddrOffset, SeekOrigin.Begin);
                    fs.Read(read_data, 0, 2);
                    // The first two bytes must be 0xAA 0x08. The first block header sits at byte
                    // 22: a little-endian word count, then the address as two little-endian
                    // halves, high half first.
                    if (read_data[0] == 0xAA && read_data[1] == 0x08)
                    {
                        HexAddrOffset = 22;//HEX文件有效数据起始地址
                        fs.Seek(HexAddrOffset, SeekOrigin.Begin);
                        fs.Read(read_data, 0, 6);
                        block_len = Convert.ToUInt16((read_data[1] << 8) + read_data[0]);
                        // Example: header bytes 03 00 3E 00 00 80 give block_len 3 and
                        // block_hex_addr 0x3E8000, with the block's words starting at byte 28.
                        block_hex_addr = Convert.ToUInt32((read_data[3] << 24) + (read_data[2] << 16) + (read_data[5] << 8) + read_data[4]);
                        HexAddrOffset += 6;//有效数据起始地址
                        // A zero-length header ends the list. If the very first header is
                        // zero-length, both sums stay 0 and the file is left untouched.
                        while (block_len > 0)
                        {
                            for (words_left = block_len; words_left > 0; words_left--)
                            {
                                fs.Seek(HexAddrOffset, SeekOrigin.Begin);
                                fs.Read(read_data, 0, 2);
                                hex_read_data = Convert.ToUInt16((read_data[1] << 8) + read_data[0]);
                                //若地址在装载界面范围内
                                if (block_hex_addr + block_len - words_left >= 0x3E8000 && block_hex_addr + block_len - words_left <= 0x3F1FFD)
                                {
                                    if (hex_read_data != 0xFFFF)
                                    {
                                        CheckSum32 += hex_read_data;
                                    }
                                }
                                HexAddrOffset += 2;
                            }
                            // The next header follows directly after the block's last word.
                            fs.Seek(HexAddrOffset, SeekOrigin.Begin);
                            fs.Read(read_data, 0, 6);
                            block_len = Convert.ToUInt16((read_data[1] << 8) + read_data[0]);
                            block_hex_addr = Convert.ToUInt32((read_data[3] << 24) + (read_data[2] << 16) + (read_data[5] << 8) + read_data[4]);
                            if (block_len != 0)
                            {
                                HexAddrOffset += 6;//有效数据起始地址
                            }
                            else
                            {
                                // In the terminator, the 4 bytes after the length are not an
                                // address: their last two bytes, little-endian, hold the stored
                                // checksum, and HexAddrOffset is left at the start of that 4-byte
                                // field.
                                HexAddrOffset += 2;//指向校验和
                                HexCheckSum = Convert.ToUInt16(block_hex_addr&0xFFFF);//HEX文件保存的校验和
                            }                            
                        }
                        CheckSum = Convert.ToUInt16(CheckSum32 & 0xFFFF);//数据校验和
                    }
                    else
                    {
                        HexAddrOffset = 0;
                        MessageBox.Show("    HEX文件内容不正确，请重新选择正确的HEX文件。    ", "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }
            }

            catch (Exception err)
            {
                MessageBox.Show(err.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            //如果HEX文件中的校验和与计算处理的校验和不一致
            if (HexCheckSum!= CheckSum)
            {   
                try
                { 
                    // FileMode.Open with FileAccess.Write overwrites bytes in place without
                    // changing the file length.
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Write))
                    {
                        // The field becomes 00 00 followed by CheckSum in little-endian order, so
                        // a later run reads back a matching value.
                        struct_data[0] = 0x00;
                        struct_data[1] = 0x00;
                        struct_data[2] = Convert.ToByte(CheckSum & 0x00FF);
                        struct_data[3] = Convert.ToByte(CheckSum >> 8);
                        fs.Seek(HexAddrOffset, SeekOrigin.Begin);
                        fs.Write(struct_data, 0, 4);
                        return true;
                    }
                }
                catch (Exception err)
                {                    
                    MessageBox.Show(err.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            return true;
        }

        //此函数仅用于加密PRG文件
        //---输入参数：filePath为PRG文件路径；
        //---输入参数：ProdType为产品标识;
        //---返回值：true 加密成功; false 读写文件过程中出现异常；
        public bool FileEncrypt(string filePath, uint ProdType)
        {
            // Every chunk passes through this 16-byte buffer. It is zeroed before each read so a
            // short chunk is padded with zeros, because AESEncrypt needs whole 16-byte blocks.
            byte[] prg_df = new byte[16];
            byte[] encrypted = new byte[16];
            UInt16 block_len = 0;//有效数据长度
            int i = 0;
            int subdata = 0;
            // offset is the read position in the source file; outOffset is the write position in
            // the .xprg output.
            long offset = 0;
            long outOffset = 0;
            // Creating the .xprg first truncates any earlier output. Each later write reopens the
            // file with FileMode.Open, which requires it to exist, and seeks to outOffset.
            try
            {                   
                // 清空xprg文件
                using (FileStream fileStream = new FileStream(Path.ChangeExtension(filePath, ".xprg"), FileMode.Create, FileAccess.Write)) { }            
                using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {                    
                    i = 0;
                    // The 22-byte head is encrypted as two blocks: 16 bytes, then 6 bytes plus 10
                    // zeros, giving 32 output bytes.
                    while (i < 22)
                    {    
                        //清零
                        for (int j = 0; j < prg_df.Length; j++)
                        {
                            prg_df[j] = 0;
                        }
                        subdata = ((22 - i) > 16) ? 16 : (22 - i);
                        fileStream.Seek(offset + i, SeekOrigin.Begin);
                        fileStream.Read(prg_df, 0, subdata);
                        i += subdata;
                        //进行顺序一次加密
                        encrypted = Aes.AESEncrypt(prg_df);
                        using (FileStream fileStream2 = new FileStream(Path.ChangeExtension(filePath, ".xprg"), FileMode.Open, FileAccess.Write))
                        {
                            fileStream2.Seek(outOffset, SeekOrigin.Begin);
                            fileStream2.Write(encrypted, 0, encrypted.Length);
                            outOffset += encrypted.Length;
                        }
                    }
                    //从PRG文件中取6字节的数据；
                    offset += i;
                    for (int j = 0; j < prg_df.Length; j++)
                    {
                        prg_df[j] = 0;
                    }
                    fileStream.Seek(offset, SeekOrigin.Begin);
                    // The 0xAA 0x08 marker is not checked here; the first block header is read at
                    // byte 22 with the same field layout as in HexCheckSum.
                    fileStream.Read(prg_df, 0, 6);
                    offset += 6;
                    block_len = Convert.ToUInt16((prg_df[1] << 8) + prg_df[0]);//待加密的有效数据的长度
                    UInt32 block_hex_addr = Convert.ToUInt32((prg_df[3] << 24) + (prg_df[2] << 16) + (prg_df[5] << 8) + prg_df[4]);
                    // Whether a block's header and data are written depends only on its start
                    // address. Blocks starting outside 0x3E8000..0x3F1FFF are read past but left
                    // out of the output.
                    if (block_hex_addr >= 0x3E8000 && block_hex_addr <= 0x3F1FFF)//若地址在装载区域
                    {
                        //对数据进行第一次加密；
                        encrypted = Aes.AESEncrypt(prg_df);
                        using (FileStream fileStream2 = new FileStream(Path.ChangeExtension(filePath, ".xprg"), FileMode.Open, FileAccess.Write))
                        {
                            fileStream2.Seek(outOffset, SeekOrigin.Begin);
                            fileStream2.Write(encrypted, 0, encrypted.Length);
                            outOffset += encrypted.Length;
                        }
                    }
                    while (block_len > 0)
                    {
                        i = 0;
                        //PRG的数据存储为双字节，读取之后的所要加密的数据长度为len*2
                        //所以下式for循环在i的值达到第一次读取时的长度；此外每次读取长度不超过16；
                        while (i < (block_len * 2))
                        {
                            //清零
                            for (int j = 0; j < prg_df.Length; j++)
                            {
                                prg_df[j] = 0;
                            }
                            // Example: block_len 20 means 40 bytes, read as chunks of 16, 16 and 8
                            // (padded to 16), giving 48 output bytes; block_len 5 gives one
                            // 10-byte chunk and 16 output bytes.
                            subdata = (((block_len * 2) - i) > 16) ? 16 : ((block_len * 2) - i);
                            fileStream.Seek(offset + i, SeekOrigin.Begin);
                            fileStream.Read(prg_df, 0, subdata);
                            //对装载区域数据进行第一次加密
                            if (block_hex_addr >= 0x3E8000 && block_hex_addr <= 0x3F1FFF)//若地址在装载界面范围内
                            {
                                encrypted = Aes.AESEncrypt(prg_df);
                                using (FileStream fileStream2 = new FileStream(Path.ChangeExtension(filePath, ".xprg"), FileMode.Open, FileAccess.Write))
                                {
                                    fileStream2.Seek(outOffset, SeekOrigin.Begin);
                                    fileStream2.Write(encrypted, 0, encrypted.Length);
                                    outOffset += encrypted.Length;
                                }
                            }
                            // i advances for skipped blocks too, so offset stays aligned with the
                            // next header.
                            i += subdata;
                        }
                        offset += i;
                        //清零
                        for (int j = 0; j < prg_df.Length; j++)
                        {
                            prg_df[j] = 0;
                        }
                        fileStream.Seek(offset, SeekOrigin.Begin);
                        fileStream.Read(prg_df, 0, 6);
                        block_len = Convert.ToUInt16((prg_df[1] << 8) + prg_df[0]);
                        block_hex_addr = Convert.ToUInt32((prg_df[3] << 24) + (prg_df[2] << 16) + (prg_df[5] << 8) + prg_df[4]);
                        // The zero-length terminator is always written, whatever its address field
                        // holds. Its last bytes are where HexCheckSum keeps the checksum, so the
                        // checksum is carried encrypted in the output.
                        if (((block_hex_addr >= 0x3E8000 && block_hex_addr <= 0x3F1FFF)) || (block_len == 0x0000))//若地址在装载界面范围内
                        {
                            //对数据进行第一次加密；
                            encrypted = Aes.AESEncrypt(prg_df);
                            using (FileStream fileStream2 = new FileStream(Path.ChangeExtension(filePath, ".xprg"), FileMode.Open, FileAccess.Write))
                            {
                                fileStream2.Seek(outOffset, SeekOrigin.Begin);
                                fileStream2.Write(encrypted, 0, encrypted.Length);
                                outOffset += encrypted.Length;
                            }
                        }
                        // offset moves past the header whether or not it was written; the loop
                        // ends once the terminator has been handled.
                        offset += 6;
                    }
                    
                    //追加写入产品标识
                    using (FileStream fileStream2 = new FileStream(Path.ChangeExtension(filePath, ".xprg"), FileMode.Open, FileAccess.Write))
                    {
                        // The product identifier is appended unencrypted, most significant byte
                        // first, as the last 4 output bytes; the buffer's other 12 bytes are not
                        // written.
                        prg_df[0] = Convert.ToByte((ProdType >> 24) & 0x000000FF);
                        prg_df[1] = Convert.ToByte((ProdType >> 16) & 0x000000FF);
                        prg_df[2] = Convert.ToByte((ProdType >> 8) & 0x000000FF);
                        prg_df[3] = Convert.ToByte((ProdType) & 0x000000FF);
                        fileStream2.Seek(outOffset, SeekOrigin.Begin);
                        fileStream2.Write(prg_df, 0, 4);
                        outOffset += 4;
                    }
                    return true;
                }
            }
            catch (Exception err)
            {
                // Any read, write or cipher exception ends the method, and the .xprg may then be
                // left partly written.
                MessageBox.Show(err.Message, "警告", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
        }
    }
}
