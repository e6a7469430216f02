// Stand-in for DevExpress.XtraLayout.LayoutControl (members used by MiInfoEx): items added in code,
// hidden items and fixed item types, updates, the context menu (PopupMenuShowing; its first item opens
// the customization form registered with RegisterUserCustomizationForm), the page headers of a tabbed
// group made in code, and the layout saved to and restored from a stream as XML: one <Item> per item
// (type, name, parent, caption settings, row, [XtraSerializableProperty] properties), matched by name
// when restored.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Serializing;
using DevExpress.XtraLayout.Utils;
using Padding = DevExpress.XtraLayout.Utils.Padding;

namespace DevExpress.XtraLayout
{
    public partial class LayoutControl : ILayoutControl
    {
        /// <summary>
        /// Items builds a new list on every read, walking the root depth first through group items
        /// and tab pages and then each hidden item, so a position in it holds only until the layout
        /// changes. BeginUpdate and EndUpdate nest through updateCount, and only the outermost pair
        /// calls BeginInit and EndInit. OnItemAdded names an unnamed item from its type name and a
        /// rising counter, skipping names already in use, and makes the control of a fixed item
        /// through OnCreateControl and then OnInitialize. RestoreLayoutFromStream detaches every
        /// item but the root and rebuilds the tree in document order, reusing old items of the same
        /// name or creating groups, tabbed groups, empty space, labels and fixed items by type; it
        /// links rows once all items exist and moves old items left unmatched to the hidden items.
        /// </summary>
        HiddenItemsCollection hiddenItems;
        Type customizationFormType;
        int updateCount;
        int nameCounter;
        ContextMenuStrip openMenu;

        public HiddenItemsCollection HiddenItems { get { return hiddenItems ?? (hiddenItems = new HiddenItemsCollection()); } }
        public OptionsSerialization OptionsSerialization { get; } = new OptionsSerialization();
        public Form CustomizationForm { get; private set; }
        public bool IsUpdateLocked { get { return updateCount > 0; } }
        public bool IsDeserializing { get; private set; }

        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event EventHandler ItemAdded;

        /// <summary>Every item: the root, its groups, pages and items, then the hidden ones.</summary>
        public ReadOnlyItemCollection Items
        {
            get
            {
                var list = new List<BaseLayoutItem>();
                Collect(Root, list);
                foreach (var item in HiddenItems)
                    Collect(item, list);
                return new ReadOnlyItemCollection(list);
            }
        }

        static void Collect(BaseLayoutItem item, List<BaseLayoutItem> list)
        {
            list.Add(item);
            foreach (var child in Children(item))
                Collect(child, list);
        }

        static IEnumerable<BaseLayoutItem> Children(BaseLayoutItem item)
        {
            if (item is LayoutGroup)
                return ((LayoutGroup)item).Items;
            if (item is TabbedControlGroup)
                return ((TabbedControlGroup)item).TabPages;
            return Enumerable.Empty<BaseLayoutItem>();
        }

        LayoutControlGroup NewRoot()
        {
            return new LayoutControlGroup { Name = "Root", Text = "Root", Auto = true, ownerControl = this };
        }

        public LayoutControlItem AddItem()
        {
            return Root.AddItem();
        }

        public void BeginUpdate()
        {
            if (updateCount++ == 0)
                BeginInit();
        }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
                EndInit();
        }

        /// <summary>Names an item added without a name, makes the control of a fixed item.</summary>
        internal void OnItemAdded(BaseLayoutItem item)
        {
            item.ownerControl = this;
            if (string.IsNullOrEmpty(item.Name)) {
                string name;
                do
                    name = char.ToLower(item.TypeName[0]) + item.TypeName.Substring(1) + (++nameCounter);
                while (Items.FindByName(name) != null);
                item.Name = name;
            }
            if (item is IFixedLayoutControlItem && ((LayoutControlItem)item).Control == null)
                CreateFixedControl(item);
            itemsChanged = true;
            DoLayout();
            ItemAdded?.Invoke(item, EventArgs.Empty);
        }

        void CreateFixedControl(BaseLayoutItem item)
        {
            var fixedItem = (IFixedLayoutControlItem)item;
            fixedItem.Owner = this;
            var control = fixedItem.OnCreateControl();
            if (control != null)
                ((LayoutControlItem)item).Control = control;
            fixedItem.OnInitialize();
        }

        /// <summary>The template is an item of the type like any other: it has made its control.</summary>
        public void RegisterFixedItemType(Type type)
        {
            var template = (BaseLayoutItem)Activator.CreateInstance(type);
            template.ownerControl = this;
            HiddenItems.FixedItems.Add(template);
            CreateFixedControl(template);
        }

        /// <summary>Puts a hidden item back on the form; a fixed item template adds a new item of its type.</summary>
        internal void RestoreHiddenItem(BaseLayoutItem item)
        {
            if (HiddenItems.FixedItems.Contains(item))
                item = (BaseLayoutItem)Activator.CreateInstance(item.GetType());
            Root.Insert(item, null, InsertType.Bottom);
        }

        /// <summary>Removes every item; fixed items are destroyed and the controls of items disposed.</summary>
        public void Clear()
        {
            BeginUpdate();
            try {
                foreach (var item in Items.Where(i => i != Root)) {
                    (item as IFixedLayoutControlItem)?.OnDestroy();
                    (item as LayoutControlItem)?.Control?.Dispose();
                    item.Detach();
                }
                Root.Items.Clear();
                HiddenItems.Clear();
            }
            finally {
                EndUpdate();
            }
        }

        public void RegisterUserCustomizationForm(Type formType)
        {
            customizationFormType = formType;
        }

        public void ShowCustomizationForm()
        {
            // Without a registered form type this stub opens nothing, unlike DevExpress, whose
            // LayoutControl shows its own default customization form.
            if (CustomizationForm != null || customizationFormType == null)
                return;
            var form = (Customization.UserCustomizationForm)Activator.CreateInstance(customizationFormType);
            form.OwnerControl = this;
            form.FormClosed += (s, e) => { CustomizationForm = null; DoLayout(); };
            CustomizationForm = form;
            form.Show(FindForm());
        }

        public void HideCustomizationForm()
        {
            CustomizationForm?.Close();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            DoLayout();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            foreach (var tabbed in ShownItems.OfType<TabbedControlGroup>().Where(t => t.Auto))
                foreach (var header in tabbed.Headers(Font)) {
                    bool selected = header.Key == tabbed.SelectedTabPage;
                    var r = header.Value;
                    e.Graphics.FillRectangle(selected ? SystemBrushes.Window : SystemBrushes.Control, r);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - (selected ? 0 : 1));
                    TextRenderer.DrawText(e.Graphics, header.Key.Text, Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
                foreach (var tabbed in ShownItems.OfType<TabbedControlGroup>().Where(t => t.Auto).ToList())
                    foreach (var header in tabbed.Headers(Font))
                        if (header.Value.Contains(e.Location))
                            tabbed.SelectedTabPage = (LayoutControlGroup)header.Key;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == MouseButtons.Right && AllowCustomization)
                ShowContextMenu(e.Location);
        }

        /// <summary>The item lying under a point of the control (the innermost one).</summary>
        public BaseLayoutItem CalcHitItem(Point pt)
        {
            return ShownItems.LastOrDefault(i => i.Bounds.Contains(pt) && !(i is LayoutGroup));
        }

        void ShowContextMenu(Point pt)
        {
            var hit = CalcHitItem(pt);
            var menu = new DXPopupMenu();
            if (CustomizationForm != null && CustomizationForm.Visible)
                menu.Items.Add(new DXMenuItem("Hide Item", (s, a) => hit?.HideToCustomization()) { Enabled = hit != null && hit != Root });
            else
                menu.Items.Add(new DXMenuItem("Customize Layout", (s, a) => ShowCustomizationForm()));
            PopupMenuShowing?.Invoke(this, new PopupMenuShowingEventArgs(menu, new BaseLayoutItemHitInfo(hit)));
            openMenu?.Dispose();
            openMenu = menu.CreateContextMenu();
            openMenu.Show(this, pt);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                openMenu?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The XML written here, an XtraLayout root holding Item elements, is this stub's own
        /// format, unlike DevExpress, which writes its layout under an XtraSerializer root, so the
        /// two formats do not match.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var root = new XElement("XtraLayout");
            Write(root, Root, "", false);
            foreach (var item in HiddenItems)
                Write(root, item, "", true);
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { OmitXmlDeclaration = true, Encoding = new UTF8Encoding(false), CloseOutput = false }))
                root.WriteTo(writer);
        }

        static void Write(XElement root, BaseLayoutItem item, string parent, bool hidden)
        {
            var e = new XElement("Item",
                new XAttribute("Type", item.TypeName), new XAttribute("Name", item.Name ?? ""), new XAttribute("Parent", parent),
                new XAttribute("Text", item.Text ?? ""), new XAttribute("TextVisible", item.TextVisible),
                new XAttribute("Visibility", item.Visibility), new XAttribute("TextLocation", item.TextLocation),
                new XAttribute("Padding", PaddingText(item.Padding)));
            if (hidden)
                e.Add(new XAttribute("Hidden", true));
            if (item.SameRowAs != null)
                e.Add(new XAttribute("Row", item.SameRowAs.Name));
            if (item.CustomizationFormText != null)
                e.Add(new XAttribute("CustomizationFormText", item.CustomizationFormText));
            if (!item.Auto)
                e.Add(new XAttribute("Bounds", string.Join(",", item.Location.X, item.Location.Y, item.Size.Width, item.Size.Height)));
            if (item is TabbedControlGroup)
                e.Add(new XAttribute("SelectedTabPageIndex", ((TabbedControlGroup)item).SelectedTabPageIndex));
            foreach (var p in SerializableProperties(item))
                e.Add(new XElement("Property", new XAttribute("Name", p.Name), Convert.ToString(p.GetValue(item), CultureInfo.InvariantCulture)));
            root.Add(e);
            foreach (var child in Children(item))
                Write(root, child, item.Name, false);
        }

        static IEnumerable<PropertyInfo> SerializableProperties(BaseLayoutItem item)
        {
            return item.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite && p.IsDefined(typeof(XtraSerializablePropertyAttribute), true));
        }

        static string PaddingText(Padding p) { return string.Join(",", p.Left, p.Right, p.Top, p.Bottom); }

        public void RestoreLayoutFromStream(Stream stream)
        {
            var doc = XDocument.Load(stream);
            IsDeserializing = true;
            BeginUpdate();
            try {
                var old = Items.Where(i => i != Root).ToList();
                foreach (var item in old)
                    item.Detach();
                var byName = new Dictionary<string, BaseLayoutItem>();
                var created = new List<BaseLayoutItem>();
                var rows = new Dictionary<BaseLayoutItem, string>();
                foreach (var e in doc.Root.Elements("Item")) {
                    string name = (string)e.Attribute("Name"), parent = (string)e.Attribute("Parent");
                    bool hidden = (bool?)e.Attribute("Hidden") ?? false;
                    BaseLayoutItem item = parent == "" && !hidden ? Root : old.FirstOrDefault(i => i.Name == name);
                    if (item == null) {
                        item = NewItem((string)e.Attribute("Type"));
                        if (item == null)
                            continue;
                        item.Name = name;
                        created.Add(item);
                    }
                    old.Remove(item);
                    Read(e, item);
                    byName[name] = item;
                    item.ownerControl = this;
                    BaseLayoutItem parentItem;
                    if (hidden)
                        HiddenItems.Add(item);
                    else if (item != Root && byName.TryGetValue(parent, out parentItem)) {
                        if (parentItem is TabbedControlGroup) {
                            ((TabbedControlGroup)parentItem).TabPages.Add(item);
                            ((LayoutGroup)item).ParentTabbedGroup = (TabbedControlGroup)parentItem;
                        }
                        else {
                            ((LayoutGroup)parentItem).Items.Add(item);
                            item.Parent = (LayoutGroup)parentItem;
                        }
                        rows[item] = (string)e.Attribute("Row");
                    }
                }
                foreach (var row in rows) // the item beside which one stands may come after it
                    row.Key.SameRowAs = row.Value != null && byName.ContainsKey(row.Value) ? byName[row.Value] : null;
                foreach (var item in old)
                    HiddenItems.Add(item);
                foreach (var e in doc.Root.Elements("Item").Where(x => x.Attribute("SelectedTabPageIndex") != null)) {
                    BaseLayoutItem tabbed;
                    if (byName.TryGetValue((string)e.Attribute("Name"), out tabbed))
                        ((TabbedControlGroup)tabbed).SelectedTabPageIndex = (int)e.Attribute("SelectedTabPageIndex");
                }
                foreach (var item in created.Where(i => i is IFixedLayoutControlItem))
                    CreateFixedControl(item);
                foreach (var item in HiddenItems)
                    item.HideControls();
            }
            finally {
                EndUpdate();
                IsDeserializing = false;
            }
        }

        BaseLayoutItem NewItem(string type)
        {
            var fixedTemplate = HiddenItems.FixedItems.FirstOrDefault(i => i.TypeName == type);
            if (fixedTemplate != null)
                return (BaseLayoutItem)Activator.CreateInstance(fixedTemplate.GetType());
            switch (type) {
                case "LayoutControlGroup": return new LayoutControlGroup();
                case "TabbedControlGroup": return new TabbedControlGroup();
                case "EmptySpaceItem": return new EmptySpaceItem();
                case "SimpleLabelItem": return new SimpleLabelItem();
            }
            return null;
        }

        static void Read(XElement e, BaseLayoutItem item)
        {
            item.Text = (string)e.Attribute("Text");
            item.TextVisible = (bool)e.Attribute("TextVisible");
            item.Visibility = (LayoutVisibility)Enum.Parse(typeof(LayoutVisibility), (string)e.Attribute("Visibility"));
            item.TextLocation = (Locations)Enum.Parse(typeof(Locations), (string)e.Attribute("TextLocation"));
            var pad = ((string)e.Attribute("Padding")).Split(',').Select(int.Parse).ToArray();
            item.Padding = new Padding(pad[0], pad[1], pad[2], pad[3]);
            if (e.Attribute("CustomizationFormText") != null)
                item.CustomizationFormText = (string)e.Attribute("CustomizationFormText");
            var bounds = (string)e.Attribute("Bounds");
            item.Auto = bounds == null;
            if (bounds != null) {
                var b = bounds.Split(',').Select(int.Parse).ToArray();
                item.Location = new Point(b[0], b[1]);
                item.Size = new Size(b[2], b[3]);
            }
            foreach (var p in e.Elements("Property")) {
                var prop = SerializableProperties(item).FirstOrDefault(x => x.Name == (string)p.Attribute("Name"));
                if (prop != null)
                    prop.SetValue(item, Convert.ChangeType(p.Value, prop.PropertyType, CultureInfo.InvariantCulture));
            }
        }
    }
}
