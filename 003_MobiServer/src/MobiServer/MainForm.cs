/*
 * Opens a serial port when the form loads and relays IR send and receive requests from the IR
 * panel to a device over that port, using a one-byte command-and-reply handshake. To send, it
 * writes the TRANSMIT and port bytes, each answered by ACK, then the IR data, then waits for
 * END_DATA. To receive, it writes READ, waits for ACK and START_DATA, reads the data, then waits
 * for END_DATA and hands the result to the sending control. Any unexpected reply byte raises an
 * IOException, which the handler catches and reports through the Print methods to the message
 * control.
 */
using System;
using System.IO.Ports;
using System.Drawing;
using System.Windows.Forms;
using MobiServer.Devices.IR.Control;
using MobiServer.Devices.IR.Data;

namespace MobiServer
{
    public partial class MainForm : Form
    {
        private SerialPort serialPort1;
        private TCPServer serverControl;
        private Message messageControl;

        private MobiServer.Devices.IR.Control.Panel panelIR;
        private int panelIRHeight;
        
        private MessageHandler messageHandler;

            #region Init
        public MainForm()
        {
            InitializeComponent();
            InitPanelIR();
            // Turns off the WinForms check that throws when a control is touched from a thread
            // other than the one that created it.
            CheckForIllegalCrossThreadCalls = false;
            // The Print methods reach the message control only through this delegate, so it is
            // wired before Load runs and can report a failed port open.
            messageHandler += new MessageHandler(messageControl.OnMessageEvent);
            // The starting height is kept so that resize handling can grow the form by the
            // difference alone.
            panelIRHeight = panelIR.Height;
        }

        private void InitPanelIR()
        {
            panelIR = new MobiServer.Devices.IR.Control.Panel(this.serverControl, this.messageControl);
            this.panelIR.Location = new System.Drawing.Point(1, 114);
            this.panelIR.Name = "panelIR";
            this.panelIR.Size = new System.Drawing.Size(655, 122);
            this.panelIR.TabIndex = 2;
            this.panelIR.Resize += new EventHandler(panelIR_Resize);
            this.panelIR.irSendHandler += new IRSendHandler(this.OnIRSendEvent);
            this.panelIR.irReceiveHandler += new IRReceiveHandler(this.OnIRReceiveEvent);
            this.Controls.Add(this.panelIR);
        }

        private void panelIR_Resize(object sender, EventArgs e)
        {
            // For example, if the panel grows from 122 to 150, the form grows by 28 and 150
            // becomes the new baseline.
            this.Height += panelIR.Height-panelIRHeight;
            panelIRHeight = panelIR.Height;
        }

        #endregion

        #region Push函数
        public void PrintError(string m, params object[] args)
        {
            // string.Format throws if the text names more placeholders than there are arguments.
            MessageEventArgs me = new MessageEventArgs(string.Format(m, args), States.Error);
            if (messageHandler != null)
                messageHandler(this, me);
        }
        public void PrintMessage(string m, params object[] args)
        {
            MessageEventArgs me = new MessageEventArgs(string.Format(m, args));
            if (messageHandler != null)
                messageHandler(this, me);
        }
        public void PrintDebug(string m, params object[] args)
        {
            MessageEventArgs me = new MessageEventArgs(string.Format(m, args), States.Debug);
            if (messageHandler != null)
                messageHandler(this, me);
        }
        #endregion

        #region MainForm事件
        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                serialPort1.Open();
            }
            catch (Exception ex)
            {
                // A failed open is only reported; later sends then fail and are reported by their
                // own catch.
                PrintError("{0}を開けません: {1}", serialPort1.PortName, ex.Message);
            }
        }
        #endregion

        #region IR送受信
        /// <summary>
        /// IRControlのIRデータを指定ポートから送信する
        /// </summary>
        private void OnIRSendEvent(object sender, IREventArgs e)
        {
            Devices.IR.Data.Base d = e.IRData;
            try
            {
                // Missing data is caught before any byte is written, so the device is not left
                // partway through a transmit.
                if (d.IRBytes == null)
                {
                    PrintError("コマンド: {0}のデータがありません．", d.Command);
                    return;
                }
                // Stale input is dropped so that the next ReadByte sees the reply to this command.
                serialPort1.DiscardInBuffer();
                WriteIR(Commands.TRANSMIT, Commands.ACK);
                // Port is 1-based: 1 picks PORT_1, and any value outside 1 to 4 throws an index
                // error, which is reported below.
                WriteIR(new byte[] { Commands.PORT_1, Commands.PORT_2, Commands.PORT_3, Commands.PORT_4 }[d.Port - 1], Commands.ACK);
                serialPort1.Write(d.IRBytes, 0, Devices.IR.Data.Base.DATA_LENGTH);
                ReadIR(Commands.END_DATA);
                PrintMessage("コマンド: {0}をポート{1}から送信しました．", d.Command, d.Port);
            }
            catch (Exception ex)
            {
                PrintError("コマンド: {0}を送信できません: {1}", d.Command, ex.Message);
            }
        }

        /// <summary>
        /// IR信号を受信し，IRControlに保存させる
        /// </summary>
        private void OnIRReceiveEvent(object sender, IREventArgs e)
        {
            Devices.IR.Data.Base d = e.IRData;
            try
            {
                serialPort1.DiscardInBuffer();
                WriteIR(Commands.READ, Commands.ACK);
                ReadIR(Commands.START_DATA);
                byte[] bytes = new byte[Devices.IR.Data.Base.DATA_LENGTH];
                // Read may return fewer bytes than asked, so the loop keeps reading until all
                // DATA_LENGTH bytes arrive; a stall ends in the 5000 ms read timeout.
                for (int n = 0; n < bytes.Length; )
                {
                    n += serialPort1.Read(bytes, n, bytes.Length - n);
                }
                ReadIR(Commands.END_DATA);
                d.IRBytes = bytes;
                // The sender must be a Devices.IR.Control.Base, and success is reported only when
                // SetData accepts the data.
                if (((Devices.IR.Control.Base)sender).SetData(d))
                {
                    PrintMessage("コマンド: {0}を受信しました．", d.Command);
                }
            }
            catch (Exception ex)
            {
                PrintError("コマンド: {0}を受信できません: {1}", d.Command, ex.Message);
            }
        }

        private void WriteIR(byte b, byte answer)
        {
            serialPort1.Write(new byte[] { b }, 0, 1);
            ReadIR(answer);
        }

        private void ReadIR(byte expected)
        {
            int b = serialPort1.ReadByte();
            if (b != expected)
            {
                // The exception goes up to the send or receive handler, which stops the exchange
                // there.
                throw new System.IO.IOException(string.Format("0x{0:X2}を待っていましたが，0x{1:X2}が届きました．", expected, b));
            }
        }
        #endregion
    }
}
