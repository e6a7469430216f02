// Stand-in for DevExpress.XtraEditors.TextEdit.MenuManager: the bar manager whose menus the editor
// would use (the stand-in's editor has the TextBox menu).
namespace DevExpress.XtraEditors
{
    public partial class TextEdit
    {
        public object MenuManager { get; set; }
    }
}
