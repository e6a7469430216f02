/*
 * Lets the user choose a MapInfo resource DLL from detected installations or by path. On
 * construction, FindResources looks in HKEY_CLASSES_ROOT for MapInfo.Application ProgIDs that end
 * in a version number. It follows each one's CLSID to the LocalServer32 executable, and
 * GetResourcesDll picks the resource file in that folder by version. The list holds
 * display-text/path pairs. Choosing an item copies the path into the text box, which FileName
 * returns. OK is enabled only for a non-blank path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Win32;

namespace MiProfiles
{
    /// <summary>
    /// Выбор файла ресурсов MapInfo: из найденных установок MapInfo или вручную.
    /// </summary>
    internal class FrmSelectMI : XtraForm
    {
        /// <summary>
        /// Takes the trailing 3 or 4 digits, so "MapInfo.Application.1250" gives 1250.
        /// </summary>
        static readonly Regex rx_ver = new Regex(@"\d{3,4}$", RegexOptions.Compiled);
        private readonly ListBox lst_MI = new ListBox();
        private readonly TextEdit txt_File = new TextEdit();
        private readonly SimpleButton btn_Browse = new SimpleButton();
        private readonly SimpleButton btn_OK = new SimpleButton();
        private readonly SimpleButton btn_Cancel = new SimpleButton();
        private readonly OpenFileDialog ofd_dll = new OpenFileDialog();

        /// <summary>
        /// Путь выбранного файла ресурсов
        /// </summary>
        public string FileName { get { return txt_File.Text; } }

        public FrmSelectMI()
        {
            Text = "Выбор ресурсов MapInfo";
            ClientSize = new Size(420, 250);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            var lbl_MI = new LabelControl { Text = "Установленные версии MapInfo:", Location = new Point(8, 8), AutoSize = true };
            lst_MI.SetBounds(8, 28, 404, 130);
            // These names are the Key and Value properties of the KeyValuePair items returned by
            // FindResources.
            lst_MI.DisplayMember = "Key";
            lst_MI.ValueMember = "Value";
            var lbl_File = new LabelControl { Text = "Файл ресурсов:", Location = new Point(8, 166), AutoSize = true };
            txt_File.SetBounds(8, 186, 372, 20);
            btn_Browse.SetBounds(386, 185, 26, 22);
            btn_Browse.Text = "...";
            btn_OK.SetBounds(256, 218, 75, 23);
            btn_OK.Text = "OK";
            btn_OK.DialogResult = DialogResult.OK;
            btn_Cancel.SetBounds(337, 218, 75, 23);
            btn_Cancel.Text = "Отмена";
            btn_Cancel.DialogResult = DialogResult.Cancel;
            ofd_dll.Filter = "Ресурсы MapInfo|*.dll|Все файлы|*.*";
            ofd_dll.Title = Properties.Resources.strOpenResource;
            Controls.AddRange(new Control[] { lbl_MI, lst_MI, lbl_File, txt_File, btn_Browse, btn_OK, btn_Cancel });
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;

            lst_MI.SelectedIndexChanged += (s, e) =>
            {
                if (lst_MI.SelectedValue != null) txt_File.Text = lst_MI.SelectedValue.ToString();
            };
            // PerformClick closes the form with OK through the button's DialogResult, but only
            // when an item is selected.
            lst_MI.DoubleClick += (s, e) => { if (lst_MI.SelectedValue != null) btn_OK.PerformClick(); };
            // A path made only of spaces keeps OK disabled.
            txt_File.EditValueChanged += (s, e) => { btn_OK.Enabled = !string.IsNullOrWhiteSpace(txt_File.Text); };
            btn_Browse.Click += (s, e) =>
            {
                if (ofd_dll.ShowDialog(this) == DialogResult.OK) txt_File.Text = ofd_dll.FileName;
            };
            // OK starts disabled until the text box holds a non-blank path, whether from the list,
            // typing or browsing.
            btn_OK.Enabled = false;

            // Errors not handled per installation are shown in a message, and the form still opens
            // with an empty list.
            try
            {
                lst_MI.DataSource = FindResources();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, Properties.Resources.errString + "\n" + ex.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Файлы ресурсов установленных версий MapInfo: название версии - путь к файлу.
        /// Папка программы берётся из сервера COM, зарегистрированного для MapInfo.Application.NNNN.
        /// </summary>
        private static List<KeyValuePair<string, string>> FindResources()
        {
            var res = new List<KeyValuePair<string, string>>();
            // Keys without a trailing version, such as a plain "MapInfo.Application", are skipped.
            // Case is ignored for the prefix.
            foreach (var pid in Registry.ClassesRoot.GetSubKeyNames()
                .Where(rk => rk.StartsWith("MapInfo.Application", StringComparison.InvariantCultureIgnoreCase) && rx_ver.IsMatch(rk)))
            {
                try
                {
                    // The ?. yields null when a subkey is absent, and that installation is then
                    // skipped.
                    string clsid = Registry.ClassesRoot.OpenSubKey(pid + @"\CLSID")?.GetValue(null) as string;
                    string exe = clsid == null ? null : Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid + @"\LocalServer32")?.GetValue(null) as string;
                    if (string.IsNullOrWhiteSpace(exe)) continue;
                    // путь сервера может быть в кавычках и с ключами командной строки
                    exe = exe.Trim();
                    // "\"C:\MI\mapinfow.exe\" /Automation" gives C:\MI\mapinfow.exe through the
                    // quotes. An unquoted path is cut at its first space.
                    exe = exe.StartsWith("\"") ? exe.Substring(1, exe.IndexOf('"', 1) - 1) : exe.Split(' ')[0];
                    string dll = GetResourcesDll(Path.GetDirectoryName(exe), int.Parse(rx_ver.Match(pid).Value));
                    // The display text looks like "MapInfo Application 1250 - <dll path>".
                    if (dll != null)
                        res.Add(new KeyValuePair<string, string>(pid.Replace(".", " ") + " - " + dll, dll));
                }
                catch
                {
                    // установка без файла ресурсов не показывается
                }
            }
            // The list may be empty. Any installation that throws is left out silently.
            return res;
        }

        /// <summary>
        /// Файл ресурсов по версии: до 11.0 mires*.dll, до 12.5 micore*.dll или rtcore*.dll, далее MIAuxResources.dll
        /// </summary>
        private static string GetResourcesDll(string path, int ver)
        {
            var di = new DirectoryInfo(path);
            // Version 1050 searches mires*.dll. Version 1100 searches micore*.dll, then
            // rtcore*.dll. Version 1250 and later search MIAuxResources.dll, then rtcore.dll.
            string[] masks = ver < 1100 ? new[] { "mires*.dll" } : ver < 1250 ? new[] { "micore*.dll", "rtcore*.dll" } : new[] { "MIAuxResources.dll", "rtcore.dll" };
            foreach (var mask in masks)
            {
                // Names containing "FNP" in any case are dropped. A mask is accepted only when
                // exactly one file remains, otherwise the next mask is tried. A missing folder
                // throws, and the caller's catch handles it.
                var fi = di.GetFiles(mask, SearchOption.TopDirectoryOnly).Where(f => !f.Name.ToUpper().Contains("FNP")).ToList();
                if (fi.Count == 1) return fi[0].FullName;
            }
            // No mask produced a single match, so the installation is not listed.
            return null;
        }
    }
}
