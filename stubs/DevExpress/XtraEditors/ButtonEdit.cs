// Stand-in for DevExpress.XtraEditors.ButtonEdit and its Repository.RepositoryItemButtonEdit: a text box with
// an ellipsis button at its right edge that raises ButtonClick (HideTextEditor: the text is read-only).
// The repository item alone (in a bar) attaches the same button to the text box that shows it. Also the
// designer's EditorButton constructors (no arguments; the full list with image options and appearances).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit()
        {
            Properties = new RepositoryItemButtonEdit();
            Properties.Attach(this);
        }

        public new RepositoryItemButtonEdit Properties { get; }

        public event ButtonPressedEventHandler ButtonClick
        {
            add { Properties.ButtonClick += value; }
            remove { Properties.ButtonClick -= value; }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemButtonEdit : RepositoryItem
    {
        public TextEditStyles TextEditStyle { get; set; }

        public event ButtonPressedEventHandler ButtonClick;
        public event ChangingEventHandler EditValueChanging;

        /// <summary>Puts the button into the box and passes on its clicks and text changes.</summary>
        internal void Attach(TextBox box)
        {
            var btn = new Button { Text = "…", Dock = DockStyle.Right, Width = 22, Cursor = Cursors.Default, TabStop = false };
            box.Controls.Add(btn);
            string old = box.Text;
            btn.Click += (s, e) => ButtonClick?.Invoke(box, new ButtonPressedEventArgs(Buttons.Count > 0 ? Buttons[0] : new EditorButton()));
            box.TextChanged += (s, e) => {
                EditValueChanging?.Invoke(box, new ChangingEventArgs(old, box.Text));
                old = box.Text;
            };
            box.HandleCreated += (s, e) => {
                if (TextEditStyle == TextEditStyles.HideTextEditor)
                    box.ReadOnly = true;
                if (Buttons.Count > 0 && Buttons[0].Kind == ButtonPredefines.Glyph)
                    btn.Text = "×";
            };
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButtonImageOptions
    {
    }

    public partial class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }

        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            EditorButtonImageOptions imageOptions, Utils.KeyShortcut shortcut, Utils.SerializableAppearanceObject appearance,
            Utils.SerializableAppearanceObject appearanceHovered, Utils.SerializableAppearanceObject appearancePressed,
            Utils.SerializableAppearanceObject appearanceDisabled, string toolTip, object tag, Utils.SuperToolTip superTip, Utils.ToolTipAnchor toolTipAnchor)
            : this(kind)
        {
            Caption = caption;
            Enabled = enabled;
            Visible = visible;
            ToolTip = toolTip;
            Tag = tag;
        }
    }
}
