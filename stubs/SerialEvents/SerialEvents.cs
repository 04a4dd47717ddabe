// Stand-in for what Mono lacks: Mono never raises SerialPort.DataReceived, and both programs
// receive only through that event. This launcher loads a program's exe, watches its form's
// open SerialPort from a background thread and raises DataReceived once each time new bytes
// arrive, as .NET on Windows does; then it runs the program's own entry point:
//   mono SerialEvents.exe PrgUpdate.exe
// It reaches into Mono's SerialPort (its internal OnDataReceived, and its stream's fd, which an
// edge-triggered epoll watches), and runs on Linux.
using System;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

public static class SerialEvents
{
    private const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;
    private const int EPOLL_CTL_ADD = 1;
    private const uint EPOLLIN = 1, EPOLLET = 1u << 31;

    [DllImport("libc")] private static extern int epoll_create1(int flags);
    // An epoll_event is 12 bytes on x86-64 and 16 on arm64: 16 bytes hold one on either.
    [DllImport("libc")] private static extern int epoll_ctl(int epfd, int op, int fd, byte[] epollEvent);
    [DllImport("libc")] private static extern int epoll_wait(int epfd, [Out] byte[] epollEvents, int max, int timeoutMs);

    [STAThread]
    static void Main(string[] args)
    {
        Assembly program = Assembly.LoadFrom(args[0]);
        Thread watcher = new Thread(() =>
        {
            while (Application.OpenForms.Count == 0)
            {
                Thread.Sleep(50);
            }
            Watch(Application.OpenForms[0]);
        });
        watcher.IsBackground = true;
        watcher.Start();
        program.EntryPoint.Invoke(null, null);
    }

    /// <summary>
    /// Raises the form's SerialPort.DataReceived once each time new bytes arrive, and not again
    /// for bytes a handler leaves unread, until the form is disposed.
    /// </summary>
    public static void Watch(Form form)
    {
        SerialPort port = (SerialPort)form.GetType().GetFields(Hidden)
            .First(field => field.FieldType == typeof(SerialPort)).GetValue(form);
        MethodInfo raise = typeof(SerialPort).GetMethod("OnDataReceived", Hidden, null, new[] { typeof(SerialDataReceivedEventArgs) }, null);
        object[] chars = { Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), Hidden, null, new object[] { SerialData.Chars }, null) };
        FieldInfo streamField = typeof(SerialPort).GetField("stream", Hidden);
        FieldInfo fdField = typeof(SerialPort).Assembly.GetType("System.IO.Ports.SerialPortStream").GetField("fd", Hidden);
        // An edge-triggered epoll reports each arrival of bytes once, whether or not older bytes
        // are still unread.
        int epoll = epoll_create1(0);
        byte[] arrival = new byte[16];
        BitConverter.GetBytes(EPOLLIN | EPOLLET).CopyTo(arrival, 0);
        byte[] ready = new byte[16];
        while (!form.IsDisposed)
        {
            try
            {
                object stream = streamField.GetValue(port);
                if (!port.IsOpen || stream == null)
                {
                    Thread.Sleep(20);
                    continue;
                }
                // Adding the port's fd again fails harmlessly; after a reopen it adds the new file.
                epoll_ctl(epoll, EPOLL_CTL_ADD, (int)fdField.GetValue(stream), arrival);
                if (epoll_wait(epoll, ready, 1, 20) > 0)
                {
                    raise.Invoke(port, chars);
                }
            }
            catch (Exception)
            {
                // The port closed or the board went away: stay quiet.
            }
        }
    }
}
