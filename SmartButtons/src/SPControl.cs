/*
 * Hosts a DevExpress layout of buttons, each carrying a CodeInfo in its Tag that is evaluated on
 * click, and stores them either in a SQLite file through StateSaver or in an XML node. Saving goes
 * through GetSettings, which collects the tagged CodeInfo objects and the layout as text. Loading
 * goes through SetSettings, which clears the layout, recreates one button per CodeInfo and then
 * applies the saved layout over them. While SetSettings adds buttons, bManualItemAdd stops
 * layout_ItemAdded from running a padding pass per item, and a single pass runs at the end
 * instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;

using RalveVio;

namespace SmartButtons
{
	public class SPControl : DevExpress.XtraEditors.XtraUserControl
	{
		public SPControl()
		{
			InitializeComponent();

			// The user customization form is replaced by LayoutDesigner, so that form is what
			// opens when the layout is customized.
			layout.RegisterUserCustomizationForm(typeof(LayoutDesigner));
			// Every item added outside SetSettings triggers a padding pass through
			// layout_ItemAdded.
			layout.ItemAdded += new EventHandler(layout_ItemAdded);
		}

		/// <summary>
		/// Native export checked once per button in AddButton; when it returns true the button is
		/// created disabled, and each call needs the DLL to be loadable.
		/// </summary>
		[DllImport("SmartPanelsLib.dll", CallingConvention = CallingConvention.StdCall)]
		public static extern bool LimitedMode();

		// при добавлении элемента в лейаут любому месту, в том числе и нам,
		// делаем обновление лейаута - выравниваем неРегионы и Регионы
		bool bManualItemAdd = false;
		void layout_ItemAdded(object sender, EventArgs e)
		{
			if (!bManualItemAdd)
			{
				UpdateLayout();
			}
		}

		/// <summary>
		/// Groups get zero padding and all other items a padding of 1. BeginUpdate/EndUpdate batch
		/// the changes into one relayout, and finally guarantees EndUpdate even if a setter throws.
		/// </summary>
		public void UpdateLayout()
		{
			layout.BeginUpdate();
			try
			{
				foreach (BaseLayoutItem item in layout.Items)
				{
					if (item is LayoutControlGroup)
						item.Padding = new DevExpress.XtraLayout.Utils.Padding(0);
					else
						// если 0, то соседние кнопки сливаются
						item.Padding = new DevExpress.XtraLayout.Utils.Padding(1);
				}
			}
			finally
			{
				layout.EndUpdate();
			}
		}

		string _dataFileName = null;

		/// <summary>
		/// The path under the common application data folder is built on first use and cached in
		/// _dataFileName.
		/// </summary>
		private string DataFileName
		{
			get
			{
				if (_dataFileName == null)
				{
					_dataFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
						@"MIDEVIA MAP", "SmartPanels", "SmartButtons.sdb");
				}
				return _dataFileName;
			}
		}

		/// <summary>
		/// Returns SaveState's result, which is false when no connection could be opened or the
		/// mutex was not obtained within a minute.
		/// </summary>
		public bool SaveSettings()
		{
			CodeInfo[] cis;
			string s_layout;
			GetSettings(out cis, out s_layout);
			using (StateSaver ss = new StateSaver(DataFileName))
			{
				return ss.SaveState(cis, s_layout);
			}
		}

		public void SaveSettings(System.Xml.XmlNode nd)
		{
			if (nd == null) return;

			CodeInfo[] cis;
			string s_layout;
			GetSettings(out cis, out s_layout);

			string s_cis;
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(cis.GetType());
			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter(sb);
			// The table with one empty qualified name stops the serializer from adding namespace
			// declarations to the root element.
			ser.Serialize(sw, cis, new System.Xml.Serialization.XmlSerializerNamespaces(
				new System.Xml.XmlQualifiedName[] { new System.Xml.XmlQualifiedName(string.Empty) }));
			s_cis = sb.ToString();
			// Drops everything up to and including the closing ?> of the XML declaration, so the
			// text can be assigned as an element's InnerXml.
			s_cis = s_cis.Remove(0, s_cis.IndexOf("?>") + 2);

			Utils.MakeNode(nd, "Controls").InnerXml = s_cis;
			Utils.MakeNode(nd, "Layout").InnerXml = s_layout;
		}

		/// <summary>
		/// Заполнение из хранилища
		/// </summary>
		public void LoadSettings()
		{
			CodeInfo[] cis;
			string s_layout;
			// If LoadState returns false the current layout stays as it is; a successful load of
			// an empty table reaches SetSettings, which clears the layout.
			using (StateSaver ss = new StateSaver(DataFileName))
			{
				if (ss.LoadState(out cis, out s_layout))
				{
					SetSettings(cis, s_layout);
				}
			}

		}

		public void LoadSettings(System.Xml.XmlNode nd)
		{
			if (nd == null) return;

			System.Xml.XmlNode cind = null;
			cind = Utils.MakeNode(nd, "Controls");
			string s_cis = null;
			if (cind != null)
				s_cis = cind.InnerXml;
			cind = Utils.MakeNode(nd, "Layout");
			string s_layout = null;
			if (cind != null)
				s_layout = cind.InnerXml;

			// Nothing changes unless both the Controls and the Layout text are non-blank.
			if (!string.IsNullOrWhiteSpace(s_cis) && !string.IsNullOrWhiteSpace(s_layout))
			{
				CodeInfo[] cis;
				StringReader sr = new StringReader(s_cis);
				// Uses the same CodeInfo[] type as SaveSettings(XmlNode), so the root element
				// written there is the one expected here.
				System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(CodeInfo[]));
				cis = (CodeInfo[])ser.Deserialize(sr);

				SetSettings(cis, s_layout);
			}
		}

		public void ClearLayout()
		{
			// Hidden items are copied to a list first, because restoring each one changes
			// HiddenItems, which must not be modified while it is being enumerated.
			List<BaseLayoutItem> hidden_items = new List<BaseLayoutItem>();
			foreach (object item in layout.HiddenItems)
				hidden_items.Add(item as BaseLayoutItem);

			foreach (BaseLayoutItem item in hidden_items)
				item.RestoreFromCustomization();

			layout.Clear(true, true);
		}

		/// <summary>
		/// The CodeInfo goes into Tag, where btn_Click and GetSettings look for it; the button name
		/// becomes the layout item name.
		/// </summary>
		internal LayoutControlItem AddButton(LayoutControlGroup parent, CodeInfo ci)
		{
			SimpleButton btn = new SimpleButton()
			{
				Name = ci.ButtonName
				, AllowFocus = false
				, Tag = ci
			};
			if (LimitedMode())
				btn.Enabled = false;

			ApplyBtnPattern(btn, ci.ButtonText, ci.Img, ci.BtnPattern);

			btn.Click += new EventHandler(btn_Click);
			return AddControl(parent, ci.ButtonName, btn);
		}
		/// <summary>
		/// Image shows the image alone; the four Image…Text patterns put it left, right, above or
		/// below the text; any other value shows text only and drops the image.
		/// </summary>
		internal static void ApplyBtnPattern(SimpleButton btn, string text, Image img, CodeInfo.ButtonPattern pattern)
		{
			switch (pattern)
			{
				case CodeInfo.ButtonPattern.Image:
					btn.Text = "";
					btn.Image = img;
					btn.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
					break;
				case CodeInfo.ButtonPattern.ImageBeforeText:
					btn.Text = text;
					btn.Image = img;
					btn.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
					break;
				case CodeInfo.ButtonPattern.ImageAfterText:
					btn.Text = text;
					btn.Image = img;
					btn.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleRight;
					break;
				case CodeInfo.ButtonPattern.ImageAboveText:
					btn.Text = text;
					btn.Image = img;
					btn.ImageLocation = DevExpress.XtraEditors.ImageLocation.TopCenter;
					break;
				case CodeInfo.ButtonPattern.ImageBelowText:
					btn.Text = text;
					btn.Image = img;
					btn.ImageLocation = DevExpress.XtraEditors.ImageLocation.BottomCenter;
					break;
				default:
					btn.Text = text;
					btn.Image = null;
					btn.ImageLocation = DevExpress.XtraEditors.ImageLocation.Default;
					break;
			}
		}

		/// <summary>
		/// A named control is required because the item takes its name. A null parent falls back to
		/// the root group, and empty text falls back to the control name. TextVisible is false, so
		/// the item text is not drawn next to the button.
		/// </summary>
		LayoutControlItem AddControl(LayoutControlGroup parent, string text, Control ctrl)
		{
			if (string.IsNullOrEmpty(ctrl.Name))
				throw new InvalidOperationException("Control must have a name.");

			if (parent == null)
				parent = layout.Root;

			LayoutControlItem lci = new LayoutControlItem(layout, ctrl)
			{Name = ctrl.Name, TextVisible = false};

			if (string.IsNullOrEmpty(text))
				lci.Text = ctrl.Name;
			else
				lci.Text = text;

			parent.AddItem(lci);

			return lci;
		}

		void btn_Click(object sender, EventArgs e)
		{
			SimpleButton btn = (SimpleButton)sender;
			// A button without a CodeInfo tag does nothing when clicked.
			if (btn.Tag != null && btn.Tag is CodeInfo)
				(btn.Tag as CodeInfo).Eval(false);
		}

		private void GetSettings(out CodeInfo[] cis, out string s_layout)
		{
			List<CodeInfo> lci = new List<CodeInfo>();
			// Only layout items whose control is tagged with a CodeInfo contribute, in
			// layout.Items order.
			foreach (BaseLayoutItem item in layout.Items)
			{
				if (item is LayoutControlItem)
					if ((item as LayoutControlItem).Control != null)
						if ((item as LayoutControlItem).Control.Tag is CodeInfo)
							lci.Add((item as LayoutControlItem).Control.Tag as CodeInfo);
			}
			cis = lci.ToArray();

			using (MemoryStream ms = new MemoryStream())
			{
				layout.SaveLayoutToStream(ms);
				using (StreamReader sr = new StreamReader(ms))
				{
					// SaveLayoutToStream leaves the position at the end, so the stream is rewound;
					// otherwise ReadToEnd would return an empty string.
					sr.BaseStream.Position = 0;
					s_layout = sr.ReadToEnd();
				}
			}
		}

		private void SetSettings(CodeInfo[] cis, string s_layout)
		{
			// A null or empty list or a blank layout clears everything instead of restoring.
			if (cis == null || cis.Length == 0 || string.IsNullOrWhiteSpace(s_layout))
			{
				ClearLayout();
				return;
			}

			layout.BeginUpdate();
			try
			{
				CodeInfo[] cis_old;
				string s_layout_old;

				// A snapshot of the current state lets a failed restore roll back to it.
				GetSettings(out cis_old, out s_layout_old);

				ClearLayout();

				bManualItemAdd = true;
				try
				{
					foreach (CodeInfo ci in cis)
					{
						AddButton(layout.Root, ci);
					}

					// The buttons are added first, and the saved layout is then applied over them.
					using (MemoryStream ms = new MemoryStream())
					{
						using (StreamWriter sw = new StreamWriter(ms))
						{
							sw.Write(s_layout);
							sw.Flush();

							ms.Position = 0;

							layout.RestoreLayoutFromStream(ms);
						}
					}
				}
				catch
				{
					// On failure the old state is reapplied by a recursive call. An empty snapshot
					// makes that call clear the layout, and if it throws, the layout is cleared
					// here.
					try
					{
						SetSettings(cis_old, s_layout_old);
					}
					catch
					{
						ClearLayout();
					}
				}

				// A single padding pass covers every item added while bManualItemAdd was set.
				UpdateLayout();
			}
			finally
			{
				layout.EndUpdate();
				bManualItemAdd = false;
			}
		}

		private void layout_PopupMenuShowing(object sender, DevExpress.XtraLayout.PopupMenuShowingEventArgs e)
		{
			// The first menu entry is renamed only while the customization form is absent or
			// hidden.
			if (!(sender is LayoutControl) || e.Menu.Items.Count < 1)
				return;
			if ((sender as LayoutControl).CustomizationForm == null ||
				!(sender as LayoutControl).CustomizationForm.Visible)
				e.Menu.Items[0].Caption = "Настроить инструменты";
		}

		private System.ComponentModel.IContainer components = null;
		private LayoutControl layout;
		private LayoutControlGroup layoutControlGroup1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The layout fills the control, and its root group has no borders and a padding of 3; the
		/// popup menu handler is wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.layout = new LayoutControl();
			this.layoutControlGroup1 = new LayoutControlGroup();
			((ISupportInitialize)(this.layout)).BeginInit();
			((ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
			this.SuspendLayout();
			// 
			// layout
			// 
			this.layout.Dock = DockStyle.Fill;
			this.layout.Location = new Point(0, 0);
			this.layout.Name = "layout";
			this.layout.Root = this.layoutControlGroup1;
			this.layout.Size = new Size(614, 474);
			this.layout.TabIndex = 0;
			this.layout.Text = "layoutControl1";
			this.layout.PopupMenuShowing += new DevExpress.XtraLayout.PopupMenuShowingEventHandler(this.layout_PopupMenuShowing);
			// 
			// layoutControlGroup1
			// 
			this.layoutControlGroup1.CustomizationFormText = "Инструменты";
			this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			this.layoutControlGroup1.GroupBordersVisible = false;
			this.layoutControlGroup1.Location = new Point(0, 0);
			this.layoutControlGroup1.Name = "layoutControlGroup1";
			this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 3, 3, 3);
			this.layoutControlGroup1.Size = new Size(614, 474);
			this.layoutControlGroup1.Text = "layoutControlGroup1";
			this.layoutControlGroup1.TextVisible = false;
			// 
			// SPControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.layout);
			this.Name = "SPControl";
			this.Size = new Size(614, 474);
			((ISupportInitialize)(this.layout)).EndInit();
			((ISupportInitialize)(this.layoutControlGroup1)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
