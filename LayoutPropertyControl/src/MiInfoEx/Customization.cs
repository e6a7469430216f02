/*
 * Provides a layout customization form that sits beside the host's main window, shows the layout
 * tree next to a property panel, and renames unnamed groups in that tree. Its position and size
 * live in static fields shared by every instance. The first placement is centred on the host
 * window, and later openings reuse whatever the user last left. Selecting a node in the tree
 * refills the property panel through RefreshPropertyControl. Load subscribes to the owner's
 * ItemAdded event so that ResetNames runs again when items are added, as well as when the form is
 * shown or changes visibility.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Customization.Controls;
using LayoutPropertyControl;
using MiInfoEx.Properties;
using RalveVio;

namespace MiInfoEx
{
    internal class Customization : DevExpress.XtraLayout.Customization.UserCustomizationForm
    {
        /// <summary>
        /// Static, so the last position outlives this instance and is returned by CalcLocation for
        /// the next form opened in the same process.
        /// </summary>
        private static Point? frmPoint = null;
        /// <summary>
        /// Captured on hide or on the first size query, then returned by CalcCustomizationFormSize
        /// from then on.
        /// </summary>
        private static Size? frmSize = null;

        protected override void OnVisibleChanged(EventArgs e)
        {
            try
            {
                base.OnVisibleChanged(e);
                if (this.Visible == true)
                {
                    // Ties the form's window to the host main window each time it becomes visible.
                    Win32Api.SetWindowLongPtr(this.Handle, -8, MiHost.MainHWND);
                }
                else
                {
                    // Storing the bounds when the form hides makes the next opening restore them
                    // instead of recentring.
                    frmSize = Size;
                    frmPoint = Location;
                }
                // Runs on both show and hide, followed by selecting the first root node, which in
                // turn drives the property panel through SelectionChanged.
                ResetNames();
                if (TreeView.Nodes.Count > 0)
                {
                    TreeView.SelectedNode = TreeView.Nodes[0];
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.ToString(), Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            try
            {
                base.OnShown(e);
                ResetNames();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.ToString(), Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The incoming location is ignored. On first use the form is centred on the host window.
        /// For example, a host rect at (100,50) sized 1000x800 and a form of 400x300 gives
        /// (100+300, 50+250) = (400,300). If that top-left corner lies outside the screen's working
        /// area, the form is centred in the working area instead.
        /// </summary>
        protected override Point CalcLocation(Point location)
        {
            try
            {
                if (frmPoint == null)
                {
                    Win32Api.RECT rect;
                    Win32Api.GetWindowRect(MiHost.MainHWND, out rect);
                    Point newPoint = new Point(rect.Left, rect.Top);
                    newPoint.Offset((rect.Width - Width) / 2, (rect.Height - Height) / 2);
                    Rectangle wa = Screen.GetWorkingArea(this);
                    if (!wa.Contains(newPoint))
                    {
                        newPoint = new Point(wa.Left + (wa.Width - Width) / 2, wa.Top + (wa.Height - Height) / 2);
                    }
                    frmPoint = newPoint;
                }
                return (Point)frmPoint;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.ToString(), Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return base.CalcLocation(location);
            }
        }

        /// <summary>
        /// On the first call the current Size is adopted and cached, so the form keeps its designer
        /// size until the user resizes and hides it.
        /// </summary>
        protected override Size CalcCustomizationFormSize()
        {
            try
            {
                if (frmSize == null)
                {
                    frmSize = Size;
                }
                return (Size)frmSize;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.ToString(), Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return base.CalcCustomizationFormSize();
            }
        }

        public Customization()
        {
            try
            {
                InitializeComponent();
                TreeView.BackColor = Color.White;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.ToString(), Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Newly added layout items may be unnamed, so every tree node is revisited.
        /// </summary>
        private void LC_ItemAdded(object sender, EventArgs e)
        {
            try
            {
                ResetNames();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.ToString(), Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void TreeView_SelectionChanged(object sender, EventArgs e)
        {
            RefreshPropertyControl();
        }

        /// <summary>
        /// The panel is filled only while the owner isn't update-locked, or while it is
        /// deserializing. Otherwise it is emptied. Any exception here is swallowed without a
        /// message.
        /// </summary>
        internal void RefreshPropertyControl()
        {
            try
            {
                if (OwnerControl.IsUpdateLocked == false || OwnerControl.IsDeserializing == true)
                {
                    layoutPropertyControl1.FillControl(this.TreeView.SelNodes);
                }
                else
                {
                    layoutPropertyControl1.ClearControl();
                }
            }
            catch (Exception)
            {
            }
        }

        private void Customization_Load(object sender, EventArgs e)
        {
            try
            {
                // The cast throws if the owner isn't a LayoutControl, and the catch then reports
                // the error.
                LayoutControl owner = (LayoutControl)OwnerControl;
                owner.ItemAdded += LC_ItemAdded;
                // The button panel gets an info sheet only when the owner's Tag holds an InfoPage.
                if (((LayoutControl)OwnerControl).Tag is InfoPage)
                {
                    buttonsPanel.SetInfoSheet(((LayoutControl)OwnerControl).Tag as InfoPage);
                }
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(this, ex.ToString(), Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        internal void ResetNames()
        {
            // Batches the recursive renames into one tree redraw.
            TreeView.BeginUpdate();
            foreach (TreeNode nd in TreeView.Nodes)
            {
                ResetNames(nd);
            }
            TreeView.EndUpdate();
        }
        /// <summary>
        /// Only items with a null Tag are touched. Tabbed groups are checked first and get the tab
        /// tip text. The root group gets the layout root name. Nested groups keep their text, which
        /// is briefly set to "0" so that writing back the old value is seen as a change. Child
        /// nodes are always visited, whether or not this node was renamed.
        /// </summary>
        private void ResetNames(TreeNode ND)
        {
            if (ND is BaseLayoutItemTreeNode && ((BaseLayoutItemTreeNode)ND).Item != null && ((BaseLayoutItemTreeNode)ND).Item.Tag == null)
            {
                if (((BaseLayoutItemTreeNode)ND).Item is TabbedControlGroup)
                {
                    ND.Text = Resources.TipTab;
                    ((TabbedControlGroup)((BaseLayoutItemTreeNode)ND).Item).CustomizationFormText = Resources.TipTab;
                    ((TabbedControlGroup)((BaseLayoutItemTreeNode)ND).Item).Text = Resources.TipTab;
                }
                else if (((BaseLayoutItemTreeNode)ND).Item is LayoutControlGroup)
                {
                    if (ND.Parent != null)
                    {
                        string oldText = ((LayoutControlGroup)((BaseLayoutItemTreeNode)ND).Item).Text;
                        ((LayoutControlGroup)((BaseLayoutItemTreeNode)ND).Item).Text = "0";
                        ((LayoutControlGroup)((BaseLayoutItemTreeNode)ND).Item).Text = oldText;
                    }
                    else
                    {
                        ND.Text = Resources.LayoutRootName;
                        ((LayoutControlGroup)((BaseLayoutItemTreeNode)ND).Item).CustomizationFormText = Resources.LayoutRootName;
                        ((LayoutControlGroup)((BaseLayoutItemTreeNode)ND).Item).Text = Resources.LayoutRootName;
                    }
                }
            }
            foreach (TreeNode Child in ND.Nodes)
            {
                ResetNames(Child);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Customization));
            this.TreeView = new LayoutTreeView();
            this.splitterControl1 = new SplitterControl();
            this.buttonsPanel = new Controls.MyButtonsPanel();
            this.layoutPropertyControl1 = new LayoutPropertyControl.LayoutPropertyControl();
            this.SuspendLayout();
            // 
            // TreeView
            // 
            resources.ApplyResources(this.TreeView, "TreeView");
            this.TreeView.Name = "TreeView";
            this.TreeView.Role = TreeViewRoles.BuildAll;
            this.TreeView.ShowHiddenItemsInTreeView = true;
            this.TreeView.SelectionChanged += this.TreeView_SelectionChanged;
            // 
            // splitterControl1
            // 
            resources.ApplyResources(this.splitterControl1, "splitterControl1");
            this.splitterControl1.Name = "splitterControl1";
            this.splitterControl1.TabStop = false;
            // 
            // buttonsPanel
            // 
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // layoutPropertyControl1
            // 
            resources.ApplyResources(this.layoutPropertyControl1, "layoutPropertyControl1");
            this.layoutPropertyControl1.Name = "layoutPropertyControl1";
            // 
            // Customization
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.TreeView);
            this.Controls.Add(this.buttonsPanel);
            this.Controls.Add(this.splitterControl1);
            this.Controls.Add(this.layoutPropertyControl1);
            this.Name = "Customization";
            this.Load += this.Customization_Load;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Disposed in Dispose when non-null.
        /// </summary>
        private IContainer components;
        private Controls.MyButtonsPanel buttonsPanel;
        /// <summary>
        /// Holds the layout tree. Its selected nodes feed the property control.
        /// </summary>
        private LayoutTreeView TreeView;
        private SplitterControl splitterControl1;
        private LayoutPropertyControl.LayoutPropertyControl layoutPropertyControl1;
    }
}
