// Stands in for what the MiTab plug-in asks of MapInfo about its document windows: each window's
// handle (the bridge's getWindowHWND) and the MapBasic window (Open Window WIN_MAPBASIC).
using System;

namespace MapInfoHost
{
    internal partial class MbWindow
    {
        /// <summary>The window's handle (getWindowHWND), given by the main window when it makes the window.</summary>
        public IntPtr Handle;
    }

    internal partial class MbModel
    {
        /// <summary>Runs an action from the host's message loop (the main window's BeginInvoke).</summary>
        public Action<Action> Post;

        // WindowInfo(id, WIN_INFO_TYPE) of the MapBasic window.
        public const int WinMapBasic = 1002;

        void RegisterDocWindowCommands()
        {
            commands["getWindowHWND"] = p => (int)Window(int.Parse(p[0])).Handle;
            // MapInfo shows its MapBasic window (one only) from its message loop, once the running MapBasic has
            // returned.
            Statement(@"Open Window 1002", m =>
            {
                Post(() =>
                {
                    MbWindow w = Windows.Find(x => x.Type == WinMapBasic);
                    if (w == null)
                        OpenWindow(WinMapBasic, "MapBasic");
                    else
                        SetFrontWindow(w.Id);
                });
                return null;
            });
        }
    }
}
