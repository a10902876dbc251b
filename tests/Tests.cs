namespace 文件对比.Tests
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Timer = System.Windows.Forms.Timer;

    /// <summary>
    /// Drives the program's own forms through their private handlers, as their controls do, and
    /// checks what they leave in File.INI, the backup folder and Sys_Log. Run it from the output
    /// folder with MONO_IOMAP=all under xvfb-run. File.INI is put back after each test.
    /// </summary>
    internal static class Program
    {
        private static readonly string IniPath = Path.Combine(Application.StartupPath, "File.INI");
        private static readonly string LogPath = Path.Combine(Application.StartupPath, "Sys_Log");
        private static readonly string Work = Path.Combine(Path.GetTempPath(), "文件对比测试");
        private static int passed;
        private static int failed;

        [STAThread]
        private static int Main()
        {
            Run("start reads the settings back", Start);
            Run("delete a file", DeleteFile);
            Run("type the backup folder", TypeFolder);
            Run("add and delete a time", AddDeleteTime);
            Run("auto-start at the next start", AutoStart);
            Run("backup at a listed time", Backup);
            Run("start then stop", StartStop);
            Run("tray", Tray);
            Run("view the logs", ViewLogs);
            Run("ClsOperateIni rules", IniRules);
            Console.WriteLine(passed + " passed, " + failed + " failed");
            // A nonzero exit code means at least one test failed.
            return (failed == 0) ? 0 : 1;
        }

        private static void Run(string name, Action test)
        {
            // File.INI is kept as raw bytes, so the restore in finally is exact whatever its
            // encoding.
            byte[] ini = File.ReadAllBytes(IniPath);
            // Each test starts with an empty work folder, even after an earlier run that died
            // midway.
            if (Directory.Exists(Work))
            {
                Directory.Delete(Work, true);
            }
            Directory.CreateDirectory(Work);
            try
            {
                test();
                passed++;
            }
            catch (Exception e)
            {
                failed++;
                Console.WriteLine("FAIL " + name + ": " + e);
            }
            finally
            {
                File.WriteAllBytes(IniPath, ini);
                Directory.Delete(Work, true);
            }
        }

        private static void Start()
        {
            string a = NewFile("a.txt", "甲"), b = NewFile("b.txt", "乙");
            Form1 form = Open(Settings(a + "|" + b, "08:00:00|20:30:00", Work, "0"));
            ListBox files = Get<ListBox>(form, "lsboxFile"), times = Get<ListBox>(form, "lsBoxTime");
            Check(files.Items.Count == 2 && files.Items[0].Equals(a) && files.Items[1].Equals(b), "files listed");
            Check(times.Items.Count == 2 && times.Items[0].Equals("08:00:00") && times.Items[1].Equals("20:30:00"), "times listed");
            Check(Get<TextBox>(form, "txtFilePath").Text == Work, "folder shown");
            // An isBackup value of "0" must leave the box unchecked.
            Check(!Get<CheckBox>(form, "chkBoxBackup").Checked, "auto-start box unchecked");
            form.Dispose();
        }

        private static void DeleteFile()
        {
            Form1 form = Open(Settings("a|b", "", Work, "0"));
            ListBox files = Get<ListBox>(form, "lsboxFile");
            files.SelectedIndex = 0;
            Call(form, "btnDel_Click");
            // The leading and trailing "\n" match the whole line, so a longer key or value cannot
            // match. This works because Settings always starts with the section line.
            Check(files.Items.Count == 1 && IniText().Contains("\nFileName=b\n"), "FileName=b saved");
            files.SelectedIndex = 0;
            Call(form, "btnDel_Click");
            // Deleting the last file keeps the key with an empty value.
            Check(files.Items.Count == 0 && IniText().Contains("\nFileName=\n"), "empty FileName saved");
            form.Dispose();
        }

        private static void TypeFolder()
        {
            Form1 form = Open(Settings("", "", "", "0"));
            Button button6 = Get<Button>(form, "button6");
            TextBox path = Get<TextBox>(form, "txtFilePath");
            Call(form, "button6_Click");
            Check(path.Enabled && button6.Text == "保存输入", "edit mode entered");
            path.Text = Work;
            Call(form, "button6_Click");
            Check(!path.Enabled && button6.Text == "输入文件夹", "edit mode left");
            Check(IniText().Contains("\nBackPath=" + Work + "\n"), "BackPath saved");
            form.Dispose();
        }

        private static void AddDeleteTime()
        {
            Form1 form = Open(Settings("", "", "", "0"));
            DateTimePicker picker = Get<DateTimePicker>(form, "dateTimePicker1");
            picker.Value = new DateTime(2026, 1, 1, 9, 5, 0);
            // The expected text comes from ToLongTimeString, so it follows the current culture's
            // format.
            string first = picker.Value.ToLongTimeString();
            Call(form, "btnTimeOk_Click");
            picker.Value = new DateTime(2026, 1, 1, 21, 30, 15);
            string second = picker.Value.ToLongTimeString();
            Call(form, "btnTimeOk_Click");
            // Times are appended in the order they were added and joined by '|'.
            Check(IniText().Contains("\nTime=" + first + "|" + second + "\n"), "both times saved");
            Get<ListBox>(form, "lsBoxTime").SelectedIndex = 0;
            Call(form, "btnTimeDel_Click");
            Check(IniText().Contains("\nTime=" + second + "\n"), "the selected time deleted");
            form.Dispose();
        }

        private static void AutoStart()
        {
            Form1 form = Open(Settings(NewFile("a.txt", "甲"), "08:00:00", Work, "0"));
            // Setting Checked raises CheckedChanged, so no handler is called by hand.
            Get<CheckBox>(form, "chkBoxBackup").Checked = true;
            Check(IniText().Contains("\nisBackup=1\n"), "isBackup=1 saved");
            form.Dispose();
            form = new Form1();
            form.Show();
            // The new form reads isBackup=1 at start. Messages are pumped until it hides itself.
            Pump(delegate { return !form.Visible; });
            Check(!form.Visible && Get<Timer>(form, "timer1").Enabled, "backup started by itself");
            Get<CheckBox>(form, "chkBoxBackup").Checked = false;
            Check(IniText().Contains("\nisBackup=0\n"), "isBackup=0 saved");
            form.Dispose();
        }

        private static void Backup()
        {
            // The missing file sits between two real ones, to show a failure does not stop the
            // files after it.
            string a = NewFile("a.txt", "甲"), b = NewFile("b.txt", "乙"), missing = Path.Combine(Work, "无此文件.txt");
            string dest = Path.Combine(Work, "备份");
            Directory.CreateDirectory(dest);
            // A stale copy with different text proves the backup overwrites.
            File.WriteAllText(Path.Combine(dest, "a.txt"), "旧的");
            ClearLogs();
            Form1 form = Open(Settings(a + "|" + missing + "|" + b, "00:00:00", dest, "0"));
            Call(form, "button3_Click");
            DateTime slot = TickAfterSlot(form);
            // A second tick in the same window must not produce a second log.
            Call(form, "timer1_Tick");
            Check(File.ReadAllText(Path.Combine(dest, "a.txt")) == "甲", "older copy overwritten");
            Check(File.ReadAllText(Path.Combine(dest, "b.txt")) == "乙", "file copied");
            string[] logs = Directory.GetFiles(LogPath);
            Check(logs.Length == 1, "one log written, found " + logs.Length);
            // The log name ends with the slot's hour, minute and second, without zero padding.
            Check(logs[0].EndsWith("-" + slot.Hour + "-" + slot.Minute + "-" + slot.Second + "_Log.txt"), "log named by the slot");
            string[] lines = File.ReadAllLines(logs[0], Encoding.GetEncoding("GB2312"));
            // Only the missing file is logged, with this exact message.
            Check(lines.Length == 1 && lines[0] == missing + " 该文件备份失败，原因：该文件不存在", "missing file logged once");
            // With the backup folder gone, every file is logged, the ones after a failed copy too.
            ClearLogs();
            Directory.Delete(dest, true);
            TickAfterSlot(form);
            form.Dispose();
            lines = File.ReadAllLines(Directory.GetFiles(LogPath)[0], Encoding.GetEncoding("GB2312"));
            Check(lines.Length == 3 && lines[0].StartsWith(a + " 该文件备份失败") && lines[2].StartsWith(b + " 该文件备份失败"), "failed copies logged");
            ClearLogs();
        }

        /// <summary>
        /// Lists one time, the next whole second, and runs timer1's tick a second after it, as a
        /// late tick does. Returns the slot.
        /// </summary>
        private static DateTime TickAfterSlot(Form1 form)
        {
            // The slot is listed as a whole-second time string, so its fractional part is dropped.
            DateTime slot = DateTime.Now.AddSeconds(1.0);
            ListBox times = Get<ListBox>(form, "lsBoxTime");
            times.Items.Clear();
            times.Items.Add(slot.ToLongTimeString());
            // With the clock at 10:00:00.300, the slot lists "10:00:01" and the sleep lasts 1700
            // ms, so the tick runs at about 10:00:02.000.
            Thread.Sleep(2000 - DateTime.Now.Millisecond);
            Call(form, "timer1_Tick");
            return slot;
        }

        private static void StartStop()
        {
            Form1 form = Open(Settings(NewFile("a.txt", "甲"), "08:00:00", Work, "0"));
            // These are the controls button3 must disable and button5 must re-enable.
            string[] locked = { "button1", "btnDel", "lsboxFile", "button2", "dateTimePicker1", "btnTimeOk", "btnTimeDel", "button3", "button6", "lsBoxTime" };
            Call(form, "button3_Click");
            Check(Get<Timer>(form, "timer1").Enabled && !form.Visible, "timer1 started, window hidden");
            foreach (string name in locked)
            {
                Check(!Get<Control>(form, name).Enabled, name + " locked");
            }
            Call(form, "button5_Click");
            // button5 also disables itself once the timer has stopped.
            Check(!Get<Timer>(form, "timer1").Enabled && !Get<Button>(form, "button5").Enabled, "timer1 stopped");
            foreach (string name in locked)
            {
                Check(Get<Control>(form, name).Enabled, name + " unlocked");
            }
            form.Dispose();
        }

        private static void Tray()
        {
            Form1 form = Open(Settings("", "", "", "0"));
            ToolStripMenuItem item = Get<ToolStripMenuItem>(form, "显示界面ToolStripMenuItem");
            Call(form, "显示界面ToolStripMenuItem_Click");
            // The menu text names the next action: "显示界面" while hidden, "隐藏界面" while shown.
            Check(!form.Visible && item.Text == "显示界面", "the menu hides the window");
            Call(form, "显示界面ToolStripMenuItem_Click");
            Check(form.Visible && item.Text == "隐藏界面", "the menu shows the window");
            // Minimising needs the window manager that the test command starts.
            form.WindowState = FormWindowState.Minimized;
            // The hide after minimising arrives through window messages, so the loop is pumped
            // until it does.
            Pump(delegate { return item.Text == "显示界面"; });
            Check(item.Text == "显示界面" && !form.Visible, "minimising hides the window");
            Call(form, "notifyIcon1_DoubleClick");
            Pump(delegate { return form.WindowState == FormWindowState.Normal; });
            Check(form.WindowState == FormWindowState.Normal, "double-click restores the window");
            Call(form, "退出系统ToolStripMenuItem_Click");
            Check(form.IsDisposed, "退出系统 closes the window");
        }

        private static void ViewLogs()
        {
            ClearLogs();
            // The logs are written in GB2312 because FrmLog reads them back in it.
            File.WriteAllText(Path.Combine(LogPath, "1-1-2026-9-5-0_Log.txt"), "甲 该文件备份失败\r\n", Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Path.Combine(LogPath, "1-2-2026-9-5-0_Log.txt"), "乙 该文件备份失败\r\n", Encoding.GetEncoding("GB2312"));
            FrmLog form = new FrmLog();
            form.Show();
            ListBox list = Get<ListBox>(form, "lsBoxLog");
            // FrmLog lists every file in Sys_Log, so the count is exact only after ClearLogs.
            Check(list.Items.Count == 2, "both logs listed");
            // The index is looked up by name because file listing order is not fixed.
            list.SelectedIndex = list.Items.IndexOf("1-2-2026-9-5-0_Log.txt");
            // ReadAllText keeps the "\r\n", so the text must match exactly.
            Check(Get<TextBox>(form, "txtLog").Text == "乙 该文件备份失败\r\n", "the selected log shown");
            form.Dispose();
            ClearLogs();
        }

        private static void IniRules()
        {
            // The sample covers a comment line, a same-named key in another section, spaces around
            // '=', and an empty last section.
            string path = NewFile("rules.ini", "; note\n[Other]\nKey=x\n\n[File]\nKey = y\n\n[Last]\n");
            ClsOperateIni ini = new ClsOperateIni(path);
            // Lookup ignores case and stays within the named section, so Other's Key=x is never
            // returned.
            Check(ini.IniReadValue("File", "Key") == "y" && ini.IniReadValue("file", "key") == "y", "a key is read in its own section");
            Check(ini.IniReadValue("File", "None") == "" && ini.IniReadValue("None", "Key") == "", "an absent key or section reads as empty");
            ini.IniWriteValue("File", "Key", "z");
            ini.IniWriteValue("File", "New", "1");
            ini.IniWriteValue("Added", "Key", "2");
            // A rewritten key loses its spaces. A new key goes after the section's last key,
            // before the blank line. A new section goes at the end of the file.
            Check(File.ReadAllText(path) == "; note\n[Other]\nKey=x\n\n[File]\nKey=z\nNew=1\n\n[Last]\n[Added]\nKey=2\n", "keys and sections added, other lines kept");
        }

        /// <summary>
        /// Runs the message loop until the condition holds, for three seconds at most.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            // At most 100 rounds of 30 ms each, about 3 s.
            for (int i = 0; (i < 100) && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(30);
            }
        }

        private static string Settings(string files, string times, string folder, string isBackup)
        {
            return "[File]\nFileName=" + files + "\nTime=" + times + "\nBackPath=" + folder + "\nisBackup=" + isBackup + "\n";
        }

        private static Form1 Open(string settings)
        {
            // The file is written in GB2312, the same encoding IniText reads.
            File.WriteAllText(IniPath, settings, Encoding.GetEncoding("GB2312"));
            Form1 form = new Form1();
            // Show raises Load, which reads the settings into the controls.
            form.Show();
            return form;
        }

        private static string NewFile(string name, string text)
        {
            string path = Path.Combine(Work, name);
            File.WriteAllText(path, text);
            return path;
        }

        private static string IniText()
        {
            return File.ReadAllText(IniPath, Encoding.GetEncoding("GB2312"));
        }

        private static void ClearLogs()
        {
            foreach (string log in Directory.GetFiles(LogPath))
            {
                File.Delete(log);
            }
        }

        private static T Get<T>(object form, string field)
        {
            // A wrong field name makes GetField return null, and the test fails with that
            // exception.
            return (T) form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static void Call(object form, string handler)
        {
            // Every handler gets the form as sender and EventArgs.Empty, so each one called must
            // accept plain EventArgs.
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
        }

        private static void Check(bool condition, string what)
        {
            if (!condition)
            {
                // Run catches this and reports the message under the test's name.
                throw new Exception(what);
            }
        }
    }
}
