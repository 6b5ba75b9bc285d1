/*
 * Defines the severity levels and event arguments for status messages, plus a control that appends
 * each message it is handed to a scrolling list.
 */
using System;
using System.Windows.Forms;

namespace MobiServer
{
    /// <summary>
    /// メッセージの種類
    /// </summary>
    public enum States
    {
        Normal,
        Error,
        Debug
    }

    /// <summary>
    /// メッセージを受け取るデリゲート
    /// </summary>
    public delegate void MessageHandler(object sender, MessageEventArgs e);

    /// <summary>
    /// Message event.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        private string message;
        private States state;

        /// <summary>
        /// A message built without a state counts as Normal and is shown without a prefix.
        /// </summary>
        public MessageEventArgs(string message) : this(message, States.Normal)
        {
        }

        public MessageEventArgs(string message, States state)
        {
            this.message = message;
            this.state = state;
        }

        public string Message
        {
            get { return message; }
        }

        public States State
        {
            get { return state; }
        }
    }

    /// <summary>
    /// メッセージ，エラー，デバッグの表示
    /// </summary>
    public class Message : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox listBoxMessage;

        public Message()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 各コントロールから届くメッセージを表示する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnMessageEvent(object sender, MessageEventArgs e)
        {
            string m = e.Message;
            // Non-Normal messages get the enum name as a prefix; for example, state Error with the
            // text "port busy" is shown as "[Error] port busy".
            if (e.State != States.Normal)
            {
                m = string.Format("[{0}] {1}", e.State, e.Message);
            }
            this.listBoxMessage.Items.Add(m);
            // Setting TopIndex to the last item scrolls the list so the newest message stays in
            // view.
            this.listBoxMessage.TopIndex = this.listBoxMessage.Items.Count - 1;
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
            this.listBoxMessage = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBoxMessage
            // 
            this.listBoxMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxMessage.HorizontalScrollbar = true;
            this.listBoxMessage.ItemHeight = 12;
            this.listBoxMessage.Name = "listBoxMessage";
            this.listBoxMessage.TabIndex = 0;
            // 
            // Message
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.listBoxMessage);
            this.Name = "Message";
            this.Size = new System.Drawing.Size(312, 110);
            this.ResumeLayout(false);
        }
    }
}
