/*
 * Adapts an engine Win64Panel that hosts a user control to the MiDockPanel API. Visibility and
 * Dock are translated to and from the panel's State and Side. VisibilityChanged and AppearChanged
 * fire only when the recomputed value differs from the cached one. The manager drives
 * resetVisibility and setAppear from engine events, and resizes of the hosted control also lead to
 * setAppear through a 100 ms timer.
 */
using System;
using System.Windows.Forms;
using static RalveVio.EngineX64;
using System.Threading;

namespace RalveVio
{
    
    class MiDockPanel64 : MiDockPanel, IDisposable
    {
        /// <summary>
        /// Hosted control, returned as Container. Its Resize events restart the timer.
        /// </summary>
        private DevExpress.XtraEditors.XtraUserControl xctrl = null;
        private readonly Guid uid = default(Guid);
        private Win64Panel pnl = null;
        /// <summary>
        /// One-shot timer for resize bursts. It is set to null in Dispose, and tm_Tick checks for
        /// that.
        /// </summary>
        private System.Windows.Forms.Timer tm = null;
        /// <summary>
        /// Cached visibility, which starts as Hidden. Only resetVisibility changes it.
        /// </summary>
        private MiDockVisibility visibility = MiDockVisibility.Hidden;      
        private MiVisibilityChangedEventHandler _visibilityChanged = null;
        /// <summary>
        /// Cached appear state, which starts as false and is changed only by setAppear.
        /// </summary>
        private bool bAppear = false;
        private MiAppearChangedEventHandler _appearChanged = null;


        /// <summary>
        /// Stops the timer first so no tick touches the panel after it is gone. Resize is unhooked
        /// before the control is disposed.
        /// </summary>
        public void Dispose()
        {
            if (tm != null) { tm.Dispose(); tm = null; }
            if (pnl != null) { pnl.Dispose(); pnl = null; }
            if (xctrl != null) { xctrl.Resize -= new EventHandler(xctrl_Resize); xctrl.Dispose(); xctrl = null; }

        }
        /// <summary>
        /// RegisterPanel runs last, so the engine receives a panel whose control and timer already
        /// exist.
        /// </summary>
        public MiDockPanel64(Guid uid, string title)
        {
            this.uid = uid;
            tm = new System.Windows.Forms.Timer();
            tm.Interval = 100;

            tm.Tick += new EventHandler(tm_Tick);

            xctrl = new DevExpress.XtraEditors.XtraUserControl();
            xctrl.Resize += new EventHandler(xctrl_Resize);

            pnl = new Win64Panel(title, uid, xctrl);

            pnl.RegisterPanel(); 

        }

        private void pnl_RegisterChanged(object sender, EventArgs e)
        {
            RestartTimer();
        }

        /// <summary>
        /// Stop followed by Start restarts the countdown. For example, resizes at 0, 50 and 120 ms
        /// give a single tick at about 220 ms.
        /// </summary>
        private void RestartTimer()
        {

            if (tm != null) { tm.Stop(); tm.Start(); }
        }

        private void xctrl_Resize(object sender, EventArgs e)
        {
            RestartTimer();
        }

        /// <summary>
        /// Stops itself, so each restart produces at most one setAppear.
        /// </summary>
        private void tm_Tick(object sender, EventArgs e)
        {
            if (tm == null) { return; }

            tm.Stop();

            setAppear();

        }



        public Win64Panel win64Panel { get { return pnl; } }

        public override Guid UID
        {
            get
            {
                return uid;
            }
        }
        public override string Text
        {
            get
            {
                return pnl.Header;
            }
            set
            {

                pnl.Header = value;
            }
        }
        internal void resetVisibility()
        {


            // Dock, Float and Document map to Visible, AutoHidden maps to AutoHide, and any other
            // state maps to Hidden.
            var newVisibility =
                // change state
                pnl.State == Win64Panel.DockState.Dock ||
                 pnl.State == Win64Panel.DockState.Float ||
                 pnl.State == Win64Panel.DockState.Document ? MiDockVisibility.Visible :
                 pnl.State == Win64Panel.DockState.AutoHidden ? MiDockVisibility.AutoHide :
                     MiDockVisibility.Hidden;

            if (newVisibility != visibility)
            {
                var old = visibility;
                visibility = newVisibility;
                this.OnVisibilityChanged(this, new MiVisibilityChangedEventArgs(old, visibility));

            }
        }

        public override MiDockPanel.MiDockVisibility Visibility
        {
            get
            {
                return visibility;
            }
            // Writes only pnl.State. The getter still returns the old value until the engine
            // reports the change and the manager calls resetVisibility.
            set
            {
                switch (value)
                {
                    case MiDockVisibility.Visible:
                        pnl.State = Win64Panel.DockState.Dock;
                        break;
                    case MiDockVisibility.Hidden:
                        pnl.State = Win64Panel.DockState.Hidden;
                        break;
                    case MiDockVisibility.AutoHide:
                        pnl.State = Win64Panel.DockState.AutoHidden;
                        break;

                }




            }
        }

        /// <summary>
        /// Lock-free update: combine with a snapshot of the field, then retry if another thread
        /// replaced it before CompareExchange.
        /// </summary>
        public override event MiVisibilityChangedEventHandler VisibilityChanged
        {
            add
            {
                MiVisibilityChangedEventHandler _prevHandler;
                MiVisibilityChangedEventHandler _handler = _visibilityChanged;
                do
                {
                    _prevHandler = _handler;
                    MiVisibilityChangedEventHandler newHandler = (MiVisibilityChangedEventHandler)System.Delegate.Combine(
                        _prevHandler, value);
                    _handler = Interlocked.CompareExchange<MiVisibilityChangedEventHandler>(ref _visibilityChanged, newHandler, _prevHandler);
                } while (_handler != _prevHandler);
            }
            remove
            {
                MiVisibilityChangedEventHandler _prevHandler;
                MiVisibilityChangedEventHandler _handler = _visibilityChanged;
                do
                {
                    _prevHandler = _handler;
                    MiVisibilityChangedEventHandler newHandler = (MiVisibilityChangedEventHandler)System.Delegate.Remove(
                        _prevHandler, value);
                    _handler = Interlocked.CompareExchange<MiVisibilityChangedEventHandler>(ref _visibilityChanged, newHandler, _prevHandler);
                } while (_handler != _prevHandler);
            }
        }
        private void OnVisibilityChanged(object sender, MiVisibilityChangedEventArgs e)
        {
            // The sender passed to handlers is always this panel, whatever sender argument was
            // given.
            if (_visibilityChanged != null) { _visibilityChanged(this, e); }
        }
        public override MiDockingStyle Dock
        {
            get
            {
                // Float and Document states are checked before Side. A side that matches none of
                // the four edges maps to Fill.
                return
                    pnl.State == Win64Panel.DockState.Float ? MiDockingStyle.Float :
                    pnl.State == Win64Panel.DockState.Document ? MiDockingStyle.Fill :
                    pnl.Side == Win64Panel.DockSide.Left ? MiDockingStyle.Left :
                    pnl.Side == Win64Panel.DockSide.Top ? MiDockingStyle.Top :
                    pnl.Side == Win64Panel.DockSide.Right ? MiDockingStyle.Right :
                    pnl.Side == Win64Panel.DockSide.Bottom ? MiDockingStyle.Bottom :
                    MiDockingStyle.Fill;
            }
            set
            {
                // Float sets State, and the four edges set only Side, leaving State as it is. Fill
                // and any other value set Side to Tabbed.
                switch (value)
                {
                    case MiDockingStyle.Float:
                        pnl.State = Win64Panel.DockState.Float;
                        break;
                    case MiDockingStyle.Top:
                        pnl.Side = Win64Panel.DockSide.Top;
                        break;
                    case MiDockingStyle.Bottom:
                        pnl.Side = Win64Panel.DockSide.Bottom;
                        break;
                    case MiDockingStyle.Left:
                        pnl.Side = Win64Panel.DockSide.Left;
                        break;
                    case MiDockingStyle.Right:
                        pnl.Side = Win64Panel.DockSide.Right;
                        break;


                    default:
                        pnl.Side = Win64Panel.DockSide.Tabbed;
                        break;



                }

            }
        }
        public override bool Appear { get { return bAppear; } }
        /// <summary>
        /// Uses the same compare-and-swap pattern as VisibilityChanged, applied to the appear
        /// handlers.
        /// </summary>
        public override event MiAppearChangedEventHandler AppearChanged
        {

            add
            {
                MiAppearChangedEventHandler _prevHandler;
                MiAppearChangedEventHandler _handler = _appearChanged;
                do
                {
                    _prevHandler = _handler;
                    MiAppearChangedEventHandler newHandler = (MiAppearChangedEventHandler)System.Delegate.Combine(
                        _prevHandler, value);
                    _handler = Interlocked.CompareExchange<MiAppearChangedEventHandler>(ref _appearChanged, newHandler, _prevHandler);
                } while (_handler != _prevHandler);
            }
            remove
            {
                MiAppearChangedEventHandler _prevHandler;
                MiAppearChangedEventHandler _handler = _appearChanged;
                do
                {
                    _prevHandler = _handler;
                    MiAppearChangedEventHandler newHandler = (MiAppearChangedEventHandler)System.Delegate.Remove(
                        _prevHandler, value);
                    _handler = Interlocked.CompareExchange<MiAppearChangedEventHandler>(ref _appearChanged, newHandler, _prevHandler);
                } while (_handler != _prevHandler);
            }

        }
        internal void setAppear()
        {


            // Counts as appearing only when the panel, user control and container all exist, the
            // container is visible with positive width and height, and its window is visible. A
            // floating panel skips the window check. For example, a container with Height 0 gives
            // false.
            bool newAppear =
                ((pnl == null) || (pnl.UserControl == null) ||
                                 (pnl.ControlContainer == null) || (!pnl.ControlContainer.Visible) ||
                                 (pnl.ControlContainer.Height <= 0) || (pnl.ControlContainer.Width <= 0) ||
                                     (!Win32Api.IsWindowVisible(pnl.ControlContainer.Handle) &&
                                     pnl.State != Win64Panel.DockState.Float)) ?

                                    false : true;


            if (bAppear != newAppear)
            {
                bAppear = newAppear;
                this.OnAppearChanged(this, new MiAppearChangedEventArgs(this.Appear));
            }
        }


        internal void OnAppearChanged(object sender, MiAppearChangedEventArgs e)
        {
            if (_appearChanged != null) { _appearChanged(this, e); }
        }
        public override void DoVisiblePanel()
        {
            // Hands the request to the engine panel's Activate.
            pnl.Activate();
        }

        public override System.Windows.Media.Brush Icon
        {
            get
            {
                return pnl.Icon;

            }
            set
            {
                pnl.Icon = value;
            }
        }

        protected override ContainerControl Container
        {
            get
            {
                return xctrl;
            }
        }
    }


}
