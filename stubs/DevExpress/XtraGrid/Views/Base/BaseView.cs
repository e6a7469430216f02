// Stand-in for DevExpress.XtraGrid.Views.Base.BaseView: a view of a GridControl's rows.
using System.ComponentModel;

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }
        public string Name { get; set; }

        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }
}
