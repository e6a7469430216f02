// Stand-in for DevExpress.XtraLayout.Customization.UserCustomizationForm: the base of a customization form
// registered with LayoutControl.RegisterUserCustomizationForm; the layout opens it beside itself, with the
// size and place that the form works out.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraLayout.Customization
{
    public class UserCustomizationForm : XtraForm
    {
        public UserCustomizationForm()
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        /// <summary>The LayoutControl being customized.</summary>
        public Control OwnerControl { get; internal set; }

        /// <summary>Where the form opens; location is right of the layout control.</summary>
        protected virtual Point CalcLocation(Point location)
        {
            return location;
        }

        protected virtual Size CalcCustomizationFormSize()
        {
            return Size;
        }

        internal void Place()
        {
            Size = CalcCustomizationFormSize();
            var r = OwnerControl.RectangleToScreen(OwnerControl.ClientRectangle);
            Location = CalcLocation(new Point(r.Right, r.Top));
        }
    }
}
