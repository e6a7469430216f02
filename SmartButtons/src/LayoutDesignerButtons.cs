/*
 * Adds six icon-only buttons to the DevExpress layout customization panel and replaces the
 * load/save button images. It also raises OpenFileClick and SaveFileClick with a chosen file path.
 * Construction only creates and styles the buttons. Init replaces the built-in load/save images
 * and subscribes to the host form's Load event. That Load handler then does the real setup:
 * tooltips, blanked built-in captions, and layout items in commandBarGroup. The panel never reads
 * or writes layout files itself; subscribers receive only the path the user picked.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraLayout.Customization.Controls;
using DevExpress.XtraLayout.Utils;
using SmartButtons.Properties;
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace SmartButtons
{
    /// <summary>
    /// Derives from ButtonsPanel so it can reuse the base hintManager, commandBarGroup and
    /// load/save button cores, and override their click handlers.
    /// </summary>
    internal class LayoutDesignerButtons : ButtonsPanel
    {
        #region Переменные

        /// <summary>
        /// Holds the hint manager's own ToolTip once the form has loaded; it stays null until then.
        /// </summary>
        private ToolTip tt;

        /// <summary>
        /// Internal so code in the same assembly can attach Click handlers; this class never
        /// subscribes to them.
        /// </summary>
        internal DevExpress.XtraEditors.SimpleButton btn_Add;
        internal DevExpress.XtraEditors.SimpleButton btn_Prop;
        internal DevExpress.XtraEditors.SimpleButton btn_Del;
        internal DevExpress.XtraEditors.SimpleButton btn_Clear;
        internal DevExpress.XtraEditors.SimpleButton btn_Export;
        internal DevExpress.XtraEditors.SimpleButton btn_Import;

        #endregion Переменные

        #region Конструктор

        /// <summary>
        /// Конструктор
        /// </summary>
        public LayoutDesignerButtons()
            : base()
        {
            #region Кнопка "Добавить"

            // Each button shows only an image, and AllowFocus is false so clicking it leaves focus
            // where it was; its text comes from a tooltip set later.
            this.btn_Add = new DevExpress.XtraEditors.SimpleButton();
            this.btn_Add.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.btn_Add.Image = Resources.Add;
            this.btn_Add.AllowFocus = false;

            #endregion Кнопка "Добавить"

            #region Кнопка "Свойства"

            this.btn_Prop = new DevExpress.XtraEditors.SimpleButton();
            this.btn_Prop.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.btn_Prop.Image = Resources.options;
            this.btn_Prop.AllowFocus = false;

            #endregion Кнопка "Свойства"

            #region Кнопка "Удалить"

            this.btn_Del = new DevExpress.XtraEditors.SimpleButton();
            this.btn_Del.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.btn_Del.Image = Resources.Delete;
            this.btn_Del.AllowFocus = false;

            #endregion Кнопка "Удалить"

            #region Кнопка "Очистить"

            this.btn_Clear = new DevExpress.XtraEditors.SimpleButton();
            this.btn_Clear.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.btn_Clear.Image = Resources.deleteAll;
            this.btn_Clear.AllowFocus = false;

            #endregion Кнопка "Очистить"

            #region Кнопка "Сохранить настройки"

            this.btn_Export = new DevExpress.XtraEditors.SimpleButton();
            this.btn_Export.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.btn_Export.Image = Resources.import;
            this.btn_Export.AllowFocus = false;

            #endregion Кнопка "Сохранить настройки"

            #region Кнопка "Загрузить настройки"

            this.btn_Import = new DevExpress.XtraEditors.SimpleButton();
            this.btn_Import.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            this.btn_Import.Image = Resources.export;
            this.btn_Import.AllowFocus = false;

            #endregion Кнопка "Загрузить настройки"
        }

        #endregion Конструктор

        /// <summary>
        /// Перегрузка
        /// </summary>
        protected override void Init()
        {
            // Base initialization runs first so the load/save button cores exist before their
            // images are replaced.
            base.Init();
            this.loadLayoutButtonCore.Image = Resources.OpenFile;
            this.saveLayoutButtonCore.Image = Resources.save;

            // The layout items can only be inserted after the host form loads, so setup is
            // deferred to that event. FindForm must return a form here, or this line throws.
            this.FindForm().Load += MyButtonsPanel_Load;
        }

        #region Обработка событий

        /// <summary>
        /// Runs once per form load and inserts six new items into commandBarGroup; a second Load on
        /// the same panel would add them again.
        /// </summary>
        private void MyButtonsPanel_Load(object sender, EventArgs e)
        {
            // добавить кнопки

            tt = this.hintManager.Owner;
            // Points the built-in load and save hints at new controls that are never placed on a
            // form, moving them off the real buttons.
            this.hintManager.AssignHintToLoadControl(new Control());
            this.hintManager.AssignHintToSaveControl(new Control());
            
            // убрать текст
            this.hintManager.GetType().GetField("loadCaption", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this.hintManager, "");
            // Together with the line above, blanks four private captions by name through
            // reflection. GetField returns null if a name is absent, and SetValue would then
            // throw.
            this.hintManager.GetType().GetField("saveCaption", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this.hintManager, "");
            this.hintManager.GetType().GetField("undoCaption", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this.hintManager, "");
            this.hintManager.GetType().GetField("redoCaption", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this.hintManager, "");

            // All tooltips go through the hint manager's ToolTip, so they share its delay and
            // styling with the built-in hints.
            tt.SetToolTip(this.btn_Add, "Добавить кнопку");
            tt.SetToolTip(this.btn_Prop, "Свойства кнопки");
            tt.SetToolTip(this.btn_Del, "Убрать");
            tt.SetToolTip(this.btn_Clear, "Очистить");
            tt.SetToolTip(this.btn_Import, "Загрузить настройки");
            tt.SetToolTip(this.btn_Export, "Сохранить настройки");
            tt.SetToolTip(this.SaveLayoutButton, "Сохранить настройки в файл");
            tt.SetToolTip(this.LoadLayoutButton, "Загрузить настройки из файла");

            // Inserted with InsertType.Left against whatever is Items[0] at that moment; each
            // later insertion repeats this against the then-current first item.
            LayoutControlItem lci_button = this.commandBarGroup.AddItem("", btn_Add,
                    this.commandBarGroup.Items[0], InsertType.Left);
            lci_button.TextVisible = false;
            lci_button.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            // Copies the width of the current first item so the new button matches the existing
            // command buttons.
            lci_button.Width = this.commandBarGroup.Items[0].Width;
            // Setting MinSize and MaxSize to the same value fixes the size; if Items[0].MaxSize is
            // 24×24, this item is locked at 24×24 and will not stretch.
            lci_button.MaxSize = lci_button.MinSize = this.commandBarGroup.Items[0].MaxSize;
            lci_button.Padding = new DevExpress.XtraLayout.Utils.Padding(1);
            lci_button.Name = "lci_Add";

            lci_button = this.commandBarGroup.AddItem("", btn_Prop,
                    this.commandBarGroup.Items[0], InsertType.Left);
            lci_button.TextVisible = false;
            lci_button.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            lci_button.Width = this.commandBarGroup.Items[0].Width;
            lci_button.MaxSize = lci_button.MinSize = this.commandBarGroup.Items[0].MaxSize;
            lci_button.Padding = new DevExpress.XtraLayout.Utils.Padding(1);
            lci_button.Name = "lci_Prop";

            lci_button = this.commandBarGroup.AddItem("", btn_Del,
                    this.commandBarGroup.Items[0], InsertType.Left);
            lci_button.TextVisible = false;
            lci_button.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            lci_button.Width = this.commandBarGroup.Items[0].Width;
            lci_button.MaxSize = lci_button.MinSize = this.commandBarGroup.Items[0].MaxSize;
            lci_button.Padding = new DevExpress.XtraLayout.Utils.Padding(1);
            lci_button.Name = "lci_Del";

            lci_button = this.commandBarGroup.AddItem("", btn_Import,
                    this.commandBarGroup.Items[0], InsertType.Left);
            lci_button.TextVisible = false;
            lci_button.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            lci_button.Width = this.commandBarGroup.Items[0].Width;
            lci_button.MaxSize = lci_button.MinSize = this.commandBarGroup.Items[0].MaxSize;
            lci_button.Padding = new DevExpress.XtraLayout.Utils.Padding(1);
            lci_button.Name = "lci_Import";

            lci_button = this.commandBarGroup.AddItem("", btn_Export,
                    this.commandBarGroup.Items[0], InsertType.Left);
            lci_button.TextVisible = false;
            lci_button.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            lci_button.Width = this.commandBarGroup.Items[0].Width;
            lci_button.MaxSize = lci_button.MinSize = this.commandBarGroup.Items[0].MaxSize;
            lci_button.Padding = new DevExpress.XtraLayout.Utils.Padding(1);
            lci_button.Name = "lci_Export";

            // Called without a reference item or insert type, so the group's default placement
            // decides where Clear lands; sizing still copies Items[0].
            lci_button = this.commandBarGroup.AddItem("", this.btn_Clear);
            lci_button.TextVisible = false;
            lci_button.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            lci_button.Width = this.commandBarGroup.Items[0].Width;
            lci_button.MaxSize = lci_button.MinSize = this.commandBarGroup.Items[0].MaxSize;
            lci_button.Padding = new DevExpress.XtraLayout.Utils.Padding(1);
            lci_button.Name = "lci_Clear";
        }

        #endregion Обработка событий

        #region Загрузить настройки из файла!

        // открытие файла настроек
        public delegate void FileEventHandler(object sender, FileEventArgs e);

        /// <summary>
        /// Raised only after the user confirms the open dialog, and only if someone has subscribed;
        /// cancelling raises nothing.
        /// </summary>
        public event FileEventHandler OpenFileClick;

        /// <summary>
        /// Replaces the base load behaviour entirely: the panel shows the dialog and hands the path
        /// to subscribers instead of loading the layout itself.
        /// </summary>
        protected override void OnLoadLayoutButtonClick(object sender, EventArgs e)
        {
            try
            {
                // The dialog comes from the base helper, so its filter and initial settings are
                // those of ButtonsPanel.
                OpenFileDialog d = CreateOpenFileDialog();
                if (d.ShowDialog(this) == DialogResult.OK)
                    if (OpenFileClick != null)
                        OpenFileClick(this, new FileEventArgs(d.FileName));
            }
            catch (Exception ex)
            {
                // Exceptions from the dialog or from any OpenFileClick handler land here and are
                // shown as an error box titled with the host form's caption; they are not
                // rethrown.
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, ex.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Carries only the selected path. The value is whatever the dialog returned and is not
        /// checked for existence.
        /// </summary>
        public class FileEventArgs : EventArgs
        {
            /// <summary>
            /// Hiding the parameterless constructor means every instance must be given a path.
            /// </summary>
            private FileEventArgs() { }

            /// <summary>
            /// Read-only outside the class, so a handler cannot change the path seen by handlers
            /// that run after it.
            /// </summary>
            public string FilePath { get; private set; }

            public FileEventArgs(string filePath)
            {
                FilePath = filePath;
            }
        }

        #endregion Загрузить настройки из файла!

        #region Сохранить настройки в файл!

        // сохранение файла настроек
        public event FileEventHandler SaveFileClick;

        /// <summary>
        /// Mirrors the load override: it shows the base save dialog and passes the confirmed path
        /// to SaveFileClick subscribers without writing anything itself.
        /// </summary>
        protected override void OnSaveLayoutButtonClick(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog d = CreateSaveFileDialog();
                if (d.ShowDialog(this) == DialogResult.OK)
                    if (SaveFileClick != null)
                        SaveFileClick(this, new FileEventArgs(d.FileName));
            }
            catch (Exception ex)
            {
                // Same handling as the load path: a failure in the dialog or a SaveFileClick
                // handler becomes an error box and the click ends quietly.
                XtraMessageBox.Show(RalveVio.MiHost.MainHandle, ex.Message, this.FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion Сохранить настройки в файл!

    }
}
