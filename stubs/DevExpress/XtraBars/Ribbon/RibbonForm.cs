// Stand-in for DevExpress.XtraBars.Ribbon.RibbonForm: a form that carries a RibbonControl at its top.
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonForm : XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        /// <summary>Glass frame of the caption; the stand-in has the system frame.</summary>
        public DefaultBoolean AllowFormGlass { get; set; }
    }
}
