/*
 * Wraps a DevExpress DockPanel as a MiDockPanel. It maps visibility and docking style between the
 * two sets of enums in both directions and passes text, id and container straight to the panel. It
 * re-raises the panel's visibility change as VisibilityChanged. It also keeps the last Appear
 * value, so AppearChanged is raised only when both panel events together change whether the panel
 * is in view.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;

namespace RalveVio
{
    /// <summary>
    /// Стыкуемое окно 32-битной версии над панелью DevExpress (см. MiDockManagerEx).
    /// </summary>
    class MiDockPanelEx : MiDockPanel
    {
        private readonly DockPanel pnl;
        /// <summary>
        /// Last Appear value reported; CheckAppear compares against it.
        /// </summary>
        private bool appear;

        internal MiDockPanelEx(DockPanel pnl)
        {
            this.pnl = pnl;
            // Starts from the panel's current state, so the first event compares with the real
            // state and does not raise a false change.
            appear = Appear;
            pnl.VisibilityChanged += new VisibilityChangedEventHandler(pnl_VisibilityChanged);
            pnl.VisibleChanged += new EventHandler(pnl_VisibleChanged);
        }

        public override event MiVisibilityChangedEventHandler VisibilityChanged;
        public override event MiAppearChangedEventHandler AppearChanged;

        /// <summary>
        /// Visible and any other value map to Visible.
        /// </summary>
        private static MiDockVisibility ToMi(DockVisibility v)
        {
            switch (v)
            {
                case DockVisibility.Hidden: return MiDockVisibility.Hidden;
                case DockVisibility.AutoHide: return MiDockVisibility.AutoHide;
                default: return MiDockVisibility.Visible;
            }
        }

        private void pnl_VisibilityChanged(object sender, VisibilityChangedEventArgs e)
        {
            if (VisibilityChanged != null)
                VisibilityChanged(this, new MiVisibilityChangedEventArgs(ToMi(e.OldVisibility), ToMi(e.Visibility)));
            // VisibilityChanged subscribers are called before AppearChanged ones.
            CheckAppear();
        }

        private void pnl_VisibleChanged(object sender, EventArgs e)
        {
            // The Visible flag can change while Visibility stays the same, so this event also has
            // to be checked.
            CheckAppear();
        }

        /// <summary>
        /// AppearChanged fires only when the panel actually comes into or goes out of view.
        /// </summary>
        private void CheckAppear()
        {
            bool now = Appear;
            if (now == appear)
                return;
            appear = now;
            if (AppearChanged != null)
                AppearChanged(this, new MiAppearChangedEventArgs(now));
        }

        public override MiDockVisibility Visibility
        {
            get { return ToMi(pnl.Visibility); }
            set
            {
                switch (value)
                {
                    case MiDockVisibility.Hidden: pnl.Visibility = DockVisibility.Hidden; break;
                    case MiDockVisibility.AutoHide: pnl.Visibility = DockVisibility.AutoHide; break;
                    default: pnl.Visibility = DockVisibility.Visible; break;
                }
            }
        }

        public override bool Appear
        {
            // In view only when the panel is not Hidden and its control is Visible. An AutoHide
            // panel that is Visible counts as in view.
            get { return pnl.Visibility != DockVisibility.Hidden && pnl.Visible; }
        }

        public override void DoVisiblePanel()
        {
            // Only Hidden is changed; an AutoHide panel stays auto-hidden while it is shown and
            // focused.
            if (pnl.Visibility == DockVisibility.Hidden)
                pnl.Visibility = DockVisibility.Visible;
            pnl.Show();
            pnl.Focus();
        }

        public override Guid UID
        {
            get { return pnl.ID; }
        }

        public override string Text
        {
            get { return pnl.Text; }
            set { pnl.Text = value; }
        }

        protected override ContainerControl Container
        {
            get { return pnl.ControlContainer; }
        }

        public override MiDockingStyle Dock
        {
            get
            {
                switch (pnl.Dock)
                {
                    case DockingStyle.Top: return MiDockingStyle.Top;
                    case DockingStyle.Bottom: return MiDockingStyle.Bottom;
                    case DockingStyle.Left: return MiDockingStyle.Left;
                    case DockingStyle.Right: return MiDockingStyle.Right;
                    case DockingStyle.Fill: return MiDockingStyle.Fill;
                    // Float and any other style are reported as Float.
                    default: return MiDockingStyle.Float;
                }
            }
            set
            {
                switch (value)
                {
                    case MiDockingStyle.Top: pnl.Dock = DockingStyle.Top; break;
                    case MiDockingStyle.Bottom: pnl.Dock = DockingStyle.Bottom; break;
                    case MiDockingStyle.Left: pnl.Dock = DockingStyle.Left; break;
                    case MiDockingStyle.Right: pnl.Dock = DockingStyle.Right; break;
                    case MiDockingStyle.Fill: pnl.Dock = DockingStyle.Fill; break;
                    // Float and any other value set DockingStyle.Float.
                    default: pnl.Dock = DockingStyle.Float; break;
                }
            }
        }
    }
}
