// Stand-in for DevExpress.XtraBars.Docking.DockPanel (with ControlContainer, DockingStyle,
// DockVisibility, DockPanelOptions and VisibilityChangedEventArgs/Handler): a panel with a caption bar
// (title, close button) over its ControlContainer, docked to a side of its DockManager's form or
// floating in a tool window. Hidden hides it; AutoHide keeps it docked but folded to its caption bar
// until the caption is clicked. The stand-in does not join panels into tab or split containers.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
    public enum DockVisibility { Visible, Hidden, AutoHide }

    public delegate void VisibilityChangedEventHandler(object sender, VisibilityChangedEventArgs e);

    public class VisibilityChangedEventArgs : EventArgs
    {
        public VisibilityChangedEventArgs(DockPanel panel, DockVisibility visibility, DockVisibility oldVisibility)
        {
            Panel = panel;
            Visibility = visibility;
            OldVisibility = oldVisibility;
        }

        public DockPanel Panel { get; }
        public DockVisibility Visibility { get; }
        public DockVisibility OldVisibility { get; }
    }

    public class DockPanelOptions
    {
        readonly Button close;

        internal DockPanelOptions(Button close)
        {
            this.close = close;
        }

        public bool ShowCloseButton { get { return close.Visible; } set { close.Visible = value; } }
    }

    /// <summary>The area of a dock panel that holds its content.</summary>
    public class ControlContainer : ContainerControl
    {
    }

    public class DockPanel : Panel
    {
        const int CaptionHeight = 20;

        readonly DockManager manager;
        readonly Label caption = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        DockingStyle dock;
        DockVisibility visibility = DockVisibility.Visible;
        bool expanded;
        Form floatForm;

        internal DockPanel(DockManager manager, DockingStyle dock)
        {
            this.manager = manager;
            this.dock = dock;
            Size = new Size(200, 200);
            var close = new Button { Text = "×", Dock = DockStyle.Right, Width = CaptionHeight, FlatStyle = FlatStyle.Flat };
            close.Click += (s, e) => Visibility = DockVisibility.Hidden;
            caption.Click += (s, e) => { expanded = !expanded; Place(); };
            var bar = new Panel { Dock = DockStyle.Top, Height = CaptionHeight, BackColor = SystemColors.ActiveCaption };
            bar.Controls.Add(caption);
            bar.Controls.Add(close);
            Controls.Add(ControlContainer);
            Controls.Add(bar);
            ControlContainer.Dock = DockStyle.Fill;
            Options = new DockPanelOptions(close);
        }

        public Guid ID { get; set; } = Guid.NewGuid();
        public ControlContainer ControlContainer { get; } = new ControlContainer();
        public DockPanelOptions Options { get; }
        /// <summary>Child dock panels: the stand-in never nests panels, so there are none.</summary>
        public int Count => 0;
        public bool Tabbed => false;

        public event VisibilityChangedEventHandler VisibilityChanged;

        public override string Text
        {
            get { return caption.Text; }
            set
            {
                caption.Text = value;
                if (floatForm != null)
                    floatForm.Text = value;
            }
        }

        public new DockingStyle Dock
        {
            get { return dock; }
            set { dock = value; Place(); }
        }

        public DockVisibility Visibility
        {
            get { return visibility; }
            set
            {
                if (visibility == value)
                    return;
                var old = visibility;
                visibility = value;
                expanded = false;
                Place();
                VisibilityChanged?.Invoke(this, new VisibilityChangedEventArgs(this, value, old));
            }
        }

        /// <summary>Where the floating window stands and how big it is.</summary>
        public Rectangle FloatBounds { get; set; } = new Rectangle(100, 100, 250, 300);

        /// <summary>Puts the panel into its form or its floating window as Dock and Visibility say.</summary>
        internal void Place()
        {
            var form = manager.Form;
            if (dock == DockingStyle.Float || form == null) {
                if (floatForm == null) {
                    floatForm = new Form { FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false,
                        StartPosition = FormStartPosition.Manual, Text = Text, Bounds = FloatBounds };
                    floatForm.FormClosing += (s, e) => {
                        if (e.CloseReason != CloseReason.UserClosing) return;
                        e.Cancel = true;
                        Visibility = DockVisibility.Hidden;
                    };
                    floatForm.LocationChanged += (s, e) => FloatBounds = floatForm.Bounds;
                    floatForm.SizeChanged += (s, e) => FloatBounds = floatForm.Bounds;
                    var owner = form as Form;
                    if (owner != null && owner.TopLevel)
                        floatForm.Owner = owner;
                }
                if (Parent != floatForm)
                    floatForm.Controls.Add(this);
                base.Dock = DockStyle.Fill;
                ControlContainer.Visible = true;
                Visible = true;
                floatForm.Visible = visibility != DockVisibility.Hidden;
                return;
            }
            if (floatForm != null)
                floatForm.Hide();
            if (Parent != form)
                form.Controls.Add(this);
            base.Dock = dock == DockingStyle.Top ? DockStyle.Top : dock == DockingStyle.Bottom ? DockStyle.Bottom
                : dock == DockingStyle.Left ? DockStyle.Left : dock == DockingStyle.Right ? DockStyle.Right : DockStyle.Fill;
            bool folded = visibility == DockVisibility.AutoHide && !expanded;
            ControlContainer.Visible = !folded;
            MinimumSize = folded ? Size.Empty : new Size(CaptionHeight, CaptionHeight);
            MaximumSize = folded ? new Size(dock == DockingStyle.Left || dock == DockingStyle.Right ? 120 : 0, CaptionHeight) : Size.Empty;
            Visible = visibility != DockVisibility.Hidden;
        }

        /// <summary>Takes the panel out of its form and closes its floating window.</summary>
        internal void Release()
        {
            Parent?.Controls.Remove(this);
            floatForm?.Dispose();
            floatForm = null;
        }
    }
}
