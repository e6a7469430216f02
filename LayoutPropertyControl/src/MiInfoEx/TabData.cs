/*
 * Holds a layout controller together with its LayoutFormData; the controller is fixed at
 * construction, while the form data can be replaced.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Customization;
using RalveVio;
using static RalveVio.MbCommands;

namespace MiInfoEx
{
    internal class TabData
    {
        IInfoLayoutController ish;
        LayoutFormData data;

        public IInfoLayoutController Ish 
        { 
            get
            {
                return ish;
            }
        }
        public ContainerControl Lc
        {
            get 
            {
                // Asks the controller on each read instead of storing the container, so it
                // reflects whatever GetLayout currently returns.
                return ish.GetLayout();
            }
        }
        public LayoutFormData FData
        {
            get 
            {
                return data;
            }
            set 
            {
                data = value;
            }
        }


        public TabData(IInfoLayoutController ish, LayoutFormData fData)
        {
            this.ish = ish;
            this.data = fData;
        }
    }
}
