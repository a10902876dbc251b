namespace 文件对比
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public class FrmLog : Form
    {
        private IContainer components;
        private Label label1;
        private ListBox lsBoxLog;
        /// <summary>
        /// The folder that OperateBackup writes its logs into.
        /// </summary>
        private string strLogPath = (Application.StartupPath + @"\Sys_Log");
        private TextBox txtLog;

        public FrmLog()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FrmLog_Load(object sender, EventArgs e)
        {
            foreach (string str in Directory.GetFiles(this.strLogPath))
            {
                // Only the file name is listed; the selection handler rebuilds the full path from
                // strLogPath.
                this.lsBoxLog.Items.Add(Path.GetFileName(str));
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.lsBoxLog = new ListBox();
            this.txtLog = new TextBox();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0xb9, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "请选择要查看的备份日志：";
            this.lsBoxLog.FormattingEnabled = true;
            this.lsBoxLog.ItemHeight = 12;
            this.lsBoxLog.Location = new Point(14, 0x20);
            this.lsBoxLog.Name = "lsBoxLog";
            this.lsBoxLog.Size = new Size(0x1df, 0x70);
            this.lsBoxLog.TabIndex = 1;
            this.lsBoxLog.SelectedIndexChanged += new EventHandler(this.lsBoxLog_SelectedIndexChanged);
            this.txtLog.Location = new Point(14, 0x98);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = ScrollBars.Both;
            this.txtLog.Size = new Size(0x1df, 0xe0);
            this.txtLog.TabIndex = 2;
            this.txtLog.WordWrap = false;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.ClientSize = new Size(500, 0x186);
            base.Controls.Add(this.txtLog);
            base.Controls.Add(this.lsBoxLog);
            base.Controls.Add(this.label1);
            base.MaximizeBox = false;
            base.Name = "FrmLog";
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "查看日志";
            base.Load += new EventHandler(this.FrmLog_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Logs are written in GB2312, so they are read back in it.
        /// </summary>
        private void lsBoxLog_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and SelectedItem is then null.
            if (this.lsBoxLog.SelectedIndex != -1)
            {
                // The whole file is reread on every selection, so the text box always shows the
                // file's current contents.
                this.txtLog.Text = File.ReadAllText(this.strLogPath + @"\" + this.lsBoxLog.SelectedItem.ToString(), Encoding.GetEncoding("GB2312"));
            }
        }
    }
}
