// Stand-in for DevExpress.Utils.ToolTipController, DefaultToolTipController, ToolTipControlInfo and
// ToolTipControllerGetActiveObjectInfoEventArgs: a control under the mouse asks the controller, the
// controller asks its GetActiveObjectInfo handlers what to show there and shows it as a tool tip.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        public object Object { get; }
        public string Text { get; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point point) { SelectedControl = control; ControlMousePosition = point; }
        public Control SelectedControl { get; }
        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }

    public class ToolTipController : Component
    {
        readonly ToolTip tip = new ToolTip();
        object shownObject;

        public static ToolTipController DefaultController { get; } = new ToolTipController();

        public event EventHandler<ToolTipControllerGetActiveObjectInfoEventArgs> GetActiveObjectInfo;

        /// <summary>Shows what the handlers give for the point of the control, or hides the tip.</summary>
        internal void Check(Control control, Point point)
        {
            if (GetActiveObjectInfo == null)
                return;
            var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, point);
            GetActiveObjectInfo(this, e);
            if (e.Info == null) {
                shownObject = null;
                tip.Hide(control);
            }
            else if (!Equals(e.Info.Object, shownObject)) {
                shownObject = e.Info.Object;
                tip.Show(e.Info.Text, control, point.X + 16, point.Y + 16);
            }
        }
    }

    public class DefaultToolTipController : Component
    {
        public DefaultToolTipController() { }
        public DefaultToolTipController(IContainer container) { container.Add(this); }

        public ToolTipController DefaultController => ToolTipController.DefaultController;

        /// <summary>Whether the tips of the control may hold HTML; the stand-in shows plain text.</summary>
        public void SetAllowHtmlText(Control control, DefaultBoolean value) { }
    }
}
