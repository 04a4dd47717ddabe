using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PrgUpdate.Tests
{
    /// <summary>
    /// Reaches the forms' own controls and fields, and pumps the message loop with a time limit.
    /// </summary>
    static class Ui
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static void SetField(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);
        }

        public static void Click(Form form, string button)
        {
            Field<Button>(form, button).PerformClick();
        }

        /// <summary>Runs the message loop until done() holds or the time is up.</summary>
        public static bool PumpUntil(Func<bool> done, int seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(5);
            }
            return true;
        }
    }

    /// <summary>
    /// The burning files: each holds 16-byte AES blocks, then the product code in 4 plain bytes.
    /// </summary>
    static class BurningFile
    {
        public static string NewHexPath()
        {
            return System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".hex");
        }

        /// <summary>
        /// Runs a file job on a copy of the file with an upper-case extension, as Windows often
        /// gives it, checks that the copy stays as it is and returns the copy's path.
        /// </summary>
        public static string JobOnUpperCaseCopy(string path, Func<string, bool> job)
        {
            string upper = System.IO.Path.ChangeExtension(NewHexPath(), ".HEX");
            System.IO.File.Copy(path, upper);
            using (new MessageBoxes())
            {
                Xunit.Assert.True(job(upper));
            }
            Xunit.Assert.Equal(System.IO.File.ReadAllBytes(path), System.IO.File.ReadAllBytes(upper));
            return upper;
        }

        /// <summary>The decrypted blocks of the file, then its last 4 plain bytes.</summary>
        public static List<byte[]> Decrypted(string path, Func<byte[], byte[]> decrypt)
        {
            byte[] file = System.IO.File.ReadAllBytes(path);
            List<byte[]> blocks = new List<byte[]>();
            for (int offset = 0; offset + 16 <= file.Length; offset += 16)
            {
                blocks.Add(decrypt(file.Skip(offset).Take(16).ToArray()));
            }
            blocks.Add(file.Skip(file.Length / 16 * 16).ToArray());
            return blocks;
        }
    }

    /// <summary>
    /// Closes each message box that opens on the creating thread while in use, and keeps its
    /// text. Under Mono a message box is a form in Application.OpenForms, and its modal loop
    /// runs this timer.
    /// </summary>
    sealed class MessageBoxes : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 20 };

        public MessageBoxes()
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    Texts.Add(Ui.Field<string>(box, "msgbox_text").Trim());
                    box.Close();
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
