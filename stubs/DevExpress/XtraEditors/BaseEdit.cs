// Stand-in for DevExpress.XtraEditors.BaseEdit: what the editors (TextEdit, ComboBoxEdit, CheckEdit)
// have in common. The stand-in's editors derive from different Windows Forms controls (TextBox,
// ComboBox, CheckBox), so BaseEdit is the interface they share.
namespace DevExpress.XtraEditors
{
    public interface BaseEdit
    {
        object EditValue { get; set; }
        object OldEditValue { get; }
        /// <summary>Whether the user changed the value since it was last set in code.</summary>
        bool IsModified { get; set; }
    }
}
