/*
 * Provides a WinForms user control that shows a titled group box and passes text to listeners. The
 * Print methods format a message and raise messageHandler with an error, plain or debug state.
 * CreateServerWriteEvent wraps a string array and raises serverWriteHandler. OnServerReadEvent,
 * SaveSetting and LoadSetting do nothing here and are meant to be overridden. Only the constructor
 * taking a Message subscribes that object's OnMessageEvent to messageHandler; with the other
 * constructors, the Print methods stay silent until some handler is attached.
 */
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace MobiServer.Devices
{
    public class ControlBase : UserControl
    {
        public const string SETTING_DIR = "setting"; 

        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.GroupBox groupBox1;

        public event ReadHandler serverReadHandler;
        public event WriteHandler serverWriteHandler;
        public event MessageHandler messageHandler;

        public TCPServer serverControl;
        public Message messageControl;

        private string label = "";
        private string device = "";
        public ControlBase(string device, string label)
        {
            // This creates groupBox1, so it must run before the caption is assigned below.
            InitializeComponent();

            this.device = device;
            this.label = label; 
            this.groupBox1.Text = label; 
        }

        public ControlBase(string device, string label, TCPServer server, Message message)
        {
            InitializeComponent();

            this.device = device;
            this.label = label; 
            this.serverControl = server; 
            this.messageControl = message;
            // A null message makes building this delegate throw, so this constructor needs a real
            // Message instance.
            this.messageHandler += new MessageHandler(this.messageControl.OnMessageEvent);
            this.groupBox1.Text = label; 
        }

        public ControlBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// エラーメッセージをmessageEventハンドラーのコール
        /// </summary>
        /// <param name="m"></param>
        /// <param name="args"></param>
        public void PrintError(string m, params object[] args)
        {
            // m is always passed through string.Format, even with no args, so literal braces in a
            // message must be doubled or a FormatException is thrown.
            m = string.Format(m, args);
            MessageEventArgs mes = new  MessageEventArgs(m, States.Error);

            // Invoking a delegate with no subscribers would throw on null, hence this check; the
            // same guard is used for every event raised in this class.
            if (this.messageHandler != null)
            {
                this.messageHandler(this, mes);
            }
        }

        /// <summary>
        /// メッセージをmessageEventハンドラーのコール
        /// </summary>
        /// <param name="m"></param>
        /// <param name="args"></param>
        public void PrintMessage(string m, params object[] args)
        {
            m = string.Format(m, args);
            MessageEventArgs mes =  new  MessageEventArgs(m);

            if (this.messageHandler != null)
            {
                this.messageHandler(this, mes);
            }
        }

        /// <summary>
        /// デバッグメッセージをmessageEventハンドラーのコール
        /// </summary>
        /// <param name="m"></param>
        /// <param name="args"></param>
        public void PrintDebug(string m, params object[] args)
        {
            m = string.Format(m, args);
            MessageEventArgs mes = new MessageEventArgs(m, States.Debug);   
            if (this.messageHandler != null)
            {
                this.messageHandler(this, mes);
            }
        }

        public bool CheckLabel(string label)
        {
            // The argument is the pattern and the stored label is the input, so this is a
            // case-insensitive search anywhere in the label: "tv" matches label "IR:TV". An
            // invalid pattern throws ArgumentException.
            Match mat = Regex.Match(this.label,label,RegexOptions.IgnoreCase);
            if (mat.Success)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        public string Label
        {
            get { return this.label; }
        }

        /// <summary>
        /// TCPServerにメッセージを投げるデリゲート
        /// </summary>
        /// <param name="args"></param>
        public void CreateServerWriteEvent(string[] args)
        {
            // The array is only wrapped and handed to serverWriteHandler subscribers; with none
            // attached, nothing is sent.
            ServerEventArgs e = new ServerEventArgs(args);

            if (this.serverWriteHandler != null)
            {
                this.serverWriteHandler(this, e);
            }
        }

        /// <summary>
        /// TCPServerから届くメッセージを処理する仮想関数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OnServerReadEvent(object sender, ServerEventArgs e)
        {

        }

        /// <summary>
        /// 各ラベルの設定を保存する仮想関数
        /// </summary>
        public virtual void SaveSetting()
        {
        }

        /// <summary>
        /// 各ラベルの設定を読み込む仮想関数
        /// </summary>
        public virtual void LoadSetting()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 200x76 group box inside a 212x88 control; the IR control later adds its own
        /// widgets into this groupBox1.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 76);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // ControlBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "Base";
            this.Size = new System.Drawing.Size(212, 88);
            this.ResumeLayout(false);
        }
    }


}
