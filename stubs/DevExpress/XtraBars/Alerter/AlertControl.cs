// Stand-in for DevExpress.XtraBars.Alerter.AlertControl: pops up an AlertForm above the bottom-right
// corner of the owner's screen (BeforeFormShow may move it), keeps the open ones in AlertFormList,
// closes each after AutoFormDelay ms and raises MouseFloating when the mouse enters one.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Alerter
{
    public class AlertControl : Component
    {
        static readonly Regex rxTag = new Regex("<[^>]*>");

        public int AutoFormDelay { get; set; } = 7000;
        /// <summary>True: the text is HTML-like; the stand-in shows it without its tags.</summary>
        public bool AllowHtmlText { get; set; }
        readonly List<AlertForm> forms = new List<AlertForm>();

        /// <summary>The alerts open now, as a copy: closing them while walking the list is safe.</summary>
        public List<AlertForm> AlertFormList => new List<AlertForm>(forms);

        public event AlertFormEventHandler BeforeFormShow;
        public event AlertEventHandler MouseFloating;

        public void Show(Form owner, string caption, string text)
        {
            var form = new AlertForm(caption, AllowHtmlText ? rxTag.Replace(text ?? "", "") : text);
            var area = owner != null ? Screen.FromControl(owner).WorkingArea : Screen.PrimaryScreen.WorkingArea;
            var args = new AlertFormEventArgs(form, new Point(area.Right - form.Width, area.Bottom - form.Height));
            BeforeFormShow?.Invoke(this, args);
            form.Location = args.Location;

            EventHandler enter = (s, e) => MouseFloating?.Invoke(this, new AlertEventArgs(form));
            form.MouseEnter += enter;
            foreach (Control c in form.Controls)
                c.MouseEnter += enter;
            var timer = new Timer { Interval = Math.Max(1, AutoFormDelay) };
            timer.Tick += (s, e) => form.Close();
            form.FormClosed += (s, e) => { timer.Dispose(); forms.Remove(form); };
            forms.Add(form);
            form.Show();
            timer.Start();
        }
    }
}
