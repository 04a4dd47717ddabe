// Stand-in for the board's bootloader, the device on the serial line, which is not here. It
// makes a pseudo-terminal, links its slave as a serial port name that Mono lists
// (/dev/ttyUSB<n>), and plays the board's side of the programming protocol on it:
//   mono Board.exe LINK PRODUCT_CODE_HEX IMAGE_LENGTH words|bytes OUTPUT
// IMAGE_LENGTH is the burning file's length less its 4-byte product code; "words" is the DSP
// board (PrgUpdate), which counts offsets and lengths in 16-bit words, "bytes" the ARM board.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Board
{
    static class Program
    {
        const byte BOARD_ADDR = 1;
        const int BLOCK_BYTES = 16;
        const int ANSWER_TIMEOUT_MS = 3000;
        const int O_RDWR = 2, O_NOCTTY = 0x100;
        const short POLLIN = 1;

        [StructLayout(LayoutKind.Sequential)]
        struct PollFd { public int fd; public short events; public short revents; }

        [DllImport("libc", SetLastError = true)] static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] static extern int unlockpt(int fd);
        [DllImport("libc")] static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] static extern void cfmakeraw(byte[] termios);
        [DllImport("libc", SetLastError = true)] static extern int tcsetattr(int fd, int actions, byte[] termios);
        [DllImport("libc", SetLastError = true)] static extern int symlink(string target, string link);
        [DllImport("libc", SetLastError = true)] static extern int poll(PollFd[] fds, uint count, int timeoutMs);
        [DllImport("libc", SetLastError = true)] static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)] static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

        static int master;

        static int Main(string[] args)
        {
            if (args.Length != 5)
            {
                Console.Error.WriteLine("usage: mono Board.exe LINK PRODUCT_CODE_HEX IMAGE_LENGTH words|bytes OUTPUT");
                return 2;
            }
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
            {
                throw new IOException("no pseudo-terminal: errno " + Marshal.GetLastWin32Error());
            }
            string slave = Marshal.PtrToStringAnsi(ptsname(master));
            // The board holds the slave open in raw mode, so that the line stays up and carries
            // bytes unchanged while the program has the port closed.
            int slaveFd = open(slave, O_RDWR | O_NOCTTY);
            byte[] termios = new byte[64];
            tcgetattr(slaveFd, termios);
            cfmakeraw(termios);
            tcsetattr(slaveFd, 0, termios);
            if (symlink(slave, args[0]) != 0)
            {
                throw new IOException("cannot link " + args[0] + ": errno " + Marshal.GetLastWin32Error());
            }
            Console.CancelKeyPress += (sender, e) => File.Delete(args[0]);
            try
            {
                Console.WriteLine("board on {0} ({1})", args[0], slave);
                return Serve(Convert.ToUInt32(args[1], 16), int.Parse(args[2]), args[3] == "words" ? 2 : 1, args[4]);
            }
            finally
            {
                File.Delete(args[0]);
            }
        }

        static int Serve(uint productCode, int imageLength, int unit, string output)
        {
            byte host = WaitForBroadcast();
            Console.WriteLine("broadcast from host 0x{0:X2}", host);
            Send(host, 0x55AA, productCode, 0);
            Console.WriteLine("answered 0x55AA with product code {0:X8}", productCode);
            byte[] reply = ReadFrame(host, false);
            if (reply == null || reply[2] != 'S')
            {
                Console.WriteLine("no answer to the product code");
                return 1;
            }
            Console.WriteLine("host confirmed: {0}", System.Text.Encoding.ASCII.GetString(reply, 2, 8));

            MemoryStream image = new MemoryStream();
            while (image.Length < imageLength)
            {
                int count = (int)Math.Min(BLOCK_BYTES, imageLength - image.Length);
                Send(host, 0x03, (uint)(image.Length / unit), (byte)(count / unit));
                byte[] block = ReadFrame(host, true);
                if (block == null || block[2] != count)
                {
                    Console.WriteLine("no answer to the request at byte {0}", image.Length);
                    return 1;
                }
                image.Write(block, 3, count);
            }
            Console.WriteLine("received all {0} blocks", (imageLength + BLOCK_BYTES - 1) / BLOCK_BYTES);
            Send(host, 0x10, 0, 0);
            File.WriteAllBytes(output, image.ToArray());
            Console.WriteLine("sent state 0x10, wrote {0}", output);
            Console.WriteLine("{0} bytes", image.Length);
            // A hang-up drops what the program has not read yet: the line stays up a second.
            System.Threading.Thread.Sleep(1000);
            return 0;
        }

        // Waits for the host's 21-byte broadcast to this board and returns the host's address.
        static byte WaitForBroadcast()
        {
            byte[] window = new byte[21];
            int filled = 0;
            while (true)
            {
                byte[] next = ReadExactly(1, -1);
                if (filled == window.Length)
                {
                    Array.Copy(window, 1, window, 0, window.Length - 1);
                    filled--;
                }
                window[filled++] = next[0];
                if (filled == window.Length && window[1] == BOARD_ADDR && window[2] == 0xAA && CrcMatches(window))
                {
                    return window[0];
                }
            }
        }

        // Reads the host's next frame to this board, checks its CRC and skips a broadcast that
        // comes between frames. A block reply is [host][board][n][n bytes][CRC]; the other
        // frames are 21 bytes. Returns null when the host does not answer.
        static byte[] ReadFrame(byte host, bool block)
        {
            while (true)
            {
                byte[] head = ReadExactly(3, ANSWER_TIMEOUT_MS);
                bool broadcast = head != null && head[2] == 0xAA;
                byte[] tail = head == null ? null : ReadExactly(broadcast || !block ? 18 : head[2] + 2, ANSWER_TIMEOUT_MS);
                if (tail == null)
                {
                    return null;
                }
                byte[] frame = new byte[3 + tail.Length];
                head.CopyTo(frame, 0);
                tail.CopyTo(frame, 3);
                if (!CrcMatches(frame) || frame[0] != host || frame[1] != BOARD_ADDR)
                {
                    throw new InvalidDataException("bad frame from the host: " + BitConverter.ToString(frame));
                }
                if (!broadcast)
                {
                    return frame;
                }
            }
        }

        // Sends an 11-byte frame: board, host, state, offset, length, CRC low byte first.
        static void Send(byte host, ushort state, uint offset, byte length)
        {
            byte[] frame = { BOARD_ADDR, host, (byte)(state >> 8), (byte)state,
                (byte)(offset >> 24), (byte)(offset >> 16), (byte)(offset >> 8), (byte)offset, length, 0, 0 };
            ushort crc = Crc16(frame, 9);
            frame[9] = (byte)crc;
            frame[10] = (byte)(crc >> 8);
            write(master, frame, (IntPtr)frame.Length);
        }

        static byte[] ReadExactly(int count, int timeoutMs)
        {
            byte[] result = new byte[count];
            byte[] chunk = new byte[count];
            int done = 0;
            PollFd[] fds = { new PollFd { fd = master, events = POLLIN } };
            while (done < count)
            {
                if (poll(fds, 1, timeoutMs) <= 0)
                {
                    return null;
                }
                int got = (int)read(master, chunk, (IntPtr)(count - done));
                if (got <= 0)
                {
                    return null;
                }
                Array.Copy(chunk, 0, result, done, got);
                done += got;
            }
            return result;
        }

        static bool CrcMatches(byte[] frame)
        {
            ushort crc = Crc16(frame, frame.Length - 2);
            return frame[frame.Length - 2] == (byte)crc && frame[frame.Length - 1] == (byte)(crc >> 8);
        }

        // The board's CRC-16/MODBUS: reflected polynomial 0xA001, initial value 0xFFFF.
        static ushort Crc16(byte[] data, int length)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc >> 1) ^ ((crc & 1) * 0xA001);
                }
            }
            return (ushort)crc;
        }
    }
}
