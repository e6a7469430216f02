/*
 * Runs text commands by name and returns a string result, with one overload for each argument
 * count. The one-argument form checks whether a table file's data link points at a given database
 * file. The three-argument form does text replacement. Every overload lowercases the command name
 * and turns an unknown name into an exception. Any exception is shown in an error message box and
 * the overload returns an empty string, so a caller gets the same empty result for a failure and
 * for a negative answer.
 */
using System;
using System.Text;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace RalveVio
{
    /// <summary>
    /// Класс, определяющий методы, общедоступные из COM-объектов
    /// </summary>
    public partial class NetClass
    {
        /// <summary>
        /// Captures, as fName, the quoted value of the DATALINK ConnectionString entry. Doubled
        /// quotes inside the value count as part of it. Singleline lets .+ cross line breaks.
        /// Without Multiline, ^ anchors at the start of the whole text, so !Table must come first
        /// after any whitespace.
        /// </summary>
        private static System.Text.RegularExpressions.Regex rx_sqlite = new System.Text.RegularExpressions.Regex(@"^\s*!Table.+""\s*\\\s*DATALINK\s*\\\s*ConnectionString\s*""\s*=\s*""(?<fName>([^""]|"""")*)""",
            System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
        /// <summary>
        /// Splits the captured connection string into its semicolon-separated parts.
        /// </summary>
        private static System.Text.RegularExpressions.Regex rx_sqlite1 = new System.Text.RegularExpressions.Regex(@";",
            System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
        /// <summary>
        /// Matches a leading file= key, ignoring case and optional spaces, so removing it leaves
        /// only the path.
        /// </summary>
        private static System.Text.RegularExpressions.Regex rx_sqlite2 = new System.Text.RegularExpressions.Regex(@"^\s*file\s*=\s*",
            System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// обработка комманды со строковым параметром
        /// </summary>
        /// <param name="cmd">название команды</param>
        /// <param name="param">строковый параметр</param>
        /// <returns>строковый результат</returns>
        public static string DoCommand(string cmd, string param)
        {
            try
            {
                string[] p;
                // Command names are matched case-insensitively.
                switch (cmd.ToLower())
                {
                    case "comparesqlite":
                        // param holds both paths packed in the tilde-joined form that SplitEx
                        // decodes. Fewer than two parts throws IndexOutOfRangeException, which the
                        // catch reports.
                        p = Utils.SplitEx(param);
                        return ComareSQLite(p[0], p[1]);
                    default:
                        throw new Exception(SmartPanelsRes.Properties.Resources.ErrorCommandNotFound);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(SmartPanelsRes.Properties.Resources.ErrorText + Environment.NewLine
                        + Utils.GetExceptionString(ex), SmartPanelsRes.Properties.Resources.SmartPanelsMenuName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                return "";
            }
        }

        /// <summary>
        /// обработка комманд
        /// </summary>
        /// <param name="cmd">название команды</param>
        /// <param name="p1">строковый параметр</param>
        /// <param name="p2">строковый параметр</param>
        /// <returns>результат</returns>
        public static string DoCommand(string cmd, string p1, string p2)
        {
            try
            {
                // No two-argument command is defined, so every call shows the error box and
                // returns an empty string.
                switch (cmd.ToLower())
                {
                    default:
                        throw new Exception(SmartPanelsRes.Properties.Resources.ErrorCommandNotFound);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(SmartPanelsRes.Properties.Resources.ErrorText + Environment.NewLine
                        + Utils.GetExceptionString(ex), SmartPanelsRes.Properties.Resources.SmartPanelsMenuName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                return "";
            }
        }

        public static string DoCommand(string cmd, string p1, string p2, string p3)
        {
            try
            {
                switch (cmd.ToLower())
                {
                    case "replace":
                        // Replaces every occurrence of p2 in p1 with p3. An empty p2 makes
                        // String.Replace throw, and that is reported like any other failure.
                        return p1.Replace(p2, p3);
                    default:
                        throw new Exception(SmartPanelsRes.Properties.Resources.ErrorCommandNotFound);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(SmartPanelsRes.Properties.Resources.ErrorText + Environment.NewLine
                        + Utils.GetExceptionString(ex), SmartPanelsRes.Properties.Resources.SmartPanelsMenuName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);

                return "";
            }
        }

        private static string ComareSQLite(string tabPath, string dbPath)
        {
            // Whatever extension tabPath has, the .tab file beside it is read. If that file is
            // missing, the result is an empty string.
            System.IO.FileInfo fi = new System.IO.FileInfo(System.IO.Path.ChangeExtension(tabPath, "tab"));
            if (fi.Exists)
            {
                string tab;
                using (System.IO.StreamReader sr = new System.IO.StreamReader(fi.OpenRead(), Encoding.Default))
                    tab = sr.ReadToEnd();
                Match m = rx_sqlite.Match(tab);
                if (m.Success)
                {
                    string[] l = rx_sqlite1.Split(m.Groups["fName"].Value);
                    for (int i = 0; i < l.Length; ++i)
                    {
                        string item = l[i];
                        // Only a part that starts with file= changes when the prefix is removed,
                        // and that change is how the loop finds the path part.
                        string p = rx_sqlite2.Replace(item, "");
                        // The first file= part decides the result: "true" when the paths match,
                        // otherwise an empty string. Later parts are not examined.
                        if (p != item)
                        {
                            // Both paths are resolved to full paths against the current directory
                            // and compared ignoring case. For example, data\a.db and
                            // C:\work\DATA\A.DB match when the current directory is C:\work.
                            if (new System.IO.FileInfo(p).FullName.ToLower() == new System.IO.FileInfo(dbPath).FullName.ToLower())
                            {
                                return "true";
                            }
                            else
                            {
                                return "";
                            }
                        }
                    }
                }
            }
            return "";
        }
    }
}
