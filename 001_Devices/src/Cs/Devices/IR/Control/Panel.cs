/*
 * Lays out IR controls in a grid and wires each one to the shared TCP server, the message list and
 * this panel's IR send and receive handlers. Saved controls are recreated on load. After that,
 * each server line that parses to IR data in the Attach state is matched to a control by category
 * and product, or a new control is created, and that control then gets Dettach(false) and
 * SaveSetting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MobiServer.Devices.IR.Data;

namespace MobiServer.Devices.IR.Control
{
    /// <summary>
    /// IRControlを並べ，TCPServer，Message，IR送受信とつなぐパネル
    /// </summary>
    public class Panel : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        private TCPServer serverControl;
        private Message messageControl;

        /// <summary>
        /// Kept in insertion order; a control's index in this list fixes its cell in the grid.
        /// </summary>
        private List<Base> irControls = new List<Base>();

        /// <summary>
        /// IRControlがIRリモコンを送信するときにコールする
        /// </summary>
        public IRSendHandler irSendHandler;

        /// <summary>
        /// IRControlがIRリモコンを受信するときにコールする
        /// </summary>
        public IRReceiveHandler irReceiveHandler;

        /// <summary>
        /// Subscribes to the server before any IR control is added, so this handler runs ahead of
        /// the controls' own read handlers.
        /// </summary>
        public Panel(TCPServer server, Message message)
        {
            InitializeComponent();

            this.serverControl = server;
            this.messageControl = message;
            this.serverControl.readHandler += new ReadHandler(this.OnServerReadEvent);
        }

        /// <summary>
        /// 保存されたIRControlを読み込んで表示する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Panel_Load(object sender, EventArgs e)
        {
            // Makes sure the settings folder exists before the saved controls are read.
            Directory.CreateDirectory(ControlBase.SETTING_DIR);
            Hashtable h = Base.LoadIRControlAll();
            // Looks up entries under the integer keys 0 to Count-1 and adds them in that order,
            // which decides their grid positions.
            for (int i = 0; i < h.Count; i++)
            {
                this.AddIRControl((Base)h[i]);
            }
        }

        /// <summary>
        /// IR,Attach,category,productが届いたとき，IRControlを追加して有効にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnServerReadEvent(object sender, ServerEventArgs e)
        {
            Data.Base irData = Data.Base.Parse(e.Args);
            // Lines that do not parse, or that parse to any state other than Attach, are ignored.
            if (irData == null || irData.State != Data.States.Attach)
            {
                return;
            }

            Base ctrl = null;
            // There is no break, so if several controls match, the last one in the list is used.
            foreach (Base c in this.irControls)
            {
                if (c.CheckAddress(irData.Category, irData.Product))
                {
                    ctrl = c;
                }
            }
            if (ctrl == null)
            {
                // This control is subscribed to the read event while that event is being raised,
                // so it gets only later lines, not the current one.
                ctrl = new Base(irData.Category, irData.Product, 1);
                this.AddIRControl(ctrl);
            }
            ctrl.Dettach(false);
            ctrl.SaveSetting();
        }

        /// <summary>
        /// IRControlをつないで行毎に並べ，行が埋まるとパネルを伸ばす
        /// </summary>
        /// <param name="ctrl"></param>
        private void AddIRControl(Base ctrl)
        {
            ctrl.messageHandler += new MessageHandler(this.messageControl.OnMessageEvent);
            ctrl.serverWriteHandler += new WriteHandler(this.serverControl.OnWriteEvent);
            this.serverControl.readHandler += new ReadHandler(ctrl.OnServerReadEvent);
            ctrl.irSendHandler += new IRSendHandler(this.OnIRSendEvent);
            ctrl.irReceiveHandler += new IRReceiveHandler(this.OnIRReceiveEvent);

            // Example: a 655-wide panel with 200-wide controls gives 3 columns, so the fifth
            // control (n = 4) lands in column 1, row 1, at (200, Height). Math.Max keeps at least
            // one column when a control is wider than the panel, which also keeps both divisions
            // from dividing by zero.
            int columns = Math.Max(this.Width / ctrl.Width, 1);
            int n = this.irControls.Count;
            ctrl.Location = new Point(n % columns * ctrl.Width, n / columns * ctrl.Height);
            this.irControls.Add(ctrl);
            this.Controls.Add(ctrl);
            // The panel only grows to fit a new row; it never shrinks here.
            if (ctrl.Bottom > this.Height)
            {
                this.Height = ctrl.Bottom;
            }
        }

        private void OnIRSendEvent(object sender, IREventArgs e)
        {
            // The sender passed on is the IR control that raised the event, not this panel.
            if (this.irSendHandler != null)
            {
                this.irSendHandler(sender, e);
            }
        }

        private void OnIRReceiveEvent(object sender, IREventArgs e)
        {
            if (this.irReceiveHandler != null)
            {
                this.irReceiveHandler(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Panel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "Panel";
            this.Size = new System.Drawing.Size(655, 122);
            this.Load += new System.EventHandler(this.Panel_Load);
            this.ResumeLayout(false);
        }
    }
}
