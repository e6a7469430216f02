/*
 * Turns two SQLite files into map workspaces stored through the host's map manager. The user picks
 * a maps file, a groups file and a folder name, and Apply stays disabled until all three are
 * non-blank. On Apply it creates a top-level folder and reads a case-insensitive table-name→(group
 * id, title) lookup from GROUPS. It also loads group XML blobs from the host database and reads
 * folders, maps, layers, conditions and map-layer links into DS_MAPS. Each source folder becomes a
 * subfolder, and each map becomes one script: one rewritten group text per map layer (via
 * GetGroupText), joined and closed with zoom/redraw commands. Any exception aborts the run and is
 * shown in a message box, and entries inserted before it are kept.
 */
#region Usings
using MapMngr;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using DevExpress.XtraEditors;
using System.IO;
#endregion


namespace BRIBEZO.GenerateMaps {
    public class FrmGenerateMaps : XtraForm {
        /// <summary>
        /// Strips leading whitespace; static and compiled, so every GetGroupText call shares one
        /// instance.
        /// </summary>
        static readonly Regex rxLTrim = new Regex(@"^\s+", RegexOptions.Compiled);

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.ButtonEdit txt_file;
        private System.Windows.Forms.OpenFileDialog ofd_file;
        private DevExpress.XtraEditors.TextEdit txt_FolderName;
        private DevExpress.XtraEditors.SimpleButton btn_Apply;
        private DevExpress.XtraEditors.ButtonEdit txt_group;

        public FrmGenerateMaps () {
            InitializeComponent();
            // Both browse buttons share one OpenFileDialog filtered to *.sqlite; cancelling leaves
            // the current value unchanged.
            txt_file.ButtonClick += (s, e) => { if (ofd_file.ShowDialog(this) == DialogResult.OK) { txt_file.EditValue = ofd_file.FileName; } };
            txt_group.ButtonClick += (s, e) => { if (ofd_file.ShowDialog(this) == DialogResult.OK) { txt_group.EditValue = ofd_file.FileName; } };
            // Any change to one of the three inputs re-evaluates whether Apply may run.
            txt_file.TextChanged += (s, e) => DoVisible();
            txt_group.TextChanged += (s, e) => DoVisible();
            txt_FolderName.TextChanged += (s, e) => DoVisible();
            btn_Apply.Click += btn_Apply_Click;
        }

        /// <summary>
        /// Enables Apply only when file, group file and folder name are all non-blank. The handlers
        /// are attached after InitializeComponent fills in the prefilled values, so this first runs
        /// on the first edit; until then the designer's disabled state holds.
        /// </summary>
        void DoVisible () {
            if (string.IsNullOrWhiteSpace(txt_file.Text) || string.IsNullOrWhiteSpace(txt_group.Text) || string.IsNullOrWhiteSpace(txt_FolderName.Text)) {
                btn_Apply.Enabled = false;
            } else {
                btn_Apply.Enabled = true;
            }
        }

        /// <summary>
        /// The order is fixed: create the top folder, build both group lookups, load the maps file,
        /// then insert one subfolder per folder and one workspace per map. If GetMiFolder returns
        /// null because the host connection is not open, the Insert call throws and the catch below
        /// reports it.
        /// </summary>
        void btn_Apply_Click (object sender, EventArgs e) {
            try {
                MiFolder mio = GetMiFolder();
                // Inserted with -1 as parent; a negative returned id ends the run silently without
                // any message.
                int GroupId = mio.Insert(-1, txt_FolderName.Text);
                if (GroupId < 0) {
                    return;
                }
                SQLiteConnectionStringBuilder cb = new SQLiteConnectionStringBuilder();
                cb.DataSource = txt_group.Text;
                // With FailIfMissing, a wrong path makes Open throw instead of creating an empty
                // database file.
                cb.FailIfMissing = true;
                DataTable dtLinks = new DataTable();
                string connectionString = string.Format("{0};UseFdoMetadata=TRUE;SCROLL=NO;foreign keys=true", cb.ConnectionString);
                using (SQLiteConnection cn = new SQLiteConnection(connectionString)) {
                    cn.Open();
                    // Pre-declared columns fix the types of ID_GROUP and TABLENAM; TITLE is added
                    // by Load from the reader's schema.
                    dtLinks.Columns.Add("ID_GROUP", typeof(int));
                    dtLinks.Columns.Add("TABLENAM", typeof(string));
                    SQLiteCommand cm = new SQLiteCommand("SELECT ID_GROUP, TABLENAM, TITLE FROM GROUPS", cn);
                    using (SQLiteDataReader rd = cm.ExecuteReader()) {
                        dtLinks.Load(rd);
                    }
                }
                // Case-insensitive keys, so "Roads" and "ROADS" hit the same entry; duplicate
                // TABLENAM values (ignoring case) make ToDictionary throw.
                var link = dtLinks
                    .AsEnumerable()
                    .ToDictionary(dr => dr["TABLENAM"].ToString(), dr => Tuple.Create(Convert.ToInt32(dr["ID_GROUP"]), dr["TITLE"].ToString()), StringComparer.InvariantCultureIgnoreCase);

                // Group workspaces live in the host database; column B holds each group's XML as
                // bytes.
                DbCommand dbc = RalveVio.MiHost.DBConnection.CreateCommand("SELECT ID_ITEM, B FROM \"MAPMNGR_XWOR\" WHERE ISGROUP=1");
                DataTable dtGroups = new DataTable();

                using (DbDataReader rd = dbc.ExecuteReader()) {
                    dtGroups.Load(rd);
                }
                // Keys are ID_ITEM, which must match ID_GROUP from the groups file. A null B
                // becomes a null array through "as", and the MemoryStream constructor then throws.
                var groups = dtGroups
                    .AsEnumerable()
                    .ToDictionary(dr => Convert.ToInt32(dr["ID_ITEM"]), dr => {
                        XmlDocument doc = new XmlDocument();
                        using (MemoryStream ms = new MemoryStream(dr["B"] as byte[])) {
                            doc.Load(ms);
                        }
                        return doc;
                    });

                // Typed dataset whose relations drive the nested loops below; parent tables are
                // loaded before the tables whose rows reference them.
                DS_MAPS dsMaps = new DS_MAPS();
                cb = new SQLiteConnectionStringBuilder();
                cb.DataSource = txt_file.Text;
                cb.FailIfMissing = true;
                connectionString = string.Format("{0};UseFdoMetadata=TRUE;SCROLL=NO;foreign keys=true", cb.ConnectionString);
                using (SQLiteConnection cn = new SQLiteConnection(connectionString)) {
                    cn.Open();
                    SQLiteCommand cm = new SQLiteCommand("SELECT ID_FOLDER, NAM FROM FOLDERS", cn);
                    using (SQLiteDataReader rd = cm.ExecuteReader()) {
                        dsMaps.FOLDERS.Load(rd);
                    }
                    cm = new SQLiteCommand("SELECT ID_MAP, ID_FOLDER, NUM, NAM FROM MAPS", cn);
                    using (SQLiteDataReader rd = cm.ExecuteReader()) {
                        dsMaps.MAPS.Load(rd);
                    }
                    cm = new SQLiteCommand("SELECT ID_LAYER, NAM, TABLENAM FROM LAYERS", cn);
                    using (SQLiteDataReader rd = cm.ExecuteReader()) {
                        dsMaps.LAYERS.Load(rd);
                    }
                    cm = new SQLiteCommand("SELECT ID_COND, ID_LAYER, FIELDNAM, CONDVAL FROM CONDS", cn);
                    using (SQLiteDataReader rd = cm.ExecuteReader()) {
                        dsMaps.CONDS.Load(rd);
                    }
                    cm = new SQLiteCommand("SELECT ID_MAPLAYER, ID_MAP, ID_LAYER FROM MAPLAYERS", cn);
                    using (SQLiteDataReader rd = cm.ExecuteReader()) {
                        dsMaps.MAPLAYERS.Load(rd);
                    }
                }
                // Each source folder becomes a child of GroupId; a negative id stops the run,
                // keeping everything already inserted.
                foreach (DS_MAPS.FOLDERSRow trFold in dsMaps.FOLDERS) {
                    int folderId = mio.Insert(GroupId, trFold["NAM"] as string);
                    if (folderId < 0) {
                        return;
                    }
                    foreach (DS_MAPS.MAPSRow trMaps in trFold.GetMAPSRows()) {
                        // Per-map layer counter, pre-incremented, so the first layer gets 1. Layer
                        // 1 opens the map window, and later layers are added to it.
                        int ln = 0;
                        // string.Join enumerates the lazy Select at once, so ln advances in
                        // MAPLAYERS row order and any throw inside the lambda leaves this map
                        // uninserted.
                        string vText =
                            string.Join(Environment.NewLine, trMaps.GetMAPLAYERSRows().Select(ml => {
                                DS_MAPS.LAYERSRow layer = ml.LAYERSRow;
                                Tuple<int, string> group = null;
                                // A layer table named "public" (any case) with no entry of its own
                                // falls back to the "PublicPlace" entry; any other unknown table
                                // aborts the whole run.
                                if (!link.ContainsKey(layer.TABLENAM)) {
                                    if (StringComparer.InvariantCultureIgnoreCase.Compare(layer.TABLENAM, "public") == 0) {
                                        group = link["PublicPlace"];
                                    } else {
                                        throw new Exception(@"Не найдена таблица " + layer.TABLENAM);
                                    }
                                }
                                if (group == null) {
                                    group = link[layer.TABLENAM];
                                }
                                // Throws KeyNotFoundException when the host database has no group
                                // item with the linked id.
                                XmlDocument xmlWor = groups[group.Item1];
                                // Conditions are grouped by field, in order of first appearance,
                                // and values are inserted verbatim. For example, ZONE=1, ZONE=2,
                                // KIND=3 gives "ZONE in (1, 2) and KIND in (3)"; a layer without
                                // conditions gives an empty string.
                                string strFilter = string.Join(" and ", layer.GetCONDSRows()
                                    .GroupBy(c => c.FIELDNAM)
                                    .Select(g => string.Format(@"{0} in ({1})", g.Key, string.Join(", ", g.Select(r => r.CONDVAL)))));
                                string strCommand = null;
                                if (!string.IsNullOrWhiteSpace(strFilter)) {
                                    // The doubled braces survive this Format as a literal {0},
                                    // which GetGroupText later fills with the table reference,
                                    // e.g. "SELECT * FROM {0} WHERE ZONE in (1, 2)".
                                    strCommand = string.Format(@"SELECT * FROM {{0}} WHERE {0}", strFilter);
                                }
                                // A null or blank result means the group text did not have the
                                // shape GetGroupText expects.
                                string wText = GetGroupText(xmlWor, strCommand, ++ln, group.Item2);
                                if (string.IsNullOrWhiteSpace(wText)) {
                                    throw new Exception("Некорректная группа");
                                }
                                return wText;
                            }
                          )
                        );

                        // Appended once per map, after all layer texts.
                        vText = vText + Environment.NewLine + "Set Map Zoom Entire";
                        vText = vText + Environment.NewLine + "Set Map Redraw On";

                        // Wraps the script as WORX/XWOR text, the same shape GetGroupText reads
                        // from group documents.
                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml("<?xml version='1.0' ?><WORX></WORX>");
                        XmlElement xmlRoot = doc.DocumentElement;
                        XmlElement xmlWOR = doc.CreateElement("XWOR");
                        xmlWOR.AppendChild(doc.CreateTextNode(vText));
                        xmlRoot.AppendChild(xmlWOR);

                        // A new MiWor for each map; it is null when the host is not connected or
                        // MiConnection is negative, and the call then throws into the catch.
                        MiWor mwr = GetMiWor();
                        mwr.InsertXWor(folderId, trMaps.NAM, doc, false);
                    }
                }

            } catch (Exception ex) {
                // Shows the full exception text, including the stack trace.
                XtraMessageBox.Show(this, ex.ToString(), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Rewrites one group's workspace text for use as a map layer. The text must hold exactly
        /// four lone % markers forming two commands: the first starting "lnk=" with digits, the
        /// second starting "openmap". Otherwise it returns null. The second command is replaced by
        /// a select into a numbered alias plus a map/addmap command; text before and after it is
        /// kept unchanged.
        /// </summary>
        string GetGroupText (XmlDocument doc, string sql, int ln, string title) {
            XmlElement xmlWOR = doc.DocumentElement[@"XWOR"];
            if (xmlWOR == null) return null;
            string text = xmlWOR.FirstChild.Value;
            // The lookarounds skip doubled "%%", so only single % characters count as command
            // delimiters.
            Regex rxPts = new Regex(@"(?<!%)%(?!%)");
            var mtPts = rxPts.Matches(text);
            if (mtPts.Count % 2 > 0) return null;
            // Exactly two %...% commands are accepted; zero, two or six markers all return null.
            if (mtPts.Count != 4) return null;
            string p0 = text.Substring(mtPts[0].Index + 1, mtPts[1].Index - mtPts[0].Index - 1);
            // First whitespace-free token of the first command, lowercased, so "LNK=12" is matched
            // too.
            string cmd0 = Regex.Match(p0, @"\S*").Value.ToLower();
            if (!cmd0.StartsWith("lnk=")) return null;
            p0 = p0.Remove(0, cmd0.Length);
            p0 = rxLTrim.Replace(p0, "");
            // The first run of digits in the token is the link code, e.g. "lnk=12" gives 12; a
            // digit run too long for int makes int.Parse throw.
            Match mt0 = Regex.Match(cmd0, @"\d+", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
            if (!mt0.Success) {
                return null;
            }
            int lnkCode = int.Parse(mt0.Value);
            // Content between the third and fourth markers; this command is dropped from the
            // output.
            p0 = text.Substring(mtPts[2].Index + 1, mtPts[3].Index - mtPts[2].Index - 1);
            cmd0 = Regex.Match(p0, @"\S*").Value.ToLower();
            if (!cmd0.StartsWith("openmap")) {
                return null;
            }
            // With no conditions every row of the linked table is selected.
            if (string.IsNullOrWhiteSpace(sql)) sql = "Select * from {0}";

            // Example with lnkCode 12, ln 1, title "Land use, zones" and null sql: after the kept
            // prefix comes "%Select * from #i12# Into #=1,"Land_use _zones"# Noselect%". Then,
            // each on a new line, come "%map #l1# MAX%" and "Set Map Redraw Off", followed by the
            // text after the fourth marker. For ln 2 the second command is "%addmap Layer #l2#%"
            // and no redraw line is added.
            return text.Substring(0, mtPts[2].Index) +
                string.Format(@"%{0} Into #={1},""{2}""# Noselect%", string.Format(sql, string.Format("#i{0}#", lnkCode)), ln, title.Replace(" ", "_").Replace(",", " ")) +
                string.Format("{0}%{1} #l{2}#{3}%", Environment.NewLine, ln == 1 ? "map" : "addmap Layer", ln, ln == 1 ? " MAX" : "") +
                (ln == 1 ? string.Format("{0}Set Map Redraw Off", Environment.NewLine) : "") +
                text.Substring(mtPts[3].Index + 1);
        }
        /// <summary>
        /// True only when the host database connection exists and is Open.
        /// </summary>
        bool Connected { get { return (RalveVio.MiHost.DBConnection == null || RalveVio.MiHost.DBConnection.State != System.Data.ConnectionState.Open) ? false : true; } }
        /// <summary>
        /// Returns null when the host database is not connected.
        /// </summary>
        private MiFolder GetMiFolder () {
            if (!Connected) {
                return null;
            }
            return new MiFolder(RalveVio.MiHost.MainHandle);
        }
        /// <summary>
        /// Needs both an open host database and a non-negative MiConnection; returns null
        /// otherwise.
        /// </summary>
        private MiTab GetMiTab () {
            if (!Connected) {
                return null;
            }
            int cn = RalveVio.MiHost.MiConnection;
            if (cn < 0) {
                return null;
            }
            return new MiTab(RalveVio.MiHost.MainHandle, cn);
        }
        /// <summary>
        /// Same preconditions as GetMiTab; the returned object writes the generated workspaces.
        /// </summary>
        private MiWor GetMiWor () {
            if (!Connected) {
                return null;
            }
            int cn = RalveVio.MiHost.MiConnection;
            if (cn < 0) {
                return null;
            }
            return new MiWor(RalveVio.MiHost.MainHandle, cn);
        }

        /// <summary>
        /// Disposes designer components before the base form.
        /// </summary>
        protected override void Dispose (bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: three inputs with labels and the Apply button, with the paths and
        /// folder name prefilled.
        /// </summary>
        private void InitializeComponent () {
            txt_file = new DevExpress.XtraEditors.ButtonEdit();
            ofd_file = new System.Windows.Forms.OpenFileDialog();
            txt_FolderName = new DevExpress.XtraEditors.TextEdit();
            btn_Apply = new DevExpress.XtraEditors.SimpleButton();
            txt_group = new DevExpress.XtraEditors.ButtonEdit();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            DevExpress.XtraEditors.LabelControl labelControl1 = new DevExpress.XtraEditors.LabelControl();
            DevExpress.XtraEditors.LabelControl labelControl2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(txt_file.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txt_FolderName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(txt_group.Properties)).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(9, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(83, 13);
            label1.TabIndex = 0;
            label1.Text = "Файл настроек";
            // 
            // labelControl1
            // 
            labelControl1.Location = new System.Drawing.Point(12, 102);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new System.Drawing.Size(52, 13);
            labelControl1.TabIndex = 4;
            labelControl1.Text = "Имя папки";
            // 
            // labelControl2
            // 
            labelControl2.Location = new System.Drawing.Point(12, 56);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new System.Drawing.Size(58, 13);
            labelControl2.TabIndex = 2;
            labelControl2.Text = "Файл групп";
            // 
            // txt_file
            // 
            txt_file.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txt_file.EditValue = "C:\\Work\\IXREFEN\\DB\\Карты.sqlite";
            txt_file.Location = new System.Drawing.Point(12, 29);
            txt_file.Name = "txt_file";
            txt_file.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            txt_file.Properties.ValidateOnEnterKey = true;
            txt_file.Size = new System.Drawing.Size(436, 20);
            txt_file.TabIndex = 1;
            // 
            // ofd_file
            // 
            ofd_file.Filter = "Файл SQLite|*.sqlite";
            // 
            // txt_FolderName
            // 
            txt_FolderName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txt_FolderName.EditValue = "Карты Террпланирования";
            txt_FolderName.Location = new System.Drawing.Point(12, 121);
            txt_FolderName.Name = "txt_FolderName";
            txt_FolderName.Size = new System.Drawing.Size(436, 20);
            txt_FolderName.TabIndex = 5;
            // 
            // btn_Apply
            // 
            btn_Apply.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            // Starts disabled; only DoVisible enables it.
            btn_Apply.Enabled = false;
            btn_Apply.Location = new System.Drawing.Point(350, 374);
            btn_Apply.Name = "btn_Apply";
            btn_Apply.Size = new System.Drawing.Size(98, 23);
            btn_Apply.TabIndex = 6;
            btn_Apply.Text = "Сформировать";
            // 
            // txt_group
            // 
            txt_group.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txt_group.EditValue = "C:\\Work\\IXREFEN\\DB\\Группы.sqlite";
            txt_group.Location = new System.Drawing.Point(13, 76);
            txt_group.Name = "txt_group";
            txt_group.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            txt_group.Size = new System.Drawing.Size(435, 20);
            txt_group.TabIndex = 3;
            // 
            // FrmGenerateMaps
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(460, 409);
            Controls.Add(txt_group);
            Controls.Add(labelControl2);
            Controls.Add(btn_Apply);
            Controls.Add(txt_FolderName);
            Controls.Add(labelControl1);
            Controls.Add(label1);
            Controls.Add(txt_file);
            Name = "FrmGenerateMaps";
            Text = "FrmGenerateMaps";
            ((System.ComponentModel.ISupportInitialize)(txt_file.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txt_FolderName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(txt_group.Properties)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
