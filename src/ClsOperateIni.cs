namespace 文件对比
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Reads and writes "key=value" lines under "[section]" headers of one INI file, in the
    /// GB2312 code page, as the Windows profile functions do on a Chinese system.
    /// </summary>
    public class ClsOperateIni
    {
        private string strIniPath;

        public ClsOperateIni(string INIPath)
        {
            this.strIniPath = INIPath;
        }

        /// <summary>
        /// Returns the key's value in that section, or "" when the section or the key is absent.
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            string[] lines = File.ReadAllLines(this.strIniPath, Encoding.GetEncoding("GB2312"));
            int end;
            int index = this.FindKey(lines, Section, Key, out end);
            if (index == -1)
            {
                return "";
            }
            return lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Sets the key in that section, adding the key or the whole section when absent. Every
        /// other line stays as it was.
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            List<string> lines = new List<string>(File.ReadAllLines(this.strIniPath, Encoding.GetEncoding("GB2312")));
            int end;
            int index = this.FindKey(lines, Section, Key, out end);
            if (index != -1)
            {
                lines[index] = Key + "=" + Value;
            }
            else if (end != -1)
            {
                lines.Insert(end, Key + "=" + Value);
            }
            else
            {
                lines.Add("[" + Section + "]");
                lines.Add(Key + "=" + Value);
            }
            File.WriteAllLines(this.strIniPath, lines.ToArray(), Encoding.GetEncoding("GB2312"));
        }

        /// <summary>
        /// Returns the line of the key in the section, or -1. end is the line after the section's
        /// last non-blank line, or -1 when there is no such section. Names match ignoring case.
        /// </summary>
        private int FindKey(IList<string> lines, string Section, string Key, out int end)
        {
            end = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    if (end != -1)
                    {
                        break;
                    }
                    if (string.Equals(line.Substring(1, line.Length - 2).Trim(), Section, StringComparison.OrdinalIgnoreCase))
                    {
                        end = i + 1;
                    }
                }
                else if ((end != -1) && (line != ""))
                {
                    end = i + 1;
                    int equals = line.IndexOf('=');
                    if ((equals != -1) && string.Equals(line.Substring(0, equals).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
