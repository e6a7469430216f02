/*
 * Lets the user create or edit a button, described by a CodeInfo. The first constructor fills in
 * defaults: the first unused ButtonN name, the Tools.Run class and method, and a code template.
 * The second constructor runs the first, then overwrites those defaults with an existing CodeInfo.
 * Check compiles the code through CodeGenerator and lists its diagnostics. OK validates the inputs
 * and builds a new CodeInfo, carrying the old compiled Assembly over only when the code text is
 * unchanged. The chosen image is held in _img until then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraEditors;

namespace SmartButtons
{
	/// <summary>
	/// Свойства кнопки: имя (уникальное среди ids), текст, класс и метод, код C#, картинка и вид.
	/// По OK новая кнопка в CodeInfo; скомпилированная сборка сохраняется, если код не менялся.
	/// </summary>
	public class FrmButtonProps : XtraForm
	{
		/// <summary>
		/// The template's class and method match the defaults Tools and Run; the doubled quotes in
		/// this verbatim string become single quotes.
		/// </summary>
		const string codeTemplate =
@"using System;
using System.Windows.Forms;
using RalveVio;

public static class Tools
{
	public static void Run()
	{
		// код кнопки, например: MiHost.MB.EvalCommand(""Run Menu Command 304"");
	}
}
";
		List<string> _ids;
		CodeInfo _old;
		Image _img;

		public CodeInfo CodeInfo { get; private set; }

		public FrmButtonProps(List<string> ids)
		{
			InitializeComponent();
			_ids = ids ?? new List<string>();
			// Finds the first free number: with ids Button1 and Button2 taken, n becomes 3, giving
			// "Button3" and "Кнопка 3".
			int n = 1;
			while (_ids.Contains("Button" + n)) n++;
			txt_Name.Text = "Button" + n;
			txt_Text.Text = "Кнопка " + n;
			txt_Class.Text = "Tools";
			txt_Method.Text = "Run";
			txt_Code.Text = codeTemplate;
			// The combo box index is cast to and from ButtonPattern, so the item order in
			// InitializeComponent must follow the enum's order.
			cmb_Pattern.SelectedIndex = (int)CodeInfo.ButtonPattern.Text;
		}

		/// <summary>
		/// The defaults from the other constructor are set first and then overwritten; _ids is used
		/// as passed.
		/// </summary>
		public FrmButtonProps(CodeInfo ci, List<string> ids)
			: this(ids)
		{
			_old = ci;
			txt_Name.Text = ci.ButtonName;
			txt_Text.Text = ci.ButtonText;
			txt_Class.Text = ci.ClassName;
			txt_Method.Text = ci.MethodName;
			txt_Code.Text = ci.Code;
			SetImage(ci.Img);
			cmb_Pattern.SelectedIndex = (int)ci.BtnPattern;
		}

		void SetImage(Image img)
		{
			_img = img;
			pic.Image = img;
		}

		void btn_Image_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog d = new OpenFileDialog() { Filter = "Картинки|*.png;*.bmp;*.gif;*.jpg;*.ico|Все файлы|*.*" })
			{
				if (d.ShowDialog(this) != DialogResult.OK) return;
				try
				{
					// If the file cannot be loaded as an image, the error is shown and the
					// previous image stays.
					SetImage(new Bitmap(d.FileName));
				}
				catch (Exception ex)
				{
					XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		void btn_Check_Click(object sender, EventArgs e)
		{
			try
			{
				var res = CodeGenerator.Compile(txt_Code.Text);
				// Errors also holds warnings. With only warnings, Count is nonzero but HasErrors
				// is false, so the list is shown with the Information icon.
				string msg = res.Errors.Count == 0 ? "Ошибок нет" :
					string.Join("\n", res.Errors.Cast<System.CodeDom.Compiler.CompilerError>().Select(er => string.Format("({0},{1}) {2}", er.Line, er.Column, er.ErrorText)));
				XtraMessageBox.Show(this, msg, Text, MessageBoxButtons.OK, res.Errors.HasErrors ? MessageBoxIcon.Error : MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Имя не пустое и не занято; класс, метод и код заданы.
		/// </summary>
		void btn_OK_Click(object sender, EventArgs e)
		{
			string err = null;
			// The name is trimmed before checks and storage; the button text is kept as typed.
			string name = txt_Name.Text.Trim();
			if (name == "") err = "Не задано имя кнопки";
			else if (_ids.Contains(name)) err = "Кнопка с таким именем уже есть";
			else if (txt_Class.Text.Trim() == "" || txt_Method.Text.Trim() == "") err = "Не заданы класс и метод";
			else if (string.IsNullOrWhiteSpace(txt_Code.Text)) err = "Нет кода";
			if (err != null)
			{
				XtraMessageBox.Show(this, err, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The assembly is reused only in edit mode when the code text is exactly equal; any
			// change to the code passes null.
			CodeInfo = new CodeInfo(name, txt_Text.Text, txt_Class.Text.Trim(), txt_Method.Text.Trim(), txt_Code.Text,
				_old != null && _old.Code == txt_Code.Text ? _old.Assembly : null, _img, (CodeInfo.ButtonPattern)cmb_Pattern.SelectedIndex);
			DialogResult = DialogResult.OK;
		}

		private IContainer components = null;
		private LabelControl lbl_Name, lbl_Text, lbl_Class, lbl_Method, lbl_Pattern;
		private TextEdit txt_Name, txt_Text, txt_Class, txt_Method;
		private MemoEdit txt_Code;
		private ComboBox cmb_Pattern;
		private PictureBox pic;
		private SimpleButton btn_Image, btn_NoImage, btn_Check, btn_OK, btn_Cancel;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// AcceptButton is left null, so pressing Enter, for example inside the code box, does not
		/// press OK.
		/// </summary>
		private void InitializeComponent()
		{
			this.lbl_Name = new LabelControl() { Text = "Имя", Location = new Point(8, 11), AutoSize = true };
			this.txt_Name = new TextEdit() { Name = "txt_Name", Location = new Point(70, 8), Size = new Size(170, 20) };
			this.lbl_Text = new LabelControl() { Text = "Текст", Location = new Point(250, 11), AutoSize = true };
			this.txt_Text = new TextEdit() { Name = "txt_Text", Location = new Point(300, 8), Size = new Size(272, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
			this.lbl_Class = new LabelControl() { Text = "Класс", Location = new Point(8, 37), AutoSize = true };
			this.txt_Class = new TextEdit() { Name = "txt_Class", Location = new Point(70, 34), Size = new Size(170, 20) };
			this.lbl_Method = new LabelControl() { Text = "Метод", Location = new Point(250, 37), AutoSize = true };
			this.txt_Method = new TextEdit() { Name = "txt_Method", Location = new Point(300, 34), Size = new Size(170, 20) };
			this.lbl_Pattern = new LabelControl() { Text = "Вид", Location = new Point(8, 63), AutoSize = true };
			this.cmb_Pattern = new ComboBox() { Name = "cmb_Pattern", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(70, 60), Size = new Size(170, 21) };
			this.cmb_Pattern.Items.AddRange(new object[] { "Текст", "Картинка", "Картинка слева", "Картинка справа", "Картинка сверху", "Картинка снизу" });
			this.pic = new PictureBox() { Location = new Point(250, 58), Size = new Size(24, 24), SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle };
			this.btn_Image = new SimpleButton() { Text = "Картинка...", Location = new Point(280, 59), Size = new Size(90, 23) };
			this.btn_NoImage = new SimpleButton() { Text = "Убрать", Location = new Point(374, 59), Size = new Size(70, 23) };
			this.txt_Code = new MemoEdit() { Name = "txt_Code", Location = new Point(8, 88), Size = new Size(564, 300), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, Font = new Font(FontFamily.GenericMonospace, 9f), AcceptsTab = true, WordWrap = false };
			this.txt_Code.Properties.ScrollBars = ScrollBars.Both;
			this.btn_Check = new SimpleButton() { Text = "Проверить", Location = new Point(8, 396), Size = new Size(90, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
			this.btn_OK = new SimpleButton() { Text = "OK", Location = new Point(416, 396), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
			this.btn_Cancel = new SimpleButton() { Text = "Отмена", Location = new Point(497, 396), Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel };
			this.btn_Image.Click += new EventHandler(btn_Image_Click);
			this.btn_NoImage.Click += (s, e) => SetImage(null);
			this.btn_Check.Click += new EventHandler(btn_Check_Click);
			this.btn_OK.Click += new EventHandler(btn_OK_Click);
			this.SuspendLayout();
			this.Controls.AddRange(new Control[] { lbl_Name, txt_Name, lbl_Text, txt_Text, lbl_Class, txt_Class, lbl_Method, txt_Method,
				lbl_Pattern, cmb_Pattern, pic, btn_Image, btn_NoImage, txt_Code, btn_Check, btn_OK, btn_Cancel });
			this.AcceptButton = null;
			this.CancelButton = this.btn_Cancel;
			this.ClientSize = new Size(580, 427);
			this.MinimumSize = new Size(500, 300);
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Свойства кнопки";
			this.ResumeLayout(false);
		}
	}
}
