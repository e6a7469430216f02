// Stand-in for DevExpress.XtraEditors.PictureEdit: a Windows Forms PictureBox with the editor's
// Properties (border, focus).
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class PictureEdit : PictureBox
    {
        public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();
        /// <summary>The bar manager whose menus the editor would use.</summary>
        public object MenuManager { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? BorderStyle.None : BorderStyle.Fixed3D;
            SetStyle(ControlStyles.Selectable, Properties.AllowFocused);
        }
    }
}
