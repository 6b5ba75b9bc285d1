/*
 * Runs a line-based TCP server inside a control. An accept thread adds each connection to a shared
 * client list and starts a read thread for it; each read thread splits incoming UTF-8 lines on
 * commas and raises readHandler on the window thread through BeginInvoke. In the other direction,
 * OnWriteEvent joins fields with commas and writes the line to every connected client. Every
 * access to the client list happens under a lock on it, and a null listener field marks the server
 * as stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace MobiServer
{
    /// <summary>
    /// クライアントから届いた1行を処理するデリゲート
    /// </summary>
    public delegate void ReadHandler(object sender, ServerEventArgs e);

    /// <summary>
    /// クライアントに1行を送るデリゲート
    /// </summary>
    public delegate void WriteHandler(object sender, ServerEventArgs e);

    /// <summary>
    /// Server event: the comma separated fields of one line.
    /// </summary>
    public class ServerEventArgs : EventArgs
    {
        private string[] args;

        public ServerEventArgs(string[] args)
        {
            this.args = args;
        }

        public string[] Args
        {
            get { return args; }
        }
    }

    /// <summary>
    /// TCPサーバー: クライアントの1行を各コントロールに渡し，コントロールの1行を全クライアントに送る
    /// </summary>
    public class TCPServer : UserControl
    {
        private const string STR_LISTEN = "ポート{0}で待ち受け中";
        private const string STR_STOP = "停止中";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDownPort;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Label labelState;
        private System.Windows.Forms.ListBox listBoxClient;

        private TcpListener listener;
        private List<TcpClient> clients = new List<TcpClient>();

        /// <summary>
        /// クライアントから1行が届いたときに，ウィンドウのスレッドでコールする
        /// </summary>
        public event ReadHandler readHandler;

        public TCPServer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 各コントロールから届く1行を全クライアントに送る
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnWriteEvent(object sender, ServerEventArgs e)
        {
            // Example: the fields {"IR", "Attach", "3"} are sent as the UTF-8 bytes of
            // "IR,Attach,3" followed by CRLF, the same line format the read threads split.
            byte[] line = Encoding.UTF8.GetBytes(string.Join(",", e.Args) + "\r\n");
            lock (clients)
            {
                foreach (TcpClient client in clients)
                {
                    // A failed write to one client is swallowed so the remaining clients still
                    // receive the line.
                    try
                    {
                        client.GetStream().Write(line, 0, line.Length);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void StartServer()
        {
            try
            {
                listener = new TcpListener(IPAddress.Any, (int)this.numericUpDownPort.Value);
                listener.Start();
                // The listener is passed to the thread as an argument, so the thread keeps its own
                // reference after StopServer clears the field.
                Thread t = new Thread(this.Accept);
                t.IsBackground = true;
                t.Start(listener);
                this.labelState.Text = string.Format(STR_LISTEN, this.numericUpDownPort.Value);
                this.buttonStart.Text = "停止";
                this.numericUpDownPort.Enabled = false;
            }
            catch (Exception ex)
            {
                // On failure, for example when the port is already in use, the field stays null so
                // the next click tries to start again, and the status label shows the error text.
                listener = null;
                this.labelState.Text = ex.Message;
            }
        }

        private void StopServer()
        {
            // Stopping the listener makes the blocked AcceptTcpClient call throw, which ends the
            // accept thread; closing each client ends its read loop, and that read thread then
            // removes the client from the list itself.
            listener.Stop();
            listener = null;
            lock (clients)
            {
                foreach (TcpClient client in clients)
                {
                    client.Close();
                }
            }
            this.labelState.Text = STR_STOP;
            this.buttonStart.Text = "開始";
            this.numericUpDownPort.Enabled = true;
        }

        /// <summary>
        /// 接続を受け付け，クライアント毎に読み込みスレッドを立てる
        /// </summary>
        /// <param name="o"></param>
        private void Accept(object o)
        {
            TcpListener l = (TcpListener)o;
            try
            {
                // Loops until AcceptTcpClient throws, which happens once the listener is stopped.
                while (true)
                {
                    TcpClient client = l.AcceptTcpClient();
                    lock (clients)
                    {
                        clients.Add(client);
                    }
                    Thread t = new Thread(this.Read);
                    t.IsBackground = true;
                    t.Start(client);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// クライアントの1行をコンマで分けてreadHandlerに渡す
        /// </summary>
        /// <param name="o"></param>
        private void Read(object o)
        {
            TcpClient client = (TcpClient)o;
            // The endpoint text is captured once and used both to add and to remove this client's
            // entry in the list box.
            string name = client.Client.RemoteEndPoint.ToString();
            try
            {
                this.BeginInvoke(new MethodInvoker(delegate { this.listBoxClient.Items.Add(name); }));
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Declared inside the loop so each queued delegate captures its own arguments.
                    // Example: the line "IR,Attach,3,7" becomes four fields.
                    ServerEventArgs e = new ServerEventArgs(line.Split(','));
                    this.BeginInvoke(new MethodInvoker(delegate
                    {
                        // Read on the window thread when the delegate runs, so handlers added
                        // after the line arrived still receive it.
                        if (this.readHandler != null)
                        {
                            this.readHandler(this, e);
                        }
                    }));
                }
            }
            catch (Exception)
            {
            }
            // Reached both when the client closes the connection (ReadLine returns null) and when
            // reading throws.
            lock (clients)
            {
                clients.Remove(client);
            }
            client.Close();
            // Guarded because the control may already be disposed when the connection ends, in
            // which case BeginInvoke throws.
            try
            {
                this.BeginInvoke(new MethodInvoker(delegate { this.listBoxClient.Items.Remove(name); }));
            }
            catch (Exception)
            {
            }
        }

        private void TCPServer_Load(object sender, EventArgs e)
        {
            this.StartServer();
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            // A null listener means the server is stopped, whether it was never started, was
            // stopped or failed to start.
            if (listener == null)
            {
                this.StartServer();
            }
            else
            {
                this.StopServer();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Stops a running server so the port is released and the background loops end along
            // with the control.
            if (disposing && listener != null)
            {
                this.StopServer();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
            this.buttonStart = new System.Windows.Forms.Button();
            this.labelState = new System.Windows.Forms.Label();
            this.listBoxClient = new System.Windows.Forms.ListBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.numericUpDownPort);
            this.groupBox1.Controls.Add(this.buttonStart);
            this.groupBox1.Controls.Add(this.labelState);
            this.groupBox1.Controls.Add(this.listBoxClient);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "TCPServer";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "ポート:";
            // 
            // numericUpDownPort
            // 
            this.numericUpDownPort.Location = new System.Drawing.Point(47, 18);
            this.numericUpDownPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownPort.Name = "numericUpDownPort";
            this.numericUpDownPort.Size = new System.Drawing.Size(60, 19);
            this.numericUpDownPort.TabIndex = 1;
            this.numericUpDownPort.Value = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            // 
            // buttonStart
            // 
            this.buttonStart.Location = new System.Drawing.Point(113, 16);
            this.buttonStart.Name = "buttonStart";
            this.buttonStart.Size = new System.Drawing.Size(40, 21);
            this.buttonStart.TabIndex = 2;
            this.buttonStart.Text = "開始";
            this.buttonStart.UseVisualStyleBackColor = true;
            this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
            // 
            // labelState
            // 
            this.labelState.AutoSize = true;
            this.labelState.Location = new System.Drawing.Point(159, 21);
            this.labelState.Name = "labelState";
            this.labelState.Size = new System.Drawing.Size(41, 12);
            this.labelState.TabIndex = 3;
            this.labelState.Text = STR_STOP;
            // 
            // listBoxClient
            // 
            this.listBoxClient.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxClient.ItemHeight = 12;
            this.listBoxClient.Location = new System.Drawing.Point(8, 43);
            this.listBoxClient.Name = "listBoxClient";
            this.listBoxClient.Size = new System.Drawing.Size(314, 61);
            this.listBoxClient.TabIndex = 4;
            // 
            // TCPServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "TCPServer";
            this.Size = new System.Drawing.Size(330, 110);
            this.Load += new System.EventHandler(this.TCPServer_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
