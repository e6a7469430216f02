// Stand-in for DevExpress.XtraEditors.LabelControl: a Windows Forms LinkLabel. With AllowHtmlString
// its text may hold <href=target>text</href> links (HyperlinkClick gives the target), <br> line
// breaks and other tags, which are dropped.
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText { None, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, TopLeft, TopCenter, TopRight, BottomLeft, BottomCenter, BottomRight }

    public partial class LabelControl : LinkLabel
    {
        static readonly Regex rxTag = new Regex(@"<href\s*=\s*([^>]*)>(.*?)</href>|<br\s*/?>|<[^>]*>",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        string source = "";
        bool allowHtml;

        public LabelControl()
        {
            LinkArea = new LinkArea(0, 0);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// Kept but never read, so it has no effect here, unlike DevExpress, where it places the
        /// image beside the text.
        /// </summary>
        public ImageAlignToText ImageAlignToText { get; set; }
        public event HyperlinkClickEventHandler HyperlinkClick;

        public bool AllowHtmlString
        {
            get { return allowHtml; }
            set { allowHtml = value; Render(); }
        }

        public new BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Simple; }
            set { base.BorderStyle = value == BorderStyles.NoBorder || value == BorderStyles.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        /// <summary>Gets the shown text; sets the source text (HTML when AllowHtmlString).</summary>
        public override string Text
        {
            // Gives the text with its tags stripped, unlike DevExpress, whose Text returns the
            // string as it was set.
            get { return base.Text; }
            set { source = value ?? ""; Render(); }
        }

        void Render()
        {
            if (!allowHtml) {
                base.Text = source;
                Links.Clear();
                return;
            }
            var shown = new StringBuilder();
            var links = new System.Collections.Generic.List<LinkArea>();
            var targets = new System.Collections.Generic.List<string>();
            int last = 0;
            foreach (Match m in rxTag.Matches(source)) {
                shown.Append(source, last, m.Index - last);
                last = m.Index + m.Length;
                if (m.Groups[1].Success) {
                    links.Add(new LinkArea(shown.Length, m.Groups[2].Length));
                    targets.Add(m.Groups[1].Value.Trim());
                    shown.Append(m.Groups[2].Value);
                }
                else if (m.Value.StartsWith("<br", System.StringComparison.OrdinalIgnoreCase))
                    shown.Append('\n');
            }
            shown.Append(source, last, source.Length - last);
            base.Text = shown.ToString();
            Links.Clear();
            for (int i = 0; i < links.Count; i++)
                Links.Add(links[i].Start, links[i].Length, targets[i]);
        }

        protected override void OnCreateControl()
        {
            // Appearance is read only at creation, so later changes to it are ignored, while
            // DevExpress applies them as they are made.
            if (Appearance.Options.UseBackColor)
                BackColor = Appearance.BackColor;
            Font = Appearance.GetFont(Font);
            base.OnCreateControl();
        }

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            HyperlinkClick?.Invoke(this, new HyperlinkClickEventArgs((string)e.Link.LinkData));
        }
    }
}
