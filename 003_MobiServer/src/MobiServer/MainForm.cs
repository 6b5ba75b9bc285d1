using System;
using System.IO.Ports;
using System.Drawing;
using System.Windows.Forms;
using MobiServer.Devices.IR.Control;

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
            CheckForIllegalCrossThreadCalls = false;
            messageHandler += new MessageHandler(messageControl.OnMessageEvent);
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
            this.Controls.Add(this.panelIR);
        }

        private void panelIR_Resize(object sender, EventArgs e)
        {
            this.Height += panelIR.Height-panelIRHeight;
            panelIRHeight = panelIR.Height;
        }

        #endregion

        #region Push函数
        public void PrintError(string m, params object[] args)
        {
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
        }
        #endregion
    }
}
