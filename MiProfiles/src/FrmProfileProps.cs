/*
 * Builds in code a modal dialog for creating or editing a profile; the caller reads its properties
 * after it closes with OK. AddRow places each label, text box and optional browse button at a
 * given height, and the browse actions fill the text boxes. Btn_OK_Click checks the inputs, reads
 * the chosen files into Pen and Mifp, and packs the folder through IconFilesHelper into Icons.
 * Only once all of that succeeds does it set DialogResult. The Delete button also closes with OK
 * but only sets Delete, so the caller has to check Delete before using the other properties.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace MiProfiles
{
    /// <summary>
    /// Свойства профиля: название, файл стилей линий, коллекция штриховок (.mifp) и папка символов.
    /// Для нового профиля нужны все три; у существующего невыбранные остаются прежними (null).
    /// </summary>
    internal class FrmProfileProps : XtraForm
    {
        /// <summary>
        /// Null means a new profile. It sets the window caption, hides the Delete button and makes
        /// all three sources required.
        /// </summary>
        private readonly string oldTitle;
        private readonly TextEdit txt_Title = new TextEdit();
        private readonly TextEdit txt_Pen = new TextEdit();
        private readonly TextEdit txt_Mifp = new TextEdit();
        private readonly TextEdit txt_Icons = new TextEdit();
        private readonly SimpleButton btn_OK = new SimpleButton();
        private readonly SimpleButton btn_Cancel = new SimpleButton();
        private readonly SimpleButton btn_Delete = new SimpleButton();

        public string Title { get; private set; }
        public byte[] Pen { get; private set; }
        public byte[] Mifp { get; private set; }
        public byte[] Icons { get; private set; }
        /// <summary>
        /// Профиль нужно удалить
        /// </summary>
        public bool Delete { get; private set; }

        /// <summary>
        /// Chains with a null title, which puts the dialog in new-profile mode.
        /// </summary>
        public FrmProfileProps()
            : this(null)
        {
        }

        public FrmProfileProps(string title)
        {
            oldTitle = title;
            Text = title == null ? "Новый профиль" : "Профиль " + title;
            ClientSize = new Size(400, 200);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            // Rows sit 38 pixels apart (tops 8, 46, 84 and 122), and each text box sits 16 pixels
            // below its label. The last box therefore ends at 158, just above the buttons at 168.
            AddRow("Название", txt_Title, 8, null);
            AddRow("Стили линий (*.pen)", txt_Pen, 46, () => BrowseFile(txt_Pen, "Стили линий MapInfo|*.pen|Все файлы|*.*"));
            AddRow("Штриховки (*.mifp)", txt_Mifp, 84, () => BrowseFile(txt_Mifp, "Шаблоны заливок MapInfo|*.mifp|Все файлы|*.*"));
            AddRow("Папка символов", txt_Icons, 122, () =>
            {
                using (var fbd = new FolderBrowserDialog { SelectedPath = txt_Icons.Text })
                    if (fbd.ShowDialog(this) == DialogResult.OK) txt_Icons.Text = fbd.SelectedPath;
            });
            txt_Title.Text = title ?? "";

            btn_Delete.SetBounds(8, 168, 90, 23);
            btn_Delete.Text = "Удалить";
            btn_Delete.Visible = title != null;
            btn_OK.SetBounds(236, 168, 75, 23);
            btn_OK.Text = "OK";
            btn_Cancel.SetBounds(317, 168, 75, 23);
            btn_Cancel.Text = "Отмена";
            // Only Cancel carries a DialogResult; OK has none, so the form stays open until
            // Btn_OK_Click sets one after validation.
            btn_Cancel.DialogResult = DialogResult.Cancel;
            Controls.AddRange(new Control[] { btn_Delete, btn_OK, btn_Cancel });
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;

            btn_OK.Click += Btn_OK_Click;
            // On Yes the dialog closes with OK without running Btn_OK_Click, so Title, Pen, Mifp
            // and Icons stay unset and the caller identifies the profile through the name it
            // passed in.
            btn_Delete.Click += (s, e) =>
            {
                if (XtraMessageBox.Show(this, $"Удалить профиль {oldTitle}?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                Delete = true;
                DialogResult = DialogResult.OK;
            };
        }

        private void AddRow(string caption, TextEdit edit, int top, Action browse)
        {
            Controls.Add(new LabelControl { Text = caption, Location = new Point(8, top), AutoSize = true });
            // Rows with a browse button get a narrower box (352 pixels) so that the 26-pixel
            // button fits at x 366, 6 pixels after the box ends at 360.
            edit.SetBounds(8, top + 16, browse == null ? 384 : 352, 20);
            Controls.Add(edit);
            if (browse != null)
            {
                var btn = new SimpleButton { Text = "..." };
                btn.SetBounds(366, top + 15, 26, 22);
                btn.Click += (s, e) => browse();
                Controls.Add(btn);
            }
        }

        private void BrowseFile(TextEdit edit, string filter)
        {
            // The current text is passed as FileName so the dialog opens at the file already
            // chosen.
            using (var ofd = new OpenFileDialog { Filter = filter, FileName = edit.Text })
                if (ofd.ShowDialog(this) == DialogResult.OK) edit.Text = ofd.FileName;
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            try
            {
                // Blank titles and titles with a leading space are rejected, for example " Map"; a
                // trailing space passes, and the title is stored untrimmed.
                if (string.IsNullOrWhiteSpace(txt_Title.Text) || txt_Title.Text[0] == ' ')
                    throw new Exception("Название профиля не может быть пустым или начинаться с пробела");
                // When editing, blank sources are allowed and come back as null; a new profile
                // must have all three.
                if (oldTitle == null && (string.IsNullOrWhiteSpace(txt_Pen.Text) || string.IsNullOrWhiteSpace(txt_Mifp.Text) || string.IsNullOrWhiteSpace(txt_Icons.Text)))
                    throw new Exception("Для нового профиля нужно выбрать стили линий, штриховки и папку символов");

                Title = txt_Title.Text;
                // ReadAllBytes throws for a missing or unreadable file. The catch below reports
                // it, and the dialog stays open.
                Pen = string.IsNullOrWhiteSpace(txt_Pen.Text) ? null : File.ReadAllBytes(txt_Pen.Text);
                Mifp = string.IsNullOrWhiteSpace(txt_Mifp.Text) ? null : File.ReadAllBytes(txt_Mifp.Text);
                // A path given for a missing folder is an error instead of being treated as "keep
                // the old icons".
                if (string.IsNullOrWhiteSpace(txt_Icons.Text))
                    Icons = null;
                else if (!Directory.Exists(txt_Icons.Text))
                    throw new DirectoryNotFoundException("Папка символов не найдена: " + txt_Icons.Text);
                else
                    Icons = IconFilesHelper.GetFilesData(txt_Icons.Text);
                // Reached only after every read succeeds. If a later read throws, properties
                // assigned earlier keep their values, but the dialog does not close.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // Every failure ends up here, as a message, with the dialog left open for
                // correction.
                XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
