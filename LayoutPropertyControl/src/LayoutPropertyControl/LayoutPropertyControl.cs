using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Customization.Controls;
using static MiInfoEx.MiInfoEx;

namespace LayoutPropertyControl
{
    /// <summary>
    /// The property grid of the customization form. It shows the wrapper of the layout item that is
    /// selected in the customization tree. An item that already carries a wrapper in its Tag shows
    /// that one, any other item gets the wrapper that matches its kind.
    /// </summary>
    public class LayoutPropertyControl : UserControl
    {
        private PropertyGrid grid;

        public LayoutPropertyControl()
        {
            grid = new PropertyGrid();
            grid.Dock = DockStyle.Fill;
            grid.ToolbarVisible = false;
            grid.PropertySort = PropertySort.Categorized;
            // The grid asks its site for IUIService, so invalid input is reported through
            // MyUIService.
            grid.Site = new GridSite(grid);
            Controls.Add(grid);
        }

        /// <summary>
        /// Shows the wrappers of the selected nodes' items. Nodes without an item, such as the
        /// hidden items folder, clear the grid.
        /// </summary>
        public void FillControl(TreeNode[] nodes)
        {
            var list = new System.Collections.Generic.List<object>();
            foreach (TreeNode node in nodes)
            {
                BaseLayoutItemTreeNode itemNode = node as BaseLayoutItemTreeNode;
                if (itemNode != null && itemNode.Item != null)
                    list.Add(GetWrapper(itemNode.Item));
            }
            grid.SelectedObjects = list.ToArray();
        }

        public void ClearControl()
        {
            grid.SelectedObject = null;
        }

        private static object GetWrapper(BaseLayoutItem item)
        {
            if (item.Tag is BaseLayoutItemWrapper)
                return item.Tag;
            // A plug-in item whose layout settings are of no use (it is not shown at run time)
            // exposes only its name and the plug-in's own settings.
            if (item is CreateItemsEventArgs.FixedItemBase)
            {
                if (item.Visibility == DevExpress.XtraLayout.Utils.LayoutVisibility.Always || item.Visibility == DevExpress.XtraLayout.Utils.LayoutVisibility.OnlyInRuntime)
                    return new ExternalItemWrapper((LayoutControlItem)item);
                return new ExternalInvisibleItemWrapper((LayoutControlItem)item);
            }
            if (item is SimpleLabelItem)
                return new SimpleLabelItemWrapper((SimpleLabelItem)item);
            if (item is EmptySpaceItem)
                return new EmptySpaceItemWrapper((EmptySpaceItem)item);
            if (item is TabbedControlGroup)
                return new TabbedControlGroupWrapper((TabbedControlGroup)item);
            if (item is LayoutControlGroup)
                return new LayoutСontrolGroupWrapper((LayoutControlGroup)item);
            return new ExternalItemWrapper((LayoutControlItem)item);
        }

        private class GridSite : ISite
        {
            private readonly MyServiceProvider services;
            private readonly IComponent component;

            public GridSite(PropertyGrid grid)
            {
                component = grid;
                services = new MyServiceProvider(grid);
            }

            public IComponent Component { get { return component; } }
            public IContainer Container { get { return null; } }
            public bool DesignMode { get { return false; } }
            public string Name { get; set; }
            public object GetService(Type serviceType) { return services.GetService(serviceType); }
        }
    }
}
