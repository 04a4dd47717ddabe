/*
 * Runs a serial-port firmware download from a Windows Forms window and builds burning files from
 * hex files. ButtStarUpdate_Click reads the product type from the last four bytes of the chosen
 * file and sets gFlagUpdate. While that flag is set, TimerDisp_Tick repeats StartUpdate every
 * fifth tick whenever the bus is quiet. Device frames received by SeriPort_DataReceived are parsed
 * on the UI thread: a 0x55AA handshake is checked against the product type and answered, and later
 * block requests are answered with file data. Two timers, restarted on every receive, later clear
 * the partial frame and the busy flag.
 */
using System;

namespace PrgUpdate
{
    /// <summary>
    /// 装置的串口程序下载.
    /// </summary>
    public partial class Main : System.Windows.Forms.Form
    {
        #region 私有变量定义
        /// <summary>
        /// The sender address in every reply, and the destination a request must carry to be
        /// answered.
        /// </summary>
        private const int MY_ADDR = 255;
        /// <summary>
        /// Every device request is exactly this many bytes: source, destination, two state bytes,
        /// four offset bytes, a length byte and a two-byte CRC.
        /// </summary>
        private const int QUERY_LEN = 11;
        /// <summary>
        /// The reply buffer size. A block reply takes Rx_Length * 2 + 5 bytes, so it holds up to 8
        /// words: 8 words is 3 + 16 + 2 = 21 bytes.
        /// </summary>
        private const int TX_BUFF_LEN = 21;
        /// <summary>
        /// Sent as it stands by TimerDisp_Tick while an update runs and the bus is quiet. Its last
        /// two bytes are not recomputed.
        /// </summary>
        private byte[] StartUpdate = { 0xff, 0x01, 0xaa, 0xaa, 0xaa, 0xaa, 0xaa, 0xaa, 0xaa, 0xaa, 0x00, 0x55, 0x55, 0x55,
      0x55, 0x55, 0x55, 0x55, 0x55, 0x49, 0xe4
  };

        /// <summary>
        /// 标志：串口已经打开.
        /// </summary>
        byte FlagConnect = 0;

        /// <summary>
        /// 波特率索引.
        /// </summary>
        byte BaudRateIndex = 0;

        /// <summary>
        /// 串口号.
        /// </summary>
        byte ComNum = 0X00;

        /// <summary>
        /// 目标地址.
        /// </summary>
        byte gTargetAddr = 0;

        /// <summary>
        /// 匹配的芯片类型.
        /// </summary>
        uint gProductType = 0XAA000001;

        /// <summary>
        /// 发送数据缓冲.
        /// </summary>
        byte[] gTx_SciBuff = new byte[TX_BUFF_LEN];

        /// <summary>
        /// 接收数据缓冲.
        /// </summary>
        byte[] gRx_SciBuff = new byte[QUERY_LEN];

        /// <summary>
        /// 接收数据长度.
        /// </summary>
        ushort gRxLength = 0;

        /// <summary>
        /// 文件路径.
        /// </summary>
        string gFilePath = "";

        /// <summary>
        /// 标志：正在升级.
        /// </summary>
        bool gFlagUpdate = false;
        /// <summary>
        /// Set on every receive event and cleared by TimerBusBusy_Tick. While it is true,
        /// TimerDisp_Tick sends no StartUpdate.
        /// </summary>
        bool gFlagBusBusy = false;
        /// <summary>
        /// Counts TimerDisp_Tick calls so that StartUpdate goes out on every fifth tick.
        /// </summary>
        uint gTimerSend = 0;
        /// <summary>
        /// The number of data bytes in the burning file, which is the file length minus the four
        /// product-type bytes. It is the denominator of the percent bar.
        /// </summary>
        long gPrgDataLength = 0;
        /// <summary>
        /// The byte position just past the last block served. TimerDisp_Tick turns it into a
        /// percent.
        /// </summary>
        long gPrgDataSendNum = 0;
        /// <summary>
        /// The product code used when generating a burning file. It is parsed from the
        /// gProductTypeList entry chosen in CommType.
        /// </summary>
        uint gProductTypeGen = 0;
        /// <summary>
        /// Hex code strings kept in the same order as the CommType items, so one index selects
        /// both.
        /// </summary>
        private System.Collections.ArrayList gProductTypeList = new System.Collections.ArrayList();
        #endregion

        #region 设计器自定义代码
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 设计器初始化.
        /// </summary>
        public Main()
        {
            InitializeComponent();
        }

        /// <summary>
        /// SerialPort事件.
        /// </summary>
        /// <param name="sender">发送者.</param>
        /// <param name="e">事件.</param>
        private void SeriPort_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            // These locals are captured by the E0 delegate below and are used when it runs on the
            // UI thread.
            long numBytes;
            byte[] rx_buff = new byte[1];
            ushort i = 0;
            var CrcCode = new CrcCheck();
            uint PrdType = 0;
            // A new frame object is made for each receive event. The status switch at the end of
            // E0 reads whatever this object holds when the delegate finishes.
            SciProgUpdate ProgUpdate = new SciProgUpdate();
            
            // Set at once on the receive thread, so the next TimerDisp_Tick holds back StartUpdate
            // while the device is sending.
            gFlagBusBusy = true;
            // Windows Forms timers belong to the UI thread, so they are restarted through
            // BeginInvoke. Each receive pushes both timeouts further out.
            this.BeginInvoke((EventHandler)(delegate
                        {
                           TimerTimeOut.Stop();
                           TimerTimeOut.Start();
                           TimerBusBusy.Stop();
                           TimerBusBusy.Start();
                         }));
            // When no update runs, nothing is read. The bytes stay in the port buffer until
            // TimerTimeOut_Tick discards them.
            if (gFlagUpdate == true)
            {
                EventHandler E0 = delegate
                {
                    // 升级已停止或串口已关闭
                    if ((gFlagUpdate == false) || (SeriPort.IsOpen == false))
                    {
                        return;
                    }

                    // The loop reads one byte at a time and stops after one full frame. Any
                    // further bytes stay in the port for a later call, and a partial frame carries
                    // over to the next event.
                    while (true)
                    {
                        numBytes = SeriPort.BytesToRead;
                        if (numBytes < 1)
                        {
                            break;
                        }

                        SeriPort.Read(rx_buff, 0, 1);

                        // A frame left complete by an earlier pass starts over at index 0.
                        if (gRxLength >= QUERY_LEN)
                        {
                            gRxLength = 0;
                        }

                        gRx_SciBuff[gRxLength] = rx_buff[0];
                        gRxLength++;
                        if (gRxLength >= QUERY_LEN)
                        {
                            gRxLength = QUERY_LEN;
                            break;
                        }
                    }

                    // Bytes 2–3 (state) and 4–7 (offset) are big-endian. The CRC in bytes 9–10 is
                    // low byte first; for example, byte 9 = 0x34 and byte 10 = 0x12 give 0x1234.
                    if (gRxLength == QUERY_LEN)
                    {
                        // 串口报文解析
                        ProgUpdate.Rx_SrcAddr = gRx_SciBuff[0];
                        ProgUpdate.Rx_DstAddr = gRx_SciBuff[1];
                        ProgUpdate.Rx_State = (ushort)((gRx_SciBuff[2] << 8) + gRx_SciBuff[3]);
                        ProgUpdate.Rx_OffsetAddr = (uint)(gRx_SciBuff[4] << 24) + (uint)(gRx_SciBuff[5] << 16) + (uint)(gRx_SciBuff[6] << 8) + gRx_SciBuff[7];
                        ProgUpdate.Rx_Length = gRx_SciBuff[8];
                        ProgUpdate.Rx_Crc16 = (ushort)((gRx_SciBuff[10] << 8) + gRx_SciBuff[9]);

                        // The CRC covers bytes 0..8, which is QUERY_LEN - 2 = 9 bytes.
                        CrcCode.App_CRC_Check(gRx_SciBuff, (ushort)(gRx_SciBuff.Length - 2));
                        if (CrcCode.u16_Crc == ProgUpdate.Rx_Crc16)
                        {
                            if (ProgUpdate.Rx_DstAddr == MY_ADDR)
                            {
                                // In the handshake the offset field carries the device's product
                                // type. It must equal the type read from the file's last four
                                // bytes.
                                if (ProgUpdate.Rx_State == 0x55AA)
                                {
                                    // 启动帧
                                    PrdType = ProgUpdate.Rx_OffsetAddr;

                                    // 比较目标产品类型
                                    if (PrdType == gProductType)
                                    {
                                        // From now on, only requests from this source address are
                                        // answered with data.
                                        gTargetAddr = ProgUpdate.Rx_SrcAddr;
                                        // The reply is 21 bytes. It holds both addresses, fixed
                                        // text and marker bytes, the product type big-endian in
                                        // bytes 12..15, and the CRC over bytes 0..18 in bytes
                                        // 19–20, low byte first.
                                        gTx_SciBuff[0] = MY_ADDR;
                                        gTx_SciBuff[1] = gTargetAddr;
                                        gTx_SciBuff[2] = (byte)'S';
                                        gTx_SciBuff[3] = (byte)'U';
                                        gTx_SciBuff[4] = (byte)'C';
                                        gTx_SciBuff[5] = (byte)'C';
                                        gTx_SciBuff[6] = (byte)'E';
                                        gTx_SciBuff[7] = (byte)'E';
                                        gTx_SciBuff[8] = (byte)'D';
                                        gTx_SciBuff[9] = (byte)'!';
                                        gTx_SciBuff[10] = (byte)'U';
                                        gTx_SciBuff[11] = 0XAA;
                                        gTx_SciBuff[12] = (byte)(((gProductType >> 24) & 0XFF));
                                        gTx_SciBuff[13] = (byte)(((gProductType >> 16) & 0XFF));
                                        gTx_SciBuff[14] = (byte)(((gProductType >> 8) & 0XFF));
                                        gTx_SciBuff[15] = (byte)(gProductType & 0XFF);
                                        gTx_SciBuff[16] = 0;
                                        gTx_SciBuff[17] = 0XAA;
                                        gTx_SciBuff[18] = 0X55;
                                        CrcCode.App_CRC_Check(gTx_SciBuff, 19);
                                        gTx_SciBuff[19] = CrcCode.u8_CRC_L;
                                        gTx_SciBuff[20] = CrcCode.u8_CRC_H;

                                        try
                                        {
                                            SeriPort.Write(gTx_SciBuff, 0, TX_BUFF_LEN);
                                        }
                                        catch (Exception)
                                        {
                                            // A failed write ends the update and drops the
                                            // buffered frame. The return also skips the status
                                            // switch.
                                            gRxLength = 0;
                                            gFlagUpdate = false;
                                            System.Windows.Forms.MessageBox.Show("    Failed to send program burning command!     ", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        // On a mismatch the update stops, and E0 ignores further
                                        // frames until the user starts again.
                                        gFlagUpdate = false;
                                        gRxLength = 0;
                                        System.Windows.Forms.MessageBox.Show(" Unmatched product model, please confirm the program file is correct! ", "Warning", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                        return;
                                    }
                                }
                                else if (ProgUpdate.Rx_SrcAddr == gTargetAddr)
                                {
                                    // A state up to 0xAF, other than 0x10, is a block request. A
                                    // higher state from the target gets no reply.
                                    if (ProgUpdate.Rx_State <= 0xAF)
                                    {
                                        // The flag is cleared here so that the 0x10 case in the
                                        // switch below shows the success message.
                                        if (ProgUpdate.Rx_State == 0x10)
                                        {
                                            // 程序烧录完成
                                            gFlagUpdate = false;
                                        }
                                        else
                                        {
                                            // 读文件
                                            try
                                            {
                                                // The file is opened again for every request and
                                                // closed after each block. Any I/O error lands in
                                                // the outer catch, which ends the update.
                                                using (System.IO.FileStream M_FileStream = new System.IO.FileStream(gFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                                                {
                                                    // Offset and length count 16-bit words. Offset 496
                                                    // with length 8 seeks to byte 992 and reads 16
                                                    // bytes.
                                                    M_FileStream.Seek(ProgUpdate.Rx_OffsetAddr * 2, System.IO.SeekOrigin.Begin);
                                                    M_FileStream.Read(ProgUpdate.Data, 0, ProgUpdate.Rx_Length * 2);

                                                    gTx_SciBuff[0] = MY_ADDR;
                                                    gTx_SciBuff[1] = gTargetAddr;
                                                    // Byte 2 carries the byte count, 16 for 8 words, not
                                                    // the word count.
                                                    gTx_SciBuff[2] = (byte)(ProgUpdate.Rx_Length * 2);
                                                    for (i = 0; i < ProgUpdate.Rx_Length * 2; i++)
                                                    {
                                                        gTx_SciBuff[i + 3] = ProgUpdate.Data[i];
                                                    }

                                                    // CRC校验
                                                    CrcCode.App_CRC_Check(gTx_SciBuff, (ushort)(ProgUpdate.Rx_Length * 2 + 3));
                                                    // The CRC covers the header and data, Rx_Length * 2
                                                    // + 3 bytes. It is written low byte first right
                                                    // after the data.
                                                    gTx_SciBuff[ProgUpdate.Rx_Length * 2 + 3] = CrcCode.u8_CRC_L;
                                                    gTx_SciBuff[ProgUpdate.Rx_Length * 2 + 4] = CrcCode.u8_CRC_H;

                                                    try
                                                    {
                                                        SeriPort.Write(gTx_SciBuff, 0, ProgUpdate.Rx_Length * 2 + 5);
                                                    }
                                                    catch (Exception)
                                                    {
                                                        gRxLength = 0;
                                                        gFlagUpdate = false;
                                                        System.Windows.Forms.MessageBox.Show("    Failed to send program burning command!     ", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                                        return;
                                                    }

                                                    // Offset 496 and length 8 give 992 + 16 = 1008 bytes
                                                    // served.
                                                    gPrgDataSendNum = (ProgUpdate.Rx_OffsetAddr * 2) + (ProgUpdate.Rx_Length * 2);
                                                }
                                            }
                                            catch (Exception)
                                            {
                                                gRxLength = 0;
                                                gFlagUpdate = false;
                                                System.Windows.Forms.MessageBox.Show("        Error reading source file！      ", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The buffer is reset after every complete frame, whether or not its CRC
                        // or address matched.
                        gRxLength = 0;
                    }
                    else if (gRxLength > QUERY_LEN)
                    {
                        gRxLength = 0;
                    }

                     // The state is shown in hex on every run of E0, even when no frame was
                     // completed.
                     LblState.Text = ProgUpdate.Rx_State.ToString("X2");

                    switch (ProgUpdate.Rx_State)
                    {
                        case 0x02:
                            ProgBarStep.Value = 50;
                            RadioStep2.Checked = true;
                            break;
                        case 0x03:
                            ProgBarStep.Value = 75;
                            RadioStep3.Checked = true;
                            break;
                        case 0x04:
                            ProgBarStep.Value = 75;
                            RadioStep3.Checked = true;
                            break;
                        case 0x10 when gFlagUpdate == false:
                            // 程序烧录完成
                            ProgBarStep.Value = 100;
                            RadioStep4.Checked = true;
                            System.Windows.Forms.MessageBox.Show("      Program burned successfully！          ", "Notice", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                            break;
                        default:
                            break;
                    }
                };
                this.BeginInvoke(E0);
            }
        }

        /// <summary>
        /// 接收数据超时函数.
        /// </summary>
        /// <param name="sender">发送者.</param>
        /// <param name="e">事件.</param>
        private void TimerTimeOut_Tick(object sender, EventArgs e)
        {
            // The timer fires after a quiet period since the last receive. It drops any partial
            // frame and flushes the port. DiscardInBuffer throws when the port is closed, so the
            // exception is swallowed.
            TimerTimeOut.Stop();
            gRxLength = 0;
            try
            {
                SeriPort.DiscardInBuffer();
            }
            catch (Exception)
            {
            }
        }

        private void TimerBusBusy_Tick(object sender, EventArgs e)
        {
            // After a quiet period the bus counts as free again, and TimerDisp_Tick resumes
            // sending StartUpdate.
            TimerBusBusy.Stop();
            gFlagBusBusy = false;
        }

        /// <summary>
        /// 枚举串口的函数.
        /// </summary>
        private void SeriPortCheck()
        {
            // Every port the system reports is appended to CombNum, and the first is selected.
            // With no ports, only an error box is shown.
            string Port_Name;
            string[] PortNames = System.IO.Ports.SerialPort.GetPortNames();
            for (int i = 0; i < PortNames.Length; i++)
            {
                Port_Name = PortNames[i];
                this.CombNum.Items.Add(Port_Name);
            }

            if (this.CombNum.Items.Count != 0)
            {
                this.CombNum.SelectedIndex = 0;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("         No available serial port found！            ", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion

        #region 窗体空件事件
        private void ButtStartLink_Click(object sender, EventArgs e)
        {
            // The CombBaud index picks the rate. Main_Load selects index 3, so 115200 is the start
            // value, and any unknown index also gives 115200.
            int baudRate = 115200;
            // The button text doubles as the open/closed state, so the two strings here must match
            // those set below.
            if (this.ButtStartLink.Text == "Open the serial port")
            {
                switch (BaudRateIndex)
                {
                    case 0: baudRate = 9600; break;
                    case 1: baudRate = 19200; break;
                    case 2: baudRate = 38400; break;
                    case 3: baudRate = 115200; break;
                    default: baudRate = 115200; break;
                }

                // With no port name, nothing is opened or closed. The LED below still reflects
                // FlagConnect.
                if (this.CombNum.Text != "")
                {
                    this.SeriPort.PortName = this.CombNum.Text.Trim();
                    this.SeriPort.BaudRate = baudRate;
                    this.SeriPort.StopBits = System.IO.Ports.StopBits.One;
                    this.SeriPort.DataBits = 8;
                    this.SeriPort.Parity = System.IO.Ports.Parity.None;
                    try
                    {
                        this.SeriPort.Open();
                        this.ButtStartLink.Text = "Close the serial port";
                        FlagConnect = 1;
                    }
                    catch (Exception)
                    {
                        // The port is closed after a failed Open, and the return leaves the LED as
                        // it was.
                        SeriPort.Close();
                        System.Windows.Forms.MessageBox.Show("    The serial port is invalid or  occupied！    ", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            else
            {
                if (this.CombNum.Text != "")
                {
                    try
                    {
                        this.SeriPort.Close();
                        FlagConnect = 0;
                        this.ButtStartLink.Text = "Open the serial port";
                    }
                    catch (Exception)
                    {
                        System.Windows.Forms.MessageBox.Show("    Error closing serial port！       ", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return;
                    }
                }
            }

            // The LED follows FlagConnect, which is set only by a successful Open or Close.
            if (FlagConnect == 1)
            {
                ComLed.BackColor = System.Drawing.Color.Lime;
            }
            else
            {
                ComLed.BackColor = System.Drawing.Color.DimGray;
            }
        }

        private void CombNum_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComNum = (byte)this.CombNum.SelectedIndex;
        }

        private void CombBaud_SelectedIndexChanged(object sender, EventArgs e)
        {
            BaudRateIndex = (byte)this.CombBaud.SelectedIndex;
        }

        private void Main_Load(object sender, EventArgs e)
        {
            // The timers are enabled and then stopped, so only received data starts them.
            TimerTimeOut.Enabled = true;
            TimerTimeOut.Stop();
            TimerBusBusy.Enabled = true;
            TimerBusBusy.Stop();
            // Setting the index raises CombBaud_SelectedIndexChanged, which sets BaudRateIndex to
            // 3 before any port is opened.
            this.CombBaud.SelectedIndex = 3;
            SeriPortCheck();
            Config_Load();
        }

        /// <summary>
        /// Config.xml is read from the current directory. Each child of Config/ProductType adds its
        /// ProdType attribute as a display name and its inner text as a hex code. Any failure,
        /// including a missing attribute, shrinks the window to height 350.
        /// </summary>
        private void Config_Load()
        {
            int i = 0;
            CommType.Items.Clear();
            gProductTypeList.Clear();
            try
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                // No external DTD or entity is fetched while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(".\\Config.xml");
                System.Xml.XmlNodeList nodeList = xmlDoc.SelectNodes("Config/ProductType");
                foreach (System.Xml.XmlNode node in nodeList)
                {
                    System.Xml.XmlElement xe = (System.Xml.XmlElement)node;
                    System.Xml.XmlNodeList nodeLists = xe.ChildNodes;
                    for (i = 0; i < nodeLists.Count; i++)
                    {
                        CommType.Items.Add(nodeLists.Item(i).Attributes["ProdType"].Value);
                        gProductTypeList.Add(nodeLists.Item(i).InnerText);
                    }
                }

                // Selecting index 0 raises CommType_SelectedIndexChanged, which sets
                // gProductTypeGen.
                if (CommType.Items.Count != 0)
                {
                    CommType.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {
                this.Height = 350;
            }
        }
        #endregion

        private void ButtSelectXprg_Click(object sender, EventArgs e)
        {
            // The dialog's FileName becomes the file served during the update and read by
            // ButtStarUpdate_Click.
            OpenXprgFile.ShowDialog();
            TextBoxXprgFile.Text = OpenXprgFile.FileName;
            gFilePath = OpenXprgFile.FileName;
        }

        private void ButtSelectHex_Click(object sender, EventArgs e)
        {
            OpenHexFile.ShowDialog();
            TextBoxHexFile.Text = OpenHexFile.FileName;
        }

        private void ButtGenXprg_Click(object sender, EventArgs e)
        {
            // The encrypt step runs only if the hex checksum passes. The success box shows only
            // when both calls return true, and the product code comes from the CommType selection.
            PrgFilesDeal PrgDeal = new PrgFilesDeal();
            bool Result=false;
            Result = PrgDeal.HexCheckSum(TextBoxHexFile.Text);
            if (Result == true)
            {
                Result = PrgDeal.FileEncrypt(TextBoxHexFile.Text, this.gProductTypeGen);
                if (Result == true)
                {
                    System.Windows.Forms.MessageBox.Show("      Succeeded in generating the burning file！     ", "Notice", System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information );
                }
            }
        }

        private void ButtStarUpdate_Click(object sender, EventArgs e)
        {
            // The update needs an open port. The file's last four bytes give gProductType, and
            // everything before them counts as program data.
            byte[] typeBytes = new byte[4];
            if (FlagConnect == 1)
            {
                try
                {
                    System.IO.FileInfo fi = new System.IO.FileInfo(gFilePath);
                    // A 1028-byte file gives 1024 data bytes, and the type sits at bytes
                    // 1024..1027.
                    gPrgDataLength = fi.Length - 4;
                    using (System.IO.FileStream M_FileStream = new System.IO.FileStream(gFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        M_FileStream.Seek(gPrgDataLength, System.IO.SeekOrigin.Begin);
                        M_FileStream.Read(typeBytes, 0, 4);
                        // Big-endian: bytes 12 34 56 78 give 0x12345678.
                        gProductType = (((uint)typeBytes[0] << 24) & 0XFF000000) + (((uint)typeBytes[1] << 16) & 0X00FF0000) + (((uint)typeBytes[2] << 8) & 0X0000FF00) + ((uint)typeBytes[3] & 0X000000FF);
                    }      

                    gPrgDataSendNum = 0;
                    ProgBarStep.Value = 25;
                    RadioStep1.Checked = true;
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message,"Warning", System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Warning );
                    gFlagUpdate = false;
                    return;
                }
                // The flag is set only after the file has been read. TimerDisp_Tick then starts
                // sending StartUpdate, and received frames are processed.
                gFlagUpdate = true;
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("     Please  confirm the communication is normal!      ", "Notice", System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information );
            }
        }

        private void ButtForceStopUpdate_Click(object sender, EventArgs e)
        {
            // Once the flag is cleared, received frames are ignored and StartUpdate stops. The
            // bars and the step marks reset to zero.
            gFlagUpdate = false;
            gPrgDataSendNum = 0;
            ProBarPersent.Value = 0;
            ProgBarStep.Value = 0;
            RadioStep0.Checked = true;
        }

        private void CommType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The code is parsed as base 16, so "1A" gives 26. A malformed entry throws.
            gProductTypeGen = Convert.ToUInt32((string)gProductTypeList[CommType.SelectedIndex],16);
        }

        private void TimerDisp_Tick(object sender, EventArgs e)
        {
            double percent = 0.0;
            
            // StartUpdate goes out on every fifth tick, and only while the bus is quiet, the port
            // is open and an update runs.
            gTimerSend++;
            if (gTimerSend >= 5)
            {
                gTimerSend = 0;
                //发送升级命令
                if (gFlagBusBusy == false)
                {
                    if ((FlagConnect == 1) && (gFlagUpdate == true))
                    {
                        try
                        {
                            SeriPort.Write(StartUpdate, 0, StartUpdate.Length);
                        }
                        catch (Exception)
                        {
                            // The update stops when StartUpdate cannot be written, and the return
                            // skips the progress update.
                            System.Windows.Forms.MessageBox.Show("    Failed to send program burning command!     ", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            gFlagUpdate = false;
                            return;
                        }
                    }
                }
            }


            if (gFlagUpdate == true)
            {
                // The 0.00001 keeps the division finite when the data length is zero. For 996 of
                // 1000 bytes the percent is 99.6, which snaps to 100.
                percent = ((double)gPrgDataSendNum * 100) / (gPrgDataLength + 0.00001);

                if (percent > 99.5)
                {
                    percent = 100;
                }

                // The cast truncates, so 75.9 shows as 75.
                ProBarPersent.Value = (int)percent;
            }
        }
    }
}
