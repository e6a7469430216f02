// Stand-in for DevExpress.XtraLayout.Customization.ButtonsPanel (with its hint manager): the tool bar of a
// customization form: load and save the customized layout from and to an XML file, undo and redo the
// customization steps. Its buttons stand in one row of commandBarGroup, an own LayoutControl; the panel is
// as high as that layout's rows.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraLayout.Customization
{
    public class CustomizationHintManager
    {
        string loadCaption = "Загрузить макет из файла";
        string saveCaption = "Сохранить макет в файл";
        string undoCaption = "Отменить";
        string redoCaption = "Повторить";

        public ToolTip Owner { get; } = new ToolTip();

        public void AssignHintToLoadControl(Control control) { Owner.SetToolTip(control, loadCaption); }
        public void AssignHintToSaveControl(Control control) { Owner.SetToolTip(control, saveCaption); }
        public void AssignHintToUndoControl(Control control) { Owner.SetToolTip(control, undoCaption); }
        public void AssignHintToRedoControl(Control control) { Owner.SetToolTip(control, redoCaption); }
    }

    public class ButtonsPanel : XtraUserControl
    {
        static readonly Size ButtonSize = new Size(26, 26);

        protected readonly LayoutControl layoutControl = new LayoutControl { Dock = DockStyle.Fill };
        protected readonly LayoutControlGroup commandBarGroup = new LayoutControlGroup { Name = "commandBarGroup", GroupBordersVisible = false, TextVisible = false };
        protected readonly SimpleButton loadLayoutButtonCore = new SimpleButton { Name = "loadLayoutButton", Text = "З", AllowFocus = false };
        protected readonly SimpleButton saveLayoutButtonCore = new SimpleButton { Name = "saveLayoutButton", Text = "С", AllowFocus = false };
        protected readonly SimpleButton undoButtonCore = new SimpleButton { Name = "undoButton", Text = "↶", AllowFocus = false, Enabled = false };
        protected readonly SimpleButton redoButtonCore = new SimpleButton { Name = "redoButton", Text = "↷", AllowFocus = false, Enabled = false };
        protected readonly CustomizationHintManager hintManager = new CustomizationHintManager();
        bool inited;
        LayoutControl owner;

        public ButtonsPanel()
        {
            layoutControl.Root = commandBarGroup;
            layoutControl.LayoutChanged += () => Height = layoutControl.ContentHeight;
            Controls.Add(layoutControl);
        }

        public SimpleButton LoadLayoutButton { get { return loadLayoutButtonCore; } }
        public SimpleButton SaveLayoutButton { get { return saveLayoutButtonCore; } }
        public SimpleButton UndoButton { get { return undoButtonCore; } }
        public SimpleButton RedoButton { get { return redoButtonCore; } }

        /// <summary>The customized layout: the owner control of the form the panel is on.</summary>
        protected LayoutControl OwnerLayout { get { return (FindForm() as UserCustomizationForm)?.OwnerControl as LayoutControl; } }

        /// <summary>Once the panel is on its form: puts the buttons in the command bar and wires them.</summary>
        protected virtual void Init()
        {
            BaseLayoutItem previous = null;
            foreach (var button in new[] { loadLayoutButtonCore, saveLayoutButtonCore, undoButtonCore, redoButtonCore })
            {
                var item = previous == null ? commandBarGroup.AddItem("", button) : commandBarGroup.AddItem("", button, previous, Utils.InsertType.Right);
                item.TextVisible = false;
                item.SizeConstraintsType = SizeConstraintsType.Custom;
                item.MinSize = item.MaxSize = ButtonSize;
                previous = item;
            }
            loadLayoutButtonCore.Click += OnLoadLayoutButtonClick;
            saveLayoutButtonCore.Click += OnSaveLayoutButtonClick;
            undoButtonCore.Click += (s, e) => OwnerLayout?.UndoManager.Undo();
            redoButtonCore.Click += (s, e) => OwnerLayout?.UndoManager.Redo();
            hintManager.AssignHintToLoadControl(loadLayoutButtonCore);
            hintManager.AssignHintToSaveControl(saveLayoutButtonCore);
            hintManager.AssignHintToUndoControl(undoButtonCore);
            hintManager.AssignHintToRedoControl(redoButtonCore);
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (!inited && FindForm() != null)
            {
                inited = true;
                Init();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            owner = OwnerLayout;
            if (owner != null)
                owner.UndoManager.StateChanged += UpdateUndo;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (owner != null)
                owner.UndoManager.StateChanged -= UpdateUndo;
            base.OnHandleDestroyed(e);
        }

        void UpdateUndo()
        {
            undoButtonCore.Enabled = owner.UndoManager.CanUndo;
            redoButtonCore.Enabled = owner.UndoManager.CanRedo;
        }

        protected virtual OpenFileDialog CreateOpenFileDialog()
        {
            return new OpenFileDialog { Filter = "Файлы XML (*.xml)|*.xml|Все файлы (*.*)|*.*" };
        }

        protected virtual SaveFileDialog CreateSaveFileDialog()
        {
            return new SaveFileDialog { Filter = "Файлы XML (*.xml)|*.xml|Все файлы (*.*)|*.*", DefaultExt = "xml" };
        }

        protected virtual void OnLoadLayoutButtonClick(object sender, EventArgs e)
        {
            var d = CreateOpenFileDialog();
            if (d.ShowDialog(this) == DialogResult.OK)
                using (var s = File.OpenRead(d.FileName))
                    OwnerLayout.RestoreLayoutFromStream(s);
        }

        protected virtual void OnSaveLayoutButtonClick(object sender, EventArgs e)
        {
            var d = CreateSaveFileDialog();
            if (d.ShowDialog(this) == DialogResult.OK)
                using (var s = File.Create(d.FileName))
                    OwnerLayout.SaveLayoutToStream(s);
        }
    }
}
