/*
 * Shows a modal progress dialog and runs the caller's work from inside it. Progress wraps a
 * ProgressFrm and forwards its properties and step calls to it. It raises DoWork, or the older
 * Shown event, once the dialog is on screen. The form's Shown event starts a 100 ms timer, and the
 * first tick that finds the form visible stops the timer and fires the work handler. The work
 * therefore runs on the UI thread inside the modal loop. Increment and Decrement pump messages so
 * the bar repaints and Cancel can be clicked while the work polls Canceled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace RalveVio
{
    /// <summary>
    /// Owns one form and one timer for its lifetime. The expected use is to construct it, attach
    /// DoWork, call ShowDialog, end the dialog from the work handler with Close, then Dispose.
    /// </summary>
    public class Progress : IDisposable
    {
        private ProgressFrm frm;
        /// <summary>
        /// This is the Windows Forms timer, so Tick runs on the UI thread between messages and the
        /// work handler can touch the form directly.
        /// </summary>
        private Timer tm;

        public Progress()
        {
            frm = new ProgressFrm();
            // Shown only starts the timer. The work waits for a tick, so it begins after the form
            // has appeared and the modal loop is running.
            frm.Shown += new EventHandler(frm_Shown);

            tm = new Timer();
            // Delay in milliseconds between the form being shown and each check for visibility.
            tm.Interval = 100;
            tm.Tick += new EventHandler(tm_Tick);
        }

        /// <summary>
        /// Caption becomes the window title and maxVal becomes the bar's upper bound. MinPosition
        /// is left as the form sets it.
        /// </summary>
        public Progress(string Caption, int maxVal)
            : this()
        {
            frm.Text = Caption;
            frm.MaxPosition = maxVal;
        }

        public Progress(string Caption, int maxVal, string label)
            : this(Caption, maxVal)
        {
            // The label text is applied after the caption and maximum set by the chained
            // constructor.
            frm.LabelText = label;
        }

        #region Properties
        /// <summary>
        /// Ссылка на форму, отображающую прогресс
        /// </summary>
        public Form ProgressForm
        {
            get
            {
                return frm;
            }
        }

        /// <summary>
        /// Текущая позиция индикатора выполнения
        /// </summary>
        public int Position
        {
            set
            {
                frm.Position = value;
            }
            get
            {
                return frm.Position;
            }
        }

        /// <summary>
        /// Максимальная позиция индикатора выполнения
        /// </summary>
        public int MaxPosition
        {
            set
            {
                frm.MaxPosition = value;
            }
            get
            {
                return frm.MaxPosition;
            }
        }

        /// <summary>
        /// Минимальная позиция индикатора выполнения
        /// </summary>
        public int MinPosition
        {
            set
            {
                frm.MinPosition = value;
            }
            get
            {
                return frm.MinPosition;
            }
        }
        /// <summary>
        /// Текст метки
        /// </summary>
        public string LabelText
        {
            set
            {
                frm.LabelText = value;
            }
            get
            {
                return frm.LabelText;
            }
        }

        /// <summary>
        /// Текст окна подтверждения
        /// </summary>
        public string CancelMessage
        {
            set
            {
                frm.CancelMessage = value;
            }
            get
            {
                return frm.CancelMessage;
            }
        }

        /// <summary>
        /// Текст кнопки отмены
        /// </summary>
        public string CancelButtonText
        {
            set
            {
                frm.CancelButtonText = value;
            }
            get
            {
                return frm.CancelButtonText;
            }
        }

        /// <summary>
        /// Текст кнопки подтверждения
        /// </summary>
        public string OKButtonText
        {
            set
            {
                frm.OKButtonText = value;
            }
            get
            {
                return frm.OKButtonText;
            }
        }

        /// <summary>
        /// Активность кнопки отмены
        /// </summary>
        public bool CancelEnabled
        {
            set
            {
                frm.CancelEnabled = value;
            }
            get
            {
                return frm.CancelEnabled;
            }
        }

        /// <summary>
        /// Активность кнопки подтверждения
        /// </summary>
        public bool OKEnabled
        {
            set
            {
                frm.OKEnabled = value;
            }
            get
            {
                return frm.OKEnabled;
            }
        }

        /// <summary>
        /// Состояние флага отмены операции
        /// </summary>
        public bool Canceled
        {
            get
            {
                return frm.Canceled;
            }
        }

        /// <summary>
        /// Значение возвращаемое диалогом
        /// </summary>
        public DialogResult DialogResult
        {
            get
            {
                return frm.DialogResult;
            }

            set
            {
                frm.DialogResult = value;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Срабатывает после загрузки окна, следует у него отображения
        /// </summary>
        [Obsolete("Use DoWork event")]
        public event EventHandler Shown;

        /// <summary>
        /// Срабатывает после загрузки окна, следует у него отображения
        /// </summary>
        public event EventHandler DoWork;

        #endregion



        #region Methods(Actions)
        /// <summary>
        /// Увеличивает текущую позицию индикатора выполнения на 1
        /// </summary>
        public void Increment()
        {
            frm.Increment();
        }

        /// <summary>
        /// Увеличивает текущую позицию индикатора выполнения
        /// </summary>
        /// <param name="value">Значение увеличения</param> 
        public void Increment(int value)
        {
            frm.Increment(value);
        }

        /// <summary>
        /// Уменьшает текущую позицию индикатора выполнения на 1
        /// </summary>
        public void Decrement()
        {
            frm.Decrement();
        }

        /// <summary>
        /// Уменьшает текущую позицию индикатора выполнения
        /// </summary>
        /// <param name="value">Значение уменьшения</param> 
        public void Decrement(int value)
        {
            frm.Decrement(value);
        }

        /// <summary>
        /// Обрабатывает информацию и отправляет ее
        /// </summary>
        public void DoEvents()
        {
            frm.DoEvents();
        }

        /// <summary>
        /// Отображает диалог
        /// </summary>
        public DialogResult ShowDialog()
        {
            // Uses the host main window from MiHost as owner. The form is shown directly, so this
            // path does not re-parent the window or change its style the way the overload below
            // does.
            return frm.ShowDialog(MiHost.MainHandle);
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            // Reading frm.Handle creates the window if needed. The owner is then written as the
            // parent, and the style is replaced by WS_POPUP alone, which drops all other style
            // bits, before the modal loop starts.
            Win32Api.SetWindowLongPtr(frm.Handle, (int)Win32Api.GwlConstants.GWLP_HWNDPARENT, (uint)owner.Handle);
            Win32Api.SetWindowLongPtr(frm.Handle, (int)Win32Api.GwlConstants.GWL_STYLE, (uint)Win32Api.WindowStyles.WS_POPUP);
            return frm.ShowDialog(owner);
        }

        /// <summary>
        /// Закрывает диалог
        /// </summary>
        public void Close()
        {
            frm.Close();
        }

        /// <summary>
        /// Закрывает диалог
        /// </summary>
        /// <param name="result">результат работы</param>
        public void Close(DialogResult result)
        {
            // The result is set before closing so that ShowDialog returns it to the caller.
            frm.DialogResult = result;
            frm.Close();
        }
        #endregion

        private void frm_Shown(object sender, EventArgs e)
        {
            tm.Start();
        }

        private void tm_Tick(object sender, EventArgs e)
        {
            // Dispose nulls both fields, so a tick that arrives afterwards does nothing.
            if (tm != null && frm != null)
            {
                // Ticks repeat until the form is actually visible. The timer stops before the
                // handler runs so the work starts only once, even though the handler pumps
                // messages that would otherwise deliver further ticks.
                if (frm.Visible)
                {
                    tm.Stop();
                    // DoWork takes precedence; Shown is raised only when DoWork has no handler.
                    // Both receive null event args.
                    if (DoWork != null)
                        DoWork(this, null);
                    else if (Shown != null)
                        Shown(this, null);
                }
            }
        }

        #region IDisposable members

        /// <summary>
        /// Disposes the form, then the timer, and nulls both, so a second Dispose does nothing. Any
        /// property or step call made after Dispose finds a null form.
        /// </summary>
        public void Dispose()
        {
            if (frm != null)
            {
                frm.Dispose();
                frm = null;
            }

            if (tm != null)
            {
                tm.Dispose();
                tm = null;
            }
        }

        #endregion
    }

    #region "ProgressFrm"
    /// <summary>
    /// The dialog itself, derived from the resource library's progress form. It exposes the bar,
    /// label and buttons as properties and asks for confirmation before cancelling.
    /// </summary>
    internal class ProgressFrm : SmartPanelsRes.ProgressFrm
    {
        /// <summary>
        /// Question shown when Cancel is clicked. It starts as the localized resource text and can
        /// be replaced through CancelMessage.
        /// </summary>
        private string cancelMessage = SmartPanelsRes.Properties.Resources.MsgCancel;

        internal ProgressFrm()
        {
            InitializeComponent();
        }

        public override bool PreProcessMessage(ref Message msg)
        {
            return base.PreProcessMessage(ref msg);
        }

        /// <summary>
        /// Sets title and maximum directly on the form and bar, with the same meaning as the
        /// matching Progress constructor.
        /// </summary>
        public ProgressFrm(string Caption, int maxVal)
            : this()
        {
            this.Text = Caption;
            progressBar.Properties.Maximum = maxVal;
        }

        public ProgressFrm(string Caption, int maxVal, string label)
            : this()
        {
            this.Text = Caption;
            Label.Text = label;
            progressBar.Properties.Maximum = maxVal;
        }

        #region Properties

        /// <summary>
        /// Текущая позиция индикатора выполнения
        /// </summary>
        public int Position
        {
            set
            {
                progressBar.Position = value;
            }
            get
            {
                return progressBar.Position;
            }
        }

        /// <summary>
        /// Максимальная позиция индикатора выполнения
        /// </summary>
        public int MaxPosition
        {
            set
            {
                progressBar.Properties.Maximum = value;
            }
            get
            {
                return progressBar.Properties.Maximum;
            }
        }

        /// <summary>
        /// Минимальная позиция индикатора выполнения
        /// </summary>
        public int MinPosition
        {
            set
            {
                progressBar.Properties.Minimum = value;
            }
            get
            {
                return progressBar.Properties.Minimum;
            }
        }

        /// <summary>
        /// Текст метки
        /// </summary>
        public string LabelText
        {
            set
            {
                Label.Text = value;
            }
            get
            {
                return Label.Text;
            }
        }

        /// <summary>
        /// Текст окна подтверждения
        /// </summary>
        public string CancelMessage
        {
            set
            {
                cancelMessage = value;
            }
            get
            {
                return cancelMessage;
            }
        }

        /// <summary>
        /// Текст кнопки отмены
        /// </summary>
        public string CancelButtonText
        {
            set
            {
                btn_Cancel.Text = value;
            }
            get
            {
                return btn_Cancel.Text;
            }
        }

        /// <summary>
        /// Текст кнопки подтверждения
        /// </summary>
        public string OKButtonText
        {
            set
            {
                btn_OK.Text = value;
            }
            get
            {
                return btn_OK.Text;
            }
        }

        /// <summary>
        /// Активность кнопки подтверждения
        /// </summary>
        public bool OKEnabled
        {
            set
            {
                btn_OK.Enabled = value;
            }
            get
            {
                return btn_OK.Enabled;
            }
        }

        /// <summary>
        /// Активность кнопки отмены
        /// </summary>
        public bool CancelEnabled
        {
            set
            {
                btn_Cancel.Enabled = value;
            }
            get
            {
                return btn_Cancel.Enabled;
            }
        }

        /// <summary>
        /// Состояние флага отмены операции
        /// </summary>
        public bool Canceled
        {
            get
            {
                // A cancel counts only while DialogResult is Cancel. The click handler resets the
                // result to None when the user does not confirm, so declining leaves this false.
                return (this.DialogResult == DialogResult.Cancel);
            }
        }

        #endregion

        /// <summary>
        /// Увеличивает текущую позицию индикатора выполнения на 1
        /// </summary>
        public void Increment()
        {
            Increment(1);
        }
        /// <summary>
        /// Увеличивает текущую позицию индикатора выполнения
        /// </summary>
        /// <param name="value">Значение увеличения</param> 
        public void Increment(int value)
        {
            // Pumps messages after each step so the bar repaints and a Cancel click can be handled
            // while the caller's loop runs on the UI thread.
            progressBar.Increment(value);
            DoEvents();
        }

        /// <summary>
        /// Уменьшает текущую позицию индикатора выполнения на 1
        /// </summary>
        public void Decrement()
        {
            Decrement(1);
        }
        /// <summary>
        /// Уменьшает текущую позицию индикатора выполнения
        /// </summary>
        /// <param name="value">Значение уменьшения</param> 
        public void Decrement(int value)
        {
            // Same as Increment: moves the bar, then pumps messages.
            progressBar.Decrement(value);
            DoEvents();
        }
        /// <summary>
        /// Обрабатывает информацию и отправляет ее
        /// </summary>
        public void DoEvents()
        {
            // Handles all pending window messages before returning. This can run other event
            // handlers, including the Cancel click and timer ticks.
            Application.DoEvents();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // The default button is No. Any answer other than Yes sets DialogResult back to None,
            // so the modal dialog stays open. Yes keeps the result that was in place when the
            // click arrived.
            if (XtraMessageBox.Show(this, cancelMessage, Text, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                this.DialogResult = DialogResult.None;
        }

        #region "Windows Form Designer generated code "

        /// <summary>
        /// Очистка занятых ресурсов
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on explicit disposal, not during finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
        #region "Windows Form Designer support "
        /// <summary>
        /// No component is added in InitializeComponent, so this stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Adds to the base form's layout only. It hooks the Cancel click, sets the client size and
        /// brings the bar and then the label to the front. progressBar, Label and the buttons come
        /// from the base class.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // ProgressFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(414, 81);
            this.Name = "ProgressFrm";
            this.Controls.SetChildIndex(this.progressBar, 0);
            this.Controls.SetChildIndex(this.Label, 0);
            ((System.ComponentModel.ISupportInitialize)(this.progressBar.Properties)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion

    }
    #endregion
}
