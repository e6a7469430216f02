// Stand-in for DevExpress.XtraEditors.Controls.EditorButton (with EditorButtonCollection,
// ButtonPredefines, ButtonPressedEventArgs, ImageComboBoxItem and the editor style enums): a button of
// an editor, of a kind (drop-down, close ...), which may be hidden.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Ellipsis, Undo, Redo, Delete, Search, Clear, Plus, Minus, Combo, SpinUp, SpinDown, SpinRight, SpinLeft, DropDown }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum CameraMenuItemVisibility { Auto, Always, Never }

    public partial class EditorButton
    {
        bool visible = true;

        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        /// <summary>
        /// This stub keeps only the kind, caption, enabled, visible, tool tip and tag arguments and
        /// drops the width, side, image, shortcut and appearance arguments, which DevExpress stores
        /// on the button.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip,
            object tag, object superTip, bool enableImageTransparency)
        {
            Kind = kind; Caption = caption; Enabled = enabled; this.visible = visible; ToolTip = toolTip; Tag = tag;
        }

        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }
        public bool Enabled { get; set; } = true;
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public bool Visible { get { return visible; } set { visible = value; Changed?.Invoke(this, EventArgs.Empty); } }

        /// <summary>Raised when Visible changes, so that the editor shows or hides the button.</summary>
        internal event EventHandler Changed;
    }

    public class EditorButtonCollection : List<EditorButton>
    {
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; }
    }

    public class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description; Value = value; ImageIndex = imageIndex;
        }
        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }
    }
}
