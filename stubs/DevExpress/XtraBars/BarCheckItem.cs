// Stand-in for DevExpress.XtraBars.BarCheckItem: a toolbar item with a checked state that a click toggles.
namespace DevExpress.XtraBars
{
    public class BarCheckItem : BarItem
    {
        bool isChecked;

        public BarCheckItem(BarManager manager) : base(manager, "", -1) { }

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; CheckViews(value); }
        }

        protected override void OnClick()
        {
            Checked = !Checked;
        }
    }
}
