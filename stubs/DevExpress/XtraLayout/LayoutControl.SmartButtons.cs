// Stand-in for DevExpress.XtraLayout.LayoutControl (continued; with HiddenItemsCollection, UndoManager,
// PopupMenuShowingEventArgs/Handler and HitInfo.BaseLayoutItemHitInfo): items added at run time, hidden
// items, the layout saved to and restored from a stream (XML, items matched by Name), the user's
// customization form (RegisterUserCustomizationForm) opened from the control's context menu, and an undo
// history of the customization. Groups filled at run time are laid out in rows: an item starts a row unless
// it was put beside another; a row takes the group's width, shared by its items (an item with
// SizeConstraintsType.Custom and a MaxSize width keeps that width), as high as its highest item.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using DevExpress.Utils.Menu;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraLayout.HitInfo;

namespace DevExpress.XtraLayout
{
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        internal PopupMenuShowingEventArgs(DXPopupMenu menu, BaseLayoutItemHitInfo hitInfo)
        {
            Menu = menu;
            HitInfo = hitInfo;
        }

        public DXPopupMenu Menu { get; }
        public BaseLayoutItemHitInfo HitInfo { get; }
    }

    public class HiddenItemsCollection : List<BaseLayoutItem>
    {
    }

    /// <summary>The customization steps as saved layouts: Undo and Redo restore them.</summary>
    public class UndoManager
    {
        readonly LayoutControl owner;
        readonly Stack<string> undo = new Stack<string>(), redo = new Stack<string>();

        internal UndoManager(LayoutControl owner)
        {
            this.owner = owner;
        }

        internal event Action StateChanged;
        internal bool CanUndo { get { return undo.Count > 0; } }
        internal bool CanRedo { get { return redo.Count > 0; } }

        public void Reset()
        {
            undo.Clear();
            redo.Clear();
            StateChanged?.Invoke();
        }

        /// <summary>Keeps the layout before a customization step.</summary>
        internal void Save()
        {
            undo.Push(owner.LayoutXml());
            redo.Clear();
            StateChanged?.Invoke();
        }

        public void Undo() { Step(undo, redo); }
        public void Redo() { Step(redo, undo); }

        void Step(Stack<string> from, Stack<string> to)
        {
            if (from.Count == 0)
                return;
            to.Push(owner.LayoutXml());
            owner.LoadLayoutXml(from.Pop());
            StateChanged?.Invoke();
        }
    }

    public partial class LayoutControl
    {
        const int CaptionHeight = 20, Frame = 4;

        Type customizationFormType;
        int updateCount;
        UndoManager undoManager;

        public HiddenItemsCollection HiddenItems { get; } = new HiddenItemsCollection();
        public UndoManager UndoManager { get { return undoManager ?? (undoManager = new UndoManager(this)); } }
        public Form CustomizationForm { get; private set; }

        public event EventHandler ItemAdded;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event PopupMenuShowingEventHandler LayoutTreeViewPopupMenuShowing;
        /// <summary>Raised after the items changed (the customization tree follows it).</summary>
        internal event Action LayoutChanged;

        /// <summary>Every item of the layout: the groups from Root down, then the hidden items.</summary>
        public List<BaseLayoutItem> Items
        {
            get
            {
                var list = new List<BaseLayoutItem>();
                if (Root != null)
                    Collect(Root, list);
                foreach (var item in HiddenItems)
                    Collect(item, list);
                return list;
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
            if (item is LayoutControlGroup)
                return ((LayoutControlGroup)item).Items;
            if (item is TabbedControlGroup)
                return ((TabbedControlGroup)item).TabPages;
            return Enumerable.Empty<BaseLayoutItem>();
        }

        public void BeginUpdate() { updateCount++; }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
                Changed();
        }

        /// <summary>Lays the items out again (not while updating) and tells the customization tree.</summary>
        internal void Changed()
        {
            if (updateCount > 0)
                return;
            Reflow();
            DoLayout();
            LayoutChanged?.Invoke();
        }

        /// <summary>The item and its children belong to this layout; their controls are put on it.</summary>
        internal void Attach(BaseLayoutItem item)
        {
            item.Owner = this;
            var control = (item as LayoutControlItem)?.Control;
            if (control != null && control.Parent != this)
                Controls.Add(control);
            foreach (var child in Children(item))
                Attach(child);
            ItemAdded?.Invoke(item, EventArgs.Empty);
        }

        /// <summary>Takes the item out of its group or the hidden items; its controls leave the layout.</summary>
        internal void Detach(BaseLayoutItem item)
        {
            item.Parent?.Items.Remove(item);
            item.Parent = null;
            HiddenItems.Remove(item);
            RemoveControls(item, false);
        }

        void RemoveControls(BaseLayoutItem item, bool dispose)
        {
            var control = (item as LayoutControlItem)?.Control;
            if (control != null && control.Parent == this)
                Controls.Remove(control);
            if (dispose)
                control?.Dispose();
            foreach (var child in Children(item))
                RemoveControls(child, dispose);
        }

        internal void Remove(BaseLayoutItem item)
        {
            if (item == Root)
                return;
            Detach(item);
            Changed();
        }

        /// <summary>Hides an item (customization): it leaves its group for the hidden items.</summary>
        internal void HideItem(BaseLayoutItem item)
        {
            if (item == Root || item.IsHidden)
                return;
            Detach(item);
            HiddenItems.Add(item);
            Changed();
        }

        /// <summary>Puts the item in a new group in its place (customization).</summary>
        internal LayoutControlGroup GroupItem(BaseLayoutItem item)
        {
            var parent = item.Parent;
            if (parent == null)
                return null;
            var group = new LayoutControlGroup { Name = "Group" + Guid.NewGuid().ToString("N").Substring(0, 8), Text = "Группа", Owner = this };
            BeginUpdate();
            parent.Insert(group, parent.Items.IndexOf(item), item.SameRow);
            group.AddItem(item);
            EndUpdate();
            return group;
        }

        /// <summary>Removes every item (hidden ones too when asked), disposing the items and their controls when asked.</summary>
        public void Clear(bool clearHiddenItems, bool disposeItemAndControls)
        {
            var items = Root.Items.ToList();
            if (clearHiddenItems)
                items.AddRange(HiddenItems);
            foreach (var item in items)
            {
                Detach(item);
                if (disposeItemAndControls)
                {
                    RemoveControls(item, true);
                    item.Owner = null;
                    item.Dispose();
                }
            }
            Changed();
        }

        public void RegisterUserCustomizationForm(Type formType)
        {
            customizationFormType = formType;
        }

        public void ShowCustomizationForm()
        {
            if (CustomizationForm == null)
            {
                var form = (UserCustomizationForm)Activator.CreateInstance(customizationFormType ?? typeof(UserCustomizationForm));
                form.OwnerControl = this;
                form.Place();
                form.FormClosed += (s, e) => { if (CustomizationForm == form) CustomizationForm = null; };
                CustomizationForm = form;
                UndoManager.Reset();
            }
            CustomizationForm.Show(FindForm());
        }

        public void HideCustomizationForm()
        {
            CustomizationForm?.Close();
            CustomizationForm = null;
        }

        internal void OnLayoutTreeViewPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            LayoutTreeViewPopupMenuShowing?.Invoke(sender, e);
        }

        /// <summary>Right button: the layout's menu (customize), offered to PopupMenuShowing first.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right || !AllowCustomization)
                return;
            var args = MenuAt(e.Location);
            if (args.Menu.Items.Count > 0)
                args.Menu.ToContextMenu().Show(this, e.Location);
        }

        internal PopupMenuShowingEventArgs MenuAt(Point pt)
        {
            var menu = new DXPopupMenu();
            bool shown = CustomizationForm != null && CustomizationForm.Visible;
            menu.Items.Add(shown
                ? new DXMenuItem("Скрыть окно настройки", (s, ev) => HideCustomizationForm())
                : new DXMenuItem("Настроить макет", (s, ev) => ShowCustomizationForm()));
            var item = ShownItems.LastOrDefault(i => i.Bounds.Contains(pt));
            var args = new PopupMenuShowingEventArgs(menu, new BaseLayoutItemHitInfo(item));
            PopupMenuShowing?.Invoke(this, args);
            return args;
        }

        #region Save and restore
        public void SaveLayoutToStream(Stream stream)
        {
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, CloseOutput = false, Encoding = new System.Text.UTF8Encoding(false) };
            using (var w = XmlWriter.Create(stream, settings))
                LayoutElement().WriteTo(w);
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            Restore(XElement.Load(stream));
        }

        internal string LayoutXml() { return LayoutElement().ToString(); }
        internal void LoadLayoutXml(string xml) { Restore(XElement.Parse(xml)); }

        XElement LayoutElement()
        {
            return new XElement("Layout", Save(Root), new XElement("Hidden", HiddenItems.Select(Save)));
        }

        static XElement Save(BaseLayoutItem item)
        {
            string kind = item is LayoutControlGroup ? "Group" : item is TabbedControlGroup ? "Tabbed" : item is EmptySpaceItem ? "Empty" : item is SimpleLabelItem ? "Label" : "Item";
            var e = new XElement(kind,
                new XAttribute("Name", item.Name ?? ""), new XAttribute("Text", item.Text ?? ""),
                new XAttribute("TextVisible", item.TextVisible), new XAttribute("SameRow", item.SameRow));
            if (item.CustomizationFormText != null)
                e.Add(new XAttribute("CustomizationFormText", item.CustomizationFormText));
            if (item is LayoutControlGroup)
                e.Add(new XAttribute("Borders", ((LayoutControlGroup)item).GroupBordersVisible));
            if (item is TabbedControlGroup)
                e.Add(new XAttribute("Selected", ((TabbedControlGroup)item).SelectedTabPageIndex));
            e.Add(Children(item).Select(Save));
            return e;
        }

        /// <summary>
        /// Puts the items named in the saved layout in its groups and order; items that it names but the
        /// layout lacks are left out, items that it does not name go to the bottom of the root group.
        /// </summary>
        void Restore(XElement layout)
        {
            var rootElement = layout.Element("Group");
            if (rootElement == null)
                throw new FormatException("Нет корневой группы макета");
            var byName = new Dictionary<string, BaseLayoutItem>();
            foreach (var item in Items.Where(i => !string.IsNullOrEmpty(i.Name)))
                if (!byName.ContainsKey(item.Name))
                    byName.Add(item.Name, item);
            var left = Items.Where(i => i is LayoutControlItem).ToList();
            BeginUpdate();
            try
            {
                foreach (var item in Root.Items.ToList().Concat(HiddenItems.ToList()))
                    Detach(item);
                Apply(Root, rootElement);
                Fill(Root, rootElement, byName, left);
                foreach (var e in layout.Element("Hidden")?.Elements() ?? Enumerable.Empty<XElement>())
                {
                    var item = Make(e, byName, left);
                    if (item == null)
                        continue;
                    Attach(item);
                    HiddenItems.Add(item);
                }
                foreach (var item in left)
                    Root.AddItem(item);
            }
            finally
            {
                EndUpdate();
            }
        }

        void Fill(BaseLayoutItem parent, XElement e, Dictionary<string, BaseLayoutItem> byName, List<BaseLayoutItem> left)
        {
            foreach (var ce in e.Elements())
            {
                var item = Make(ce, byName, left);
                if (item == null)
                    continue;
                if (parent is TabbedControlGroup)
                {
                    ((TabbedControlGroup)parent).TabPages.Add(item);
                    Attach(item);
                }
                else
                    ((LayoutControlGroup)parent).Insert(item, ((LayoutControlGroup)parent).Items.Count, (bool)ce.Attribute("SameRow"));
            }
            if (parent is TabbedControlGroup)
                ((TabbedControlGroup)parent).SelectedTabPageIndex = (int)e.Attribute("Selected");
        }

        BaseLayoutItem Make(XElement e, Dictionary<string, BaseLayoutItem> byName, List<BaseLayoutItem> left)
        {
            string name = (string)e.Attribute("Name");
            BaseLayoutItem item;
            if (!byName.TryGetValue(name, out item) || item == Root)
            {
                switch (e.Name.LocalName)
                {
                    case "Group": item = new LayoutControlGroup(); break;
                    case "Tabbed": item = new TabbedControlGroup(); break;
                    case "Empty": item = new EmptySpaceItem(); break;
                    case "Label": item = new SimpleLabelItem(); break;
                    default: return null;
                }
                item.Name = name;
            }
            left.Remove(item);
            Apply(item, e);
            if (item is LayoutControlGroup)
                ((LayoutControlGroup)item).Items.Clear();
            if (item is TabbedControlGroup)
                ((TabbedControlGroup)item).TabPages.Clear();
            item.Owner = this;
            Fill(item, e, byName, left);
            return item;
        }

        static void Apply(BaseLayoutItem item, XElement e)
        {
            item.Text = (string)e.Attribute("Text");
            item.TextVisible = (bool)e.Attribute("TextVisible");
            item.CustomizationFormText = (string)e.Attribute("CustomizationFormText");
            if (item is LayoutControlGroup && e.Attribute("Borders") != null)
                ((LayoutControlGroup)item).GroupBordersVisible = (bool)e.Attribute("Borders");
        }
        #endregion

        #region Row layout of groups filled at run time
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (Root != null && Root.Flow)
                Changed();
        }

        /// <summary>Height of the root group's items after the last row layout.</summary>
        internal int ContentHeight { get; private set; }

        void Reflow()
        {
            if (Root == null || !Root.Flow)
                return;
            Root.Location = Point.Empty;
            ContentHeight = FlowGroup(Root, ClientSize.Width);
            Root.Size = new Size(ClientSize.Width, Math.Max(ContentHeight, ClientSize.Height));
        }

        static bool Framed(LayoutControlGroup g)
        {
            return g.Parent != null && g.GroupBordersVisible;
        }

        /// <summary>Places the group's items in rows inside width; returns the group's height.</summary>
        int FlowGroup(LayoutControlGroup g, int width)
        {
            bool framed = Framed(g);
            int left = g.Padding.Left + (framed ? Frame : 0), right = g.Padding.Right + (framed ? Frame : 0);
            int y = g.Padding.Top + (framed ? (g.TextVisible ? CaptionHeight : Frame) : 0);
            var items = g.Items.Where(i => i.ShownAtRuntime).ToList();
            for (int start = 0; start < items.Count;)
            {
                int end = start + 1;
                while (end < items.Count && items[end].SameRow) end++;
                var row = items.GetRange(start, end - start);
                Func<BaseLayoutItem, bool> isFixed = i => i.SizeConstraintsType == SizeConstraintsType.Custom && i.MaxSize.Width > 0;
                int free = width - left - right - row.Where(isFixed).Sum(i => i.MaxSize.Width);
                int flexible = row.Count(i => !isFixed(i)), x = left, height = 0, n = 0;
                var widths = row.Select(i => isFixed(i) ? i.MaxSize.Width : Math.Max(0, free) / flexible + (++n == flexible ? Math.Max(0, free) % flexible : 0)).ToList();
                for (int k = 0; k < row.Count; k++)
                    height = Math.Max(height, ItemHeight(row[k], widths[k]));
                for (int k = 0; k < row.Count; k++)
                {
                    row[k].Location = new Point(x, y);
                    row[k].Size = new Size(widths[k], height);
                    if (row[k] is LayoutControlGroup && ((LayoutControlGroup)row[k]).Flow)
                        FlowGroup((LayoutControlGroup)row[k], widths[k]);
                    x += widths[k];
                }
                y += height;
                start = end;
            }
            return y + g.Padding.Bottom + (framed ? Frame : 0);
        }

        int ItemHeight(BaseLayoutItem item, int width)
        {
            var group = item as LayoutControlGroup;
            if (group != null && group.Flow)
                return FlowGroup(group, width);
            if (group != null && group.Items.Count == 0)
                return Framed(group) && group.TextVisible ? CaptionHeight + Frame : 2 * Frame;
            int h = item.Size.Height;
            var control = (item as LayoutControlItem)?.Control;
            if (control != null)
                h = control.PreferredSize.Height + 4;
            if (item.SizeConstraintsType == SizeConstraintsType.Custom)
            {
                if (item.MaxSize.Height > 0) h = Math.Min(h, item.MaxSize.Height);
                h = Math.Max(h, item.MinSize.Height);
            }
            return Math.Max(h, 1);
        }

        /// <summary>Frames and captions of the groups placed by the row layout.</summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            foreach (var g in ShownItems.OfType<LayoutControlGroup>().Where(g => g.Parent != null && g.Parent.Flow && Framed(g)))
            {
                var r = g.Bounds;
                int top = g.TextVisible ? r.Y + CaptionHeight / 2 : r.Y + 1;
                ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(r.X + 1, top, r.Width - 2, r.Bottom - top - 1), Border3DStyle.Etched);
                if (g.TextVisible)
                {
                    var size = TextRenderer.MeasureText(g.Text ?? "", Font);
                    var tr = new Rectangle(r.X + 8, r.Y + (CaptionHeight - size.Height) / 2, Math.Min(size.Width, Math.Max(0, r.Width - 16)), size.Height);
                    using (var b = new SolidBrush(BackColor))
                        e.Graphics.FillRectangle(b, tr);
                    TextRenderer.DrawText(e.Graphics, g.Text, Font, tr, ForeColor, TextFormatFlags.EndEllipsis);
                }
            }
        }
        #endregion
    }
}

namespace DevExpress.XtraLayout.HitInfo
{
    public class BaseLayoutItemHitInfo
    {
        internal BaseLayoutItemHitInfo(BaseLayoutItem item)
        {
            Item = item;
        }

        public BaseLayoutItem Item { get; }
    }
}
