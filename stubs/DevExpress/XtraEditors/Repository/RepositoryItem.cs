// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItem and the repository items of the
// picture, lookup, image combo box, colour, combo box, grid lookup and marquee editors: the settings of
// an editor (in a grid column or under a standalone editor's Properties).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowFocused { get; set; } = true;
        public BorderStyles BorderStyle { get; set; }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        /// <summary>
        /// Both do nothing in this stub, whereas DevExpress holds back change notifications between
        /// them.
        /// </summary>
        public virtual void BeginInit() { }
        public virtual void EndInit() { }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public double ZoomAccelerationFactor { get; set; }
        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
        public bool ShowMenu { get; set; } = true;
    }

    public partial class RepositoryItemLookUpEdit : RepositoryItem
    {
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        /// <summary>
        /// NullText starts as null here, whereas DevExpress starts it with a placeholder text shown
        /// for a null value.
        /// </summary>
        public string NullText { get; set; }
        /// <summary>
        /// ShowFooter, ShowHeader and ShowLines start false here, whereas DevExpress starts them
        /// true.
        /// </summary>
        public bool ShowFooter { get; set; }
        public bool ShowHeader { get; set; }
        public bool ShowLines { get; set; }

        /// <summary>A value was chosen; Cancel keeps the old one.</summary>
        public event ChangingEventHandler EditValueChanging;
        public event EventHandler EditValueChanged;

        internal void RaiseEditValueChanging(ChangingEventArgs e) { EditValueChanging?.Invoke(this, e); }
        internal void RaiseEditValueChanged() { EditValueChanged?.Invoke(this, EventArgs.Empty); }
    }

    public class RepositoryItemImageComboBox : RepositoryItem
    {
        public List<ImageComboBoxItem> Items { get; } = new List<ImageComboBoxItem>();
        public object SmallImages { get; set; }
    }

    public class RepositoryItemColorEdit : RepositoryItem
    {
        public bool ShowSystemColors { get; set; } = true;
        public bool ShowWebColors { get; set; } = true;
    }

    public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEdit
    {
        public bool PopupSizeable { get; set; } = true;
        public Size PopupFormSize { get; set; }
        public GridView View { get; set; }
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem
    {
        public bool ShowTitle { get; set; }
    }
}
