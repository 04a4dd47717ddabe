/*
 * Drives each program's Main form end to end against the Board process on a pseudo-terminal.
 * StartBoard launches the board and waits for its /dev/ttyUSB link, Create builds the form, and
 * StartProgramming opens the port and starts the update. The test then pumps the message loop
 * until the board exits and the expected message boxes appear. The board saves what it received,
 * so the image can be compared with the file. CleanUp kills the board, removes the link and
 * retires the form whatever the outcome.
 */
extern alias arm;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace PrgUpdate.Tests
{
    /// <summary>
    /// Programs the board stand-in (stubs/Board) on a pseudo-terminal through each program's own
    /// form, with DataReceived raised as the launcher (stubs/SerialEvents) raises it. The test run
    /// needs stubs/ptymodem.so in LD_PRELOAD and a display.
    /// </summary>
    public class SerialProgrammingTests
    {
        /// <summary>
        /// This is the number of image bytes the board asks for before the 4-byte product code.
        /// With 16-byte requests that is 6 full blocks and one of 4 bytes; for PrgUpdate these are
        /// requested as 8 words and then 2 words.
        /// </summary>
        private const int ImageLength = 100;

        private static Form Create(string program)
        {
            // The programs read Config.xml from the working folder, as beside their exe.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Main here is PrgUpdate's form; the ARM one is reached through the arm alias.
            return program == "PrgUpdate" ? (Form)new Main() : new arm::PrgUpdateARM.Main();
        }

        private static Process StartBoard(string link, string productCode, string program, string output)
        {
            // Passing "words" or "bytes" makes the board count offsets and lengths the way each
            // program does.
            Process board = Process.Start(new ProcessStartInfo("mono",
                string.Join(" ", "Board.exe", link, productCode, ImageLength, program == "PrgUpdate" ? "words" : "bytes", output))
            {
                UseShellExecute = false,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            });
            // The board creates the link only once its pseudo-terminal is ready, so the link's
            // existence means the port can be opened.
            Assert.True(Ui.PumpUntil(() => File.Exists(link), 20), "the board's port did not appear");
            return board;
        }

        private static string FileWithProductCode()
        {
            string path = Path.GetTempFileName();
            // Byte i is i*37+11 mod 256 (11, 48, 85, and so on), so a block taken from the wrong
            // offset shows up in the comparison. The product code 0xAA000001 follows, high byte
            // first.
            byte[] content = Enumerable.Range(0, ImageLength).Select(i => (byte)(i * 37 + 11))
                .Concat(new byte[] { 0xAA, 0x00, 0x00, 0x01 }).ToArray();
            File.WriteAllBytes(path, content);
            return path;
        }

        /// <summary>Shows the form, opens the board's port and clicks Start programming.</summary>
        private static void StartProgramming(Form form, string link, string file)
        {
            form.Show();
            ComboBox ports = Ui.Field<ComboBox>(form, "CombNum");
            ports.SelectedItem = link;
            Ui.Click(form, "ButtStartLink");
            // The file path is set directly in the field the program reads and in the text box it
            // shows.
            Ui.SetField(form, "gFilePath", file);
            Ui.Field<TextBox>(form, "TextBoxXprgFile").Text = file;
            // Mono never raises DataReceived, so Watch raises it from a background thread until
            // the form is disposed. Without it the program would never see the board's answers.
            new Thread(() => SerialEvents.Watch(form)) { IsBackground = true }.Start();
            Ui.Click(form, "ButtStarUpdate");
        }

        private static void CleanUp(Form form, Process board, string link)
        {
            if (!board.HasExited)
            {
                // A killed board never reaches its own finally block, so the link is deleted here
                // as well.
                board.Kill();
            }
            File.Delete(link);
            form.Hide();
            // 002's Main_FormClosed ends the process: the form is hidden, not closed.
            if (form is Main)
            {
                // Disposing the PrgUpdate form also ends its Watch loop; the ARM form is only
                // hidden, so its background Watch thread keeps polling.
                form.Dispose();
            }
        }

        [Theory]
        [InlineData("PrgUpdate", "/dev/ttyUSB71")]
        [InlineData("PrgUpdateARM", "/dev/ttyUSB72")]
        public void StartsOpensThePortAndProgramsTheBoard(string program, string link)
        {
            string file = FileWithProductCode();
            string output = file + ".received";
            Process board = StartBoard(link, "AA000001", program, output);
            Form form = Create(program);
            using (MessageBoxes boxes = new MessageBoxes())
            {
                try
                {
                    // Start: the board's port among the serial ports, the products of Config.xml.
                    form.Show();
                    // Mono lists /dev/ttyUSB* names, so the board's link must appear among the
                    // ports.
                    Assert.Contains(link, Ui.Field<ComboBox>(form, "CombNum").Items.Cast<string>());
                    string[] products = XDocument.Load("Config.xml").Root.Element("ProductType").Elements()
                        .Select(product => (string)product.Attribute("ProdType")).ToArray();
                    // The product list must equal the ProdType attributes under Config.xml's
                    // ProductType, in the same order.
                    Assert.Equal(products, Ui.Field<ComboBox>(form, "CommType").Items.Cast<string>());

                    // Start programming with the port closed is refused.
                    Ui.Click(form, "ButtStarUpdate");
                    // The refusal arrives as a message box, which MessageBoxes records and closes
                    // while the loop is pumped.
                    Assert.True(Ui.PumpUntil(() => boxes.Texts.Count == 1, 10));
                    Assert.Contains("confirm the communication is normal!", boxes.Texts[0]);

                    StartProgramming(form, link, file);
                    Assert.Equal(Color.Lime, Ui.Field<Label>(form, "ComLed").BackColor);
                    Assert.Equal("Close the serial port", Ui.Field<Button>(form, "ButtStartLink").Text);

                    // Both must happen within 60 s. The board exits with 0 only after it has sent
                    // state 0x10 and written what it received.
                    Assert.True(Ui.PumpUntil(() => board.HasExited && boxes.Texts.Count == 2, 60), "programming did not finish");
                    Assert.Equal(0, board.ExitCode);
                    // The board must have received exactly the image, without the trailing product
                    // code.
                    Assert.Equal(File.ReadAllBytes(file).Take(ImageLength), File.ReadAllBytes(output));
                    Assert.Contains("Program burned successfully", boxes.Texts[1]);
                    Assert.True(Ui.Field<RadioButton>(form, "RadioStep4").Checked);
                    Assert.Equal(100, Ui.Field<ProgressBar>(form, "ProgBarStep").Value);

                    // While an update runs, the port's receive thread hands its work to the form and waits
                    // for none: .NET's Close, clicked while the board still sends, waits for that thread.
                    Thread receive = new Thread(() => form.GetType().GetMethod("SeriPort_DataReceived", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(form, new object[] { null, null })) { IsBackground = true };
                    // With gFlagUpdate set, the handler runs on a thread of its own while the UI
                    // thread blocks in Join without pumping. A handler that waited for the form
                    // would therefore miss the 5-second limit.
                    Ui.SetField(form, "gFlagUpdate", true);
                    receive.Start();
                    Assert.True(receive.Join(5000), "the receive thread waits for the form");
                    // The flag is reset before the port is closed below.
                    Ui.SetField(form, "gFlagUpdate", false);

                    // Closing the port turns the LED and the button back.
                    Ui.Click(form, "ButtStartLink");
                    Assert.Equal(Color.DimGray, Ui.Field<Label>(form, "ComLed").BackColor);
                    Assert.Equal("Open the serial port", Ui.Field<Button>(form, "ButtStartLink").Text);
                }
                finally
                {
                    // CleanUp runs even when an assertion fails, so no board process or link
                    // outlives the case.
                    CleanUp(form, board, link);
                }
            }
        }

        [Theory]
        [InlineData("PrgUpdate", "/dev/ttyUSB73")]
        [InlineData("PrgUpdateARM", "/dev/ttyUSB74")]
        public void RefusesABoardOfAnotherProductModel(string program, string link)
        {
            string file = FileWithProductCode();
            // The board reports 0xAA000002, while the file ends with 0xAA000001.
            Process board = StartBoard(link, "AA000002", program, file + ".received");
            Form form = Create(program);
            using (MessageBoxes boxes = new MessageBoxes())
            {
                try
                {
                    StartProgramming(form, link, file);
                    // Once the program refuses, the board gets no 'S' reply within its 3-second
                    // wait and exits with 1; 30 s are allowed in all.
                    Assert.True(Ui.PumpUntil(() => board.HasExited && boxes.Texts.Count == 1, 30), "no answer to the board");
                    Assert.Contains("Unmatched product model", boxes.Texts[0]);
                    Assert.Equal(1, board.ExitCode);
                    // The board quits before it writes its output, so no .received file may
                    // appear.
                    Assert.False(File.Exists(file + ".received"));
                }
                finally
                {
                    CleanUp(form, board, link);
                }
            }
        }
    }
}
