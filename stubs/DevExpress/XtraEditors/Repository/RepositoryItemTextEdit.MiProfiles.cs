// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemTextEdit.Appearance: the editor's
// background colour when Options.UseBackColor (a see-through colour leaves the TextBox's own, which
// cannot be transparent).
using System;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemTextEdit
    {
        AppearanceObject appearance;

        public AppearanceObject Appearance
        {
            get
            {
                if (appearance == null) {
                    appearance = new AppearanceObject();
                    Owner.HandleCreated += (s, e) => {
                        if (appearance.Options.UseBackColor && appearance.BackColor.A == 255)
                            Owner.BackColor = appearance.BackColor;
                    };
                }
                return appearance;
            }
        }
    }
}
