/*
 * Keeps a list of files, one backup folder and a list of daily times in the "File" section of
 * File.INI beside the executable, and copies the files into that folder when each time comes
 * round. Every edit to a list or to the folder is written back to the INI at once, with list
 * entries joined by '|'. On load, ReadIniInfo fills the controls from the INI. Starting backup
 * hides the window to the tray, records lastTick and enables timer1, whose tick calls
 * OperateBackup for each time slot passed since the previous tick. If isBackup is "1" at load,
 * timer2 fires once and starts backup through the same click handler.
 */
namespace 文件对比
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Management;
    using System.Text;
    using System.Windows.Forms;

    public class Form1 : Form
    {
        private Button button1;
        private Button button2;
        private Button button3;
        private Button button4;
        private Button button5;
        private Button button6;
        private Button btnDel;
        private Button btnTimeOk;
        private Button btnTimeDel;
        private CheckBox chkBoxBackup;
        private IContainer components;
        private ContextMenuStrip contextMenuStrip1;
        private DateTimePicker dateTimePicker1;
        private FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// When timer1 last ticked, or when backup was started; a slot that falls after it fires
        /// at the next tick.
        /// </summary>
        private DateTime lastTick;
        /// <summary>
        /// Both tray icons are read from the Images folder when the form is constructed: myYesIcon
        /// while backup runs, myNoIcon while it is stopped.
        /// </summary>
        private Icon myNoIcon = new Icon(Application.StartupPath + @"\Images\断开.ico");
        private Icon myYesIcon = new Icon(Application.StartupPath + @"\Images\正常.ico");
        private NotifyIcon notifyIcon1;
        private OpenFileDialog openFileDialog1;
        /// <summary>
        /// Every reader and writer checks File.Exists on this path first and shows a message
        /// instead when it is missing; nothing in this form creates the file.
        /// </summary>
        private string strIniPath = (Application.StartupPath + @"\File.INI");
        private ToolStripMenuItem 显示界面ToolStripMenuItem;
        private ToolStripMenuItem 退出系统ToolStripMenuItem;
        private TextBox txtFilePath;
        private Timer timer1;
        private Timer timer2;
        private Timer timer3;
        private ToolStripSeparator toolStripSeparator1;
        private Label label1;
        private ListBox lsboxFile;
        private Label label2;
        private Label label3;
        private ListBox lsBoxTime;
        private Label lblCompany;

        public Form1()
        {
            // The controls must exist before anything else touches them. After that,
            // ClsOverallVar.SetSelectInfo gets "1" only when ClsDateConcet.checkRegist returns
            // true.
            this.InitializeComponent();
            if (ClsDateConcet.checkRegist())
            {
                ClsOverallVar.SetSelectInfo("1");
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The chosen file joins the list even when the INI is missing, but then the change
            // lives only in memory. Adding the same file twice keeps both entries.
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                this.lsboxFile.Items.Add(this.openFileDialog1.FileName);
                string str = "";
                // The whole list is rebuilt into one value with a trailing '|' that Substring
                // removes, so items "a.txt" and "b.txt" are stored as "a.txt|b.txt". The list
                // cannot be empty here because an item was just added.
                for (int i = 0; i < this.lsboxFile.Items.Count; i++)
                {
                    str = str + this.lsboxFile.Items[i].ToString() + "|";
                }
                if (File.Exists(this.strIniPath))
                {
                    ClsOperateIni ini = new ClsOperateIni(this.strIniPath);
                    ini.IniWriteValue("File", "FileName", str.Substring(0, str.Length - 1));
                }
                else
                {
                    MessageBox.Show("该Ini文件不存在请查看是否被删除");
                }
            }
        }

        /// <summary>
        /// Starts only when files, a backup folder and at least one time are all present.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if ((this.lsboxFile.Items.Count != 0) && (this.txtFilePath.Text != "") && (this.lsBoxTime.Items.Count != 0))
            {
                // With the list boxes and their buttons disabled below, the file and time lists
                // cannot change while timer1 reads them.
                base.Hide();
                this.notifyIcon1.Icon = this.myYesIcon;
                this.notifyIcon1.Text = "定时备份运行中...";
                this.notifyIcon1.Visible = true;
                this.显示界面ToolStripMenuItem.Text = "显示界面";
                // Starting from now means slots already passed earlier today do not fire on the
                // first tick; only slots reached after starting do.
                this.lastTick = DateTime.Now;
                this.timer1.Enabled = true;
                this.button1.Enabled = false;
                this.btnDel.Enabled = false;
                this.lsboxFile.Enabled = false;
                this.button2.Enabled = false;
                this.dateTimePicker1.Enabled = false;
                this.btnTimeOk.Enabled = false;
                this.btnTimeDel.Enabled = false;
                this.button3.Enabled = false;
                this.button5.Enabled = true;
                this.button6.Enabled = false;
                this.lsBoxTime.Enabled = false;
            }
            else
            {
                MessageBox.Show("必须输入完整信息才可以进行定时备份操作");
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                this.txtFilePath.Text = this.folderBrowserDialog1.SelectedPath;
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            this.timer1.Enabled = false;
            this.notifyIcon1.Visible = false;
            base.Close();
        }

        private void button4_Click_1(object sender, EventArgs e)
        {
            Form form = new FrmLog();
            form.ShowDialog();
        }

        /// <summary>
        /// Removing the last time stores an empty Time value, which ReadIniInfo reads back as an
        /// empty list.
        /// </summary>
        private void btnTimeDel_Click(object sender, EventArgs e)
        {
            // With nothing selected the click does nothing and the INI is left untouched.
            if (this.lsBoxTime.SelectedIndex != -1)
            {
                this.lsBoxTime.Items.RemoveAt(this.lsBoxTime.SelectedIndex);
                string str = "";
                for (int i = 0; i < this.lsBoxTime.Items.Count; i++)
                {
                    str = str + this.lsBoxTime.Items[i].ToString() + "|";
                }
                if (File.Exists(this.strIniPath))
                {
                    ClsOperateIni ini = new ClsOperateIni(this.strIniPath);
                    if (str == "")
                    {
                        ini.IniWriteValue("File", "Time", "");
                    }
                    else
                    {
                        ini.IniWriteValue("File", "Time", str.Substring(0, str.Length - 1));
                    }
                }
                else
                {
                    MessageBox.Show("该Ini文件不存在请查看是否被删除");
                }
            }
        }

        /// <summary>
        /// Reverses the lock set by button3_Click and stops timer1. The window stays as it is.
        /// lastTick is not touched here because button3_Click resets it on the next start.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            this.button1.Enabled = true;
            this.btnDel.Enabled = true;
            this.lsboxFile.Enabled = true;
            this.button2.Enabled = true;
            this.dateTimePicker1.Enabled = true;
            this.btnTimeOk.Enabled = true;
            this.btnTimeDel.Enabled = true;
            this.button3.Enabled = true;
            this.lsBoxTime.Enabled = true;
            this.button5.Enabled = false;
            this.button6.Enabled = true;
            this.timer1.Enabled = false;
            this.notifyIcon1.Icon = this.myNoIcon;
            this.notifyIcon1.Text = "未开启自动定时备份";
        }

        private void button6_Click(object sender, EventArgs e)
        {
            // The button's own Text holds the mode. The first click unlocks the path box for
            // typing and disables the folder dialog button. The next click validates what was
            // typed.
            if (this.button6.Text == "输入文件夹")
            {
                this.txtFilePath.Enabled = true;
                this.txtFilePath.Focus();
                this.button6.Text = "保存输入";
                this.button2.Enabled = false;
            }
            else
            {
                // txtFilePath_TextChanged has already written each keystroke to BackPath, so this
                // write stores the same value again before the box is locked.
                if (Directory.Exists(this.txtFilePath.Text))
                {
                    if (File.Exists(this.strIniPath))
                    {
                        ClsOperateIni ini = new ClsOperateIni(this.strIniPath);
                        ini.IniWriteValue("File", "BackPath", this.txtFilePath.Text);
                    }
                    else
                    {
                        MessageBox.Show("该Ini文件不存在请查看是否被删除");
                    }
                    this.txtFilePath.Enabled = false;
                    this.button6.Text = "输入文件夹";
                    this.button2.Enabled = true;
                }
                else
                {
                    // On "No", or when creating the folder fails, the box stays unlocked and the
                    // button keeps its "保存输入" text, so the user can correct the path and click
                    // again.
                    if (this.txtFilePath.Text != "")
                    {
                        if (MessageBox.Show("该路径不存在是否自动创建", "友情提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            try
                            {
                                Directory.CreateDirectory(this.txtFilePath.Text);
                                MessageBox.Show("该文件夹路径创建成功");
                                this.txtFilePath.Enabled = false;
                                this.button6.Text = "输入文件夹";
                                this.button2.Enabled = true;
                            }
                            catch
                            {
                                MessageBox.Show("该文件夹路径格式错误，请确认输入格式");
                                this.txtFilePath.Focus();
                            }
                        }
                    }
                    else
                    {
                        // An empty path only relocks the box. The TextChanged handler has already
                        // disabled button3, unchecked chkBoxBackup and disabled it.
                        this.txtFilePath.Enabled = false;
                        this.button6.Text = "输入文件夹";
                        this.button2.Enabled = true;
                    }
                }
            }
        }

        private void button8_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void button9_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The stored "1" or "0" is read by ReadIniInfo at the next launch. When ReadIniInfo sets
        /// Checked to true, this handler runs and writes the same "1" back.
        /// </summary>
        private void chkBoxBackup_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkBoxBackup.Checked)
            {
                if (File.Exists(this.strIniPath))
                {
                    ClsOperateIni ini = new ClsOperateIni(this.strIniPath);
                    ini.IniWriteValue("File", "isBackup", "1");
                }
                else
                {
                    MessageBox.Show("该Ini文件不存在请查看是否被删除");
                }
            }
            else if (File.Exists(this.strIniPath))
            {
                ClsOperateIni ini = new ClsOperateIni(this.strIniPath);
                ini.IniWriteValue("File", "isBackup", "0");
            }
            else
            {
                MessageBox.Show("该Ini文件不存在请查看是否被删除");
            }
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            // Follows the same pattern as btnTimeDel_Click, but for the FileName key; removing the
            // last file stores an empty value.
            if (this.lsboxFile.SelectedIndex != -1)
            {
                this.lsboxFile.Items.RemoveAt(this.lsboxFile.SelectedIndex);
                string str = "";
                for (int i = 0; i < this.lsboxFile.Items.Count; i++)
                {
                    str = str + this.lsboxFile.Items[i].ToString() + "|";
                }
                if (File.Exists(this.strIniPath))
                {
                    ClsOperateIni ini = new ClsOperateIni(this.strIniPath);
                    if (str == "")
                    {
                        ini.IniWriteValue("File", "FileName", "");
                    }
                    else
                    {
                        ini.IniWriteValue("File", "FileName", str.Substring(0, str.Length - 1));
                    }
                }
                else
                {
                    MessageBox.Show("该Ini文件不存在请查看是否被删除");
                }
            }
        }

        /// <summary>
        /// Times are stored in the ToLongTimeString form that timer1_Tick parses.
        /// </summary>
        private void btnTimeOk_Click(object sender, EventArgs e)
        {
            // A time already in the list can be added again. At the slot's tick each duplicate
            // entry calls OperateBackup separately, so the files are copied once per entry.
            this.lsBoxTime.Items.Add(this.dateTimePicker1.Value.ToLongTimeString());
            string str = "";
            if (File.Exists(this.strIniPath))
            {
                for (int i = 0; i < this.lsBoxTime.Items.Count; i++)
                {
                    str = str + this.lsBoxTime.Items[i].ToString() + "|";
                }
                ClsOperateIni ini = new ClsOperateIni(this.strIniPath);
                if (str != "")
                {
                    ini.IniWriteValue("File", "Time", str.Substring(0, str.Length - 1));
                }
                else
                {
                    ini.IniWriteValue("File", "Time", "");
                }
            }
            else
            {
                MessageBox.Show("该Ini文件不存在请查看是否被删除");
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // The tray icon is already visible from InitializeComponent, so it shows the stopped
            // icon from the start. showInfo then loads the saved settings.
            this.notifyIcon1.Icon = this.myNoIcon;
            base.CenterToScreen();
            this.showInfo();
        }

        private void Form1_Resize(object sender, EventArgs e)
        {
            // Minimizing sends the window to the tray. The menu item is set to "显示界面" so that its
            // next click brings the window back.
            if (base.WindowState == FormWindowState.Minimized)
            {
                this.notifyIcon1.Visible = true;
                this.显示界面ToolStripMenuItem.Text = "显示界面";
                base.Hide();
            }
        }

        /// <summary>
        /// Queries WMI win32_Processor. With several instances, the loop keeps the last ProcessorId
        /// it reads; with none, it returns an empty string.
        /// </summary>
        private string GetCPUid()
        {
            string str = "";
            ManagementClass processorClass = new ManagementClass("win32_Processor");
            foreach (ManagementObject processor in processorClass.GetInstances())
            {
                str = processor["ProcessorId"].ToString();
            }
            return str;
        }

        private void lblCompany_Click(object sender, EventArgs e)
        {
            Process.Start("http://www.sample-soft.example");
        }

        private void lblCompany_MouseDown(object sender, MouseEventArgs e)
        {
            this.lblCompany.ForeColor = Color.Navy;
        }

        /// <summary>
        /// Disabling timer3 stops the label text from scrolling while the pointer is over it.
        /// MouseLeave re-enables timer3.
        /// </summary>
        private void lblCompany_MouseEnter(object sender, EventArgs e)
        {
            this.lblCompany.ForeColor = Color.Red;
            this.timer3.Enabled = false;
        }

        private void lblCompany_MouseLeave(object sender, EventArgs e)
        {
            this.lblCompany.ForeColor = Color.Blue;
            this.timer3.Enabled = true;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.sample-soft.example");
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("mailto:contact@sample-soft.example");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(Form1));
            this.label1 = new Label();
            this.lsboxFile = new ListBox();
            this.label2 = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.txtFilePath = new TextBox();
            this.label3 = new Label();
            this.button3 = new Button();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.openFileDialog1 = new OpenFileDialog();
            this.dateTimePicker1 = new DateTimePicker();
            this.btnTimeOk = new Button();
            this.btnTimeDel = new Button();
            this.btnDel = new Button();
            this.lsBoxTime = new ListBox();
            this.timer1 = new Timer(this.components);
            this.timer2 = new Timer(this.components);
            this.notifyIcon1 = new NotifyIcon(this.components);
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.显示界面ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.退出系统ToolStripMenuItem = new ToolStripMenuItem();
            this.button5 = new Button();
            this.chkBoxBackup = new CheckBox();
            this.button6 = new Button();
            this.button4 = new Button();
            this.lblCompany = new Label();
            this.timer3 = new Timer(this.components);
            this.contextMenuStrip1.SuspendLayout();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 0x18);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0xd1, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "请选择添加您需要定时备份的相关文件\r\n";
            this.lsboxFile.FormattingEnabled = true;
            this.lsboxFile.ItemHeight = 12;
            this.lsboxFile.Location = new Point(14, 0x30);
            this.lsboxFile.Name = "lsboxFile";
            this.lsboxFile.Size = new Size(0x1df, 0x70);
            this.lsboxFile.TabIndex = 2;
            this.lsboxFile.SelectedIndexChanged += new EventHandler(this.lsboxFile_SelectedIndexChanged);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 0xad);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0xe9, 0x24);
            this.label2.TabIndex = 3;
            this.label2.Text = "请选择备份操作时文件备份到的固定文件夹\r\n\r\n\r\n";
            this.button1.Location = new Point(0x13d, 0x13);
            this.button1.Name = "button1";
            this.button1.Size = new Size(0x51, 0x17);
            this.button1.TabIndex = 1;
            this.button1.Text = "添加文件";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.Location = new Point(0x13d, 0xa6);
            this.button2.Name = "button2";
            this.button2.Size = new Size(0x51, 0x17);
            this.button2.TabIndex = 4;
            this.button2.Text = "选择文件夹";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            this.txtFilePath.Enabled = false;
            this.txtFilePath.Location = new Point(14, 0xc5);
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Size = new Size(0x1df, 0x15);
            this.txtFilePath.TabIndex = 5;
            this.txtFilePath.TextChanged += new EventHandler(this.txtFilePath_TextChanged);
            this.label3.AutoSize = true;
            this.label3.Location = new Point(12, 0xee);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0xb9, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "请选择每天在几点进行文件备份：";
            this.button3.Location = new Point(0x31, 0x197);
            this.button3.Name = "button3";
            this.button3.Size = new Size(0x4b, 0x17);
            this.button3.TabIndex = 7;
            this.button3.Text = "启动备份";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "所有文件|*.*";
            this.dateTimePicker1.Format = DateTimePickerFormat.Time;
            this.dateTimePicker1.Location = new Point(0xcb, 0xea);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new Size(0x5e, 0x15);
            this.dateTimePicker1.TabIndex = 8;
            this.btnTimeOk.Location = new Point(0x13d, 0xea);
            this.btnTimeOk.Name = "btnTimeOk";
            this.btnTimeOk.Size = new Size(0x51, 0x17);
            this.btnTimeOk.TabIndex = 9;
            this.btnTimeOk.Text = "添加时间";
            this.btnTimeOk.UseVisualStyleBackColor = true;
            this.btnTimeOk.Click += new EventHandler(this.btnTimeOk_Click);
            this.btnTimeDel.Location = new Point(0x19f, 0xea);
            this.btnTimeDel.Name = "btnTimeDel";
            this.btnTimeDel.Size = new Size(0x4e, 0x17);
            this.btnTimeDel.TabIndex = 10;
            this.btnTimeDel.Text = "删除时间";
            this.btnTimeDel.UseVisualStyleBackColor = true;
            this.btnTimeDel.Click += new EventHandler(this.btnTimeDel_Click);
            this.btnDel.Location = new Point(0x194, 0x13);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new Size(0x56, 0x17);
            this.btnDel.TabIndex = 11;
            this.btnDel.Text = "删除文件";
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new EventHandler(this.btnDel_Click);
            this.lsBoxTime.FormattingEnabled = true;
            this.lsBoxTime.ItemHeight = 12;
            this.lsBoxTime.Location = new Point(14, 0x108);
            this.lsBoxTime.Name = "lsBoxTime";
            this.lsBoxTime.Size = new Size(0x1df, 0x70);
            this.lsBoxTime.TabIndex = 13;
            this.timer1.Interval = 0x3e8;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            this.timer2.Tick += new EventHandler(this.timer2_Tick);
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = (Icon) manager.GetObject("notifyIcon1.Icon");
            this.notifyIcon1.Text = "未开启自动定时备份";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.DoubleClick += new EventHandler(this.notifyIcon1_DoubleClick);
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] { this.显示界面ToolStripMenuItem, this.toolStripSeparator1, this.退出系统ToolStripMenuItem });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(0x77, 0x36);
            this.显示界面ToolStripMenuItem.Name = "显示界面ToolStripMenuItem";
            this.显示界面ToolStripMenuItem.Size = new Size(0x76, 0x16);
            this.显示界面ToolStripMenuItem.Text = "隐藏界面";
            this.显示界面ToolStripMenuItem.Click += new EventHandler(this.显示界面ToolStripMenuItem_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(0x73, 6);
            this.退出系统ToolStripMenuItem.ForeColor = Color.Red;
            this.退出系统ToolStripMenuItem.Name = "退出系统ToolStripMenuItem";
            this.退出系统ToolStripMenuItem.Size = new Size(0x76, 0x16);
            this.退出系统ToolStripMenuItem.Text = "退出系统";
            this.退出系统ToolStripMenuItem.Click += new EventHandler(this.退出系统ToolStripMenuItem_Click);
            this.button5.Enabled = false;
            this.button5.Location = new Point(222, 0x197);
            this.button5.Name = "button5";
            this.button5.Size = new Size(0x4b, 0x17);
            this.button5.TabIndex = 15;
            this.button5.Text = "系统设置";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new EventHandler(this.button5_Click);
            this.chkBoxBackup.AutoSize = true;
            this.chkBoxBackup.Location = new Point(14, 382);
            this.chkBoxBackup.Name = "chkBoxBackup";
            this.chkBoxBackup.Size = new Size(0xe4, 0x10);
            this.chkBoxBackup.TabIndex = 0x10;
            this.chkBoxBackup.Text = "在下次启动程序时，自动启动备份操作";
            this.chkBoxBackup.UseVisualStyleBackColor = true;
            this.chkBoxBackup.CheckedChanged += new EventHandler(this.chkBoxBackup_CheckedChanged);
            this.button6.Location = new Point(0x19f, 0xa6);
            this.button6.Name = "button6";
            this.button6.Size = new Size(0x4b, 0x17);
            this.button6.TabIndex = 0x11;
            this.button6.Text = "输入文件夹";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new EventHandler(this.button6_Click);
            this.button4.Location = new Point(370, 0x197);
            this.button4.Name = "button4";
            this.button4.Size = new Size(0x4b, 0x17);
            this.button4.TabIndex = 0x12;
            this.button4.Text = "查看日志";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new EventHandler(this.button4_Click_1);
            this.lblCompany.AutoSize = true;
            this.lblCompany.Cursor = Cursors.Hand;
            this.lblCompany.ForeColor = Color.Blue;
            this.lblCompany.Location = new Point(2, 0x1ba);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new Size(0x1df, 12);
            this.lblCompany.TabIndex = 0x2b;
            this.lblCompany.Text = "    示例软件有限公司　服务热线:000-00000000 00000000   www.sample-soft.example   ";
            this.lblCompany.MouseLeave += new EventHandler(this.lblCompany_MouseLeave);
            this.lblCompany.Click += new EventHandler(this.lblCompany_Click);
            this.lblCompany.MouseDown += new MouseEventHandler(this.lblCompany_MouseDown);
            this.lblCompany.MouseEnter += new EventHandler(this.lblCompany_MouseEnter);
            this.timer3.Enabled = true;
            this.timer3.Interval = 200;
            this.timer3.Tick += new EventHandler(this.timer3_Tick);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(500, 0x1ca);
            base.Controls.Add(this.lblCompany);
            base.Controls.Add(this.button4);
            base.Controls.Add(this.button6);
            base.Controls.Add(this.lsBoxTime);
            base.Controls.Add(this.chkBoxBackup);
            base.Controls.Add(this.btnTimeDel);
            base.Controls.Add(this.btnTimeOk);
            base.Controls.Add(this.dateTimePicker1);
            base.Controls.Add(this.button5);
            base.Controls.Add(this.btnDel);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.txtFilePath);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.lsboxFile);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button3);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.button1);
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.Name = "Form1";
            this.Text = "文件备份管理";
            base.Resize += new EventHandler(this.Form1_Resize);
            base.Load += new EventHandler(this.Form1_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void lsboxFile_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            // The menu text names the next action, so after the window is restored it must offer
            // hiding.
            this.显示界面ToolStripMenuItem.Text = "隐藏界面";
            base.Show();
            base.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Copies every listed file into the backup folder under its bare file name and overwrites
        /// any existing copy. Two sources with the same file name end in one target, and the later
        /// list entry wins. A file that is missing or cannot be copied gets a log line with the
        /// reason, and the files after it are still copied.
        /// </summary>
        private void OperateBackup(string s_BackTime)
        {
            for (int i = 0; i < this.lsboxFile.Items.Count; i++)
            {
                // The reason starts as "file missing". If the copy throws, the exception message
                // replaces it. A successful copy reaches continue, which skips the log write.
                string reason = "该文件不存在";
                if (File.Exists(this.lsboxFile.Items[i].ToString()))
                {
                    try
                    {
                        // Only the file name is kept, so "C:\a\x.txt" and "D:\b\x.txt" both go to
                        // "<folder>\x.txt".
                        string destFileName = this.txtFilePath.Text + @"\" + Path.GetFileName(this.lsboxFile.Items[i].ToString());
                        File.Copy(this.lsboxFile.Items[i].ToString(), destFileName, true);
                        continue;
                    }
                    catch (Exception exception)
                    {
                        reason = exception.Message;
                    }
                }
                // The log name is built from the date, with its '/' separators replaced by '-',
                // and the slot's hour, minute and second as unpadded integers. For example,
                // slot "9:05:00" gives a name ending "-9-5-0_Log.txt".
                string path = Application.StartupPath + @"\Sys_Log\" + DateTime.Now.ToShortDateString().Replace("/", "-") + "-" + DateTime.Parse(s_BackTime).Hour + "-" + DateTime.Parse(s_BackTime).Minute + "-" + DateTime.Parse(s_BackTime).Second + "_Log.txt";
                // Append mode lets every failed file of one run go into the same log file.
                StreamWriter writer = new StreamWriter(path, true, Encoding.GetEncoding("GB2312"));
                // The log file is opened, written and closed once for each failed file rather than
                // once for each run.
                writer.WriteLine(this.lsboxFile.Items[i].ToString() + " 该文件备份失败，原因：" + reason);
                writer.Flush();
                writer.Close();
            }
        }

        /// <summary>
        /// Called only through showInfo when the form loads; the list boxes are rebuilt from
        /// scratch each time.
        /// </summary>
        private void ReadIniInfo()
        {
            if (File.Exists(this.strIniPath))
            {
                ClsOperateIni ini = new ClsOperateIni(this.strIniPath);
                string strFile = ini.IniReadValue("File", "FileName");
                // The empty check matters because Split on "" would return one empty string and
                // add a blank entry to the list.
                if (strFile == "")
                {
                    this.lsboxFile.Items.Clear();
                }
                else
                {
                    string[] strFileArray = strFile.Split(new char[] { '|' });
                    this.lsboxFile.Items.Clear();
                    for (int i = 0; i < strFileArray.Length; i++)
                    {
                        this.lsboxFile.Items.Add(strFileArray[i]);
                    }
                }
                string strTime = ini.IniReadValue("File", "Time");
                if (strTime == "")
                {
                    this.lsBoxTime.Items.Clear();
                }
                else
                {
                    string[] strTimeArray = strTime.Split(new char[] { '|' });
                    this.lsBoxTime.Items.Clear();
                    for (int i = 0; i < strTimeArray.Length; i++)
                    {
                        this.lsBoxTime.Items.Add(strTimeArray[i]);
                    }
                }
                // When the stored path is non-empty, this assignment raises
                // txtFilePath_TextChanged. That writes BackPath back and enables button3 and
                // chkBoxBackup before the isBackup check below.
                this.txtFilePath.Text = ini.IniReadValue("File", "BackPath");
                // timer2 only starts backup on its first tick. Because of this, backup starts
                // after the form has finished loading instead of during ReadIniInfo.
                if (ini.IniReadValue("File", "isBackup") == "1")
                {
                    this.chkBoxBackup.Checked = true;
                    this.timer2.Enabled = true;
                }
                else
                {
                    this.chkBoxBackup.Checked = false;
                }
            }
            else
            {
                MessageBox.Show("该Ini文件不存在请查看是否被删除");
            }
        }

        private void showInfo()
        {
            this.ReadIniInfo();
            // The Start button depends only on the folder path. button3_Click checks the two lists
            // itself.
            if (this.txtFilePath.Text == "")
            {
                this.button3.Enabled = false;
            }
            else
            {
                this.button3.Enabled = true;
            }
            this.button5.Focus();
        }

        /// <summary>
        /// Runs once a second while backup is active. A slot fires once, at the first tick after
        /// its time of day has passed since the previous tick, so a late tick that skips over
        /// "14:30:00" still fires it.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            for (int i = 0; i < this.lsBoxTime.Items.Count; i++)
            {
                // The slot's last time at or before now: today, or yesterday if it is still to come.
                DateTime slot = DateTime.Parse(this.lsBoxTime.Items[i].ToString());
                // DateTime.Parse of a time-only string gives that time today. For example, at
                // 08:00 the slot "23:00:00" becomes yesterday 23:00, which is before lastTick, so
                // it does not fire. If lastTick is 14:29:59.6 and now is 14:30:00.6, the slot
                // "14:30:00" lies between them and fires once.
                if (slot > now)
                {
                    slot = slot.AddDays(-1.0);
                }
                if (slot > this.lastTick)
                {
                    this.OperateBackup(this.lsBoxTime.Items[i].ToString());
                }
            }
            // Set after the loop so that every slot is compared with the same window.
            // OperateBackup runs on the UI thread, so a long copy delays the next tick, and the
            // wider window then covers the delay.
            this.lastTick = now;
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            // Disabled first so this handler runs only once per launch.
            this.timer2.Enabled = false;
            // With incomplete settings, the box is unchecked (which stores isBackup "0").
            // button3_Click then shows its incomplete-info message instead of starting.
            if ((this.lsboxFile.Items.Count == 0) || (this.txtFilePath.Text == "") || (this.lsBoxTime.Items.Count == 0))
            {
                this.chkBoxBackup.Checked = false;
            }
            this.button3_Click(this.button3, e);
        }

        private void timer3_Tick(object sender, EventArgs e)
        {
            // Moves the first character to the end on each tick, so "abc" becomes "bca", which
            // makes the text scroll left.
            this.lblCompany.Text = this.lblCompany.Text.Substring(1, this.lblCompany.Text.Length - 1) + this.lblCompany.Text.Substring(0, 1);
        }

        private void txtCd1_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtCd2_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtCd3_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtCd4_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtCd5_TextChanged(object sender, EventArgs e)
        {
        }

        private void txtFilePath_TextChanged(object sender, EventArgs e)
        {
            // This runs on every change, including each keystroke in button6's edit mode and the
            // assignment in ReadIniInfo, so BackPath always follows the box.
            if (this.txtFilePath.Text != "")
            {
                if (File.Exists(this.strIniPath))
                {
                    ClsOperateIni ini = new ClsOperateIni(this.strIniPath);
                    ini.IniWriteValue("File", "BackPath", this.txtFilePath.Text);
                }
                else
                {
                    MessageBox.Show("该Ini文件不存在请查看是否被删除");
                }
                this.button3.Enabled = true;
                this.chkBoxBackup.Enabled = true;
            }
            else
            {
                this.button3.Enabled = false;
                // Unchecking raises chkBoxBackup_CheckedChanged, which stores isBackup "0", so an
                // empty folder also turns off the start-up backup.
                this.chkBoxBackup.Checked = false;
                this.chkBoxBackup.Enabled = false;
            }
        }

        private void 退出系统ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Stops timer1 and removes the tray icon before the form closes.
            this.timer1.Enabled = false;
            this.notifyIcon1.Visible = false;
            base.Close();
        }

        private void 显示界面ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The item's text names the next action: "显示界面" restores the window and "隐藏界面" hides
            // it. Each branch flips the text to the opposite action.
            if (this.显示界面ToolStripMenuItem.Text == "显示界面")
            {
                base.Show();
                base.WindowState = FormWindowState.Normal;
                this.显示界面ToolStripMenuItem.Text = "隐藏界面";
            }
            else
            {
                base.Hide();
                this.显示界面ToolStripMenuItem.Text = "显示界面";
            }
        }
    }
}
