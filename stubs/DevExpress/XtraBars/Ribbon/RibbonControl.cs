// Stand-in for DevExpress.XtraBars.Ribbon.RibbonControl (with RibbonPage, RibbonPageGroup and the
// ribbon options): a strip docked to the top of its form. Its first row holds the application menu
// button (ApplicationButtonDropDownControl) and the quick-access items, its second row the items of
// the pages' groups with large images. The form's caption is "ApplicationDocumentCaption -
// ApplicationCaption"; item shortcuts (ItemShortcut) run the item's command from anywhere in the form.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Ribbon
{
    public enum RibbonControlStyle { Default, Office2007, Office2010, Office2013, TabletOffice, OfficeUniversal, Office2019 }
    public enum ShowPageHeadersMode { Default, Show, Hide, ShowOnMultiplePages }
    [Flags]
    public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = 7 }

    public class RibbonCustomizationMenuEventArgs : EventArgs
    {
        public bool ShowCustomizationMenu { get; set; } = true;
    }

    /// <summary>The ribbon's bar manager options.</summary>
    public class RibbonBarManager
    {
        public bool UseAltKeyForMenu { get; set; } = true;
        public bool UseF10KeyForMenu { get; set; } = true;
    }

    public class RibbonQuickAccessToolbar
    {
        public bool ShowCustomizeItem { get; set; }
    }

    public class RibbonPageGroup : Component
    {
        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class RibbonPage : Component
    {
        public List<RibbonPageGroup> Groups { get; } = new List<RibbonPageGroup>();
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class RibbonControl : Control, ISupportInitialize
    {
        readonly ToolStrip quick = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
        readonly ToolStrip groups = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
        string applicationCaption, documentCaption;

        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Controls.Add(groups);
            Controls.Add(quick);
        }

        public RibbonBarManager Manager { get; } = new RibbonBarManager();
        public BarButtonItem ExpandCollapseItem { get; } = new BarButtonItem();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public List<RibbonPage> Pages { get; } = new List<RibbonPage>();
        public BarItemLinkCollection QuickToolbarItemLinks { get; } = new BarItemLinkCollection();
        public RibbonQuickAccessToolbar Toolbar { get; } = new RibbonQuickAccessToolbar();
        public ImageCollection Images { get; set; }
        public ImageCollection LargeImages { get; set; }
        public ApplicationMenu ApplicationButtonDropDownControl { get; set; }
        /// <summary>
        /// These options are only stored; nothing in this stub reads them, so none of them changes
        /// the ribbon as it would in DevExpress.
        /// </summary>
        public bool AllowMinimizeRibbon { get; set; }
        public bool AllowKeyTips { get; set; }
        public DefaultBoolean DrawGroupCaptions { get; set; }
        public bool DrawGroupsBorder { get; set; }
        public VertAlignment ItemsVertAlign { get; set; }
        public int MaxItemId { get; set; }
        public RibbonControlStyle RibbonStyle { get; set; }
        public DefaultBoolean ShowApplicationButton { get; set; }
        public DefaultBoolean ShowDisplayOptionsMenuButton { get; set; }
        public DefaultBoolean ShowExpandCollapseButton { get; set; }
        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }
        public bool ShowQatLocationSelector { get; set; }
        public bool ShowToolbarCustomizeItem { get; set; }

        /// <summary>Raised before the ribbon's own customization menu would show (on a right click).</summary>
        public event EventHandler<RibbonCustomizationMenuEventArgs> ShowCustomizationMenu;

        public string ApplicationCaption { get { return applicationCaption; } set { applicationCaption = value; UpdateCaption(); } }
        public string ApplicationDocumentCaption { get { return documentCaption; } set { documentCaption = value; UpdateCaption(); } }

        void UpdateCaption()
        {
            var form = FindForm();
            if (form != null && !string.IsNullOrEmpty(applicationCaption))
                form.Text = string.IsNullOrEmpty(documentCaption) ? applicationCaption : documentCaption + " - " + applicationCaption;
        }

        public void BeginInit() { }

        /// <summary>Builds the two rows from the menu, quick-access links and pages.</summary>
        public void EndInit()
        {
            // The two rows are built only here, so links added after EndInit appear only when it
            // runs again; DevExpress's ribbon shows them as they are added.
            quick.Items.Clear();
            groups.Items.Clear();
            var menu = ApplicationButtonDropDownControl;
            if (menu != null && ShowApplicationButton != DefaultBoolean.False) {
                var btn = new ToolStripButton("☰");
                btn.Click += (s, e) => menu.ShowPopup(quick.PointToScreen(new Point(btn.Bounds.Left, btn.Bounds.Bottom)));
                quick.Items.Add(btn);
            }
            foreach (var t in QuickToolbarItemLinks.items) {
                if (t.Item2)
                    quick.Items.Add(new ToolStripSeparator());
                quick.Items.Add(t.Item1.CreateLink(Images, false));
            }
            // The groups of every page go into one row, with no page tabs or group captions,
            // whereas DevExpress's ribbon shows one page at a time under its tabs.
            foreach (var page in Pages)
                foreach (var group in page.Groups)
                    foreach (var t in group.ItemLinks.items) {
                        if (t.Item2)
                            groups.Items.Add(new ToolStripSeparator());
                        groups.Items.Add(t.Item1.CreateLink(LargeImages ?? Images, LargeImages != null));
                    }
            bool hasGroups = groups.Items.Count > 0;
            groups.Visible = hasGroups;
            Height = quick.PreferredSize.Height + (hasGroups ? groups.PreferredSize.Height : 0);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // This stub only raises the event and has no menu of its own, so it ignores
            // ShowCustomizationMenu; in DevExpress, setting that to false keeps the menu from
            // showing.
            if (e.Button == MouseButtons.Right)
                ShowCustomizationMenu?.Invoke(this, new RibbonCustomizationMenuEventArgs());
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            var form = FindForm();
            if (form != null) {
                form.KeyPreview = true;
                form.KeyDown -= Form_KeyDown;
                form.KeyDown += Form_KeyDown;
                UpdateCaption();
            }
        }

        void Form_KeyDown(object sender, KeyEventArgs e)
        {
            foreach (var item in Items)
                if (item.ItemShortcut != null && item.ItemShortcut.Key == e.KeyData && item.Enabled) {
                    // Delete belongs to the focused editor or grid when one takes keys.
                    if (e.KeyData == Keys.Delete && !(FindForm().ActiveControl is ButtonBase))
                        continue;
                    item.PerformClick();
                    e.Handled = true;
                    return;
                }
        }
    }
}
