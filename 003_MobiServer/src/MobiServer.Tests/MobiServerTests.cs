/*
 * Checks MobiServer end to end through the Harness: the window at start, its log, TCP lines
 * arriving as split arguments and going out to all clients, IR controls added by "IR,Attach"
 * lines, and command files under irdata. Persistence is tested by opening a second Harness on the
 * first one's folder, which acts as a restart. The transceiver tests run a Device task that plays
 * the serial side byte by byte while the test thread pumps the form's messages until both the task
 * and the expected log line are done.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using IRControl = MobiServer.Devices.IR.Control.Base;

namespace MobiServer.Tests
{
    public class MainFormTests
    {
        [Fact]
        public void Start_OpensWindow_AndReportsMissingTransceiver()
        {
            using (Harness h = new Harness())
            {
                Assert.Equal("IRServer", h.Form.Text);
                Assert.True(Harness.Find<Control>(h.Form, "panelIR").Visible);
                // A fresh folder has no COM4 link, so starting up must log an error about it
                // without closing the window.
                Assert.Contains(h.Log, l => l.StartsWith("[Error] COM4"));
            }
        }

        [Fact]
        public void PrintMessageAndPrintError_ReachLog_ErrorToldApart()
        {
            using (Harness h = new Harness())
            {
                h.Form.PrintMessage("hello {0}", 1);
                h.Form.PrintError("broken {0}", 2);
                // Only the last two lines are compared, because start-up has already written to
                // the log; PrintError adds the "[Error] " prefix and PrintMessage adds nothing.
                Assert.Equal(new[] { "hello 1", "[Error] broken 2" }, h.Log.Skip(h.Log.Length - 2));
            }
        }
    }

    public class TCPServerTests
    {
        [Fact]
        public void ClientLine_ReachesReadHandler_AsCommaSeparatedArgs()
        {
            using (Harness h = new Harness())
            using (Client c = h.Connect())
            {
                string[] got = null;
                // The handler is added after connecting; the line is split on commas, so this
                // six-field line becomes six args.
                Harness.Find<TCPServer>(h.Form, "serverControl").readHandler += (s, e) => got = e.Args;
                c.Send("IR,Out,TV,SONY,Power,2");
                h.Until(() => got != null);
                Assert.Equal(new[] { "IR", "Out", "TV", "SONY", "Power", "2" }, got);
            }
        }

        [Fact]
        public void ControlWrite_ReachesEveryClient_AndDisconnectLeavesList()
        {
            using (Harness h = new Harness())
            using (Client a = h.Connect())
            using (Client b = new Client(h.Port))
            {
                ListBox list = Harness.Find<ListBox>(h.Form, "listBoxClient");
                // Client b connects without Connect, so the wait for both entries is done here.
                h.Until(() => list.Items.Count == 2);
                a.Send("IR,Attach,TV,SONY");
                h.Until(() => h.IRControls.Length == 1);
                Button x = Harness.Find<Button>(h.IR("TV:SONY"), "buttonDettach");
                // The first click detaches the control and is sent as a line to both clients; the
                // second click sends an Attach line, which is only read on b.
                x.PerformClick();
                Assert.Equal("IR,Dettach,TV,SONY", a.ReadLine());
                Assert.Equal("IR,Dettach,TV,SONY", b.ReadLine());
                x.PerformClick();
                Assert.Equal("IR,Attach,TV,SONY", b.ReadLine());
                a.Dispose();
                // Closing a drops its entry, leaving only b in the client list.
                h.Until(() => list.Items.Count == 1);
            }
        }
    }

    public class PanelTests
    {
        [Fact]
        public void Attach_AddsJoinedControl_AfterNonIRLine()
        {
            using (Harness h = new Harness())
            using (Client c = h.Connect())
            {
                // A line that is not an IR line comes first, to show it does not block the Attach
                // line after it.
                c.Send("hello");
                c.Send("IR,Attach,TV,SONY");
                h.Until(() => h.IRControls.Length == 1);
                // Enter with a new name adds the command, but it has no learned signal yet, so the
                // Out line below must end in this exact error line instead of a send.
                Harness.Key(h.IR("TV:SONY"), "Power", Keys.Enter);
                c.Send("IR,Out,TV,SONY,Power,2");
                h.Until(() => h.Log.Contains("[Error] コマンド: Powerのデータがありません．"));
                c.Send("IR,Dettach,TV,SONY");
                // Dettach disables the control rather than removing it, so IR still finds it.
                h.Until(() => !h.IR("TV:SONY").GetEnabled());
            }
        }

        [Fact]
        public void SavedControls_ComeBack_DetachedOneDoesNot()
        {
            string dir;
            using (Harness h = new Harness())
            using (Client c = h.Connect())
            {
                dir = h.Dir;
                c.Send("IR,Attach,TV,SONY");
                c.Send("IR,Attach,AIRCON,DAIKIN");
                h.Until(() => h.IRControls.Length == 2);
                c.Send("IR,Dettach,AIRCON,DAIKIN");
                // The detached control stays in this run; the restart below must bring back only
                // the one still attached.
                h.Until(() => !h.IR("AIRCON:DAIKIN").GetEnabled());
            }
            using (Harness h = new Harness(dir))
            {
                // Saved controls load after the form shows, so the test waits for at least one
                // before comparing labels.
                h.Until(() => h.IRControls.Length > 0);
                Assert.Equal(new[] { "TV:SONY" }, h.IRControls.Select(i => i.Label));
            }
        }
    }

    public class IRControlTests
    {
        [Fact]
        public void AddCommand_SavesItsFile_ComesBack_AndDeleteRemovesIt()
        {
            string dir, file = Path.Combine("irdata", "TV_SONY", "Command_Power.dat");
            using (Harness h = new Harness())
            using (Client c = h.Connect())
            {
                dir = h.Dir;
                c.Send("IR,Attach,TV,SONY");
                h.Until(() => h.IRControls.Length == 1);
                // Enter with empty text must create nothing, not even the irdata folder.
                Harness.Key(h.IR("TV:SONY"), "", Keys.Enter);
                Assert.False(Directory.Exists("irdata"));
                Harness.Key(h.IR("TV:SONY"), "Power", Keys.Enter);
                // The path is relative, resolved in the Harness folder, which is current:
                // irdata/<first>_<second>/Command_<name>.dat.
                Assert.True(File.Exists(file));
            }
            using (Harness h = new Harness(dir))
            {
                h.Until(() => h.IRControls.Length == 1);
                ComboBox box = Harness.Find<ComboBox>(h.IR("TV:SONY"), "comboBoxCommand");
                Assert.Contains("Power", box.Items.Cast<string>());
                // Delete with the command's name removes its file and its list item and writes a
                // log line.
                Harness.Key(h.IR("TV:SONY"), "Power", Keys.Delete);
                Assert.False(File.Exists(file));
                Assert.DoesNotContain("Power", box.Items.Cast<string>());
                Assert.Contains("コマンド: Powerを削除しました．", h.Log);
            }
        }
    }

    public class TransceiverTests
    {
        /// <summary>
        /// 240 bytes, 0 through 239, the length the Device exchanges as one signal in these tests.
        /// </summary>
        private static readonly byte[] Signal = Enumerable.Range(0, 240).Select(i => (byte)i).ToArray();

        /// <summary>a working folder with a saved TV:SONY control whose Power command holds the given data</summary>
        private static string Saved(byte[] power)
        {
            string dir = Harness.NewDir();
            Directory.CreateDirectory(Path.Combine("irdata", "TV_SONY"));
            Directory.CreateDirectory("setting");
            File.WriteAllBytes(Path.Combine("irdata", "TV_SONY", "Command_Power.dat"), power);
            // Paths are relative because NewDir has just made the new folder current; Device,
            // created next, links COM4 in the same folder.
            File.WriteAllText(Path.Combine("setting", "setting_command_TV_SONY.txt"), "True\n1\n");
            return dir;
        }

        [Fact]
        public void Learn_SavesSignalToCommandFile()
        {
            // A single zero byte is saved, so the file only equals Signal if learning really
            // rewrote it.
            string dir = Saved(new byte[1]);
            using (Device d = new Device())
            using (Harness h = new Harness(dir))
            using (Client c = h.Connect())
            {
                Task device = Task.Run(() =>
                {
                    // Learning sends 'r'; the device answers 'Y' and 'S', then the 240 signal
                    // bytes, then 'E'.
                    Assert.Equal(new byte[] { (byte)'r' }, d.Read(1));
                    d.Write((byte)'Y', (byte)'S');
                    d.Write(Signal);
                    d.Write((byte)'E');
                });
                c.Send("IR,Set,TV,SONY,Power");
                h.Until(() => device.IsCompleted && h.Log.Contains("コマンド: Powerを受信しました．"));
                Assert.Equal(Signal, File.ReadAllBytes(Path.Combine("irdata", "TV_SONY", "Command_Power.dat")));
            }
        }

        [Fact]
        public void ClientOut_SendsOnItsPort_TheLearnedBytes()
        {
            string dir = Saved(Signal);
            using (Device d = new Device())
            using (Harness h = new Harness(dir))
            using (Client c = h.Connect())
            {
                Task<byte[]> device = Task.Run(() =>
                {
                    // Sending goes 't', answered 'Y', then one port byte, answered 'Y', then 240
                    // data bytes, answered 'E'.
                    Assert.Equal(new byte[] { (byte)'t' }, d.Read(1));
                    d.Write((byte)'Y');
                    byte[] port = d.Read(1);
                    d.Write((byte)'Y');
                    byte[] data = d.Read(240);
                    d.Write((byte)'E');
                    return port.Concat(data).ToArray();
                });
                c.Send("IR,Out,TV,SONY,Power,3");
                h.Until(() => device.IsCompleted && h.Log.Contains("コマンド: Powerをポート3から送信しました．"));
                // Port 3 from the Out line arrives as the ASCII character '3', followed by the
                // saved signal unchanged.
                Assert.Equal(new[] { (byte)'3' }.Concat(Signal), device.Result);
            }
        }

        [Fact]
        public void AnswerOtherThanAck_IsReported_NotFatal()
        {
            string dir = Saved(Signal);
            using (Device d = new Device())
            using (Harness h = new Harness(dir))
            {
                Task device = Task.Run(() =>
                {
                    d.Read(1);
                    // Any reply other than the expected one, here 'N', ends the exchange; the send
                    // must fail with a logged error while the window stays open.
                    d.Write((byte)'N');
                });
                // Power already has saved data here, so Enter sends it rather than adding it; no
                // TCP client is needed for this path.
                Harness.Key(h.IR("TV:SONY"), "Power", Keys.Enter);
                h.Until(() => device.IsCompleted);
                Assert.Contains(h.Log, l => l.StartsWith("[Error] コマンド: Powerを送信できません"));
                Assert.False(h.Form.IsDisposed);
            }
        }
    }
}
