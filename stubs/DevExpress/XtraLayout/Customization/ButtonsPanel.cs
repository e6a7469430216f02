// Stand-in for DevExpress.XtraLayout.Customization.Controls.ButtonsPanel: the button row of a
// customization window (a small layout control whose commandBarGroup holds the load and save layout
// buttons in a row; items added to it without a base item go at the row's right end). Init runs when
// the window loads (the panel then lies in its form); a click on the buttons calls
// OnLoadLayoutButtonClick/OnSaveLayoutButtonClick.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout.Customization.Controls
{
    public partial class ButtonsPanel : UserControl
    {
        protected SimpleButton loadLayoutButtonCore;
        protected SimpleButton saveLayoutButtonCore;
        protected LayoutControlGroup commandBarGroup;
        protected ButtonsPanelHintManager hintManager;
        LayoutControl layout;

        public ButtonsPanel()
        {
            Height = 34;
        }

        public SimpleButton LoadLayoutButton { get { return loadLayoutButtonCore; } }
        public SimpleButton SaveLayoutButton { get { return saveLayoutButtonCore; } }
        protected LayoutControl OwnerControl { get; private set; }

        internal void InitPanel(LayoutControl owner)
        {
            OwnerControl = owner;
            layout = new LayoutControl { Dock = DockStyle.Fill, AllowCustomization = false };
            Controls.Add(layout);
            layout.Root.TextVisible = false;
            layout.Root.AddsToRow = true;
            hintManager = new ButtonsPanelHintManager();
            Init();
        }

        protected virtual void Init()
        {
            commandBarGroup = layout.Root;
            loadLayoutButtonCore = AddButton(OnLoadLayoutButtonClick);
            saveLayoutButtonCore = AddButton(OnSaveLayoutButtonClick);
        }

        SimpleButton AddButton(EventHandler click)
        {
            var button = new SimpleButton { ImageAlign = ContentAlignment.MiddleCenter };
            button.Click += click;
            var item = commandBarGroup.AddItem("", button);
            item.TextVisible = false;
            item.SizeConstraintsType = SizeConstraintsType.Custom;
            item.MaxSize = item.MinSize = new Size(30, 30);
            item.Padding = new Utils.Padding(1);
            return button;
        }

        protected virtual void OnLoadLayoutButtonClick(object sender, EventArgs e) { }
        protected virtual void OnSaveLayoutButtonClick(object sender, EventArgs e) { }
    }

    /// <summary>The tooltips of the panel's buttons (shown also while no control of the panel has the focus:
    /// its buttons take none).</summary>
    public partial class ButtonsPanelHintManager
    {
        public ToolTip Owner { get; } = new ToolTip { ShowAlways = true };
    }
}
