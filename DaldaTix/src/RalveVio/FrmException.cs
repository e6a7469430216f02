/*
 * Shows an unhandled exception in a dialog that first displays only its message and, on request, a
 * full text report of system info, assembly details and an annotated stack trace. The constructor
 * fills the title and short message, and the Full Info button toggles a text box that is filled
 * lazily on first open by ExceptionToString. That method walks the exception chain, adding
 * SysInfoToString and EnhancedStackTrace output, which in turn formats each frame with
 * StackFrameToString. ParentAssembly caches the assembly used for codebase, version and build date
 * across these calls.
 */
using SmartPanelsRes;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace RalveVio {
    public class FrmException : SmartPanelsRes.FrmException {

        Exception ex;
        private Assembly _objParentAssembly;
        private IContainer components;

        /// <summary>
        /// Set to true by every construction and never cleared here, so callers can check it to
        /// avoid opening a second dialog.
        /// </summary>
        public static bool AlreadyShown { get; private set; }

        private FrmException() {
            InitializeComponent();
            AlreadyShown = true;
        }

        public FrmException(Exception ex) : this() {
            this.ex = ex;
            // Spaces in the version become non-breaking spaces so the label cannot wrap in the
            // middle of the version string.
            lbl_Title.Text = lbl_Title.Text + Application.ProductName + @" " + Application.ProductVersion.Replace(" ", "\u00A0") + ". " + SmartPanelsRes.Properties.Resources.MsgPressIgnoreOrExit;
            // A null exception leaves the short message empty, and btn_FullInfo_Click then does
            // nothing.
            if (ex != null)
                txt_ErrorText.Text = this.ex.Message;
        }

        private void btn_FullInfo_Click(object sender, EventArgs e) {
            if (ex == null) return;
            SuspendLayout();
            // Toggles the details box, and layout is suspended so the dock and height changes are
            // applied together.
            txt_FullInfo.Visible = !txt_FullInfo.Visible;
            if (txt_FullInfo.Visible) {
                pnl_Buttons.Dock = DockStyle.Top;
                // Showing moves the buttons to the top and grows the form by a fixed 150 pixels,
                // while hiding shrinks it by the box's current height, so the two amounts can
                // differ.
                Height = Height + 150;
            } else {
                pnl_Buttons.Dock = DockStyle.Bottom;
                Height = Height - txt_FullInfo.Height;
            }
            ResumeLayout();
            // The report is built only once, on the first open, and reused when toggled again.
            if (txt_FullInfo.Text == "")
                txt_FullInfo.Text = ExceptionToString(ex);
        }

        /// <summary>
        /// Recursive, with the inner exception's report written first under an "(Inner Exception)"
        /// marker, so the deepest cause appears at the top and every level repeats the system info
        /// block.
        /// </summary>
        private string ExceptionToString(Exception objException) {
            var SB = new System.Text.StringBuilder();
            if ((objException.InnerException != null)) {
                SB.Append("(Inner Exception)");
                SB.Append(Environment.NewLine);
                SB.Append(ExceptionToString(objException.InnerException));
                SB.Append(Environment.NewLine);
                SB.Append("(Outer Exception)");
                SB.Append(Environment.NewLine);
            }
            SB.Append(SysInfoToString());
            SB.Append("Exception Source:      ");
            // Each field sits in its own try so a property that throws writes its own error
            // message in that slot and the report carries on.
            try {
                SB.Append(objException.Source);
            } catch (Exception e) {
                SB.Append(e.Message);
            }
            SB.Append(Environment.NewLine);
            SB.Append("Exception Type:        ");
            try {
                SB.Append(objException.GetType().FullName);
            } catch (Exception e) {
                SB.Append(e.Message);
            }
            SB.Append(Environment.NewLine);
            SB.Append("Exception Message:     ");
            try {
                SB.Append(objException.Message);
            } catch (Exception e) {
                SB.Append(e.Message);
            }
            SB.Append(Environment.NewLine);
            SB.Append("Exception Target Site: ");
            try {
                // A null TargetSite throws here, and the catch writes that exception's message in
                // place of the name.
                SB.Append(objException.TargetSite.Name);
            } catch (Exception e) {
                SB.Append(e.Message);
            }
            SB.Append(Environment.NewLine);
            try {
                string strStackTrace = EnhancedStackTrace(new StackTrace(objException, true));
                SB.Append(strStackTrace);
            } catch (Exception e) {
                SB.Append(e.Message);
            }
            SB.Append(Environment.NewLine);

            return SB.ToString();
        }

        private string SysInfoToString() {
            var SB = new System.Text.StringBuilder();
            SB.Append("Date and Time:         ");
            // The time shown is when the report is built, on the first Full Info click, not when
            // the exception was thrown.
            SB.Append(DateTime.Now);
            SB.Append(Environment.NewLine);
            SB.Append("Machine Name:          ");
            try {
                SB.Append(Environment.MachineName);
            } catch (Exception e) {
                SB.Append(e.Message);
            }
            SB.Append(Environment.NewLine);
            SB.Append("Application Domain:    ");
            try {
                SB.Append(AppDomain.CurrentDomain.FriendlyName);
            } catch (Exception e) {
                SB.Append(e.Message);
            }
            SB.Append(Environment.NewLine);
            SB.Append("Assembly Codebase:     ");
            try {
                SB.Append(ParentAssembly().CodeBase);
            } catch (Exception e) {
                SB.Append(e.Message);
            }
            SB.Append(Environment.NewLine);
            SB.Append("Assembly Full Name:    ");
            try {
                SB.Append(ParentAssembly().FullName);
            } catch (Exception e) {
                SB.Append(e.Message);
            }
            SB.Append(Environment.NewLine);
            SB.Append("Assembly Version:      ");
            try {
                SB.Append(ParentAssembly().GetName().Version.ToString());
            } catch (Exception e) {
                SB.Append(e.Message);
            }
            SB.Append(Environment.NewLine);
            SB.Append("Assembly Build Date:   ");
            try {
                SB.Append(AssemblyBuildDate(ParentAssembly()).ToString());
            } catch (Exception e) {
                SB.Append(e.Message);
            }
            SB.Append(Environment.NewLine);
            SB.Append(Environment.NewLine);

            return SB.ToString();
        }

        private string EnhancedStackTrace(StackTrace objStackTrace) {
            var SB = new System.Text.StringBuilder();

            SB.Append(Environment.NewLine);
            SB.Append("---- Stack Trace ----");
            SB.Append(Environment.NewLine);
            for (int i = 0; i < objStackTrace.FrameCount; i++) {
                var objStackFrame = objStackTrace.GetFrame(i);
                var objMethodBase = objStackFrame.GetMethod();
                SB.Append(StackFrameToString(objStackFrame));
            }

            SB.Append(Environment.NewLine);
            return SB.ToString();
        }

        /// <summary>
        /// Lazily caches the entry assembly, falling back to the calling assembly when there is no
        /// entry assembly, so later calls reuse the first result.
        /// </summary>
        private Assembly ParentAssembly() {
            if ((_objParentAssembly == null))
                if ((Assembly.GetEntryAssembly() == null))
                    _objParentAssembly = Assembly.GetCallingAssembly();
                else
                    _objParentAssembly = Assembly.GetEntryAssembly();
            return _objParentAssembly;
        }

        private DateTime AssemblyBuildDate(Assembly objAssembly) {
            DateTime dtBuildDate;
            var objVersion = objAssembly.GetName().Version;
            dtBuildDate = new DateTime(2000, 1, 1).AddDays(objVersion.Build);
            dtBuildDate = dtBuildDate.AddSeconds(objVersion.Revision * 2);
            // One hour is added when daylight saving is in effect now, whatever the build date's
            // own season.
            if (TimeZone.IsDaylightSavingTime(DateTime.Now, TimeZone.CurrentTimeZone.GetDaylightChanges(DateTime.Now.Year))) {
                dtBuildDate = dtBuildDate.AddHours(1);
            }

            // A future date, a Build below 730 or a Revision of 0 makes it fall back to the file's
            // last write time.
            if ((dtBuildDate > DateTime.Now) | (objVersion.Build < 730) | (objVersion.Revision == 0)) {
                dtBuildDate = AssemblyFileTime(objAssembly);
            }
            return dtBuildDate;
        }

        private DateTime AssemblyFileTime(Assembly objAssembly) {
            DateTime d;
            try {
                d = File.GetLastWriteTime(objAssembly.Location);
            } catch (Exception) {
                // An unreadable location yields DateTime.MaxValue instead of an exception.
                d = DateTime.MaxValue;
            }
            return d;
        }

        /// <summary>
        /// Writes one frame as "Namespace.Type.Method(name As Type, ...)" followed by an indented
        /// location line.
        /// </summary>
        private string StackFrameToString(StackFrame sf) {
            var SB = new System.Text.StringBuilder();
            var objMethodBase = sf.GetMethod();
            int intParameter;
            SB.Append("   ");
            SB.Append(objMethodBase.DeclaringType.Namespace);
            SB.Append(".");
            SB.Append(objMethodBase.DeclaringType.Name);
            SB.Append(".");
            SB.Append(objMethodBase.Name);
            SB.Append("(");
            intParameter = 0;
            var objParameters = sf.GetMethod().GetParameters();
            foreach (ParameterInfo objParameter in objParameters) {
                intParameter += 1;
                if ((intParameter > 1))
                    SB.Append(", ");
                SB.Append(objParameter.Name);
                SB.Append(" As ");
                SB.Append(objParameter.ParameterType.Name);
            }
            SB.Append(")");
            SB.Append(Environment.NewLine);
            SB.Append("       ");
            // Without symbol file info the location is the assembly file name and the native
            // offset padded to five digits, e.g. 42 gives "00042".
            if (sf.GetFileName() == null || sf.GetFileName().Length == 0) {
                SB.Append(Path.GetFileName(ParentAssembly().CodeBase));
                SB.Append(": N ");
                SB.Append(string.Format("{0:#00000}", sf.GetNativeOffset()));
            } else {
                SB.Append(Path.GetFileName(sf.GetFileName()));
                SB.Append(": line ");
                SB.Append(string.Format("{0:#0000}", sf.GetFileLineNumber()));
                SB.Append(", col ");
                SB.Append(string.Format("{0:#00}", sf.GetFileColumnNumber()));
                if (sf.GetILOffset() != -1) {
                    SB.Append(", IL ");
                    SB.Append(string.Format("{0:#0000}", sf.GetILOffset()));
                }
            }
            SB.Append(Environment.NewLine);
            return SB.ToString();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the Full Info button to btn_FullInfo_Click and sets the starting client size to
        /// 377 by 168.
        /// </summary>
        private void InitializeComponent() {
            SuspendLayout();
            btn_FullInfo.Click += new EventHandler(btn_FullInfo_Click);
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            ClientSize = new System.Drawing.Size(377, 168);
            Name = "FrmException";
            ResumeLayout(false);
        }
    }
}
