// Stand-in for DevExpress.XtraEditors.Controls.EditorButton (continued; with EditorButtonImageOptions and
// DevExpress.Utils.ToolTipAnchor): a button made with its image options, its image shown by the editor.
using System.Drawing;
using DevExpress.Utils;

namespace DevExpress.Utils
{
    public enum ToolTipAnchor { Default }
}

namespace DevExpress.XtraEditors.Controls
{
    public class EditorButtonImageOptions : ImageOptions
    {
    }

    public partial class EditorButton
    {
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            EditorButtonImageOptions imageOptions, KeyShortcut shortcut, SerializableAppearanceObject appearance,
            SerializableAppearanceObject appearanceHovered, SerializableAppearanceObject appearancePressed,
            SerializableAppearanceObject appearanceDisabled, string toolTip, object tag, object superTip, ToolTipAnchor toolTipAnchor)
            : this(kind, caption, width, enabled, visible, isLeft, ImageLocation.Default, imageOptions?.Image, shortcut, appearance, toolTip, tag, superTip, false)
        {
            Image = imageOptions?.Image;
        }

        public Image Image { get; set; }
    }
}
