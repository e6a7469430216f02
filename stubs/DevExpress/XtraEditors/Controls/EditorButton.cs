// Stand-in for DevExpress.XtraEditors.Controls.EditorButton (with ButtonPredefines, EditorButtonCollection,
// EditorButtonImageOptions, ButtonPressedEventArgs/Handler): the buttons of a button editor (LookUpEdit);
// the Combo button opens the list, the others raise ButtonClick.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, Glyph }

    public class EditorButtonImageOptions : ImageOptions
    {
    }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            EditorButtonImageOptions imageOptions, KeyShortcut shortcut, SerializableAppearanceObject appearance,
            SerializableAppearanceObject appearanceHovered, SerializableAppearanceObject appearancePressed,
            SerializableAppearanceObject appearanceDisabled, string toolTip, object tag, object superTip, ToolTipAnchor toolTipAnchor)
            : this(kind)
        {
            Caption = caption;
            Enabled = enabled;
            Visible = visible;
            Image = imageOptions?.Image;
            ToolTip = toolTip;
            Tag = tag;
        }

        internal readonly ButtonPredefines Kind;
        internal string Caption, ToolTip;
        internal bool Enabled = true, Visible = true;
        public object Tag { get; set; }

        /// <summary>Setting it redraws the editor's button.</summary>
        public Image Image
        {
            get { return image; }
            set { image = value; Changed?.Invoke(); }
        }
        Image image;
        internal Action Changed;
    }

    public class EditorButtonCollection : List<EditorButton>
    {
        internal Action<EditorButton> Added;

        public new void AddRange(IEnumerable<EditorButton> buttons)
        {
            foreach (var b in buttons)
            {
                Add(b);
                Added?.Invoke(b);
            }
        }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; }
    }
}
