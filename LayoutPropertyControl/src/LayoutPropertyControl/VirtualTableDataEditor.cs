/*
 * Lets a property grid edit a VirtualTableData in a modal dialog. EditValue hands a copy of the
 * table to a ValuesEditorForm through the editor service. Only on OK does it assign the form's
 * data back through Values, which refills the combo box. Cancel leaves the original table
 * untouched because the form worked on a copy.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace LayoutPropertyControl
{
    public class VirtualTableDataEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc != null)
                {
                    VirtualTableData vtd = (VirtualTableData)value;
                    using (ValuesEditorForm form = new ValuesEditorForm(vtd.Values.Copy(), 0, 1, 2, vtd.UseKeys))
                    {
                        if (edSvc.ShowDialog(form) == DialogResult.OK)
                            vtd.Values = form.Data;
                    }
                }
            }
            // The same VirtualTableData instance is returned, either changed in place or unchanged
            // when the context, provider or editor service is missing.
            return base.EditValue(context, provider, value);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal is reported only when a context is given, matching EditValue, which does
            // nothing without one.
            if (context != null)
                return UITypeEditorEditStyle.Modal;
            return base.GetEditStyle(context);
        }
    }
}
