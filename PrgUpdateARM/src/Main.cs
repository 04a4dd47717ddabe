/*
 * Runs a Windows Forms tool that sends a program file to a device over a serial port, and that
 * also builds program files from HEX files. Once the port is open and programming has started,
 * TimerDisp_Tick repeatedly broadcasts the StartUpdate frame while the bus is quiet.
 * SeriPort_DataReceived collects 11-byte request frames, and DataProcess answers a product-type
 * handshake and then serves each requested chunk of the file. Reception and progress fields are
 * written on the serial event thread and read by the UI timers, with UI changes marshalled through
 * BeginInvoke. Stop and the stop button reset the same flags to end a session.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Xml;

namespace PrgUpdateARM
{
	public partial class Main : Form
	{
		/// <summary>
		/// Address this tool puts as the source of every frame it sends; received frames are acted
		/// on only when their destination byte equals it.
		/// </summary>
		private const int MY_ADDR = 254;
		/// <summary>
		/// Size of every request frame: source, destination, 2-byte state, 4-byte offset, 1-byte
		/// length and 2-byte CRC.
		/// </summary>
		private const int QUERY_LEN = 11;
		/// <summary>
		/// Size of the transmit buffer; a data reply takes the chunk length plus 5 bytes, so chunks
		/// of up to 16 bytes fit.
		/// </summary>
		private const int TX_BUFF_LEN = 21;

		/// <summary>
		/// Fixed frame sent on every fifth TimerMain tick while programming is active and the bus
		/// is idle; it goes out as-is, with no computed CRC.
		/// </summary>
		private byte[] StartUpdate = new byte[] { 254, 1, 170, 170, 1, 2, 3, 4, 5, 170, 0, 85, 1, 2, 3, 4, 5, 85, 85, 179, 164 };
		private byte FlagConnect = 0;
		private byte BaudRateIndex = 0;
		private byte ComNum = 0;
		private byte gTargetAddr = 0;
		/// <summary>
		/// Product type expected from the device; ButtStarUpdate_Click replaces it with the last
		/// four bytes of the chosen file.
		/// </summary>
		private uint gProductType = 0xAA000001;
		private byte[] gTx_SciBuff = new byte[TX_BUFF_LEN];
		private byte[] gRx_SciBuff = new byte[QUERY_LEN];
		/// <summary>
		/// Number of bytes collected into gRx_SciBuff for the current frame; it is reset after each
		/// complete frame and by TimerTimeOut.
		/// </summary>
		private ushort gRxLength = 0;
		private string gFilePath = "";
		private bool gFlagUpdate = false;
		/// <summary>
		/// Set while bytes have arrived within the last TimerBusBusy interval, which holds off the
		/// StartUpdate broadcast.
		/// </summary>
		private bool gFlagBusBusy = false;
		private uint gTimerSend = 0;
		/// <summary>
		/// Last state word from a valid frame; TimerDisp_Tick maps it to the step indicators.
		/// </summary>
		private ushort gProgUpdateState = 0;
		/// <summary>
		/// Number of program bytes, which is the file length minus the trailing 4-byte product
		/// type.
		/// </summary>
		private long gPrgDataLength = 0;
		/// <summary>
		/// End offset of the last chunk served; progress is this value divided by gPrgDataLength.
		/// </summary>
		private long gPrgDataSendNum = 0;
		/// <summary>
		/// Product type used when generating a program file, parsed from the hex text stored for
		/// the selected model.
		/// </summary>
		private uint gProductTypeGen = 0;
		private ArrayList gProductTypeList = new ArrayList();

		public Main()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Runs on the serial port's worker thread. Marking the bus busy here and restarting both
		/// timers on the UI thread means the 180 ms timeout fires only after a gap in traffic, and
		/// the broadcast waits 300 ms after the last byte.
		/// </summary>
		private void SeriPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			gFlagBusBusy = true;
			this.BeginInvoke(new EventHandler((s, args) =>
			{
				TimerTimeOut.Stop();
				TimerTimeOut.Start();
				TimerBusBusy.Stop();
				TimerBusBusy.Start();
			}));
			DataProcess();
		}

		private void DataProcess()
		{
			SciProgUpdate frame = new SciProgUpdate();
			ushort i = 0;
			CrcCheck crc = new CrcCheck();
			uint productType = 0;

			if (!gFlagUpdate || !SeriPort.IsOpen)
			{
				return;
			}

			byte[] oneByte = new byte[1];
			// Reads one byte at a time and stops at 11, so bytes of a following frame stay in the
			// driver buffer for the next DataReceived event.
			while (SeriPort.BytesToRead >= 1)
			{
				SeriPort.Read(oneByte, 0, 1);
				// A buffer left full by an earlier call is refilled from the start.
				if (gRxLength >= QUERY_LEN)
				{
					gRxLength = 0;
				}
				gRx_SciBuff[gRxLength] = oneByte[0];
				gRxLength++;
				if (gRxLength >= QUERY_LEN)
				{
					gRxLength = QUERY_LEN;
					break;
				}
			}

			if (gRxLength == QUERY_LEN)
			{
				frame.Rx_SrcAddr = gRx_SciBuff[0];
				frame.Rx_DstAddr = gRx_SciBuff[1];
				frame.Rx_State = (ushort)((gRx_SciBuff[2] << 8) + gRx_SciBuff[3]);
				// The offset is big-endian, so bytes 00 00 01 00 give 256; the CRC is stored low
				// byte first.
				frame.Rx_OffsetAddr = ((uint)gRx_SciBuff[4] << 24) + ((uint)gRx_SciBuff[5] << 16) + ((uint)gRx_SciBuff[6] << 8) + gRx_SciBuff[7];
				frame.Rx_Length = gRx_SciBuff[8];
				frame.Rx_Crc16 = (ushort)((gRx_SciBuff[10] << 8) + gRx_SciBuff[9]);

				// The CRC covers the first 9 bytes; a frame with a bad CRC or another destination
				// is ignored, but the buffer is still cleared below.
				crc.App_CRC_Check(gRx_SciBuff, (ushort)(gRx_SciBuff.Length - 2));
				if (crc.u16_Crc == frame.Rx_Crc16 && frame.Rx_DstAddr == MY_ADDR)
				{
					gProgUpdateState = frame.Rx_State;
					// Handshake: the device reports its product type in the offset field. Only a
					// match with the file's type makes the frame's source the target and sends the
					// 21-byte acknowledgement.
					if (frame.Rx_State == 0x55AA)
					{
						productType = frame.Rx_OffsetAddr;
						if (productType == gProductType)
						{
							gTargetAddr = frame.Rx_SrcAddr;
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
							gTx_SciBuff[11] = 170;
							gTx_SciBuff[12] = (byte)((gProductType >> 24) & 0xFF);
							gTx_SciBuff[13] = (byte)((gProductType >> 16) & 0xFF);
							gTx_SciBuff[14] = (byte)((gProductType >> 8) & 0xFF);
							gTx_SciBuff[15] = (byte)(gProductType & 0xFF);
							gTx_SciBuff[16] = 0;
							gTx_SciBuff[17] = 170;
							gTx_SciBuff[18] = 85;
							// CRC over bytes 0 to 18, appended low byte then high byte.
							crc.App_CRC_Check(gTx_SciBuff, 19);
							gTx_SciBuff[19] = crc.u8_CRC_L;
							gTx_SciBuff[20] = crc.u8_CRC_H;
							try
							{
								SeriPort.Write(gTx_SciBuff, 0, TX_BUFF_LEN);
							}
							catch (Exception)
							{
								gRxLength = 0;
								gFlagUpdate = false;
								gProgUpdateState = 0;
								Stop();
							}
						}
						else
						{
							// On a mismatch the session ends; the message box is shown through
							// BeginInvoke because this code runs on the serial thread.
							this.BeginInvoke(new EventHandler((s, args) =>
							{
								MessageBox.Show(" Unmatched product model, please confirm the program file is correct！ ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}));
							gFlagUpdate = false;
							gRxLength = 0;
							gProgUpdateState = 0;
							Stop();
						}
					}
					else if (frame.Rx_SrcAddr == gTargetAddr && frame.Rx_State <= 0xAF && frame.Rx_State != 0x10)
					{
						// Data request from the current target, for any state up to 0xAF except
						// 0x10: reads Rx_Length bytes at the requested file offset and replies
						// with addresses, length, data and CRC.
						try
						{
							using (FileStream fs = new FileStream(gFilePath, FileMode.Open, FileAccess.Read))
							{
								fs.Seek(frame.Rx_OffsetAddr, SeekOrigin.Begin);
								fs.Read(frame.Data, 0, frame.Rx_Length);
								gTx_SciBuff[0] = MY_ADDR;
								gTx_SciBuff[1] = gTargetAddr;
								gTx_SciBuff[2] = frame.Rx_Length;
								for (i = 0; i < frame.Rx_Length; i++)
								{
									gTx_SciBuff[i + 3] = frame.Data[i];
								}
								crc.App_CRC_Check(gTx_SciBuff, (ushort)(frame.Rx_Length + 3));
								gTx_SciBuff[frame.Rx_Length + 3] = crc.u8_CRC_L;
								gTx_SciBuff[frame.Rx_Length + 4] = crc.u8_CRC_H;
								try
								{
									SeriPort.Write(gTx_SciBuff, 0, frame.Rx_Length + 5);
								}
								catch (Exception)
								{
									gRxLength = 0;
									gFlagUpdate = false;
									gProgUpdateState = 0;
									Stop();
								}
								// Records the end of this chunk for the progress bar; offset 256
								// with length 16 gives 272.
								gPrgDataSendNum = frame.Rx_OffsetAddr + frame.Rx_Length;
							}
						}
						catch (Exception)
						{
							this.BeginInvoke(new EventHandler((s, args) =>
							{
								MessageBox.Show("     Error reading source file！  ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}));
							gRxLength = 0;
							gFlagUpdate = false;
							gProgUpdateState = 0;
							Stop();
						}
					}
				}
				// Every complete frame, valid or not, restarts collection.
				gRxLength = 0;
			}
			else if (gRxLength > QUERY_LEN)
			{
				gRxLength = 0;
			}
		}

		/// <summary>
		/// Fires 180 ms after the last received chunk; dropping the partial frame and the driver's
		/// input buffer lets reception restart at the next frame start.
		/// </summary>
		private void TimerTimeOut_Tick(object sender, EventArgs e)
		{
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

		/// <summary>
		/// Ends the busy period 300 ms after the last received data, so TimerDisp_Tick may
		/// broadcast again.
		/// </summary>
		private void TimerBusBusy_Tick(object sender, EventArgs e)
		{
			TimerBusBusy.Stop();
			gFlagBusBusy = false;
		}

		/// <summary>
		/// Fills the port list with the names the system reports and selects the first one.
		/// </summary>
		private void SeriPortCheck()
		{
			string[] portNames = SerialPort.GetPortNames();
			foreach (string portName in portNames)
			{
				CombNum.Items.Add(portName);
			}
			if (CombNum.Items.Count != 0)
			{
				CombNum.SelectedIndex = 0;
			}
			else
			{
				MessageBox.Show("   No available serial port found！  ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Opens or closes the port depending on the button caption. The baud rate follows CombBaud
		/// index 0 to 3, and any other index falls back to 115200. With no port selected, only the
		/// indicator colour is refreshed.
		/// </summary>
		private void ButtStartLink_Click(object sender, EventArgs e)
		{
			int baudRate = 115200;
			if (ButtStartLink.Text == "Open the serial port")
			{
				switch (BaudRateIndex)
				{
					case 0:
						baudRate = 9600;
						break;
					case 1:
						baudRate = 19200;
						break;
					case 2:
						baudRate = 38400;
						break;
					case 3:
						baudRate = 115200;
						break;
					default:
						baudRate = 115200;
						break;
				}
				if (CombNum.Text != "")
				{
					SeriPort.PortName = CombNum.Text.Trim();
					SeriPort.BaudRate = baudRate;
					SeriPort.StopBits = StopBits.One;
					SeriPort.DataBits = 8;
					SeriPort.Parity = Parity.None;
					try
					{
						SeriPort.Open();
						ButtStartLink.Text = "Close the serial port";
						FlagConnect = 1;
					}
					catch (Exception)
					{
						SeriPort.Close();
						MessageBox.Show(" The serial port is invalid or  occupied！ ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
			}
			else
			{
				if (CombNum.Text != "")
				{
					try
					{
						SeriPort.Close();
						FlagConnect = 0;
						ButtStartLink.Text = "Open the serial port";
					}
					catch (Exception)
					{
						MessageBox.Show("           Error closing serial port！       ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
				}
			}

			if (FlagConnect == 1)
			{
				ComLed.BackColor = Color.Lime;
			}
			else
			{
				ComLed.BackColor = Color.DimGray;
			}
		}

		private void CombNum_SelectedIndexChanged(object sender, EventArgs e)
		{
			ComNum = (byte)CombNum.SelectedIndex;
		}

		private void CombBaud_SelectedIndexChanged(object sender, EventArgs e)
		{
			BaudRateIndex = (byte)CombBaud.SelectedIndex;
		}

		private void Main_Load(object sender, EventArgs e)
		{
			// Enabling and then stopping leaves both timers idle until SeriPort_DataReceived
			// starts them; index 3 selects 115200 baud.
			TimerTimeOut.Enabled = true;
			TimerTimeOut.Stop();
			TimerBusBusy.Enabled = true;
			TimerBusBusy.Stop();
			CombBaud.SelectedIndex = 3;
			SeriPortCheck();
			Config_Load();
		}

		private void Main_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Ends the whole process, including the serial event thread.
			Environment.Exit(0);
		}

		/// <summary>
		/// Each child of Config/ProductType adds its ProdType attribute to CommType and its text to
		/// gProductTypeList at the same index, which CommType_SelectedIndexChanged relies on. If
		/// Config.xml cannot be read or parsed, the form is shrunk to 350 pixels, which hides the
		/// generation groups placed lower on the form.
		/// </summary>
		private void Config_Load()
		{
			CommType.Items.Clear();
			gProductTypeList.Clear();
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(".\\Config.xml");
				XmlNodeList productNodes = doc.SelectNodes("Config/ProductType");
				foreach (XmlNode node in productNodes)
				{
					XmlElement element = (XmlElement)node;
					XmlNodeList children = element.ChildNodes;
					for (int i = 0; i < children.Count; i++)
					{
						CommType.Items.Add(children.Item(i).Attributes["ProdType"].Value);
						gProductTypeList.Add(children.Item(i).InnerText);
					}
				}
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

		private void ButtSelectXprg_Click(object sender, EventArgs e)
		{
			OpenAprgFile.ShowDialog();
			TextBoxXprgFile.Text = OpenAprgFile.FileName;
			gFilePath = OpenAprgFile.FileName;
		}

		private void ButtSelectHex_Click(object sender, EventArgs e)
		{
			OpenHexFile.ShowDialog();
			TextBoxHexFile.Text = OpenHexFile.FileName;
		}

		private void ButtGenXprg_Click(object sender, EventArgs e)
		{
			PrgFilesDeal filesDeal = new PrgFilesDeal();
			bool result = filesDeal.HexCheckSumAndEncrypt(TextBoxHexFile.Text, gProductTypeGen);
			if (result)
			{
				MessageBox.Show(" Succeeded in generating the burning file！  ", "Notice", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void ButtStarUpdate_Click(object sender, EventArgs e)
		{
			byte[] typeBytes = new byte[4];
			gFlagBusBusy = false;
			gProgUpdateState = 0;
			if (FlagConnect == 1)
			{
				try
				{
					FileInfo fileInfo = new FileInfo(gFilePath);
					// The last 4 bytes hold the product type, big-endian: a 1028-byte file gives
					// 1024 data bytes and reads the type from offsets 1024 to 1027.
					gPrgDataLength = fileInfo.Length - 4;
					using (FileStream fs = new FileStream(gFilePath, FileMode.Open, FileAccess.Read))
					{
						fs.Seek(gPrgDataLength, SeekOrigin.Begin);
						fs.Read(typeBytes, 0, 4);
						gProductType = ((uint)typeBytes[0] << 24) | ((uint)typeBytes[1] << 16) | ((uint)typeBytes[2] << 8) | typeBytes[3];
					}
					gPrgDataSendNum = 0;
					ProgBarStep.Value = 25;
					RadioStep1.Checked = true;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					gFlagUpdate = false;
					return;
				}
				// Set only after the file has been read, so the broadcast in TimerDisp_Tick starts
				// on its next fifth tick.
				gFlagUpdate = true;
			}
			else
			{
				MessageBox.Show("   Please confirm the communication is normal!      ", "Notice", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void ButtForceStopUpdate_Click(object sender, EventArgs e)
		{
			gFlagUpdate = false;
			gPrgDataSendNum = 0;
			ProBarPersent.Value = 0;
			ProgBarStep.Value = 0;
			RadioStep0.Checked = true;
			gFlagBusBusy = false;
			gProgUpdateState = 0;
		}

		/// <summary>
		/// Resets the session on the UI thread, so it can be called from DataProcess on the serial
		/// thread.
		/// </summary>
		private void Stop()
		{
			this.BeginInvoke(new EventHandler((s, args) =>
			{
				gFlagUpdate = false;
				gPrgDataSendNum = 0;
				ProBarPersent.Value = 0;
				ProgBarStep.Value = 0;
				RadioStep0.Checked = true;
				gFlagBusBusy = false;
				gProgUpdateState = 0;
			}));
		}

		private void CommType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Parses the model's text as hexadecimal, so "AA000001" gives 0xAA000001.
			gProductTypeGen = Convert.ToUInt32((string)gProductTypeList[CommType.SelectedIndex], 16);
		}

		/// <summary>
		/// TimerMain keeps the default 100 ms interval, so the broadcast goes out about every 500
		/// ms.
		/// </summary>
		private void TimerDisp_Tick(object sender, EventArgs e)
		{
			double percent = 0d;
			gTimerSend++;
			if (gTimerSend >= 5u)
			{
				gTimerSend = 0;
				if (!gFlagBusBusy && FlagConnect == 1 && gFlagUpdate)
				{
					try
					{
						SeriPort.Write(StartUpdate, 0, StartUpdate.Length);
					}
					catch (Exception)
					{
						Stop();
						MessageBox.Show("   Failed to send program burning command  ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
						gFlagUpdate = false;
						return;
					}
				}
			}

			if (gFlagUpdate)
			{
				// The 1e-05 keeps the division finite when the length is 0. For example, 1000 of
				// 1024 bytes gives 97.66, shown as 97, and anything above 99.5 shows as 100.
				percent = gPrgDataSendNum * 100d / (gPrgDataLength + 1e-05);
				if (percent > 99.5)
				{
					percent = 100d;
				}
				ProBarPersent.Value = (int)percent;
			}

			if (gFlagUpdate)
			{
				this.BeginInvoke(new EventHandler((s, args) =>
				{
					LblState.Text = gProgUpdateState.ToString("X2");
					// 0x55AA is the handshake state, 3 or 4 selects the fourth step indicator, and
					// 0x10 completes the session and clears gFlagUpdate; other states leave the
					// display unchanged.
					switch (gProgUpdateState)
					{
						case 0x55AA:
							ProgBarStep.Value = 50;
							RadioStep2.Checked = true;
							break;
						case 3:
						case 4:
							ProgBarStep.Value = 75;
							RadioStep3.Checked = true;
							break;
						case 0x10:
							ProgBarStep.Value = 100;
							RadioStep4.Checked = true;
							gFlagUpdate = false;
							MessageBox.Show("      Program burned successfully！     ", "Notice", MessageBoxButtons.OK, MessageBoxIcon.Information);
							break;
						default:
							break;
					}
				}));
			}
		}

		private void ButtSelectFactoryBoot_Click(object sender, EventArgs e)
		{
			OpenBoot4Factory.ShowDialog();
			TextBoxFactoryBoot.Text = OpenBoot4Factory.FileName;
		}

		private void ButtSelectFactoryApp_Click(object sender, EventArgs e)
		{
			OpenApp4Factory.ShowDialog();
			TextBoxFactoryApp.Text = OpenApp4Factory.FileName;
		}

		private void ButtGenFactoryPrg_Click(object sender, EventArgs e)
		{
			PrgFilesDeal filesDeal = new PrgFilesDeal();
			// Combines the bootloader and application HEX files chosen above; a false result shows
			// no message here.
			bool result = filesDeal.CombineProg(TextBoxFactoryBoot.Text, TextBoxFactoryApp.Text);
			if (result)
			{
				MessageBox.Show("                  出厂程序合成功！                  ", "Notice", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
	}
}
