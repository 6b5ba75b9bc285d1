/*
 * Implements one IR remote panel for a category/product pair: a sorted combo of named commands, a
 * port spinner limited to 1–4, and send, receive and detach buttons. Each command's data lives in
 * irDataHolder and in one file under irdata/<category>_<product>, while the enabled state and port
 * go to a setting file. Server messages, the buttons and the Enter key all end in raising
 * irSendHandler or irReceiveHandler, so the IR work itself is done by subscribers.
 * LoadIRControlAll rebuilds the enabled panels from the setting files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using MobiServer.Devices.IR.Data;

namespace MobiServer.Devices.IR.Control
{
    public class Base : ControlBase
    {
         /// <summary>
         /// These build paths such as irdata/TV_Main_A/Command_Power.dat for category TV_Main,
         /// product A and command Power, and setting/setting_command_TV_Main_A.txt for the panel's
         /// settings.
         /// </summary>
         public const string DATA_DIR = "irdata";
         public const string DATA_FILE_HEADER = "Command";
         public const string SETTING_COMMAND_HEADER = "setting_command"; 

        /// <summary>
        /// Added to the combo by the designer code; the key handler ignores this text, so it cannot
        /// be added or deleted from the keyboard.
        /// </summary>
        private const string DEFAULT_ITEM_COMMAND = "[Command]";

        /// <summary>
        /// These are format strings for PrintMessage; {0} receives the command name.
        /// </summary>
        private const string STR_ADD_COMMAND = "コマンド: {0}を追加しました．";
        private const string STR_DELETE_COMMAND = "コマンド: {0}を削除しました．";

        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Button buttonDettach;
        private System.Windows.Forms.ComboBox comboBoxCommand;
        private System.Windows.Forms.Button buttonReceive;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDownPort;

        private string category = "";
        private string product = "";

        /// <summary>
        /// Maps each command name to its Data.Base entry. Apart from the placeholder, combo items
        /// are added alongside these keys, and GetCurrentCommand relies on that pairing.
        /// </summary>
        private Hashtable irDataHolder = new Hashtable();

        /// <summary>
        /// IR propertyにイベントが設定されているとき，送信したIRを即座に受信させる
        /// </summary>
        public IRReceiveHandler irReceiveHandler;

        /// <summary>
        /// IRリモコンを送信するときにコールする
        /// </summary>
        public IRSendHandler irSendHandler;

        /// <summary>
        /// TCP/IPを流さないためのフラグ
        /// </summary>
        private bool commandSendFlag = true;

        /// <summary>
        ///  IRControlがdisableの状態を表すフラグ
        /// </summary>
        private bool focusFlag;

        public Base()
        {
            InitializeComponent();
        }


        /// <summary>
        /// ControlBase's constructor runs first and creates groupBox1, which this
        /// InitializeComponent then fills; the caption becomes "category:product".
        /// </summary>
        public Base(string category, string product, int port) : base("IR", GetLabel(category, product))
        {
            InitializeComponent();
            
            this.category = category;
            this.product = product;
            // The port is set before loading so every loaded command takes it. LoadSetting may
            // then change the spinner's port, but the loaded entries keep this constructor value.
            this.numericUpDownPort.Value = port;

            /// データディレクトリからCommand毎のファイルを読み込む
            this.LoadIRDataAll();
            // This runs inside the constructor, before any messageHandler can be attached, so a
            // parse error reported here reaches no listener.
            this.LoadSetting();
        }

        public string Category
        {
            get { return category; }
        }

        public string Product
        {
            get { return product; }
        }

        /// <summary>
        /// TCPServerにIRdataを流したときの動作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void OnServerReadEvent(object sender, ServerEventArgs e)
        {
            try
            {
                // CheckAddress reads args[0], args[2] and args[3]. A shorter array throws
                // IndexOutOfRangeException, which the catch below turns into an error message, as
                // it does for any other failure on this path.
                if (this.CheckAddress(e.Args))
                {
                    /// 受信に使うデータフォーマットを作る
                    Data.Base irData = Data.Base.Parse(e.Args);

                    // A null parse result means the message is ignored, as are states other than
                    // Dettach, Out and Set.
                    if (irData != null)
                    {
                        // Dettach(true) disables the panel and saves its setting file.
                        if (irData.State == "Dettach")
                        {
                            this.Dettach(true);
                        }
                        else if (irData.State == "Out")
                        {
                            /// 指定したコマンドが存在したら，それを送る
                            if(irDataHolder.Contains(irData.Command))
                            {
                                /// コマンド，状態，ポートの表示
                                comboBoxCommand.SelectedItem = irData.Command;

                                // Ports outside the spinner's 1–4 range are ignored rather than
                                // clamped: an incoming port 7 leaves the current value, and the
                                // command goes out on that port.
                                if (irData.Port >= this.numericUpDownPort.Minimum &&
                                    irData.Port <= this.numericUpDownPort.Maximum)
                                {
                                   this.numericUpDownPort.Value = irData.Port;
                                }
                                
                                /// コマンド送信     
                                string cmd = this.GetCurrentCommand();
                                // GetCurrentCommand re-reads the selection just made, so if the
                                // selection did not take, nothing is sent.
                                if(cmd != null)
                                {
                                    // State and Port are set on the stored entry before it is
                                    // handed to irSendHandler subscribers.
                                    Data.Base d = (Data.Base)irDataHolder[cmd];
                                    d.State = "Out";
                                    d.Port = (int)this.numericUpDownPort.Value;
                                    this.SendIRData(d);
                                }
                            }
                        }
                        else if (irData.State == "Set")
                        {
                            /// 指定したコマンドが存在したら，それを受信する
                            if (irDataHolder.Contains(irData.Command))
                            {
                                /// コマンドの表示
                                comboBoxCommand.SelectedItem = irData.Command;

                                /// 受信
                                string cmd = this.GetCurrentCommand();

                                // A Set message asks subscribers to learn the code for this
                                // command; the port is not touched on this path.
                                if (cmd != null)
                                {
                                    Data.Base d = (Data.Base)irDataHolder[cmd];
                                    d.State = "Set";
                                    this.ReceiveIRData(d);
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.PrintError(ex.Message);
            }
        }
        /// <summary>
        /// TCPServerを通じてMobiServerにAttach/Dettachを送る
        /// </summary>
        /// <param name="state"></param>
        private void CreateServerWriteEvent(string state)
        {
             // Only Attach and Dettach produce a message, built as Data.Base(state, category,
             // product).ToArray() and passed to the inherited string-array overload; any other
             // text is dropped.
             switch(state)
             {
                 case "Attach":
                     this.CreateServerWriteEvent(new Data.Base(state, category, product).ToArray());
                     break;

                 case "Dettach":
                     this.CreateServerWriteEvent(new Data.Base(state, category, product).ToArray());
                     break;
             }
        }

        /// <summary>
        /// 受信イベントのコール
        /// </summary>
        /// <param name="irData"></param>
        private void ReceiveIRData(Data.Base irData)
        {
            IREventArgs d = new IREventArgs(irData);
            if(irReceiveHandler != null)
            {
                irReceiveHandler(this, d);
            }
         }

        /// <summary>
        /// Replaces a known command's data only when category, product and command all match this
        /// panel, then rewrites its file. Unknown commands return false instead of being added.
        /// </summary>
        public bool SetData(Data.Base irData)
        {
            /// 指定のカテゴリー+プロダクトで設定済みのコマンドのみ更新
            if((irData.Category != this.category) ||
                (irData.Product != this.product) ||
                !irDataHolder.Contains(irData.Command))
            {
                return false;
            }
            irDataHolder[irData.Command] = irData;

            // File errors from SaveIRData are not caught here and reach the caller.
            this.SaveIRData(irData);
            return true;
        }

        /// <summary>
        /// IdataをDLLからTCP/IPで送信する際に用いる
        /// </summary>
        /// <param name="irData"></param>
        private void SendIRData(Data.Base irData)
        {
            IREventArgs d = new IREventArgs(irData);
            if (irSendHandler != null)
            {
                irSendHandler(this, d);
            }
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            /// バッファー送信         
            string cmd = this.GetCurrentCommand();
            if (cmd != null)
            {
                // Unlike the server path, State is left as stored; only Port is refreshed from the
                // spinner.
                Data.Base d = (Data.Base)irDataHolder[cmd];
                d.Port = (int)this.numericUpDownPort.Value;
                this.SendIRData(d);
            }
        }
        private void buttonReceive_Click(object sender, EventArgs e)
        {
            string cmd = this.GetCurrentCommand();
            if (cmd != null)
            {
                    // Receive passes the stored entry as it is, without updating State or Port.
                    Data.Base d = (Data.Base)irDataHolder[cmd];
                    this.ReceiveIRData(d);
            }
        }
        private void buttonDettach_Click(object sender, EventArgs e)
        {
            // Passing the current Enabled value toggles the panel. The test below sees the new
            // state, so a panel just detached reports Dettach and one just reattached reports
            // Attach.
            this.Dettach(this.groupBox1.Enabled);
            if (this.groupBox1.Enabled)
            {
                this.CreateServerWriteEvent("Attach");
            }
            else
            {
                this.CreateServerWriteEvent("Dettach");
            }
        }
        public void Dettach(bool flag)
        {
            if(flag)
            {
                // "^" marks a detached panel and "x" an attached one. The setting is saved after
                // disabling so the file records False; reattaching does not save.
                this.buttonDettach.Text = "^";
                this.groupBox1.Enabled = false;
                this.SaveSetting();
            }
            else
            {
                 this.groupBox1.Enabled = true;
                 this.buttonDettach.Text = "x";
            }
        }

        /* combo */
        private string GetCurrentCommand()
        {
            // Returns null when nothing is selected or the item has no holder entry, such as the
            // placeholder; every caller treats null as nothing to do.
            if (comboBoxCommand.SelectedItem == null)
            {
                return null;
            }
            string s = comboBoxCommand.SelectedItem.ToString();
            if (!irDataHolder.Contains(s))
            {
                return null;
            }
            return s;
        }
        /// <summary>
        /// コマンドのコンボボックスに新しい言葉を追加
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private bool AddCommand(string text)
        {
            // Empty or already-known text returns false without touching the combo, the files or
            // the messages.
            if (text != "")
            {
                if (!irDataHolder.Contains(text))
                {
                    // The new entry starts in state Out with no IR bytes passed; if IRBytes stays
                    // null, SaveIRData writes a one-byte file for it.
                    Data.Base irData = new Data.Base("Out", this.category, this.product, text);
                    comboBoxCommand.Items.Add(text);
                    this.irDataHolder.Add(text, irData);
                    this.comboBoxCommand.SelectedItem = text;

                    this.SaveIRData(irData);

                    this.PrintMessage(STR_ADD_COMMAND, text);
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// コマンドのコンボボックスから新しい言葉を削除
        /// 0番はデフォルト単語
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private bool DeleteCommand(string text)
        {
            if (text != "")
            {
                if (this.irDataHolder.Contains(text))
                {
                    // The holder entry, the combo item and the file are all removed; SelectedIndex
                    // 0 then picks the first item in the sorted list.
                    this.irDataHolder.Remove(text);
                    comboBoxCommand.Items.Remove(text);
                    comboBoxCommand.SelectedIndex = 0;
                    this.DeleteCommandFile(text);

                    this.PrintMessage(STR_DELETE_COMMAND,text);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// コマンドをファイルから削除する
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private bool DeleteCommandFile(string command)
        {
            string datadir = this.GetDataDirectory();
            // This must match the name SaveIRData writes, so command Power maps to
            // Command_Power.dat inside the panel's data directory.
            string path = Path.Combine(datadir, string.Format("{0}_{1}.dat",DATA_FILE_HEADER,command));
            if(File.Exists(path))
            {
                File.Delete(path);
                return true;
            }
            
            return false;
        }

        private void comboBoxCommand_KeyDown(object sender, KeyEventArgs e)
        {
            string text = this.comboBoxCommand.Text;
            // While the placeholder text is shown, both Enter and Delete do nothing.
            if (text == DEFAULT_ITEM_COMMAND)
            {
                return;
            }

            switch (e.KeyCode)
            {
                // For a known command without IR bytes, Enter asks subscribers to learn the code;
                // otherwise it sends the code on the current port. Unknown text is added as a new
                // command.
                case Keys.Enter:
                    if (this.irDataHolder.Contains(text))
                    {
                        Data.Base d = (Data.Base)irDataHolder[text];
                        d.Port = (int)numericUpDownPort.Value;
                        if (d.IRBytes == null)
                        {
                            this.ReceiveIRData(d);
                        }
                        else
                        {
                            this.SendIRData(d);
                        }
                    }
                    else
                    
                    {
                        this.AddCommand(text);
                    }

                    break;

                case Keys.Delete:
                    // Deletes by the typed text, which can differ from the selected item; names
                    // with no entry do nothing.
                    this.DeleteCommand(this.comboBoxCommand.Text);
                    break;
            }
        }

        private string GetDataDirectory()
        {
            // Both paths are relative, so they resolve against the process's current directory.
            return Path.Combine(DATA_DIR, string.Format("{0}_{1}",this.category,this.product));
        }
        private string GetSettingFile()
        {
            return Path.Combine(SETTING_DIR, string.Format("{0}_{1}_{2}.txt", SETTING_COMMAND_HEADER, this.category, this.product));
        }

        /// <summary>
        /// ファイルのコマンドをcomboBoxCommandに設置し，irDataHolderにIRデータを反映
        /// </summary>
        /// <returns></returns>
        private bool LoadIRDataAll()
        {

            string dirpath = this.GetDataDirectory();

            // A missing directory means there are no saved commands; false is returned and the
            // combo keeps only its placeholder.
            if(!Directory.Exists(dirpath))
            {
                return false;
            }
            string[] files = Directory.GetFiles( dirpath );

            foreach(string file in files)
            {
                string filename = Path.GetFileNameWithoutExtension( file );
                // The extension is already stripped and the pattern is anchored only at the start,
                // so Command_Power.dat and Command_Power.bak both give command Power, and
                // whichever is listed later replaces the earlier one.
                Match mat = Regex.Match(filename,String.Format("^{0}_(.+)",DATA_FILE_HEADER));
                if( mat.Success )
                {
                    string command = mat.Groups[1].ToString();
                    byte[] bytes = null;
                    try
                    {
                        bytes = File.ReadAllBytes(file);
                        // Bytes of the wrong length, or a read error swallowed below, leave the
                        // entry with null bytes, which the Enter key treats as not yet learned.
                        if (bytes.Length != Data.Base.DATA_LENGTH)
                        {
                            bytes = null;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    Data.Base irData = new Data.Base("Out",this.category,this.product,command,(int)numericUpDownPort.Value,bytes);
                    
                    // A repeated command replaces the holder entry without adding a second combo
                    // item.
                    if(irDataHolder.Contains(command))
                    {
                        irDataHolder[command] = irData;
                    }
                    else
                    {
                        irDataHolder.Add(command, irData);
                        this.comboBoxCommand.Items.Add(command);
                    }  
                }
            }

            return true;
        }

        /// <summary>
        /// ファイルに記録
        /// </summary>
        /// <param name="irData"></param>
        /// <returns></returns>
        private bool SaveIRData(Data.Base irData)
        {
            string dirpath = this.GetDataDirectory();
           
            if (!Directory.Exists(dirpath))
            {
                Directory.CreateDirectory(dirpath);
            }

            /// one file is defined for each command of IRcontrol
            string file = Path.Combine(dirpath, string.Format("{0}_{1}.dat", DATA_FILE_HEADER, irData.Command));

            // A command with no IR bytes is still written as a one-byte file so that the command
            // survives a restart; the loader reads it back with null bytes when that length
            // differs from DATA_LENGTH.
            if (irData.IRBytes != null)
            {
                File.WriteAllBytes(file, irData.IRBytes);
            }
            else
            {
                File.WriteAllBytes(file, new byte[1]);
            }
            return true;
        }

        /// <summary>
        /// 指定ディレクトリ以下のファイルからIRControlのインスタンスを作る
        /// MobiServerの起動時に呼ぶ
        /// </summary>
        /// <returns></returns>
        public static Hashtable LoadIRControlAll()
        {
            Hashtable h = new Hashtable();

            // Directory.GetFiles throws if the setting directory does not exist, and that
            // exception is not caught here.
            string[] files = Directory.GetFiles(SETTING_DIR);

            foreach (string file in files)
            {
                string filename = Path.GetFileNameWithoutExtension( file );
                // The first group is greedy, so the name is split at its last underscore:
                // setting_command_TV_Main_A gives category TV_Main and product A.
                Match mat = Regex.Match(filename, String.Format("^{0}_(.+)_(.+)",SETTING_COMMAND_HEADER));
                if (mat.Success)
                {
                    string category = mat.Groups[1].ToString();
                    string product = mat.Groups[2].ToString();
                    // Each construction loads that panel's command files and setting file, and
                    // port 1 is only the starting value. Panels whose setting reads disabled are
                    // built but not returned.
                    Base ctrl = new Base(category, product,1);
                    if(ctrl.GetEnabled())
                    {
                        // Keys are 0, 1, 2 and so on in discovery order, so the table is used as a
                        // list.
                        h.Add(h.Count, ctrl);
                    }
                    
                }
            }
            return h;
        }

        /// <summary>
        /// Saving setting file for of IRControl parameter
        /// </summary>
        public override void SaveSetting()
        {
 	         string path = this.GetSettingFile();
             StreamWriter objWriter = null;

             try
             {
                 // false overwrites the file. Line one is Enabled as True or False and line two is
                 // the port, the order LoadSetting parses. The directory is not created, so a
                 // missing one ends in an exception shown through PrintMessage.
                 objWriter = new StreamWriter(path, false);
                 objWriter.WriteLine("{0}",this.GetEnabled());
                 objWriter.WriteLine("{0}", this.numericUpDownPort.Value);
             }
             catch (Exception e)
             {
                 PrintMessage(e.Message);
             }
             finally
             {
                 if (objWriter != null)
                 {
                     objWriter.Close();
                     objWriter = null;
                 }
             }
             return;
        }

        /// <summary>
        /// IRControl parameterの記載してあるファイルを読み込む
        /// </summary>
        public override void LoadSetting()
        {
 	        string path = this.GetSettingFile();
            StreamReader objReader = null;
            string strBuff = "";

            try 
            {
                // Without a setting file, the designer defaults stay: the panel enabled and the
                // port as given to the constructor.
                if (!File.Exists(path))
			    {
                    return;
			    }

                objReader = new StreamReader(path);
                strBuff = objReader.ReadLine();
                // bool.Parse accepts the True/False text SaveSetting writes. A malformed or
                // missing line, or a port outside 1–4, throws and is reported through PrintError,
                // keeping any line already applied.
                this.groupBox1.Enabled = bool.Parse(strBuff);

                strBuff = objReader.ReadLine();
                this.numericUpDownPort.Value = decimal.Parse(strBuff); 
            }
            catch (Exception e)
            {
                this.PrintError(e.Message);
			  
            }
            finally
            {
                if (objReader != null)
                {
                    objReader.Close();
                    objReader = null;
                }
             }
            return;
        }

        public bool Start()
        {
            return false;
		}
		
	    public void Stop()
        {
        }

        private static string GetLabel(string category, string product)
        {
            // Builds the group caption, e.g. TV and A give "TV:A".
            return string.Format("{0}:{1}", category, product);
        }

        public bool CheckAddress(string category, string product)
        {
            // The stored category and product act as case-insensitive, unanchored regex patterns
            // over the incoming values. A panel for product A therefore also matches incoming
            // "tab", and an empty stored value matches anything.
            Match mat1 = Regex.Match(category, this.category, RegexOptions.IgnoreCase);
            Match mat2 = Regex.Match(product, this.product, RegexOptions.IgnoreCase);

            if(mat1.Success && mat2.Success) 
            {
                return true;
            }
            else
            {
                return false;   
            }
        }

        private bool CheckAddress(string[] args)
        {
            // Expected layout: args[0] is the device, args[2] the category and args[3] the
            // product. args[1] is not read, and the device must be exactly "IR".
            string device = args[0];
            string category = args[2];
            string product = args[3];

            /// accept only IR messages addressed to this category and product
            if(device == "IR")
            {
                if (this.CheckAddress(category, product))
                {   
                    return true;
                }
            }

            return false;
        }

        public bool GetEnabled()
        {
            return this.groupBox1.Enabled;
        }

        public void SetEnabled(bool enabled)
        {
            this.groupBox1.Enabled = enabled;
            // Focus returns to the combo only if the pointer has entered it since it last left the
            // panel.
            if (enabled && this.focusFlag)
            {
                this.comboBoxCommand.Focus();
            }
        }

        private void Base_MouseEnter(object sender, EventArgs e)
        {
        }


        private void Base_MouseLeave(object sender, EventArgs e)
        {
            /// focusflagをmouseenterのところで立てると，labelにマウスをかざしただけで，フォーカスが移動してしまうので，フォーカスが移動した時点で立てる
            this.focusFlag = false;
        }

        private void comboBoxCommand_MouseEnter(object sender, EventArgs e)
        {
         
            //// focusflagをmouseenterのところで立てると，labelにマウスをかざしただけで，フォーカスが移動してしまうので，フォーカスが移動した時点で立てる
            this.focusFlag = true;
            this.comboBoxCommand.Focus();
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
        /// Fills the inherited groupBox1, so ControlBase must already have created it. The 1–4
        /// spinner range set here is what OnServerReadEvent checks, and the final SetChildIndex
        /// calls put the detach button above the group box it overlaps.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonDettach = new System.Windows.Forms.Button();
            this.comboBoxCommand = new System.Windows.Forms.ComboBox();
            this.buttonSend = new System.Windows.Forms.Button();
            this.buttonReceive = new System.Windows.Forms.Button();
            this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.numericUpDownPort);
            this.groupBox1.Controls.Add(this.buttonReceive);
            this.groupBox1.Controls.Add(this.buttonSend);
            this.groupBox1.Controls.Add(this.comboBoxCommand);
            this.groupBox1.Size = new System.Drawing.Size(194, 74);
            // 
            // buttonDettach
            // 
            this.buttonDettach.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.buttonDettach.Font = new System.Drawing.Font("MS UI Gothic", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.buttonDettach.Location = new System.Drawing.Point(173, 0);
            this.buttonDettach.Name = "buttonDettach";
            this.buttonDettach.Size = new System.Drawing.Size(20, 20);
            this.buttonDettach.TabIndex = 0;
            this.buttonDettach.Text = "x";
            this.buttonDettach.UseVisualStyleBackColor = true;
            this.buttonDettach.Click += new System.EventHandler(this.buttonDettach_Click);
            // 
            // comboBoxCommand
            // 
            this.comboBoxCommand.FormattingEnabled = true;
            this.comboBoxCommand.Items.AddRange(new object[] {
            DEFAULT_ITEM_COMMAND});
            this.comboBoxCommand.Location = new System.Drawing.Point(9, 20);
            this.comboBoxCommand.Name = "comboBoxCommand";
            this.comboBoxCommand.Size = new System.Drawing.Size(166, 20);
            this.comboBoxCommand.Sorted = true;
            this.comboBoxCommand.TabIndex = 1;
            this.comboBoxCommand.Text = DEFAULT_ITEM_COMMAND;
            this.comboBoxCommand.MouseEnter += new System.EventHandler(this.comboBoxCommand_MouseEnter);
            this.comboBoxCommand.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboBoxCommand_KeyDown);
            // 
            // buttonSend
            // 
            this.buttonSend.Location = new System.Drawing.Point(94, 47);
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.Size = new System.Drawing.Size(40, 21);
            this.buttonSend.TabIndex = 4;
            this.buttonSend.Text = "送信";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // buttonReceive
            // 
            this.buttonReceive.Location = new System.Drawing.Point(137, 47);
            this.buttonReceive.Name = "buttonReceive";
            this.buttonReceive.Size = new System.Drawing.Size(40, 21);
            this.buttonReceive.TabIndex = 5;
            this.buttonReceive.Text = "受信";
            this.buttonReceive.UseVisualStyleBackColor = true;
            this.buttonReceive.Click += new System.EventHandler(this.buttonReceive_Click);
            // 
            // numericUpDownPort
            // 
            this.numericUpDownPort.Location = new System.Drawing.Point(47, 48);
            this.numericUpDownPort.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numericUpDownPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownPort.Name = "numericUpDownPort";
            this.numericUpDownPort.Size = new System.Drawing.Size(40, 19);
            this.numericUpDownPort.TabIndex = 6;
            this.numericUpDownPort.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 7;
            this.label1.Text = "ポート:";
            // 
            // Base
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonDettach);
            this.Name = "Base";
            this.Size = new System.Drawing.Size(200, 84);
            this.MouseEnter += new System.EventHandler(this.Base_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.Base_MouseLeave);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.buttonDettach, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
