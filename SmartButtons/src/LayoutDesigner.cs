/*
 * Provides the customization window for a DevExpress LayoutControl hosted inside an SPControl,
 * where buttons carrying a CodeInfo tag are added, edited, deleted, cleared, imported and
 * exported. A tree of layout items and a toolbar drive the handlers. Each handler reads the tree
 * selection, acts through the owner LayoutControl or its SPControl parent, shows any exception in
 * a message box, and then calls UpdateVisibility so that only the commands that fit the selected
 * item stay enabled. Structural changes clear the layout's undo history. The window's position and
 * size are kept in static fields shared by every designer instance. Tree captions are rewritten by
 * ResetNames when the form is shown or hidden and when items are added.
 */
namespace SmartButtons
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;

    using DevExpress.Utils.Menu;
    using DevExpress.XtraEditors;
    using DevExpress.XtraLayout;
    using DevExpress.XtraLayout.Customization.Controls;

    using RalveVio;

    public class LayoutDesigner : DevExpress.XtraLayout.Customization.UserCustomizationForm
    {
        private IContainer components;
        /// <summary>
        /// Shared by all instances. CalcLocation fills it on first use, and OnVisibleChanged
        /// overwrites it on every hide, so a reopened designer comes back where it was last left.
        /// </summary>
        private static Point? frmPoint;
        /// <summary>
        /// Same lifetime as frmPoint: CalcCustomizationFormSize seeds it from the initial Size, and
        /// each hide stores the current size.
        /// </summary>
        private static Size? frmSize;

        private LayoutTreeView tree;
        private LayoutDesignerButtons buttons;
        /// <summary>
        /// Keeps the exact LayoutControl whose events were subscribed in LayoutDesigner_Load, so
        /// Dispose detaches from that same instance and then drops the reference.
        /// </summary>
        private LayoutControl eventOwner;

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (Visible)
            {
                // Index -8 is GWLP_HWNDPARENT, so this makes the host's main window the owner of
                // the designer window, and Windows keeps owned windows above their owner.
                Win32Api.SetWindowLongPtr(Handle, -8, (uint)(int)MiHost.MainHWND);
            }
            else
            {
                // Geometry is captured on hide, not on close, so the Calc overrides return it the
                // next time the form appears.
                frmSize = Size;
                frmPoint = Location;
            }

            // Runs on both show and hide, so node captions are corrected whenever visibility
            // changes.
            ResetNames();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Refreshes the toolbar state for whatever node is selected when the form first
            // appears, because no AfterSelect has fired yet.
            UpdateVisibility();
            ResetNames();
        }

        private LayoutControl layout
        {
            get
            {
                // Every handler depends on this cast, which throws if the owner is not a
                // LayoutControl.
                return (LayoutControl)OwnerControl;
            }
        }

        private SPControl spControl
        {
            get
            {
                // Assumes the layout sits directly inside an SPControl. All add, save, load and
                // clear operations go through that parent.
                return (SPControl)layout.Parent;
            }
        }

        public LayoutDesigner()
        {
            InitializeComponent();

            // The open-file and save-file events are wired in InitializeComponent instead. Only
            // the plain click commands are attached here.
            buttons.btn_Add.Click += new EventHandler(btn_Add_Click);
            buttons.btn_Prop.Click += new EventHandler(btn_Prop_Click);
            buttons.btn_Import.Click += new EventHandler(btn_Import_Click);
            buttons.btn_Export.Click += new EventHandler(btn_Export_Click);
            buttons.btn_Del.Click += new EventHandler(btn_Del_Click);
            buttons.btn_Clear.Click += new EventHandler(btn_Clear_Click);

            tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);

            // Keeps the toolbar wide enough for its buttons when the form is narrowed toward its
            // own 275-pixel minimum.
            buttons.MinimumSize = new Size(310, 28);
        }

        private void btn_Add_Click(object sender, EventArgs e)
        {
            try
            {
                // Диалог
                BaseLayoutItem item = null;
                // Resolves the insertion target from the selection. Anything that is not a visible
                // group or plain item falls back to the root group below.
                if (tree.SelectedNode != null && tree.SelectedNode is BaseLayoutItemTreeNode && (tree.SelectedNode as BaseLayoutItemTreeNode).Item != null && (tree.SelectedNode as BaseLayoutItemTreeNode).Item != null)
                {
                    item = (tree.SelectedNode as BaseLayoutItemTreeNode).Item;
                }

                // A TabbedControlGroup, or any other item kind, cannot take a new button directly
                // and is treated as no selection.
                if (!(item is LayoutControlGroup) && !(item is LayoutControlItem))
                {
                    item = null;
                }

                // Hidden items appear in the tree (ShowHiddenItemsInTreeView), but they are not
                // used as targets.
                if (item != null && item.IsHidden)
                {
                    item = null;
                }

                // Passes the names of all existing tagged buttons to the dialog.
                FrmButtonProps frm = new FrmButtonProps(GetIDs());

                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // Добавление
                if (item is LayoutControlGroup)
                {
                    // A selected group receives the button itself. A selected item hands it to its
                    // parent group. Everything else goes to the root. For example, with a button
                    // inside group G selected, the new button lands in G.
                    spControl.AddButton(item as LayoutControlGroup, frm.CodeInfo);
                }
                else if (item is LayoutControlItem && (item as LayoutControlItem).Parent is LayoutControlGroup)
                {
                    spControl.AddButton((item as LayoutControlItem).Parent as LayoutControlGroup, frm.CodeInfo);
                }
                else
                {
                    spControl.AddButton(layout.Root, frm.CodeInfo);
                }

                // The add goes through SPControl rather than the customization undo system, so the
                // history is reset and undo/redo are disabled.
                DelUndo();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(
                    MiHost.MainHandle,
                    ex.Message,
                    FindForm().Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
            finally
            {
                // Runs even after the early return on a cancelled dialog, so the toolbar state is
                // always refreshed.
                UpdateVisibility();
            }
        }

        private void btn_Prop_Click(object sender, EventArgs e)
        {
            try
            {
                // Диалог
                if (!(tree.SelectedNode != null && tree.SelectedNode is BaseLayoutItemTreeNode && (tree.SelectedNode as BaseLayoutItemTreeNode).Item is LayoutControlItem && ((LayoutControlItem)(tree.SelectedNode as BaseLayoutItemTreeNode).Item).Control is SimpleButton && ((tree.SelectedNode as BaseLayoutItemTreeNode).Item as LayoutControlItem).Control is SimpleButton && (((tree.SelectedNode as BaseLayoutItemTreeNode).Item as LayoutControlItem).Control as SimpleButton).Tag is CodeInfo))
                {
                    // Returns silently unless the selection is an item hosting a SimpleButton
                    // whose Tag is a CodeInfo. This is the same test that enables the Properties
                    // command in UpdateVisibility.
                    return;
                }

                LayoutControlItem item = (LayoutControlItem)(tree.SelectedNode as BaseLayoutItemTreeNode).Item;
                SimpleButton btn = ((tree.SelectedNode as BaseLayoutItemTreeNode).Item as LayoutControlItem).Control as SimpleButton;
                CodeInfo codeInfo = (btn.Tag as CodeInfo);

                List<string> ids = GetIDs();
                // The button's own name is removed from the taken names, so keeping the current
                // name is not treated as a clash. List.Remove drops only the first match.
                if (ids.Contains(codeInfo.ButtonName))
                {
                    ids.Remove(codeInfo.ButtonName);
                }

                FrmButtonProps frm = new FrmButtonProps(codeInfo, ids);

                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // Присвоение
                item.Name = item.CustomizationFormText = item.Text = btn.Name = frm.CodeInfo.ButtonName;
                // The previous line copies ButtonName into the item name, customization text,
                // caption and control name, so the tree and GetIDs see the new name. The new
                // CodeInfo then replaces the tag.
                btn.Tag = frm.CodeInfo;
                // Re-renders the button's text, image and pattern from the edited CodeInfo.
                SPControl.ApplyBtnPattern(btn, frm.CodeInfo.ButtonText, frm.CodeInfo.Img, frm.CodeInfo.BtnPattern);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(
                    MiHost.MainHandle,
                    ex.Message,
                    FindForm().Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
            finally
            {
                UpdateVisibility();
            }
        }

        private void btn_Del_Click(object sender, EventArgs e)
        {
            try
            {
                // Диалог
                if (tree.SelectedNode == null || !(tree.SelectedNode is BaseLayoutItemTreeNode) || (tree.SelectedNode as BaseLayoutItemTreeNode).Item == null || (tree.SelectedNode as BaseLayoutItemTreeNode).Item == null)
                {
                    // With nothing usable selected, the handler exits without a prompt.
                    return;
                }

                BaseLayoutItem layoutItem = (tree.SelectedNode as BaseLayoutItemTreeNode).Item;

                if (layoutItem is LayoutControlItem)
                {
                    // A hidden item with no hosted control has nothing to remove.
                    if (layoutItem.IsHidden && (layoutItem as LayoutControlItem).Control == null)
                    {
                        return;
                    }

                    if ((layoutItem as LayoutControlItem).Control is SimpleButton && ((layoutItem as LayoutControlItem).Control as SimpleButton).Tag is CodeInfo)
                    {
                        // Only tagged buttons ask for confirmation ("Delete?"). Answering No
                        // leaves everything unchanged.
                        if (XtraMessageBox.Show(
                                MiHost.MainHandle,
                                "Удалить?",
                                FindForm().Text,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Hand) != DialogResult.Yes)
                        {
                            return;
                        }

                        // A hidden button is not part of the visible tree of groups, so it is
                        // taken out of HiddenItems before being disposed.
                        if (layoutItem.IsHidden)
                        {
                            // Программно скрытые кнопки не удаляются, удаляем из коллекции скрытых
                            layout.HiddenItems.RemoveAt(layout.HiddenItems.IndexOf(layoutItem));
                        }

                        SimpleButton btn = (layoutItem as LayoutControlItem).Control as SimpleButton;
                        // The layout item is disposed first, then the button control it hosted, so
                        // both are released.
                        layoutItem.Dispose();
                        btn.Dispose();

                        // Only tagged-button deletion resets the undo history.
                        DelUndo();
                    }
                    else
                    {
                        // An item with an untagged control is disposed without confirmation and
                        // without an undo reset.
                        layoutItem.Dispose();
                    }

                    return;
                }

                if (layoutItem is LayoutControlGroup)
                {
                    // The root group (no parent) and hidden groups cannot be deleted.
                    if (layoutItem.IsHidden || layoutItem.Parent == null)
                    {
                        return;
                    }

                    // Batches the moves below, so the layout recalculates once at EndUpdate.
                    layout.BeginUpdate();
                    try
                    {
                        // Children are first copied into a list, because moving an item out of the
                        // group changes the group's Items while it would be enumerated.
                        List<BaseLayoutItem> childItems = new List<BaseLayoutItem>();
                        foreach (BaseLayoutItem li in (layoutItem as LayoutControlGroup).Items)
                        {
                            childItems.Add(li);
                        }

                        foreach (BaseLayoutItem li in childItems)
                        {
                            // Each child is moved up into the parent group. Deleting a group
                            // therefore keeps its contents, and only the emptied group is cleared
                            // and disposed.
                            layoutItem.Parent.Add(li);
                        }

                        (layoutItem as LayoutControlGroup).Clear();
                        (layoutItem as LayoutControlGroup).Dispose();
                    }
                    finally
                    {
                        try
                        {
                            // Any exception from EndUpdate is discarded and never reaches the
                            // message box.
                            layout.EndUpdate();
                        }
                        catch (Exception)
                        {
                        }
                    }

                    return;
                }

                if (layoutItem is TabbedControlGroup)
                {
                    if (layoutItem.IsHidden || layoutItem.Parent == null)
                    {
                        return;
                    }

                    (layoutItem as TabbedControlGroup).Ungroup();
                    // Ungroup releases the tabs' contents. The tabbed group is disposed only if it
                    // is still attached afterwards.
                    if (layoutItem.Parent != null)
                    {
                        (layoutItem as TabbedControlGroup).Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(
                    MiHost.MainHandle,
                    ex.Message,
                    FindForm().Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
            finally
            {
                // As in the other handlers, the finally block refreshes the enabled state whether
                // the delete succeeded, returned early or failed.
                UpdateVisibility();
            }
        }

        private void btn_Export_Click(object sender, EventArgs e)
        {
            try
            {
                // The parameterless SaveSettings reports failure by returning false. That is
                // turned into an exception ("Failed to save settings") so it takes the same
                // message-box path as other errors.
                if (!spControl.SaveSettings())
                {
                    throw new Exception("Не удалось сохранить настройки");
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(
                    MiHost.MainHandle,
                    ex.Message,
                    FindForm().Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

            // Placed after the catch rather than in a finally, so it still runs once any exception
            // has been shown.
            UpdateVisibility();
        }

        private void btn_Import_Click(object sender, EventArgs e)
        {
            try
            {
                // The customization form is hidden while settings load and shown again in the
                // finally block, even if LoadSettings throws.
                layout.HideCustomizationForm();
                try
                {
                    spControl.LoadSettings();
                }
                finally
                {
                    layout.ShowCustomizationForm();
                    // The undo history is reset even after a failed load, because the layout may
                    // already have been partly changed.
                    DelUndo();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(
                    MiHost.MainHandle,
                    ex.Message,
                    FindForm().Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

            UpdateVisibility();
        }

        private void buttons_SaveFileClick(object sender, LayoutDesignerButtons.FileEventArgs e)
        {
            try
            {
                // Builds a document with an empty SmartButtons root. SPControl writes its settings
                // under that root, and the result is saved to the path chosen in the toolbar.
                XmlDocument xml = new XmlDocument();
                xml.LoadXml("<?xml version='1.0' ?><SmartButtons/>");
                spControl.SaveSettings(xml.DocumentElement);
                xml.Save(e.FilePath);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(
                    MiHost.MainHandle,
                    ex.Message,
                    FindForm().Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

            UpdateVisibility();
        }

        private void buttons_OpenFileClick(object sender, LayoutDesignerButtons.FileEventArgs e)
        {
            try
            {
                XmlDocument xml = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched while loading.
                xml.XmlResolver = null;
                // The file is parsed before the form is hidden, so a malformed file is reported
                // without touching the layout.
                xml.Load(e.FilePath);
                layout.HideCustomizationForm();
                try
                {
                    // Loads from the root element of the parsed file; the surrounding hide, show
                    // and undo-reset steps mirror btn_Import_Click.
                    spControl.LoadSettings(xml.DocumentElement);
                }
                finally
                {
                    layout.ShowCustomizationForm();
                    DelUndo();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(
                    MiHost.MainHandle,
                    ex.Message,
                    FindForm().Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

            UpdateVisibility();
        }

        private void btn_Clear_Click(object sender, EventArgs e)
        {
            try
            {
                // The form is cleared only after a Yes answer to "Clear the form?". Cancelling
                // leaves the layout and the undo history untouched.
                if (XtraMessageBox.Show(
                        MiHost.MainHandle,
                        "Очистить форму?",
                        FindForm().Text,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Hand) == DialogResult.Yes)
                {
                    // SPControl removes the layout contents, and DelUndo then drops the undo
                    // history.
                    spControl.ClearLayout();
                    DelUndo();
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(
                    MiHost.MainHandle,
                    ex.Message,
                    FindForm().Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }

            UpdateVisibility();
        }

        /// <summary>
        /// Clears the layout's undo history and disables the toolbar's undo/redo buttons directly,
        /// matching the now-empty history.
        /// </summary>
        private void DelUndo()
        {
            layout.UndoManager.Reset();
            buttons.UndoButton.Enabled = false;
            buttons.RedoButton.Enabled = false;
        }

        /// <summary>
        /// Collects the ButtonName of every layout item whose control's Tag is a CodeInfo.
        /// Duplicate names are kept as they are, and a layout with no tagged buttons yields an
        /// empty list.
        /// </summary>
        private List<string> GetIDs()
        {
            List<string> ids = new List<string>();

            foreach (BaseLayoutItem item in layout.Items)
            {
                if (item is LayoutControlItem && (item as LayoutControlItem).Control != null && (item as LayoutControlItem).Control.Tag is CodeInfo)
                {
                    ids.Add(((item as LayoutControlItem).Control.Tag as CodeInfo).ButtonName);
                }
            }

            return ids;
        }

        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Every selection change re-evaluates which commands are enabled.
            UpdateVisibility();
        }

        /// <summary>
        /// The first call centres the form on the host main window, ignoring the suggested
        /// location. For example, a host rect at 0,0 sized 1000x800 and a 300x500 form give
        /// (350,150). If that point lies outside the working area of this form's screen, the form
        /// is centred on the working area instead. The result is then cached.
        /// </summary>
        protected override Point CalcLocation(Point location)
        {
            if (!frmPoint.HasValue)
            {
                Win32Api.RECT rect;
                Win32Api.GetWindowRect(MiHost.MainHWND, out rect);

                Point pt = new Point(rect.Left, rect.Top);
                pt.Offset((rect.Width - Width) / 2, (rect.Height - Height) / 2);

                Rectangle scrn = Screen.GetWorkingArea(this);
                // Only the top-left corner is tested, so a form can still extend past the right or
                // bottom edge.
                if (!scrn.Contains(pt))
                {
                    pt = new Point(scrn.Left + ((scrn.Width - Width) / 2), scrn.Top + ((scrn.Height - Height) / 2));
                }

                frmPoint = pt;
            }

            return frmPoint.Value;
        }

        protected override Size CalcCustomizationFormSize()
        {
            if (!frmSize.HasValue)
            {
                // The first call adopts the designer-set Size. Later calls return the size stored
                // on hide.
                frmSize = Size;
            }

            return frmSize.Value;
        }


        /// <summary>
        /// Picks one enabled set per selected item kind and returns. Anything unmatched, such as a
        /// hidden group, a group whose parent is not a LayoutControlGroup, or no selection, falls
        /// through to disabling all three commands.
        /// </summary>
        private void UpdateVisibility()
        {
            // Дифференцированный запрет элементов управления (классификация по объекту)
            try
            {
                // видимость панели элементов управления
                if (tree.SelectedNode != null && tree.SelectedNode is BaseLayoutItemTreeNode && (tree.SelectedNode as BaseLayoutItemTreeNode).Item != null)
                {
                    BaseLayoutItem item = (tree.SelectedNode as BaseLayoutItemTreeNode).Item;

                    // Главная группа
                    if (item == layout.Root)
                    {
                        // The root can receive buttons but can never be deleted or edited.
                        buttons.btn_Add.Enabled = true;
                        buttons.btn_Del.Enabled = false;
                        buttons.btn_Prop.Enabled = false;
                        return;
                    }

                    if (item is LayoutControlGroup)
                    {
                        // A visible nested group can take new buttons and be deleted, which moves
                        // its children up. Its Properties command stays off.
                        if (!item.IsHidden && item.Parent is LayoutControlGroup)
                        {
                            buttons.btn_Add.Enabled = true;
                            buttons.btn_Del.Enabled = true;
                            buttons.btn_Prop.Enabled = false;
                            return;
                        }
                    }
                    else if (item is LayoutControlItem)
                    {
                        if ((item as LayoutControlItem).Control != null && (item as LayoutControlItem).Control is SimpleButton && ((item as LayoutControlItem).Control as SimpleButton).Tag is CodeInfo)
                        {
                            // Add stays allowed on a visible button because btn_Add places the new
                            // button into that item's parent group.
                            buttons.btn_Add.Enabled = !item.IsHidden;
                            buttons.btn_Del.Enabled = true;
                            buttons.btn_Prop.Enabled = true;
                            return;
                        }
                        else if ((item as LayoutControlItem).Control != null) // control без тегом (частный случай)
                        {
                            // A control without a CodeInfo tag can be deleted but has no button
                            // properties to edit.
                            buttons.btn_Add.Enabled = !item.IsHidden;
                            buttons.btn_Del.Enabled = true;
                            buttons.btn_Prop.Enabled = false;
                            return;
                        }
                        else
                        {
                            // An item with no control can be added beside or deleted only while it
                            // is visible.
                            buttons.btn_Add.Enabled = !item.IsHidden;
                            buttons.btn_Del.Enabled = !item.IsHidden;
                            buttons.btn_Prop.Enabled = false;
                            return;
                        }  
                    }
                    else if (item is TabbedControlGroup)
                    {
                        // A tabbed group cannot be an add target here. It can be deleted, which
                        // ungroups it, only while visible.
                        buttons.btn_Add.Enabled = false;
                        buttons.btn_Del.Enabled = !item.IsHidden;
                        buttons.btn_Prop.Enabled = false;
                        return;
                    }
                }
                // Reached when no branch returned.
                buttons.btn_Add.Enabled = false;
                buttons.btn_Del.Enabled = false;
                buttons.btn_Prop.Enabled = false;
            }
            catch (Exception ex)
            {
                // Errors while updating the commands are shown in the same message box as the
                // action handlers use.
                XtraMessageBox.Show(
                    MiHost.MainHandle,
                    ex.Message,
                    FindForm().Text,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }
        /// <summary>
        /// Walks every top-level node inside BeginUpdate/EndUpdate, so the tree repaints once after
        /// all captions change.
        /// </summary>
        internal void ResetNames()
        {
            tree.BeginUpdate();
            foreach (TreeNode node in tree.Nodes)
            {
                ResetNames(node);
            }
            tree.EndUpdate();
        }
        /// <summary>
        /// Renames only nodes whose item has a null Tag. Items that carry a Tag keep their
        /// captions, but their child nodes are still visited.
        /// </summary>
        private void ResetNames(TreeNode ND)
        {
            if (ND is BaseLayoutItemTreeNode && ((BaseLayoutItemTreeNode)ND).Item != null && ((BaseLayoutItemTreeNode)ND).Item.Tag == null)
            {
                // Every untagged tabbed group gets the caption "Tabs" on the node, the
                // customization text and the item text.
                if (((BaseLayoutItemTreeNode)ND).Item is TabbedControlGroup)
                {
                    ND.Text = "Вкладки";
                    (((BaseLayoutItemTreeNode)ND).Item as TabbedControlGroup).CustomizationFormText = ND.Text;
                    (((BaseLayoutItemTreeNode)ND).Item as TabbedControlGroup).Text = ND.Text;
                }
                else if (((BaseLayoutItemTreeNode)ND).Item is LayoutControlGroup)
                {
                    if (ND.Parent != null)
                    {
                        // Nested groups keep their text. Assigning "0" and then the saved text
                        // back leaves the final value unchanged, but the setter sees two real
                        // changes instead of a same-value assignment.
                        string text = (((BaseLayoutItemTreeNode)ND).Item as LayoutControlGroup).Text;
                        (((BaseLayoutItemTreeNode)ND).Item as LayoutControlGroup).Text = "0";
                        (((BaseLayoutItemTreeNode)ND).Item as LayoutControlGroup).Text = text;
                    }
                    else
                    {
                        // The top-level group node, which has no parent node, is always captioned
                        // "SmartButtons".
                        ND.Text = "SmartButtons";
                        (((BaseLayoutItemTreeNode)ND).Item as LayoutControlGroup).CustomizationFormText = ND.Text;
                        (((BaseLayoutItemTreeNode)ND).Item as LayoutControlGroup).Text = ND.Text;
                    }
                }
            }
            // Recursion covers every descendant, whether or not this node was renamed.
            foreach (TreeNode nd in ND.Nodes)
            {
                ResetNames(nd);
            }
        }

        private void LayoutDesigner_Load(object sender, EventArgs e)
        {
            // Subscribes once per Load and records the owner in eventOwner for Dispose.
            LayoutControl owner = (LayoutControl)OwnerControl;

            owner.ItemAdded += new EventHandler(LC_ItemAdded);
            owner.LayoutTreeViewPopupMenuShowing += new PopupMenuShowingEventHandler(LC_LayoutTreeViewPopupMenuShowing);
            eventOwner = owner;
        }

        private void LC_ItemAdded(object sender, EventArgs e)
        {
            // Newly added items may arrive with default captions, so the whole tree is renamed
            // again.
            ResetNames();
        }

        private void LC_LayoutTreeViewPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // An empty menu is left as it is. Otherwise the first built-in entry is hidden before
            // any custom entry is inserted.
            if (((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Count < 1)
            {
                return;
            }
            ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items[0].Visible = false;

            if (e.HitInfo.Item != null)
            {
                if (e.HitInfo.Item is LayoutControlItem)
                {
                    // A tagged button gets a "Button properties" entry at the top. btn_Prop_Click
                    // acts on tree.SelectedNode, not on the item that was hit.
                    if ((e.HitInfo.Item as LayoutControlItem).Control != null && (e.HitInfo.Item as LayoutControlItem).Control.Tag is CodeInfo)
                    {
                        ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Insert(0, new DevExpress.Utils.Menu.DXMenuItem("Свойства кнопки", new System.EventHandler(this.btn_Prop_Click), ((System.Drawing.Image)(global::SmartButtons.Properties.Resources.options))));
                        // After the insert, index 1 holds the hidden original first entry. Index
                        // 2, when present, starts a new group, so a separator follows the custom
                        // entry.
                        if (((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Count > 2)
                        {
                            ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items[2].BeginGroup = true;
                        }
                    }
                }
                else if (e.HitInfo.Item is LayoutControlGroup)
                {
                    ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Insert(0, new DevExpress.Utils.Menu.DXMenuItem("Добавить кнопку", new System.EventHandler(this.btn_Add_Click), ((System.Drawing.Image)(global::SmartButtons.Properties.Resources.Add))));
                    // The same separator rule applies to the "Add button" entry inserted for
                    // groups.
                    if (((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items.Count > 2)
                    {
                        ((DevExpress.Utils.Menu.DXSubMenuItem)e.Menu).Items[2].BeginGroup = true;
                    }
                }
            }
        }


        /// <summary>
        /// Removing a newly built delegate works because delegates compare equal when their target
        /// and method match, so the Load subscriptions are detached.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }
            if (disposing && eventOwner != null)
            {
                eventOwner.ItemAdded -= new EventHandler(LC_ItemAdded);
                eventOwner.LayoutTreeViewPopupMenuShowing -= new PopupMenuShowingEventHandler(LC_LayoutTreeViewPopupMenuShowing);
                eventOwner = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Fill tree is added before the Top toolbar, so the toolbar is docked first and the
        /// tree fills the remaining area. Hidden items are shown in the tree, which is why the
        /// handlers check IsHidden. The file open/save events and the Load handler are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.tree = new LayoutTreeView();
            this.buttons = new LayoutDesignerButtons();
            this.SuspendLayout();
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.Location = new System.Drawing.Point(0, 28);
            this.tree.Name = "tree";
            this.tree.Role = DevExpress.XtraLayout.Customization.Controls.TreeViewRoles.Simple;
            this.tree.ShowHiddenItemsInTreeView = true;
            this.tree.Size = new System.Drawing.Size(284, 438);
            this.buttons.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttons.Location = new System.Drawing.Point(0, 0);
            this.buttons.Name = "buttons";
            this.buttons.Size = new System.Drawing.Size(284, 28);
            this.buttons.OpenFileClick += new LayoutDesignerButtons.FileEventHandler(this.buttons_OpenFileClick);
            this.buttons.SaveFileClick += new LayoutDesignerButtons.FileEventHandler(this.buttons_SaveFileClick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 466);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.buttons);
            this.MinimumSize = new System.Drawing.Size(275, 100);
            this.Name = "LayoutDesigner";
            this.Opacity = 0.75;
            this.Text = "Дизайнер";
            this.Load += new EventHandler(LayoutDesigner_Load);
            this.ResumeLayout(false);
        }
    }
}
