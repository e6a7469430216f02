using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Media;

namespace RalveVio
{
    public abstract class MiDockPanel
    {
        /// <summary>
        /// The explicit values 0, 1 and 2 keep each name tied to a fixed number.
        /// </summary>
        public enum MiDockVisibility
        {
            Visible = 0,
            Hidden = 1,
            AutoHide = 2,
        }
        public enum MiDockingStyle { Float, Top, Bottom, Left, Right, Fill }

        /// <summary>
        /// Shared across all panels; maps each container back to the wrapper last converted from
        /// it, so the reverse conversion can find it.
        /// </summary>
        static readonly Dictionary<ContainerControl, MiDockPanel> conts = new Dictionary<ContainerControl, MiDockPanel>();
        public class MiVisibilityChangedEventArgs : EventArgs
        {
            readonly MiDockVisibility oldVisibility;
            readonly MiDockVisibility visibility;

            public MiVisibilityChangedEventArgs(MiDockVisibility oldVisibility, MiDockVisibility visibility)
            {
                this.visibility = visibility;
                this.oldVisibility = oldVisibility;
            }

            public MiDockVisibility OldVisibility
            {
                get { return this.oldVisibility; }
            }

            public MiDockVisibility Visibility
            {
                get { return this.visibility; }
            }
        }

        public abstract MiDockVisibility Visibility { get; set; }
        public abstract bool Appear { get; }

        /// <summary>
        /// Child controls go straight to the underlying container.
        /// </summary>
        public Control.ControlCollection Controls => Container.Controls;

        public abstract void DoVisiblePanel(); // панель имеет "сосредоточить ввод на себя"
        public delegate void MiVisibilityChangedEventHandler(object sender, MiVisibilityChangedEventArgs e);
        public delegate void MiAppearChangedEventHandler(object sender, MiAppearChangedEventArgs e);
        public class MiAppearChangedEventArgs : EventArgs
        {
            public bool Appear { get; private set; }

            public MiAppearChangedEventArgs(bool bAppear)
            {
                this.Appear = bAppear;
            }
        }
        public abstract event MiVisibilityChangedEventHandler VisibilityChanged;
        public abstract event MiAppearChangedEventHandler AppearChanged;
        public abstract Guid UID { get; }
        public abstract string Text { get; set; }
        /// <summary>
        /// By default a panel has no icon and setting one has no effect. Virtual in the 64-bit (WPF)
        /// flavour only: Mono cannot lay out a class whose virtual member names a WPF type.
        /// </summary>
#if X64
        public virtual Brush Icon { get { return null; } set { } }
#else
        public Brush Icon { get { return null; } set { } }
#endif
        protected abstract ContainerControl Container { get; }
        public abstract MiDockingStyle Dock { get; set; }
        /// <summary>
        /// Converting a panel to its container records the pair, replacing any earlier wrapper for
        /// the same container.
        /// </summary>
        public static implicit operator ContainerControl(MiDockPanel pnl)
        {
            var cont = pnl.Container;
            if (conts.ContainsKey(cont))
                conts.Remove(cont);
            conts.Add(cont, pnl);
            return cont;
        }
        /// <summary>
        /// Gives null for a container that was never obtained through the conversion above.
        /// </summary>
        public static implicit operator MiDockPanel(ContainerControl pnl)
        {
            if (conts.ContainsKey(pnl))
                return conts[pnl];
            return null;
        }

    }
}
