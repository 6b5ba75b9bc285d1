/*
 * Runs MobiServer's real main window inside tests, each run in a fresh temporary working folder
 * with a free loopback port, and lets tests drive it from outside. Harness builds and shows the
 * form, then tests reach its controls by name through Find and pump its messages with Until,
 * because nothing else runs a message loop here. Client speaks newline-ended UTF-8 lines over TCP,
 * and Device plays the serial transceiver through a pseudo-terminal. The current directory is
 * process-wide state shared by all three, so parallel test runs are switched off and Device must
 * be created after the folder is made current.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using IRControl = MobiServer.Devices.IR.Control.Base;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MobiServer.Tests
{
    /// <summary>
    /// MobiServer started as the program starts it, in a folder of its own, on a free port.
    /// </summary>
    public sealed class Harness : IDisposable
    {
        public readonly string Dir;
        public readonly MainForm Form;
        public readonly int Port;
        /// <summary>
        /// Captured when the Harness is constructed, before the body changes folders, so Dispose
        /// returns to whatever was current at that moment.
        /// </summary>
        private readonly string oldDir = Directory.GetCurrentDirectory();

        public Harness(string dir = null)
        {
            // A given dir reopens an earlier run's folder, which acts as a restart that reads back
            // whatever that run saved.
            Dir = dir ?? NewDir();
            Directory.SetCurrentDirectory(Dir);
            // Binding port 0 makes the OS choose a free port; the listener is stopped at once so
            // the server can bind that port itself.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Form = new MainForm();
            // The port is written into the server control's box before Show and DoEvents.
            Find<NumericUpDown>(Find<TCPServer>(Form, "serverControl"), "numericUpDownPort").Value = Port;
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>a new empty working folder, made the current one</summary>
        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "mobiserver-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Directory.SetCurrentDirectory(dir);
            return dir;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all nested children; with no match the [0] index throws, and a control of
            // another type fails the cast.
            return (T)parent.Controls.Find(name, true)[0];
        }

        public string[] Log
        {
            // Cast throws if any log item is not a string.
            get { return Find<ListBox>(Form, "listBoxMessage").Items.Cast<string>().ToArray(); }
        }

        public IRControl[] IRControls
        {
            get { return Find<Control>(Form, "panelIR").Controls.OfType<IRControl>().ToArray(); }
        }

        public IRControl IR(string label)
        {
            // Single throws when no control, or more than one, has this label.
            return IRControls.Single(c => c.Label == label);
        }

        /// <summary>pumps the window's messages until the condition holds</summary>
        public void Until(Func<bool> condition)
        {
            // The deadline is 10 seconds for the whole wait, not per check; the condition runs on
            // the test thread, which is also the form's thread, so it may read controls directly.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public Client Connect()
        {
            Client c = new Client(Port);
            // Only waits for the client list to be non-empty, so it fits the first connection; a
            // second client has to wait for Count == 2 itself.
            Until(() => Find<ListBox>(Form, "listBoxClient").Items.Count > 0);
            return c;
        }

        /// <summary>types into an IR control's command box and presses a key</summary>
        public static void Key(IRControl ctrl, string text, Keys key)
        {
            ComboBox box = Find<ComboBox>(ctrl, "comboBoxCommand");
            box.Text = text;
            // OnKeyDown is protected, so it is called through reflection; this raises the box's
            // KeyDown handlers synchronously, with the text set just before.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(box, new object[] { new KeyEventArgs(key) });
        }

        public void Dispose()
        {
            Form.Dispose();
            Directory.SetCurrentDirectory(oldDir);
        }
    }

    public sealed class Client : IDisposable
    {
        private readonly TcpClient tcp;
        private readonly StreamReader reader;

        public Client(int port)
        {
            // With ReceiveTimeout at 5000 ms, ReadLine throws an IOException if no line arrives
            // within 5 seconds.
            tcp = new TcpClient("127.0.0.1", port);
            tcp.ReceiveTimeout = 5000;
            reader = new StreamReader(tcp.GetStream());
        }

        public void Send(string line)
        {
            byte[] b = System.Text.Encoding.UTF8.GetBytes(line + "\n");
            tcp.GetStream().Write(b, 0, b.Length);
        }

        public string ReadLine()
        {
            return reader.ReadLine();
        }

        public void Dispose()
        {
            tcp.Close();
        }
    }

    /// <summary>
    /// Plays the IR transceiver on a pseudo-terminal linked as COM4 in the working folder.
    /// </summary>
    public sealed class Device : IDisposable
    {
        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc")] private static extern int grantpt(int fd);
        [DllImport("libc")] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        /// <summary>
        /// Creates the link relative to the current directory; it fails if COM4 already exists
        /// there, which a fresh folder avoids.
        /// </summary>
        [DllImport("libc")] private static extern int symlink(string target, string link);
        [DllImport("libc")] private static extern IntPtr read(int fd, byte[] buf, IntPtr n);
        [DllImport("libc")] private static extern IntPtr write(int fd, byte[] buf, IntPtr n);
        [DllImport("libc")] private static extern int close(int fd);

        private readonly int master;

        public Device()
        {
            master = posix_openpt(0x2 | 0x100 | 0x800); // O_RDWR | O_NOCTTY | O_NONBLOCK
            Assert.True(master >= 0 && grantpt(master) == 0 && unlockpt(master) == 0);
            // ptsname gives the slave side's path, and COM4 is pointed at it; grantpt and unlockpt
            // have to succeed first for that side to open.
            Assert.Equal(0, symlink(Marshal.PtrToStringAnsi(ptsname(master)), "COM4"));
        }

        public byte[] Read(int n)
        {
            byte[] buf = new byte[n];
            byte[] one = new byte[1];
            DateTime end = DateTime.Now.AddSeconds(10);
            for (int i = 0; i < n; )
            {
                // The master is non-blocking, so any result other than 1 (no data or an error)
                // leads to a 1 ms sleep; the 10-second deadline covers all n bytes together.
                if ((long)read(master, one, (IntPtr)1) == 1)
                    buf[i++] = one[0];
                else if (DateTime.Now > end)
                    throw new TimeoutException();
                else
                    Thread.Sleep(1);
            }
            return buf;
        }

        public void Write(params byte[] b)
        {
            // The whole array goes out in one write call.
            write(master, b, (IntPtr)b.Length);
        }

        public void Dispose()
        {
            close(master);
        }
    }
}
