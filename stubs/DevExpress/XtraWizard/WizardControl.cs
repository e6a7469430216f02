// Stand-in for DevExpress.XtraWizard.WizardControl and its pages: one page shown at a time under its title,
// with the Back / Next (Finish on the last page) / Cancel buttons below, enabled by the page's AllowBack,
// AllowNext and AllowCancel. Next raises NextClick (Handled keeps the page), a page change raises
// SelectedPageChanged; Finish and Cancel close the form that holds the wizard.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    public enum WizardStyle { Wizard97, WizardAero }
    public enum Direction { Forward, Backward }

    public delegate void WizardCommandButtonClickEventHandler(object sender, WizardCommandButtonClickEventArgs e);
    public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);

    public class WizardCommandButtonClickEventArgs : EventArgs
    {
        public WizardCommandButtonClickEventArgs(BaseWizardPage page) { Page = page; }
        public BaseWizardPage Page { get; }
        public bool Handled { get; set; }
    }

    public class WizardPageChangedEventArgs : EventArgs
    {
        public WizardPageChangedEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction)
        {
            PrevPage = prevPage;
            Page = page;
            Direction = direction;
        }
        public BaseWizardPage PrevPage { get; }
        public BaseWizardPage Page { get; }
        public Direction Direction { get; }
    }

    public class BaseWizardPage : Panel
    {
        bool allowBack = true, allowNext = true, allowCancel = true;

        internal WizardControl Wizard { get; set; }

        public bool AllowBack { get { return allowBack; } set { allowBack = value; Wizard?.UpdateButtons(); } }
        public bool AllowNext { get { return allowNext; } set { allowNext = value; Wizard?.UpdateButtons(); } }
        public bool AllowCancel { get { return allowCancel; } set { allowCancel = value; Wizard?.UpdateButtons(); } }
        /// <summary>
        /// Stored only: this stub's header shows just the page Text, while DevExpress also draws
        /// this description under the title.
        /// </summary>
        public string DescriptionText { get; set; }
    }

    public class WizardPage : BaseWizardPage
    {
    }

    /// <summary>
    /// These texts, like FinishText of CompletionWizardPage, are never drawn here, while DevExpress
    /// shows them on the welcome and completion pages.
    /// </summary>
    public class WelcomeWizardPage : BaseWizardPage
    {
        public string IntroductionText { get; set; }
        public string ProceedText { get; set; }
    }

    public class CompletionWizardPage : BaseWizardPage
    {
        public string FinishText { get; set; }
    }

    public class WizardControl : Panel, ISupportInitialize
    {
        readonly Label title = new Label { Dock = DockStyle.Top, Height = 32, Font = new Font(SystemFonts.DefaultFont.FontFamily, 11f), Padding = new Padding(6, 6, 0, 0) };
        readonly Panel body = new Panel { Dock = DockStyle.Fill };
        readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
        readonly Button back = new Button(), next = new Button(), cancel = new Button();
        BaseWizardPage selected;

        public WizardControl()
        {
            Pages = new WizardPageCollection(this);
            buttons.Controls.AddRange(new Control[] { cancel, next, back });
            Controls.Add(body);
            Controls.Add(buttons);
            Controls.Add(title);
            // Back goes straight to the previous page here, while DevExpress first raises
            // PrevClick, whose Handled keeps the page.
            back.Click += (s, e) => Go(-1);
            next.Click += (s, e) => OnNext();
            cancel.Click += (s, e) => FindForm()?.Close();
        }

        public WizardPageCollection Pages { get; }
        public string CancelText { get { return cancel.Text; } set { cancel.Text = value; } }
        public string NextText { get; set; } = "Next >";
        public string FinishText { get; set; } = "Finish";
        public string PreviousText { get { return back.Text; } set { back.Text = value; } }
        /// <summary>
        /// HelpText and WizardStyle are only stored here, while DevExpress shows a Help button and
        /// draws the pages in the chosen style.
        /// </summary>
        public string HelpText { get; set; }
        public WizardStyle WizardStyle { get; set; }

        public event WizardCommandButtonClickEventHandler NextClick;
        public event WizardPageChangedEventHandler SelectedPageChanged;

        public BaseWizardPage SelectedPage
        {
            get { return selected; }
            // This stub switches at once and raises only SelectedPageChanged, while DevExpress
            // first raises SelectedPageChanging, which can cancel the move.
            set
            {
                if (value == selected)
                    return;
                BaseWizardPage prev = selected;
                int from = Pages.IndexOf(prev), to = Pages.IndexOf(value);
                if (prev != null)
                    prev.Visible = false;
                selected = value;
                value.Visible = true;
                title.Text = value.Text;
                UpdateButtons();
                SelectedPageChanged?.Invoke(this, new WizardPageChangedEventArgs(prev, value, to < from ? Direction.Backward : Direction.Forward));
            }
        }

        internal void Add(BaseWizardPage page)
        {
            page.Wizard = this;
            page.Dock = DockStyle.Fill;
            page.Visible = false;
            body.Controls.Add(page);
            if (selected == null) {
                selected = page;
                page.Visible = true;
                title.Text = page.Text;
            }
            UpdateButtons();
        }

        void OnNext()
        {
            if (selected is CompletionWizardPage || Pages.IndexOf(selected) == Pages.Count - 1) {
                Form f = FindForm();
                if (f != null) {
                    f.DialogResult = DialogResult.OK;
                    f.Close();
                }
                return;
            }
            var args = new WizardCommandButtonClickEventArgs(selected);
            NextClick?.Invoke(this, args);
            if (!args.Handled)
                Go(1);
        }

        void Go(int step)
        {
            int i = Pages.IndexOf(selected) + step;
            if (i >= 0 && i < Pages.Count)
                SelectedPage = Pages[i];
        }

        internal void UpdateButtons()
        {
            if (selected == null)
                return;
            bool last = selected is CompletionWizardPage || Pages.IndexOf(selected) == Pages.Count - 1;
            back.Enabled = selected.AllowBack && Pages.IndexOf(selected) > 0;
            next.Enabled = selected.AllowNext;
            next.Text = last ? FinishText : NextText;
            cancel.Enabled = selected.AllowCancel;
        }

        public void BeginInit() { }
        public void EndInit() { title.Text = selected?.Text; UpdateButtons(); }
    }

    public class WizardPageCollection : List<BaseWizardPage>
    {
        readonly WizardControl owner;
        internal WizardPageCollection(WizardControl owner) { this.owner = owner; }

        public new void Add(BaseWizardPage page) { base.Add(page); owner.Add(page); }
        public new void AddRange(IEnumerable<BaseWizardPage> pages) { foreach (BaseWizardPage p in pages) Add(p); }
    }
}
