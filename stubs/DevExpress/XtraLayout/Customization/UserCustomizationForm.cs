// Stand-in for DevExpress.XtraLayout.Customization.UserCustomizationForm: the base of a layout
// control's own customization window (LayoutControl.RegisterUserCustomizationForm). When it loads it
// fills its LayoutTreeView with the owner's items and sets up its ButtonsPanel, then takes its size
// and place from CalcCustomizationFormSize/CalcLocation; the tree follows items put in, taken out of
// or renamed in the owner.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout.Customization.Controls;

namespace DevExpress.XtraLayout.Customization
{
    public class UserCustomizationForm : XtraForm
    {
        public LayoutControl OwnerControl { get; internal set; }

        protected virtual Point CalcLocation(Point location) { return location; }
        protected virtual Size CalcCustomizationFormSize() { return Size; }

        protected override void OnLoad(EventArgs e)
        {
            var trees = Controls.OfType<LayoutTreeView>().ToList();
            foreach (var tree in trees)
                tree.Fill(OwnerControl);
            foreach (var panel in Controls.OfType<ButtonsPanel>())
                panel.InitPanel(OwnerControl);
            EventHandler refill = (s, a) => trees.ForEach(t => t.Fill(OwnerControl));
            OwnerControl.ItemsChanged += refill;
            FormClosed += (s, a) => OwnerControl.ItemsChanged -= refill;
            Size = CalcCustomizationFormSize();
            StartPosition = FormStartPosition.Manual;
            Location = CalcLocation(Location);
            base.OnLoad(e);
        }
    }
}
