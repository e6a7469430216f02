/*
 * Checks that three base forms of the resource library build from their designer code and show as
 * designed. The nested subclasses expose the forms' designer controls, which a subclass can reach,
 * so the assertions can read them. Each test shows a form, pumps the message queue once with
 * Application.DoEvents so layout and visibility settle, and then inspects captions, visibility and
 * bounds.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Suite.Tests
{
    /// <summary>The base forms of SmartPanelsRes open from their designer code and resources.</summary>
    public class SmartPanelsResTests
    {
        /// <summary>
        /// A subclass puts the exception message into the error box itself and re-exposes three of
        /// the base form's controls.
        /// </summary>
        class ExceptionForm : SmartPanelsRes.FrmException
        {
            public ExceptionForm(Exception ex) { txt_ErrorText.Text = ex.Message; }
            public Control ErrorText => txt_ErrorText;
            public Control FullInfo => txt_FullInfo;
            public Control Buttons => pnl_Buttons;
        }

        /// <summary>
        /// Exposes the tab group, its first page and the controls of both pages, so a test can
        /// switch pages and see which controls show.
        /// </summary>
        class ActivationForm : SmartPanelsRes.FrmActivation
        {
            public DevExpress.XtraLayout.TabbedControlGroup Tab => tab;
            public DevExpress.XtraLayout.LayoutControlGroup First => lcg_first;
            public Control Company => txt_Company;
            public Control Hwid => txt_HWID;
            public Control Back => btn_bck;
            public Control Next => btn_nxt;
            public Control Error => txt_Error;
            public LinkLabel SerialHint => lbl_estiMap;
        }

        [Fact]
        public void ExceptionForm_ShowsExceptionText()
        {
            using (var frm = new ExceptionForm(new InvalidOperationException("Нет соединения")))
            {
                frm.Show();
                Application.DoEvents();
                Assert.Equal("Ошибка", frm.Text);
                Assert.True(frm.ErrorText.Visible);
                Assert.Equal("Нет соединения", frm.ErrorText.Text);
                // The full-information box starts hidden, so only the short message shows on
                // opening.
                Assert.False(frm.FullInfo.Visible);
                // The button panel ends exactly at the client area's bottom edge, and the error
                // text must end above it without overlapping.
                Assert.Equal(frm.ClientSize.Height, frm.Buttons.Bottom);
                Assert.True(frm.ErrorText.Bottom <= frm.Buttons.Top);
            }
        }

        [Fact]
        public void ActivationForm_ShowsOnePageAtATime()
        {
            using (var frm = new ActivationForm())
            {
                frm.Show();
                Application.DoEvents();
                Assert.Equal("Активация программы", frm.Text);
                // The designer selects the second page: the request fields show, the first page's do not.
                Assert.True(frm.Hwid.Visible);
                Assert.False(frm.Company.Visible);
                Assert.False(frm.Back.Visible);      // OnlyInCustomization
                Assert.False(frm.Error.Visible);

                // Selecting the first page swaps which fields are visible, so the checks below
                // invert the ones above.
                frm.Tab.SelectedTabPage = frm.First;
                Application.DoEvents();
                Assert.True(frm.Company.Visible);
                Assert.False(frm.Hwid.Visible);
                Assert.True(frm.Next.Visible);
                Assert.True(frm.Company.Left > 100);  // right of its caption
                Assert.Equal("mailto:activation@vendor.example", frm.SerialHint.Links[0].LinkData);
                // The hint's visible text carries no leftover markup; only the link data holds the
                // target.
                Assert.DoesNotContain("<", frm.SerialHint.Text);
            }
        }

        [Fact]
        public void ProgressForm_Opens()
        {
            using (var frm = new SmartPanelsRes.ProgressFrm())
            {
                frm.Show();
                Application.DoEvents();
                var bar = (DevExpress.XtraEditors.ProgressBarControl)frm.Controls["progressBar"];
                Assert.True(bar.Visible);
                // The cancel button's DialogResult lets a click close the form as Cancel without a
                // handler.
                Assert.Equal(DialogResult.Cancel, ((Button)frm.Controls["btn_Cancel"]).DialogResult);
            }
        }
    }
}
