// Stands in for what a MapInfo user does in the main window to reach the plug-ins' jobs: Файл > Открыть
// таблицу... (Open Table of a .MIF/.MID pair, then a map of its objects and a browser of its rows),
// Настройки > Показать окно MapBasic (Open Window 1002), the menus' accelerators as keys, and what the
// document windows show (DocViews.cs).
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RalveVio;
using R = SmartPanelsRes.Properties.Resources;

namespace MapInfoHost
{
    internal partial class FrmHost : IMessageFilter
    {
        const int WM_KEYDOWN = 0x0100, WM_SYSKEYDOWN = 0x0104;

        void AddUserCommands()
        {
            Model.AddItem(R.mnuFile, new MbMenuItem { Text = "Открыть таблицу...", Shortcut = "Ctrl+O", Handler = OpenTableDialog });
            Model.AddItem(R.mnuOptions, new MbMenuItem { Text = "Показать окно MapBasic", Handler = () => Run("Open Window 1002") });
            // Accelerators work in every window of the application, as MapInfo's do, but not under a modal dialog.
            Application.AddMessageFilter(this);
            FormClosed += (s, e) => Application.RemoveMessageFilter(this);
        }

        /// <summary>A key pressed with the modifiers of an enabled menu item's accelerator runs the item.</summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN || Application.OpenForms.Cast<Form>().Any(f => f.Modal))
                return false;
            Keys keys = ((Keys)(int)m.WParam & Keys.KeyCode) | ModifierKeys;
            MbMenuItem item = Model.Menus.SelectMany(x => x.Items).FirstOrDefault(i => !i.Line && i.Enabled && i.Submenu == null && i.Shortcut != null
                && ShortcutKeys(i.Shortcut.Split('/')[0]) == keys);
            if (item == null)
                return false;
            int id = item.Id;
            Action handler = item.Handler ?? (() => NetClass.RaiseMenuEvent(id));
            BeginInvoke(handler);
            return true;
        }

        /// <summary>The keys of an accelerator's text ("Ctrl+I", "Shift+F5"); none when it names no key.</summary>
        static Keys ShortcutKeys(string text)
        {
            Keys keys = Keys.None, key;
            foreach (string part in text.Split('+').Select(p => p.Trim()))
                if (part.Equals("Ctrl", StringComparison.OrdinalIgnoreCase)) keys |= Keys.Control;
                else if (part.Equals("Alt", StringComparison.OrdinalIgnoreCase)) keys |= Keys.Alt;
                else if (part.Equals("Shift", StringComparison.OrdinalIgnoreCase)) keys |= Keys.Shift;
                else if (part.Length > 0 && !char.IsDigit(part[0]) && Enum.TryParse(part, true, out key)) keys |= key;
                else return Keys.None;
            return keys;
        }

        void OpenTableDialog()
        {
            using (var dlg = new OpenFileDialog { Title = "Открыть таблицу", Filter = "Обменный формат MapInfo (*.mif)|*.mif;*.MIF|Все файлы (*.*)|*.*" })
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    OpenTable(dlg.FileName);
        }

        /// <summary>Opens a table as a user does: a map window when its rows have objects, then a browser.</summary>
        internal void OpenTable(string path)
        {
            if (!Run("Open Table \"" + path.Replace("\"", "\"\"") + "\" Interactive"))
                return;
            string name = (string)Model.Eval("mbs", new[] { "TableInfo(0, 1)" });
            if (Model.ObjectPoints.ContainsKey(name) && Model.ObjectPoints[name].Count > 0)
                Run("Map From " + name);
            Run("Browse * From " + name);
        }

        /// <summary>Runs a MapBasic statement through the model; an error is shown as MapInfo shows it, in a box.</summary>
        internal bool Run(string statement)
        {
            try
            {
                Model.Eval("mb", new[] { statement });
                return true;
            }
            catch (MbError ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>What a document window shows, by its type; the windows are placed side by side in rows within the
        /// document area, and each time the area is full, again one caption lower and to the right.</summary>
        void ShowContent(MbWindow w, Form f)
        {
            f.StartPosition = FormStartPosition.Manual;
            Size area = MdiArea.ClientSize;
            int cols = Math.Max(1, area.Width / f.Width), rows = Math.Max(1, area.Height / f.Height), n = docs.Count;
            int shift = n / (cols * rows) * SystemInformation.CaptionHeight;
            f.Location = new Point(Math.Max(0, Math.Min(n % cols * f.Width + shift, area.Width - f.Width)),
                Math.Max(0, Math.Min(n / cols % rows * f.Height + shift, area.Height - f.Height)));
            Control view = null;
            if (w.Type == MbModel.WinBrowser && w.Tables.Count > 0)
                view = new BrowserView(Model, Model.Table(w.Tables[0]));
            else if (w.Type == MbModel.WinMapper)
                view = new MapView(this, w);
            else if (w.Type == MbModel.WinMapBasic)
                view = new MapBasicView(this);
            if (view != null)
                f.Controls.Add(view);
        }
    }
}
