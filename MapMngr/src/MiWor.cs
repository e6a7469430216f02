/*
 * Converts between a plain-text workspace and an XML extended workspace that is stored through
 * MapMngrCtrl.Prov, and converts it back again. On save, TranslateWor handles a whole workspace
 * file and GetWindowAsGroup handles one map window. Both rewrite table-related statements into
 * %-delimited encoded lines in which table references become numbered tokens such as #l1# or
 * #r17#, and TranslateWor also embeds graph templates as Base64. On load, a downloaded document
 * passes through CreateTmpWor and DecodeStatement, which open the tables through mtab, turn the
 * tokens back into the table names actually obtained, and write wor.wor plus template files into a
 * temporary folder for the host to run. Shared text helpers and the regex constants at the end
 * serve both directions. The per-call dictionaries map names to numbers on save and numbers to
 * names on load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using DevExpress.XtraEditors;
using RalveVio;

namespace MapMngr {
public class MiWor
{
	#region импорты

	/// <summary>
	/// When this returns true, the methods that call it return -1 or false before touching any file
	/// or calling the provider.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("SmartPanelsLib.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	public static extern bool LimitedMode();

	#endregion
	#region свойства

	/// <summary>
	/// Read only by DownloadFile: when true, the progress dialog closes itself as soon as the
	/// download returns a file. Otherwise it stays open with OK enabled.
	/// </summary>
	private bool _CloseProgress;
	public bool CloseProgress{
		get{
			return _CloseProgress;
		}
		set{
			_CloseProgress=value;
		}
	}

	#endregion
	#region Конструкторы

	/// <summary>
	/// Passed to the MiTab created by the public constructors. It stays -1 only when the
	/// parameterless constructor is used.
	/// </summary>
	int hdbc = -1;
	MiWor():base(){
    }
	/// <summary>
	/// Parent window for every message box and progress dialog shown by this class.
	/// </summary>
	IWin32Window owner;
	/// <summary>
	/// Opens tables and supplies table names while DecodeStatement rebuilds a workspace (TabOpen,
	/// TableOpen, GetNextTableName).
	/// </summary>
	MiTab mtab;
	/// <summary>
	/// Same setup as the two-argument constructor, plus the CloseProgress flag. The other
	/// constructor leaves that flag false.
	/// </summary>
	public MiWor(IWin32Window owner, int hdbc, bool CloseProgress)
		: base()
	{
		this.owner = owner;
		this.hdbc = hdbc;
		mtab = new MiTab(owner, hdbc, true);
		_CloseProgress=CloseProgress;
	}
	public MiWor(IWin32Window owner, int hdbc)
		: base()
	{
		this.owner = owner;
		this.hdbc = hdbc;
		mtab = new MiTab(owner, hdbc, true);
	}

	#endregion
	#region публичные функции
	/// <summary>
	/// Перекодирует рабочий набор из файла в формат расширенного рабочего набора,
	/// в котором пути таблиц, открытых из базы, заменены их обозначениями,
	/// а шаблоны графиков включены в документ.
	/// </summary>
	/// <param name="fi_wor">Файл рабочего набора</param>
	/// <returns>Расширенный рабочий набор, либо null</returns>
    public XmlDocument TranslateWor(FileInfo fi_wor) {
		// Every failure path returns null: a user declining, a missing As clause, a bad id, a
		// missing template, or any exception (reported by the catch below). Callers treat null as
		// "nothing saved".
		try{
			string wor="";
			// Read with the system default code page, which matches the encoding CreateWorFile
			// uses when the workspace is written back out on load.
			using(TextReader tr=new StreamReader(fi_wor.OpenRead(),Encoding.Default))
				wor=tr.ReadToEnd();
			// Graph template paths are resolved against this folder when templates are exported at
			// the end.
			DirectoryInfo di=fi_wor.Directory;
			StringBuilder sb=new StringBuilder();
			#region Замена символов

			// Every literal % becomes %% and every # becomes ##, so that a single % or # in the
			// output can only be an encoding marker. RestoreSymbols reverses this on load, and
			// DecodeStatement's patterns skip doubled marks.
			wor = ReplaceSymbols(wor);
			// Matching runs on the comment-free copy, but the match indices are applied to wor in
			// GetPart. This works only because ClearComments keeps the text length and every
			// character position unchanged.
			String wor_filtered=ClearComments(wor);
			#endregion
			#region Замена Open Table
			// Captures the path as tp, the alias after As as tn, and trailing options such as Hide
			// or ReadOnly as pfx. The _bn prefix accepts a statement only at line start or after
			// whitespace that is outside a quoted string.
			Regex rxFindTabs=new Regex(_bn+
				String.Format(
				"Open\\s+Table\\s+(?<tp>{0})(\\s+as\\s+(?<tn>((?#имя без \"){1}|(?#имя с \"){2})))?(?<pfx>\\s+(\\s+|Hide|ReadOnly|Interactive|Password\\s+({1}|{2})|NoIndex|View\\s+Automatic|DenyWrite|VMGrid|VMRaster|VMDefault)*)",
				_path,_name,_nameq),
				RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture);
			Regex rxFindPath=new Regex(
				String.Format(
				"Open\\s+Table\\s+(({0})[\\\\/](?<id>\\d+)[\\\\/](?<typ>({1}|{2}|{3}))[\\\\/]{4}|\"({0})[\\\\/](?<id>\\d+)[\\\\/](?<typ>({1}|{2}|{3}))[\\\\/]{5}\")",
				Regex.Escape(MapMngrConst.dir.FullName), "reg", "lnk", "fil", _fname, _fnameq),
				RegexOptions.IgnoreCase|RegexOptions.Multiline|RegexOptions.ExplicitCapture);
			// rtables, ltables and ftables map a table alias to the database id taken from its
			// path. The comparer treats aliases that differ only in letter case as the same key,
			// so Roads and ROADS collide.
			Dictionary<string,int> rtables=new Dictionary<string,int>(StringComparer.InvariantCultureIgnoreCase);
			Dictionary<string,int> ltables=new Dictionary<string,int>(StringComparer.InvariantCultureIgnoreCase);
			Dictionary<string,int> ftables=new Dictionary<string,int>(StringComparer.InvariantCultureIgnoreCase);
			// Maps the alias of a locally opened table, or of a Select Into result, to a sequence
			// number that starts at 1 in order of first appearance.
			Dictionary<string, int> tabs = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
			Dictionary<string, int> tmpls = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase); // название шаблона, номер
			// The statements are matched once, and the output is stitched as: text before match 0,
			// encoded match 0, text between 0 and 1, and so on. GetPart returns those in-between
			// pieces unchanged.
			MatchCollection mc = rxFindTabs.Matches(wor_filtered);
			sb.Append(GetPart(wor, mc, 0));
			int mi=0;
			// Each Open Table statement is replaced by exactly one encoded line. The surrounding
			// text, including comments, is copied unchanged.
			foreach (Match m in mc) {
				Match m2 = rxFindPath.Match(m.Value);
				if (!m2.Success) {
					// A path outside the database folder is kept as is, and the user may cancel
					// the whole save here.
					if (XtraMessageBox.Show(owner, "Таблица " + m.Groups["tp"] + " не открыта из БД и будет использоваться с текущим локальным путём.\n" +
						"Продолжить сохранение рабочего набора?", "Сохранение рабочего набора", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
						return null;
					// The alias is required because later statements refer to the table by alias,
					// and every dictionary here is keyed by alias.
					if (!m.Groups["tn"].Success) {
						XtraMessageBox.Show(owner, "В рабочем наборе встречается открытие таблицы \"Open Table\" без конструкции \"As\"." + System.Environment.NewLine +
							"Таблица: " + m.Groups["tp"] + System.Environment.NewLine +
							"Продолжение сохранения рабочего набора невозможно.",
							"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return null;
					}
					string _tn=RemoveTrailingQuotas(m.Groups["tn"].Value);
					// The first occurrence of an alias takes the next number, and a repeated alias
					// reuses its number. For example, Roads then Rivers get 1 and 2, producing
					// %tab=1 C:\data\roads.tab Hide% and %tab=2 ...%.
					if(!tabs.ContainsKey(_tn))
						tabs.Add(_tn,tabs.Count+1);
					// Trailing whitespace is cut from the options so the closing % follows the
					// last option directly.
					sb.AppendLine(String.Format("%{0}={1} {2} {3}%", "tab", tabs[_tn],m.Groups["tp"],
						Regex.Replace(m.Groups["pfx"].ToString(),@"\s+\z","")));
				} else {
					if (!m.Groups["tn"].Success) {
						XtraMessageBox.Show(owner, "В рабочем наборе встречается открытие таблицы \"Open Table\" без конструкции \"As\"." + System.Environment.NewLine +
							"Таблица: " + m.Groups["tp"] + System.Environment.NewLine +
							"Продолжение сохранения рабочего набора невозможно.",
							"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return null;
					}
					string _tn=RemoveTrailingQuotas(m.Groups["tn"].Value);

					int id;
					// The \d+ group can only fail to parse on overflow. In that case the workspace
					// is rejected.
					if (!int.TryParse(m2.Groups["id"].Value, out id)) {
						XtraMessageBox.Show(owner, "Некорректный рабочий набор", "Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return null;
					}
					// For a database table the path is dropped and only the id is kept, for
					// example %reg=17 Hide%. On load, DecodeStatement opens the table by that id,
					// and the same id appears in #r17# tokens, so both sides line up.
					if (StringComparer.InvariantCultureIgnoreCase.Equals(m2.Groups["typ"].Value, "reg")) {
						sb.AppendLine(String.Format("%{0}={1} {2}%", "reg", id,
							Regex.Replace(m.Groups["pfx"].ToString(),@"\s+\z","")));
						// If the same alias is opened twice, the first id is kept for token
						// lookup, though both statements are still emitted.
						if (!rtables.ContainsKey(_tn))
							rtables.Add(_tn, id);
					} else if (StringComparer.InvariantCultureIgnoreCase.Equals(m2.Groups["typ"].Value, "lnk")) {
						sb.AppendLine(String.Format("%{0}={1} {2}%", "lnk", id,
							Regex.Replace(m.Groups["pfx"].ToString(), @"\s+\z", "")));
						if (!ltables.ContainsKey(_tn))
							ltables.Add(_tn, id);
					} else if (StringComparer.InvariantCultureIgnoreCase.Equals(m2.Groups["typ"].Value, "fil")) {
						sb.AppendLine(String.Format("%{0}={1} {2}%", "fil", id,
							Regex.Replace(m.Groups["pfx"].ToString(), @"\s+\z", "")));
						if (!ftables.ContainsKey(_tn))
							ftables.Add(_tn, id);
					}
				}
				// mi counts processed matches, so GetPart(wor, mc, mi) copies the gap after the
				// current match.
				mi++;
				sb.Append(GetPart(wor, mc, mi));
			}
			#endregion
			#region Замена Select

			// This pass must follow Open Table, because the dictionaries must already be filled.
			// It must also precede Map From, Browse and Graph, because ParseSelect adds each Into
			// result to tabs, which lets those later statements encode the query table as #lN#.
			Regex rxSelect=new Regex(_bn+sSelect,
				RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
			wor=sb.ToString();
			// Each pass edits the text, so the comment-free copy is rebuilt to keep indices
			// aligned with the new wor.
			wor_filtered=ClearComments(wor);
			mc = rxSelect.Matches(wor_filtered);
			sb=new StringBuilder();
			sb.Append(GetPart(wor, mc, 0));
			mi=0;
			foreach (Match m in mc) {
				// Produces a line such as %select Roads.Name From #l1# Into #=2,"Sel"#%, which
				// DecodeStatement turns back into a Select.
				sb.AppendLine(String.Format("%{0} {1}%", "select",
					ParseSelect(m, tabs, rtables, ltables, ftables)));
				mi++;
				sb.Append(GetPart(wor, mc, mi));
			}

			#endregion
			#region Замена Map From

			// Matches a comma-separated list of layers or GroupLayer(...) entries, followed by
			// optional window options captured as pfx.
			Regex rxMapFrom=new Regex(_bn+
				String.Format(
				"Map\\s+From\\s+((?#табл1 без \"){0}|(?#табл1 c \"){1}|(?#группа1)GroupLayer\\s*{3})\\s*(,\\s*((?#таблN без \"){0}|(?#таблN с \"){1}|(?#группаN)GroupLayer\\s*{3}))*(?<pfx>\\s+(\\s+|Units\\s+\"\\w+\"|Position\\s*\\(\\s*{2}\\s*,\\s*{2}\\s*\\)|Width\\s+{2}|Height\\s+{2}|Min|Max)*)",
				_name, _nameq, _number, _brackets),
				RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
			// The first match is anchored on Map From, and each following one continues with \G at
			// a comma right after the previous match. grp keeps any GroupLayer ("name", prefixes,
			// lyr is the layer name, and cbr holds the closing parentheses.
			Regex rxMapFromSplit=new Regex(String.Format(
				"(?:(?:Map\\s+From\\s+)|\\G\\s*(?<pnt>,)\\s*)(?<grp>(?:GroupLayer\\s*\\(\\s*{2}\\s*(?:\\)\\s*)*,\\s*)*)(?<lyr>{0}|{1})(?<cbr>(?:\\s*\\))*)",
				_name, _nameq, _stringquotas),
				RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
			wor=sb.ToString();
			wor_filtered=ClearComments(wor);
			mc = rxMapFrom.Matches(wor_filtered);
			sb=new StringBuilder();
			sb.Append(GetPart(wor, mc, 0));
			mi=0;
			foreach (Match m in mc) {
				MatchCollection mcSplit = rxMapFromSplit.Matches(m.Value);
				// For Map From Roads, Rivers with Roads in tabs as 1 and Rivers in rtables as 17,
				// the line becomes %map #l1#,#r17# followed by the trimmed options and %.
				sb.Append(String.Format("%{0} ", "map"));
				foreach (Match msplit in mcSplit) {
					sb.Append(msplit.Groups["pnt"].Value);
					sb.Append(msplit.Groups["grp"].Value);
					// GetTableString falls back to the quoted name when the layer is in no
					// dictionary, so unknown layers survive as plain names.
					string _name=RemoveTrailingQuotas(msplit.Groups["lyr"].Value);
					sb.Append(GetTableString(tabs, rtables, ltables, ftables, _name)
					);
					sb.Append(msplit.Groups["cbr"].Value);
				}
				sb.AppendLine(String.Format(" {0}%", Regex.Replace(m.Groups["pfx"].ToString(), @"\s+\z", "")));
				mi++;
				sb.Append(GetPart(wor, mc, mi));
			}
			#endregion
			#region Замена Browse

			// sel is everything between Browse and the first From outside a quoted string. tn is
			// the table, and pfx holds window options including Row and Column.
			Regex rxBrowse=new Regex(_bn+
				String.Format(
				"Browse\\s+(?<sel>([^\"]|\"[^\"]*\")+?)\\bFrom\\s+(?<tn>((?#табл без \"){0}|(?#табл c \"){1}))(?<pfx>\\s+(\\s+|Units\\s+\"\\w+\"|Position\\s*\\(\\s*{2}\\s*,\\s*{2}\\s*\\)|Width\\s+{2}|Height\\s+{2}|Min|Max|Row\\s+{3}|Column\\s+{3})*)",
				_name, _nameq, _number, _numberi),
				RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
			wor=sb.ToString();
			wor_filtered=ClearComments(wor);
			mc = rxBrowse.Matches(wor_filtered);
			sb=new StringBuilder();
			sb.Append(GetPart(wor, mc, 0));
			mi=0;
			foreach (Match m in mc) {
				string _name=RemoveTrailingQuotas(m.Groups["tn"].Value);
				// Produces %browse <columns> From #l1# <options>%. The column list is copied
				// without table-name substitution.
				sb.AppendLine(String.Format("%{0} {1} From {2} {3}%", "browse", m.Groups["sel"].Value,
					GetTableString(tabs,rtables,ltables,ftables, _name),
					Regex.Replace(m.Groups["pfx"].ToString(), @"\s+\z", "")));
				mi++;
				sb.Append(GetPart(wor, mc, mi));
			}
			#endregion
			#region Замена Graph

			// Like Browse, but pfx may also contain Using <path>. That path is captured as tmpl so
			// the template file can be embedded.
			Regex rxGraph=new Regex(_bn+
				String.Format(
				"Graph\\s+(?<sel>([^\"]|\"[^\"]*\")+?)\\bFrom\\s+(?<tn>((?#табл без \"){0}|(?#табл c \"){1}))" +
				"(?<pfx>\\s+(\\s+|Units\\s+\"\\w+\"|Position\\s*\\(\\s*{2}\\s*,\\s*{2}\\s*\\)|Width\\s+{2}|Height\\s+{2}|Min|Max|Using\\s+(?<tmpl>{3})|Restore|Series\\s+In\\s+Columns)*)",
				_name, _nameq, _number, _path),
				RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
			wor=sb.ToString();
			wor_filtered=ClearComments(wor);
			mc = rxGraph.Matches(wor_filtered);
			sb=new StringBuilder();
			sb.Append(GetPart(wor, mc, 0));
			mi=0;
			foreach (Match m in mc) {
				string _name=RemoveTrailingQuotas(m.Groups["tn"].Value);
				String pfx=null;
				// Only the template path inside pfx is replaced. For example, if pfx starts at
				// index 100 and tmpl sits at 110 with length 7, then pfx keeps characters 0 to 9,
				// gets #p1#, and continues from character 17.
				if (m.Groups["tmpl"].Success) {
					if (tmpls.ContainsKey(m.Groups["tmpl"].Value))
						pfx=m.Groups["pfx"].Value.Remove(m.Groups["tmpl"].Index - m.Groups["pfx"].Index) +
						      "#p" + tmpls[m.Groups["tmpl"].Value].ToString() + "#" +
						      m.Groups["pfx"].Value.Substring(m.Groups["tmpl"].Index - m.Groups["pfx"].Index + m.Groups["tmpl"].Length);
					else {
						// A new template path takes the next number, so the first distinct
						// template becomes #p1#, the second #p2#, and a reused path keeps its
						// number.
						tmpls.Add(m.Groups["tmpl"].Value,tmpls.Count+1);
						pfx=m.Groups["pfx"].Value.Remove(m.Groups["tmpl"].Index - m.Groups["pfx"].Index) +
						      "#p" + tmpls.Count.ToString() + "#" +
						      m.Groups["pfx"].Value.Substring(m.Groups["tmpl"].Index - m.Groups["pfx"].Index + m.Groups["tmpl"].Length);
					}
				} else
					pfx=m.Groups["pfx"].Value;
				sb.AppendLine(String.Format("%{0} {1} From {2} {3}%", "graph", m.Groups["sel"].Value,
					GetTableString(tabs,rtables,ltables,ftables,_name),
					Regex.Replace(pfx, @"\s+\z", "")));
				mi++;
				sb.Append(GetPart(wor, mc, mi));
			}
			#endregion
			#region Сборка документа

			// The resulting layout is WORX containing XWOR (the encoded text) and XTMPL, which
			// holds one XTMPL child per template with an N attribute and Base64 content.
			XmlDocument doc_res=new XmlDocument();
			doc_res.LoadXml("<?xml version='1.0' ?><WORX></WORX>");
			XmlNode xroot=doc_res.DocumentElement;
			XmlNode xwor=doc_res.CreateElement("XWOR");
			xwor.AppendChild(doc_res.CreateTextNode(sb.ToString()));
			xroot.AppendChild(xwor);
			#region Экспорт шаблонов графиков

			XmlNode xtmpl=doc_res.CreateElement("XTMPL");
			mi=0;
			// The N attribute is the running position in tmpls.Keys. CreateTmpWor later writes
			// each child to a file named after its N.
			foreach(string t in tmpls.Keys){
				mi++;
				// Path.Combine returns the second argument unchanged when it is rooted, so
				// absolute template paths are used as they are and relative ones are resolved
				// against the workspace folder.
				FileInfo fi=new FileInfo(Path.Combine(di.FullName,RemoveTrailingQuotas(t)));
				if(fi.Exists){
					FileStream fs=fi.OpenRead();
					// The whole file is read with a single Read call into a buffer sized from the
					// stream length.
					byte[] bb=new byte[fs.Length];
					fs.Read(bb,0,(int)fs.Length);
					String str=Convert.ToBase64String(bb);
					XmlNode t_=doc_res.CreateElement("XTMPL");
					XmlAttribute xa=doc_res.CreateAttribute("N");
					xa.Value=mi.ToString();
					t_.Attributes.Append(xa);
					t_.AppendChild(doc_res.CreateTextNode(Convert.ToBase64String(bb)));
					xtmpl.AppendChild(t_);
				}else{
					XtraMessageBox.Show(owner, "Шаблон графика "+fi.FullName+" не найден.",
				"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				// A single missing template aborts the whole save with null.
				return null;
				}
			}
			xroot.AppendChild(xtmpl);
			#endregion
			#endregion
			return doc_res;
		}catch(Exception ex){
			// This catch covers file reading, regex work and XML building. The message names the
			// extended-workspace save as the failing step.
			XtraMessageBox.Show(owner, "Ошибка при сохранении расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return null;
		}
	}
	/// <summary>
	/// Заменяет имена таблиц в запросе Select их обозначениями
	/// </summary>
	/// <param name="M">Вхождение запроса</param>
	/// <param name="tabs">Открытые таблицы</param>
	/// <param name="rtables">Зарегистрированные таблицы</param>
	/// <param name="ltables">Зарегистрированные таблицы без обновления</param>
	/// <param name="ftables">Оракловые таблицы</param>
	/// <returns>Перекодированный текст запроса без слова Select</returns>
	StringBuilder ParseSelect(Match M, Dictionary<string, int> tabs, Dictionary<string, int> rtables,
		Dictionary<string, int> ltables, Dictionary<string, int> ftables) {
		// Clauses are rebuilt in a fixed order, whatever their order in the source: columns, From,
		// Where, Into, Noselect, Group By, Order By. Each part has its table names replaced by
		// tokens.
		StringBuilder res = new StringBuilder();
		// A name matches only when it is followed by .column, so in Roads.Name only Roads becomes
		// a token and bare column names stay as they are.
		string colTables = String.Format(_bn + "({0}|{1})(?=\\s*\\.\\s*({0}|{1}))", _name, _nameq);
		AppendTables(res, M.Groups["sel"].Value, colTables, tabs, rtables, ltables, ftables);
		res.Append(" From ");
		// Every name in the From list is replaced, including names of tables opened elsewhere in
		// the workspace.
		AppendTables(res, M.Groups["frm"].Value, String.Format(_bn + "({0}|{1})", _name, _nameq),
			tabs, rtables, ltables, ftables);
		string whr = M.Groups["whr"].Value;
		// Each match in the Where text is either a nested Select, found after whitespace, line
		// start or "(" thanks to _bnb, or a table prefix before a dot.
		MatchCollection mc = Regex.Matches(whr,
			String.Format("{3}(?<subsel>" + sSelect + ")|{2}(({0}|{1})(?=\\s*\\.\\s*({0}|{1})))", _name, _nameq, _bn, _bnb),
			regOption);
		// The Where text is emitted only when the clause was present. Otherwise whr is empty and
		// the matches are ignored.
		if (M.Groups["whr"].Success) {
			res.Append(" Where ");
			res.Append(GetPart(whr, mc, 0));
			int mi = 0;
			foreach (Match m in mc) {
				// A nested query is encoded recursively, and any Into inside it also registers a
				// table in tabs.
				if (m.Groups["subsel"].Success)
					res.Append(String.Format("{0} {1}", "select", ParseSelect(m, tabs, rtables, ltables, ftables)));
				else
					res.Append(GetTableString(tabs, rtables, ltables, ftables, RemoveTrailingQuotas(m.Value)));
				mi++;
				res.Append(GetPart(whr, mc, mi));
			}
		}
		// The Into table gets the next number unless it is already known. For example, with two
		// tables in tabs, Into Sel gives 3 and emits Into #=3,"Sel"#. DecodeStatement later
		// assigns the real name for number 3.
		if (M.Groups["into"].Success) {
			string into = RemoveTrailingQuotas(M.Groups["into"].Value);
			if (!tabs.ContainsKey(into))
				tabs.Add(into, tabs.Count + 1);
			res.Append(String.Format(" Into #{0}{1},\"{2}\"#", "=", tabs[into], into));
		}
		if (M.Groups["nsl"].Success)
			res.Append(" Noselect");
		// Group By and Order By use the column pattern, so only table prefixes of columns are
		// replaced.
		if (M.Groups["grp"].Success) {
			res.Append(" Group By ");
			AppendTables(res, M.Groups["grp"].Value, colTables, tabs, rtables, ltables, ftables);
		}
		if (M.Groups["ordr"].Success) {
			res.Append(" Order By ");
			AppendTables(res, M.Groups["ordr"].Value, colTables, tabs, rtables, ltables, ftables);
		}
		return res;
	}
	/// <summary>
	/// Дописывает текст, заменяя найденные по шаблону имена таблиц их обозначениями
	/// </summary>
	/// <param name="res">Результат</param>
	/// <param name="text">Исходный текст</param>
	/// <param name="pattern">Шаблон поиска имён таблиц</param>
	void AppendTables(StringBuilder res, string text, string pattern, Dictionary<string, int> tabs,
		Dictionary<string, int> rtables, Dictionary<string, int> ltables, Dictionary<string, int> ftables) {
		// The same stitching scheme as TranslateWor: gaps are copied, and each matched name is
		// replaced by its token or, if unknown, by the quoted name.
		MatchCollection mc = Regex.Matches(text, pattern, regOption);
		res.Append(GetPart(text, mc, 0));
		int mi = 0;
		foreach (Match m in mc) {
			res.Append(GetTableString(tabs, rtables, ltables, ftables, RemoveTrailingQuotas(m.Value)));
			mi++;
			res.Append(GetPart(text, mc, mi));
		}
	}
	/// <summary>
	/// Распаковывает документ
	/// </summary>
	/// <param name="doc">Документ</param>
	/// <param name="dir">Папка, в которой будет создан рабочий набор</param>
	/// <param name="createMapForGroup">Принудительное создание окна Map для слоёв</param>
    bool CreateTmpWor(XmlDocument doc, DirectoryInfo dir, bool createMapForGroup) {
		// The outer catch reports unexpected errors. Template files and the workspace are written
		// into dir, which the caller must keep until the host has run wor.wor.
		try{
			#region Создание шаблонов графиков
			// Templates are restored first because #pN# tokens in statements are resolved through
			// the tmpls map built here. A document without XTMPL, such as a saved group, simply
			// yields an empty map.
			XmlNode xTmpl=doc.DocumentElement["XTMPL"];
			Dictionary<int,string> tmpls=new Dictionary<int, string>();
			try{
				if(xTmpl!=null){
					XmlNodeList xtmpl_ch=xTmpl.SelectNodes("XTMPL");
					foreach(XmlNode t in xtmpl_ch){
						if(t.Attributes["N"]==null){
							XtraMessageBox.Show(owner, "Не найден атрибут: N",
							"Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						};
						int n=0;
						if(!int.TryParse(t.Attributes["N"].Value,out n)){
							XtraMessageBox.Show(owner, "Некорректный атрибут: "+Environment.NewLine+t.Attributes["N"].OuterXml,
							"Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
						// Duplicate N values are rejected, because each one becomes both a file
						// name and a token number.
						if(tmpls.ContainsKey(n)){
							XtraMessageBox.Show(owner, "Атрибут не уникален: "+Environment.NewLine+t.Attributes["N"].OuterXml,
							"Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;						
						}
						// For example, N="2" writes 2.3tf into dir, and DecodeStatement replaces
						// #p2# with "2.3tf".
						tmpls.Add(n,t.Attributes["N"].Value+".3tf");
						using(FileStream fs=new FileStream(Path.Combine(dir.FullName,tmpls[n]),FileMode.Create))
							using(BinaryWriter bw=new BinaryWriter(fs))
								bw.Write(Convert.FromBase64String(t.FirstChild.Value));
					}
				}
			}catch(Exception ex){
				XtraMessageBox.Show(owner, "Ошибка при открытии шаблона графика:" + Environment.NewLine + ex.Message,
					"Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			#endregion
			#region Создание рабочего набора
			XmlNode xWor = doc.DocumentElement["XWOR"];
			if (xWor==null) {
				XtraMessageBox.Show(owner, "Некорректный рабочий набор", "Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			// The whole encoded text is taken from the first child of XWOR.
			String wor = xWor.FirstChild.Value;
			// Matches only single percent signs. Doubled ones are escaped literals from
			// ReplaceSymbols.
			Regex rxPrc = new Regex("(?<!%)%(?!%)");
			MatchCollection mcPrc = rxPrc.Matches(wor);
			// Markers come in opening and closing pairs, so an odd count means a broken document.
			if (mcPrc.Count % 2 > 0) {
				XtraMessageBox.Show(owner, "Некорректный рабочий набор", "Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			StringBuilder body=new StringBuilder();
			// Text before the first marker is plain workspace text and only needs its escapes
			// undone.
			String str = GetPart(wor, mcPrc, 0);
			if (str.Trim() != "")
				body.Append(RestoreSymbols(str));
			// The progress total equals the marker count, and each loop step below advances it by
			// two, one for each marker of a pair.
			RalveVio.Progress pr = new RalveVio.Progress("Загрузка расширенного рабочего набора", mcPrc.Count);
			pr.CancelMessage = "Отменить загрузку?";
			pr.CancelEnabled = true;
			pr.CancelButtonText = "Прервать";
			// Decoding runs inside the Shown handler so the dialog is on screen while tables open.
			// DoEvents lets it paint. Every path closes the dialog, and a null body tells the code
			// after ShowDialog that decoding failed or was cancelled.
			pr.Shown += delegate(object _sender, EventArgs _e) {
				try{
				Application.DoEvents();
				// On load these map each number back to the table name the host actually gave.
				// They live only for this one load.
				Dictionary<int,string> tabs=new Dictionary<int,string>();
				Dictionary<int,string> rtables=new Dictionary<int,string>();
				Dictionary<int,string> ltables=new Dictionary<int,string>();
				Dictionary<int,string> ftables=new Dictionary<int,string>();
				// Odd-numbered parts are encoded statements and even-numbered parts are plain
				// text. For A%tab=1 x%B%map #l1#%C, part 1 is tab=1 x, part 2 is B, part 3 is map
				// #l1#, and part 4 is C, so i takes the values 1 and 3.
				for (int i = 1; i < mcPrc.Count; i+=2) {
					if (!DecodeStatement(GetPart(wor, mcPrc, i), tabs, rtables, ltables, ftables, tmpls, out str, createMapForGroup)) {
						XtraMessageBox.Show(owner, "Некорректный рабочий набор", "Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
						body=null;
						pr.Close();
						return;
					}
					// Table-opening statements produce an empty string, so they add nothing to the
					// workspace body. Their effect is the table already opened through mtab.
					if (str.Trim() != "")
						body.Append(str);
					str = GetPart(wor, mcPrc, i + 1);
					if (str.Trim() != "")
						body.Append(RestoreSymbols(str));
					pr.Increment();
					pr.Increment();
					// Cancellation is checked after every statement. Tables opened so far remain
					// open.
					if (pr.Canceled) {
						body=null;
						pr.Close();
						return;
					}
				}
				pr.Close();
				}catch(Exception ex){
					XtraMessageBox.Show(owner, "Ошибка при открытии шаблона графика:" + Environment.NewLine + ex.Message,
					"Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
					body=null;
					pr.Close();
				}
			};
			// Blocks until the Shown handler closes the dialog, so body holds its final value
			// below.
			pr.ShowDialog(owner);
			if(body==null)
				return false;
			// The file name wor.wor is fixed, and LoadXWor runs exactly this path.
			if(!CreateWorFile(dir,"wor.wor",body.ToString()))
				return false;
			#endregion
		}catch(Exception ex){
			XtraMessageBox.Show(owner, "Ошибка при открытии расширенного набора:" + Environment.NewLine + ex.Message,
				"Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
		return true;
	}
	/// <summary>
	/// Декодирует строку из расширенного рабочего набора
	/// </summary>
	/// <param name="str">Строка для декодирования</param>
	/// <param name="tabs">Открытые таблицы</param>
	/// <param name="rtables">Зарегистрированные таблицы</param>
	/// <param name="ltables">Зарегистрированные таблицы без обновления</param>
	/// <param name="ftables">Оракловые таблицы</param>
	/// <param name="decoded_str">Декодированная строка</param>
	bool DecodeStatement(string str, Dictionary<int, string> tabs, Dictionary<int, string> rtables,
		Dictionary<int, string> ltables, Dictionary<int, string> ftables, Dictionary<int,string> tmpls, out string decoded_str, bool createMapForGroup) {
		MatchEvaluator evlCheckTabs = null;
		decoded_str = "";
		// cmd is the first non-space run, lowercased. For example, tab=2 C:\d\r.tab Hide gives cmd
		// tab=2 and, after trimming, str C:\d\r.tab Hide.
		string cmd =Regex.Match(str,@"\S*").Value.ToLower();
		str = str.Remove(0, cmd.Length);
		str = rxLTrim.Replace(str,"");
		if (cmd.StartsWith("tab=")) { //%tab=2Y "C:\Usr\prj\res\districts\2019\ec_2019.tab" Charset WindowsCyrillic%
			// The first run of digits in cmd is the table number.
			Match m=Regex.Match(cmd,_numberi, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
			if(!m.Success)
				return false;
			int i=int.Parse(m.Value);
			// The same tab number appearing twice makes the whole document invalid.
			if(tabs.ContainsKey(i))
				return false;
			Match m2=Regex.Match(str, _path,RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
			if(!m2.Success)
				return false;
			// Everything after the path, such as Hide or Charset options, is passed to TabOpen as
			// open properties.
			string prop=str.Substring(m2.Index+m2.Length);
			FileInfo fi=new FileInfo(RemoveTrailingQuotas(m2.Value));
			// A path without an extension is opened as a .tab file.
			if (fi.Extension == "")
				fi = new FileInfo(RemoveTrailingQuotas(m2.Value) + ".tab");
			string _name = mtab.TabOpen(fi,prop);
			if(_name=="")
				return false;
			tabs.Add(i,_name);
			// Returns before the token replacement and RestoreSymbols below, leaving decoded_str
			// empty.
			return true;
		} else if (cmd.StartsWith("reg=") || cmd.StartsWith("lnk=") || cmd.StartsWith("fil=")) { //%reg=2Y Hide%
			Match m=Regex.Match(cmd,_numberi, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
			if(!m.Success)
				return false;
			int i=int.Parse(m.Value);
			if (cmd.StartsWith("reg=")){
				// A database table is opened only once per id, and a repeated reg line with the
				// same id still succeeds. The table opens with a hidden window.
				if(!rtables.ContainsKey(i)){
					string _name;
					if ((_name = mtab.TableOpen(i, str, MiTab.OpenTabType.Registred, MiTab.OpenWindowType.Hidden)) == "")
						return false;
					rtables.Add(i, _name);
				}	
				return true;
			}else if (cmd.StartsWith("lnk=")){
				if(!ltables.ContainsKey(i)){
					string _name;
					if ((_name = mtab.TableOpen(i, str, MiTab.OpenTabType.Linked, MiTab.OpenWindowType.Hidden)) == "")
						return false;
					ltables.Add(i, _name);
				}
				return true;
			}else if (cmd.StartsWith("fil=")){
				if(!ftables.ContainsKey(i)){
					string _name;
					if ((_name = mtab.TableOpen(i, str, MiTab.OpenTabType.OracleSaved, MiTab.OpenWindowType.Hidden)) == "")
						return false;
					ftables.Add(i, _name);
				}
				return true;
			}
			return false;
		} else if (cmd == "map")
			decoded_str = "Map From " + str + Environment.NewLine;
		else if (cmd == "browse")
			decoded_str = "Browse " + str + Environment.NewLine;
		else if (cmd == "addmap")
			decoded_str = "Add Map " + str + Environment.NewLine;
		else if (cmd == "openmap"){
			// When createMapForGroup is set, or the host's front window type is anything other
			// than 1, the layers open in a new Map From window with a leading Layer keyword
			// removed. For example, Layer #l1# becomes Map From #l1#. Otherwise Add Map Layer ...
			// adds them to the existing window.
			if(createMapForGroup || RalveVio.MiHost.FrontWindowType!=1)
				decoded_str = "Map From " + (str.StartsWith("Layer",StringComparison.InvariantCultureIgnoreCase)?str.Substring(5).Trim():str) + Environment.NewLine;
			else
				decoded_str = "Add Map " + str + Environment.NewLine;
		}else if (cmd == "select") {
			string str1 = str;
			// Matches the Into token written by ParseSelect, such as #=3,"Sel"#. Single # marks
			// are required so that escaped ## is not taken as a token.
			string query = "(?<!\\#)\\#(?!\\#)\\s*=\\s*(?<num>\\d+)\\s*,\\s*(?<table>" + _name + "|" + _nameq + ")\\s*(?<!\\#)\\#(?!\\#)";
			if (evlCheckTabs == null)
				evlCheckTabs = delegate(Match m) {
					int n;
					if (int.TryParse(m.Groups["num"].Value, out n)){
						string _name = mtab.GetNextTableName(RemoveTrailingQuotas(m.Groups["table"].Value));
						if (tabs.ContainsKey(n)) 
							return '"'+tabs[n]+'"';
						tabs.Add(n, _name);
						return '"'+_name+'"';
					}
					return m.Value;
			};
			str = Regex.Replace(str1, query, evlCheckTabs);
			decoded_str = "Select " + str + Environment.NewLine;
		}
		else if (cmd == "graph")
			decoded_str = "Graph " + str + Environment.NewLine;
		// Every remaining statement (map, browse, addmap, openmap, select, graph) has its tokens
		// replaced with quoted names. For example, #r17# becomes the name stored for id 17.
		// Unknown numbers or letters leave the token unchanged.
		decoded_str = rxTable.Replace(decoded_str, delegate(Match m) {
			int n;
			if (int.TryParse(m.Groups["num"].Value, out n))
				switch (m.Groups["typ"].Value.ToLower()) {
					case "l":
						if (tabs.ContainsKey(n))
							return '"' + tabs[n] + '"';
						break;
					case "r":
						if (rtables.ContainsKey(n))
							return '"' + rtables[n] + '"';
						break;
					case "i":
						if (ltables.ContainsKey(n))
							return '"' + ltables[n] + '"';
						break;
					case "f":
						if (ftables.ContainsKey(n))
							return '"' + ftables[n] + '"';
						break;
					// The p tokens resolve to the template file names written by CreateTmpWor.
					case "p":
						if (tmpls.ContainsKey(n))
							return '"' + tmpls[n] + '"';
						break;
			}
			return m.Value;
		});

		// Escapes are undone only after token replacement, because turning ## into # first could
		// create text that looks like a token.
		decoded_str = RestoreSymbols(decoded_str);
		return true;
	}
	/// <summary>
	/// Заменяет комментарии рабочего набора пробелами, сохраняя позиции символов
	/// </summary>
	/// <param name="wor">Текст рабочего набора</param>
	/// <returns>Текст без комментариев</returns>
	String ClearComments(String wor) {
		// Line by line, _comments finds the first apostrophe outside a quoted string and captures
		// the rest of the line as rem. For Open Table "a'b.tab" ' note, only ' note is blanked.
		StringBuilder sb = new StringBuilder(wor);
		Regex rx = new Regex(_comments, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
		MatchCollection mc = rx.Matches(wor);
		int index;
		int length;
		foreach (Match m in mc) {
			index = m.Groups["rem"].Index;
			length = m.Groups["rem"].Length;
			sb.Remove(index, length);
			// The comment is replaced with the same number of spaces rather than removed, so match
			// indices on the result stay valid for the unfiltered text.
			sb.Insert(index, new String(' ', length));
		}
		return sb.ToString();
	}
	/// <summary>
	/// Заменяет запрещённые в рабочих наборах символы их экранированными аналогами
	/// </summary>
	/// <param name="str">Строка, в которой требуется заменить символы</param>
	/// <returns>Строка с замененными символами</returns>
	string ReplaceSymbols(string str) {
		// For example, 50% #1 becomes 50%% ##1.
		return str.Replace("%", "%%").Replace("#", "##");
	}
	/// <summary>
	/// Возвращает в строку экранированные символы
	/// </summary>
	/// <param name="str">Строка, в которой требуется убрать замену</param>
	/// <returns>Строка с возвращенными в неё символами</returns>
	string RestoreSymbols(string str) {
		// The exact reverse of ReplaceSymbols, applied only to text that went through it on save.
		return str.Replace("%%", "%").Replace("##", "#");
	}
	/// <summary>
	/// Убирает начальные и конечные кавычки из строки
	/// </summary>
	string RemoveTrailingQuotas(string str) {
		// Strips one quote at the start and one at the end independently, so "Roads" becomes
		// Roads, while an unquoted name passes through unchanged.
		return Regex.Replace(str, "^\"|\"$", "");
	}
	/// <summary>
	/// Возвращает строку
	/// </summary>
	/// <param name="wor">Строка</param>
	/// <param name="mc">Коллекция вхожждений</param>
	/// <param name="i">Порядковый номер выхождения</param>
	string GetPart(string wor, MatchCollection mc, int i) {
		// Returns the text before match 0, between matches i-1 and i, or after the last match. For
		// wor=abcXYdefZW with matches XY at 3 and ZW at 8, parts 0, 1 and 2 are abc, def and an
		// empty string. With no matches, part 0 is the whole text.
		if (i == 0)
			if (mc.Count > 0)
				return wor.Substring(0, mc[0].Index);
			else
				return wor;
		if (i < mc.Count)
			return wor.Substring(mc[i - 1].Index + mc[i - 1].Length, mc[i].Index - (mc[i - 1].Index + mc[i - 1].Length));
		return wor.Substring(mc[i - 1].Index + mc[i - 1].Length);
	}
	/// <summary>
	/// Возвращает обозначение таблицы, либо её имя в кавычках, если таблица не найдена
	/// </summary>
	/// <param name="name">Имя таблицы</param>
	string GetTableString(Dictionary<string, int> tabs, Dictionary<string, int> rtables, Dictionary<string, int> ltables, Dictionary<string, int> ftables, string name) {
		// The lookup order is tabs, then rtables, ltables and ftables, so an alias present in
		// several maps takes the first kind. For example, Rivers in rtables with id 17 gives
		// #r17#, and an unknown name gives "Name".
		if (tabs.ContainsKey(name))
			return String.Format("#{0}{1}#", "l", tabs[name].ToString());
		if (rtables.ContainsKey(name))
			return String.Format("#{0}{1}#", "r", rtables[name].ToString());
		if (ltables.ContainsKey(name))
			return String.Format("#{0}{1}#", "i", ltables[name].ToString());
		if (ftables.ContainsKey(name))
			return String.Format("#{0}{1}#", "f", ftables[name].ToString());
		return String.Format("\"{0}\"", name);
	}

	/// <summary>
	/// Создает файл рабочего набора в указанной папке с указанным содержимым
	/// </summary>
	/// <param name="dir">Папка для создания файла</param>
	/// <param name="name">Имя файла</param>
	/// <param name="body">Содержимое файла</param>
    bool CreateWorFile(DirectoryInfo dir, string name, string body) {
		try {
			// The fixed header is prepended to the decoded body. The file is overwritten and
			// written in the system default code page.
			string header="!Workspace" + Environment.NewLine +
						"!Version 780" + Environment.NewLine +
						"!Charset WindowsCyrillic" + Environment.NewLine;
			using (StreamWriter sw = new StreamWriter(Path.Combine(dir.FullName, name), false, Encoding.Default)) {
				sw.Write(header);
				sw.Write(body);
			}
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при создании рабочего набора:" + Environment.NewLine + ex.Message,
				"Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
		return true;
	}
	/// <summary>
	/// Saves the whole current workspace to a temporary file and parses it. For every Select it
	/// emits a select line, and for every Open Table it emits a tab, reg, lnk or fil line, filling
	/// the shared dictionaries the same way TranslateWor does. Returns false on any refusal or
	/// error.
	/// </summary>
	bool SearchForDataSource(StringBuilder res, Dictionary<string, int> tabs, Dictionary<string,int> rtables,
		Dictionary<string, int> ltables, Dictionary<string, int> ftables){
		try{
			#region Создание временной папки
			DirectoryInfo di = MapMngrConst.CreateTmpFolder();
			if (di == null) {
				XtraMessageBox.Show(owner, "Ошибка при создании папки",
					"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			#endregion
			try{
				string body="";
				#region Сохранение временного рабочего набора, не попавшего в БД
				// A random name avoids clashing with other files in the temporary folder.
				FileInfo wfi = new FileInfo(Path.Combine(di.FullName, Guid.NewGuid().ToString("N") + ".wor"));
				try {
					try {
						MiHost.MB.EvalCommand("Save Workspace As \"" + wfi.FullName + "\"");
					} catch (RalveVio.MBException mbex) {
						XtraMessageBox.Show(owner, "Ошибка при сохранении рабочего набора: " + Environment.NewLine + mbex.Number + ": " + mbex.Message,
							"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					if (!wfi.Exists) {
						XtraMessageBox.Show(owner, "Файл рабочего набора не создан",
							"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					using(TextReader tr=new StreamReader(wfi.OpenRead(),Encoding.Default))
						body = tr.ReadToEnd();
				} finally {
					try {
						if (wfi.Exists)
							wfi.Delete();
					} catch (Exception) { }
				}
				#endregion
				// WorParser splits the text into statements, and ClassName tells which kind each
				// one is.
				WorParser wp=new WorParser(body);
				foreach(MatchClassBase mc in wp.Matches){
					switch(mc.ClassName){
						case "Select_Class":
							WorParser.Select_Class sel=mc as WorParser.Select_Class;
							// Only queries with exactly one Into are accepted, because the result
							// table must have a name to register.
							if (sel.sel_into.Count != 1) {
								XtraMessageBox.Show(owner, "Запрос не содержит предложения Into");
								return false;
							}
							String name;
							if(sel.sel_into[0].name.Count>0)
								name=sel.sel_into[0].name[0].Match_Value;
							else
								name=RemoveTrailingQuotas(sel.sel_into[0].nameq[0].Match_Value);
							// Registering before ParseSelect means its own Into handling finds
							// this entry and reuses the same number.
							if(!tabs.ContainsKey(name))
								tabs.Add(name, tabs.Count + 1);
							// The statement is matched again with sSelect to obtain the named
							// groups that ParseSelect reads.
							Regex rx=new Regex(_bn+sSelect,
								RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
							MatchCollection mc_=rx.Matches(sel.Match_Value);
							if(mc_.Count!=1){
								XtraMessageBox.Show(owner, "Не удалось обработать запрос");
								return false;
							}
							res.AppendLine(String.Format("%{0} {1}%", "select",
								ParseSelect(mc_[0], tabs, rtables, ltables, ftables)));
							break;
						case "OpenTable_Class":
							WorParser.OpenTable_Class opt=mc as WorParser.OpenTable_Class;
							Regex rx2 = new Regex(
							String.Format(
							"(({0})[\\\\/](?<id>\\d+)[\\\\/](?<typ>({1}|{2}|{3}))[\\\\/]{4}|\"({0})[\\\\/](?<id>\\d+)[\\\\/](?<typ>({1}|{2}|{3}))[\\\\/]{5}\")",
							Regex.Escape(MapMngrConst.dir.FullName), "reg", "lnk", "fil", _fname, _fnameq),
							RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
							// The same database-folder path test as in TranslateWor, applied to
							// the parsed path.
							Match m2=rx2.Match(opt.ot_path[0].Match_Value);
							if(!m2.Success){
								if(XtraMessageBox.Show(owner, "Таблица " + opt.ot_path[0].Match_Value + " не открыта из БД и будет использоваться с текущим локальным путём.\n" +
						"Продолжить сохранение группы?","Сохранение группы", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
									return false;
								if (opt.ot_asName.Count == 0) {
									XtraMessageBox.Show(owner, "В рабочем наборе встречается открытие таблицы \"Open Table\" без конструкции \"As\"." + System.Environment.NewLine +
										"Таблица: " + opt.ot_path[0].Match_Value + System.Environment.NewLine +
										"Продолжение сохранения группы.",
										"Сохранение группы", MessageBoxButtons.OK, MessageBoxIcon.Warning);
									return false;
								}
								string _tn;
								if(opt.ot_asName[0].name.Count>0)
									_tn=opt.ot_asName[0].name[0].Match_Value;
								else
									_tn=RemoveTrailingQuotas(opt.ot_asName[0].nameq[0].Match_Value);
								if(!tabs.ContainsKey(_tn))
									tabs.Add(_tn,tabs.Count+1);
								// The options are the statement text after the alias, with offsets
								// taken relative to the statement. For example, a statement at 200
								// and an alias at 230 with length 5 gives Substring(35).
								string prm=opt.Match_Value.Substring(opt.ot_asName[0].Match_Pos-opt.Match_Pos+opt.ot_asName[0].Match_Value.Length);
								res.AppendLine(String.Format("%{0}={1} {2} {3}%", "tab", tabs[_tn],opt.ot_path[0].Match_Value,
									prm));
							}else{
								if (opt.ot_asName.Count == 0) {
									XtraMessageBox.Show(owner, "В рабочем наборе встречается открытие таблицы \"Open Table\" без конструкции \"As\"." + System.Environment.NewLine +
										"Таблица: " + opt.ot_path[0].Match_Value + System.Environment.NewLine +
										"Продолжение сохранения группы невозможно.",
										"Сохранение группы", MessageBoxButtons.OK, MessageBoxIcon.Warning);
									return false;
								}
								string _tn;
								if(opt.ot_asName[0].name.Count>0)
									_tn=opt.ot_asName[0].name[0].Match_Value;
								else
									_tn=RemoveTrailingQuotas(opt.ot_asName[0].nameq[0].Match_Value);

								int id;
								if (!int.TryParse(m2.Groups["id"].Value, out id)) {
									XtraMessageBox.Show(owner, "Некорректный рабочий набор", "Сохранение группы", MessageBoxButtons.OK, MessageBoxIcon.Error);
									return false;
								}
								string prm=opt.Match_Value.Substring(opt.ot_asName[0].Match_Pos-opt.Match_Pos+opt.ot_asName[0].Match_Value.Length);
								if (StringComparer.InvariantCultureIgnoreCase.Equals(m2.Groups["typ"].Value, "reg")) {
									res.AppendLine(String.Format("%{0}={1} {2}%", "reg", id,prm
										));
									if (!rtables.ContainsKey(_tn))
										rtables.Add(_tn, id);
								} else if (StringComparer.InvariantCultureIgnoreCase.Equals(m2.Groups["typ"].Value, "lnk")) {
									res.AppendLine(String.Format("%{0}={1} {2}%", "lnk", id,prm
										));
									if (!ltables.ContainsKey(_tn))
										ltables.Add(_tn, id);
								} else if (StringComparer.InvariantCultureIgnoreCase.Equals(m2.Groups["typ"].Value, "fil")) {
									res.AppendLine(String.Format("%{0}={1} {2}%", "fil", id,prm
										));
									if (!ftables.ContainsKey(_tn))
										ftables.Add(_tn, id);
								}
							}
						break;
				}
				}
			}finally{
				// Errors while removing the temporary folder are ignored.
				try{
					di.Delete();
				}catch(Exception ex){}
			}
		}catch(Exception ex){
			XtraMessageBox.Show(owner, "Ошибка при сохранении расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
		return true;
	}
	/// <summary>
	/// Builds an XWOR-only document for one map window, without templates. Open Table statements
	/// become table lines, map layers become openmap or addmap lines, and Set Map Layer and Shade
	/// statements are copied as plain text with their layer number.
	/// </summary>
	XmlDocument GetWindowAsGroup(int winID){
		StringBuilder res=new StringBuilder();
		Dictionary<string, int> tabs = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
		Dictionary<string,int> rtables=new Dictionary<string,int>(StringComparer.InvariantCultureIgnoreCase);
		Dictionary<string,int> ltables=new Dictionary<string,int>(StringComparer.InvariantCultureIgnoreCase);
		Dictionary<string,int> ftables=new Dictionary<string,int>(StringComparer.InvariantCultureIgnoreCase);
		string wsctx;
		try {
			#region сбор описания окна
			// The loop goes from the layer count down to 1 and sets the flag when the table of any
			// qualifying layer answers TableInfo with 2.
			bool isOracleSQL=false;
			//смотрим наличие временных запросов
			for(int i=RalveVio.MiHost.MB.EvalCommandI(String.Format("MapperInfo({0}, {1})", winID, 9));i>0;i--)
				if(RalveVio.MiHost.MB.EvalCommandI(String.Format("LayerInfo({0}, {1}, {2})", winID, i, 24))!=3){
					string layerName=RalveVio.MiHost.MB.EvalCommandS(String.Format("LayerInfo({0}, {1}, {2})", winID, i, 1));
					if(RalveVio.MiHost.MB.EvalCommandI(String.Format("TableInfo({0}, {1})", layerName, 3))==2)
						isOracleSQL=true;
				}
			// In that case the user must confirm, the window description is taken with the other
			// WindowInfo argument, and SearchForDataSource first writes query and table lines into
			// res, filling the same dictionaries so later layer references resolve.
			if(isOracleSQL){
				if(XtraMessageBox.Show(owner, "В карте есть SQL-запрос.\n" +
					"Все открытые таблицы (включая временные запросы) будут сохранены в группе.\n" +
					"Рекомендуется закрыть все неиспользуемые таблицы и запросы.\n" +
					"Продолжить сохранение группы?","Сохранение группы",
					MessageBoxButtons.YesNo,MessageBoxIcon.Question)==DialogResult.No)
					return null;
				wsctx=RalveVio.MiHost.MB.EvalCommandS(String.Format("WindowInfo({0}, {1})", winID, 15));
				if(!SearchForDataSource(res,tabs,rtables,ltables,ftables))
					return null;
			}else{
				wsctx=RalveVio.MiHost.MB.EvalCommandS(String.Format("WindowInfo({0}, {1})", winID, 14));
			}
			#endregion
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при получении информации об окне:" + Environment.NewLine + ex.Message,
				"Сохранение группы", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return null;
		}
		// Stays true until the first map line is written, and it is shared by every Map statement,
		// so only the very first layer or group becomes openmap and all others become addmap.
		bool mst=true;
		WorParser wp=new WorParser(wsctx);
		foreach(MatchClassBase mc in wp.Matches){
			switch(mc.ClassName){
				case "OpenTable_Class":
					WorParser.OpenTable_Class opt=mc as WorParser.OpenTable_Class;
					Regex rx2 = new Regex(
					String.Format(
					"(({0})[\\\\/](?<id>\\d+)[\\\\/](?<typ>({1}|{2}|{3}))[\\\\/]{4}|\"({0})[\\\\/](?<id>\\d+)[\\\\/](?<typ>({1}|{2}|{3}))[\\\\/]{5}\")",
					Regex.Escape(MapMngrConst.dir.FullName), "reg", "lnk", "fil", _fname, _fnameq),
					RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture);
					Match m2=rx2.Match(opt.ot_path[0].Match_Value);
					if(!m2.Success){
						if(XtraMessageBox.Show(owner, "Таблица " + opt.ot_path[0].Match_Value + " не открыта из БД и будет использоваться с текущим локальным путём.\nПродолжить сохранение группы?","Сохранение группы", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
							return null;
						if (opt.ot_asName.Count == 0) {
							XtraMessageBox.Show(owner, "В рабочем наборе встречается открытие таблицы \"Open Table\" без конструкции \"As\"." + System.Environment.NewLine +
								"Таблица: " + opt.ot_path[0].Match_Value + System.Environment.NewLine +
								"Продолжение сохранения группы.",
								"Сохранение группы", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return null;
						}
						string _tn;
						if(opt.ot_asName[0].name.Count>0)
							_tn=opt.ot_asName[0].name[0].Match_Value;
						else
							_tn=RemoveTrailingQuotas(opt.ot_asName[0].nameq[0].Match_Value);
						if(!tabs.ContainsKey(_tn))
							tabs.Add(_tn,tabs.Count+1);
						string prm=opt.Match_Value.Substring(opt.ot_asName[0].Match_Pos-opt.Match_Pos+opt.ot_asName[0].Match_Value.Length);
						res.AppendLine(String.Format("%{0}={1} {2} {3}%", "tab", tabs[_tn],opt.ot_path[0].Match_Value,
							prm));
					}else{
						if (opt.ot_asName.Count == 0) {
							XtraMessageBox.Show(owner, "В рабочем наборе встречается открытие таблицы \"Open Table\" без конструкции \"As\"." + System.Environment.NewLine +
								"Таблица: " + opt.ot_path[0].Match_Value + System.Environment.NewLine +
								"Продолжение сохранения группы невозможно.",
								"Сохранение группы", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return null;
						}
						string _tn;
						if(opt.ot_asName[0].name.Count>0)
							_tn=opt.ot_asName[0].name[0].Match_Value;
						else
							_tn=RemoveTrailingQuotas(opt.ot_asName[0].nameq[0].Match_Value);

						int id;
						if (!int.TryParse(m2.Groups["id"].Value, out id)) {
							XtraMessageBox.Show(owner, "Некорректный рабочий набор", "Сохранение группы", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return null;
						}
						string prm=opt.Match_Value.Substring(opt.ot_asName[0].Match_Pos-opt.Match_Pos+opt.ot_asName[0].Match_Value.Length);
						if (StringComparer.InvariantCultureIgnoreCase.Equals(m2.Groups["typ"].Value, "reg")) {
							res.AppendLine(String.Format("%{0}={1} {2}%", "reg", id,prm
								));
							if (!rtables.ContainsKey(_tn))
								rtables.Add(_tn, id);
						} else if (StringComparer.InvariantCultureIgnoreCase.Equals(m2.Groups["typ"].Value, "lnk")) {
							res.AppendLine(String.Format("%{0}={1} {2}%", "lnk", id,prm
								));
							if (!ltables.ContainsKey(_tn))
								ltables.Add(_tn, id);
						} else if (StringComparer.InvariantCultureIgnoreCase.Equals(m2.Groups["typ"].Value, "fil")) {
							res.AppendLine(String.Format("%{0}={1} {2}%", "fil", id,prm
								));
							if (!ftables.ContainsKey(_tn))
								ftables.Add(_tn, id);
						}
					}
					break;
				case "Map_Class":
					WorParser.Map_Class mp=mc as WorParser.Map_Class;
					// Children are visited last to first. For Map From A, B, the output is openmap
					// for B followed by addmap for A.
					foreach(MatchClassBase mc2 in mp.Matches.Reverse()){
						switch(mc2.ClassName){
							case "map_name_Class":
								string mpn=mc2.Match_Value;
								res.AppendLine(String.Format("%{0} Layer {1}%",mst?"openmap":"addmap",
									GetTableString(tabs, rtables, ltables, ftables, mpn)));
								mst=false;
								break;
							case "map_groupLayer_Class":
								res.AppendLine(String.Format("%{0} {1}%",mst?"openmap":"addmap",
									ParseMapGroup(mc2 as WorParser.map_groupLayer_Class, tabs, rtables, ltables, ftables)));
								mst=false;
								break;
						}
					}
					break;
				case "SetMap_Class":
					WorParser.SetMap_Class setmap=(mc as WorParser.SetMap_Class);
					foreach(MatchClassBase mc_ in setmap.Matches){
						switch(mc_.ClassName){
							case "layr_Class":
								WorParser.layr_Class layr=mc_ as WorParser.layr_Class;
								// Emitted without % markers, so on load CreateTmpWor copies it as
								// plain text through RestoreSymbols.
								if(layr.numi.Count>0){
									int lyr=int.Parse(layr.numi[0].Match_Value);
									string prm=layr.Match_Value.Substring(layr.numi[0].Match_Pos-layr.Match_Pos+layr.numi[0].Match_Value.Length);
									res.AppendLine(String.Format("Set Map Layer {0} {1}", lyr, prm));
								}
								break;
						}
					}
					break;
				case "Shade_Class":
					WorParser.Shade_Class shd=mc as WorParser.Shade_Class;
					if(shd.sh_layr.Count>0){
						WorParser.sh_layr_Class lyr=shd.sh_layr[0];
						// A Shade statement without a layer number aborts the whole group save.
						if(lyr.numi.Count==0){
							XtraMessageBox.Show(owner, "В рабочем наборе встречается Shade без номера слоя." + System.Environment.NewLine +
								"Продолжение сохранения группы невозможно.",
								"Сохранение группы", MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return null;
						}
						int lyr2=int.Parse(lyr.numi[0].Match_Value);
						string prm2=shd.Match_Value.Substring(lyr.numi[0].Match_Pos-shd.Match_Pos+lyr.numi[0].Match_Value.Length);
						res.AppendLine(String.Format("Shade {0} {1}", lyr2, prm2));
					}
					break;
			}
		}
		// Only XWOR is created here. CreateTmpWor accepts a missing XTMPL.
		try {
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<?xml version='1.0' ?><WORX></WORX>");
			XmlNode xroot = doc.DocumentElement;
			XmlNode xwor = doc.CreateElement("XWOR");
			xwor.AppendChild(doc.CreateTextNode(res.ToString()));
			xroot.AppendChild(xwor);
			return doc;
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при сохранении группы слоёв:" + Environment.NewLine + ex.Message,
				"Сохранение группы слоёв", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return null;
		}
	}
	/// <summary>
	/// Сохраняет окно в базу данных
	/// </summary>
	/// <param name="ID_Folder">Папка для сохранения</param>
	/// <param name="name">Имя набора</param>
	/// <param name="winID">ID окна</param>
	/// <returns>ID сохранённого рабочего набора или -1</returns>
	public int SaveWindowAsGroup(int ID_Folder, string name, int winID){
		// The provider stores the document with the group flag set, and the return value is the
		// provider's id or -1.
		try {
			if (LimitedMode())
				return -1;
			XmlDocument d = GetWindowAsGroup(winID);
			if (d == null)
				return -1;
			return InsertXWor(ID_Folder, name, d, true);
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при сохранении группы слоёв:" + Environment.NewLine + ex.Message,
				"Сохранение группы слоёв", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return -1;
		}
	}
	/// <summary>
	/// Сохраняет расширенный рабочий набор
	/// </summary>
	/// <param name="ID_Folder">Папка</param>
	/// <param name="name">Имя набора</param>
	/// <param name="doc">Расширенный рабочий набор</param>
	/// <param name="IsGroup">Флаг того, что сохраняется группа</param>
	/// <returns>ID сохранённого рабочего набора</returns>
	public int InsertXWor(int ID_Folder, string name, XmlDocument doc, bool IsGroup) {
		// The document is written to a temporary .xwor file, because the provider takes a file.
		// The folder is removed after the call, even on failure.
		DirectoryInfo di = MapMngrConst.CreateTmpFolder();
		if (di == null) {
			XtraMessageBox.Show(owner, "Ошибка при создании папки", "Сохранение группы слоёв", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return -1;
		}
		try {
			FileInfo fi = new FileInfo(Path.Combine(di.FullName, Guid.NewGuid().ToString("N") + ".xwor"));
			doc.Save(fi.FullName);
			if (fi == null || !fi.Exists)
				return -1;
			if (MapMngrCtrl.Prov!=null)
				return MapMngrCtrl.Prov.PutXWor(null, ID_Folder, name, fi, IsGroup);
			return -1;
		} catch (Exception ex) {
			// Errors here return -1 without a message.
			return -1;
		} finally {
			try {
				di.Delete(true);
			} catch (Exception ex) { }
		}
	}
	/// <summary>
	/// Заменяет группу слоёв
	/// </summary>
	/// <param name="ID_Item">ID группы слоёв</param>
	/// <param name="name">Имя группы слоёв</param>
	/// <param name="winID">ID окна</param>
	/// <returns>ID заменённой группы в базе</returns>
	public int ReplaceGroupByWindow(int ID_Item, string name, int winID) {
		// Like SaveWindowAsGroup, but it overwrites the existing item ID_Item instead of creating
		// one in a folder.
		try {
			XmlDocument d = GetWindowAsGroup(winID);
			if (d == null)
				return -1;
			DirectoryInfo di = MapMngrConst.CreateTmpFolder();
			if (di == null) {
				XtraMessageBox.Show(owner, "Ошибка при создании папки",
					"Сохранение группы слоёв", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return -1;
			}
			try {
				FileInfo fi = new FileInfo(Path.Combine(di.FullName, Guid.NewGuid().ToString("N") + ".xwor"));
				d.Save(fi.FullName);
				if (fi == null || !fi.Exists)
					return -1;
				if (MapMngrCtrl.Prov != null)
					return MapMngrCtrl.Prov.PutXWor(ID_Item, null, name, fi, true);
				return -1;
			} finally {
				try {
					di.Delete(true);
				} catch (Exception ex) { }
			}
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при сохранении группы слоёв:" + Environment.NewLine + ex.Message,
				"Сохранение группы слоёв", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return -1;
		}
	}

	/// <summary>
	/// Walks the group's children recursively. Each child is preceded by a comma, a new line and a
	/// tab, and layer names are replaced by tokens. A nested group becomes a nested GroupLayer
	/// (...) text.
	/// </summary>
	string ParseMapGroup(WorParser.map_groupLayer_Class gr, Dictionary<string, int> tabs, Dictionary<string,int> rtables,
		Dictionary<string, int> ltables, Dictionary<string, int> ftables){
		StringBuilder res = new StringBuilder();
		foreach (MatchClassBase mc2 in gr.Matches) {
			switch (mc2.ClassName) {
				case "map_name_Class":
					res.Append("," + System.Environment.NewLine + "\t");
				string mpn=mc2.Match_Value;
				res.Append(GetTableString(tabs, rtables, ltables, ftables, mpn));
				break;
				case "map_groupLayer_Class":
				res.Append("," + System.Environment.NewLine + "\t");
				WorParser.map_groupLayer_Class gl=mc2 as WorParser.map_groupLayer_Class;
				res.Append(ParseMapGroup(gl,tabs,rtables,ltables,ftables));
				break;
			}
		}
		// The group's own str text comes first, followed by the children, all wrapped in
		// GroupLayer ( ).
		return String.Format("GroupLayer ({0}{1}\t{2})", gr.str, System.Environment.NewLine, res);
	}
	#region Сохранение рабочего набора
	/// <summary>
	/// Выполняет сохранение рабочего набора в формате расширенного рабочего набора
	/// в формате файла с указанным именем.
	/// </summary>
	/// <param name="XWorName">Имя файла</param>
	/// <returns>FileInfo для файла сохраненного рабочего набора, либо null, если рабочий набор сохранить не удалось</returns>
	public FileInfo SaveWorkspaceAsXWor(string XWorName) {
		// The host writes the current workspace to a temporary .wor file, which is then
		// translated. The file is only needed until SaveWorAsXWor returns, so the finally block
		// deletes the folder safely after the result is computed.
		try {
			DirectoryInfo di = MapMngrConst.CreateTmpFolder();
			if (di == null) {
				XtraMessageBox.Show(owner, "Ошибка при создании папки",
					"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			try {
				FileInfo fi = new FileInfo(Path.Combine(di.FullName, Guid.NewGuid().ToString("N") + ".wor"));
				try {
					MiHost.MB.EvalCommand("Save Workspace As \"" + fi.FullName + "\"");
				} catch (RalveVio.MBException mbex) {
					XtraMessageBox.Show(owner, "Ошибка при сохранении рабочего набора: \"" + Environment.NewLine + mbex.Number + ": " + mbex.Message,
						"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}
				if (!fi.Exists) {
					XtraMessageBox.Show(owner, "Файл рабочего набора не создан",
						"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}
				return SaveWorAsXWor(fi, XWorName);
			} finally {
				try {
					di.Delete(true);
				} catch (Exception ex) { }
			}
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при сохранении расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return null;
		}
	}

	/// <summary>
	/// Выполняет перекодирование рабочего набора в файле с указанным именем
	/// в формат расширенного рабочего набора и сохранение результата в файл
	/// с указанным именем.
	/// </summary>
	/// <param name="fi">Файл рабочего набора</param>
	/// <param name="XWorName">Имя созданного расширенного рабочего набора</param>
	/// <returns>FileInfo для файла сохраненного рабочего набора, либо null, если рабочий набор сохранить не удалось</returns>
	public FileInfo SaveWorAsXWor(FileInfo fi, string XWorName) {
		try {
			if (!fi.Exists) {
				XtraMessageBox.Show(owner, "файл рабочего набора не найден",
					"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return null;
			}
			// Translation failures have already been reported inside TranslateWor, so a null
			// result needs no extra message.
			XmlDocument doc = TranslateWor(fi);
			if (doc == null)
				return null;
			FileInfo fi_res = new FileInfo(XWorName);
			doc.Save(fi_res.FullName);
			return fi_res;
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при сохранении расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return null;
		}
	}

	/// <summary>
	/// Регистрирует расширенный рабочий набор базе данных
	/// </summary>
	/// <param name="xfi">Файл рабочего расширенного набора</param>
	/// <param name="Name">Имя расширенного рабочего набора в базе</param>
	/// <param name="ID_Folder">ID папки в которую сохраняется рабочий набор</param>
	/// <returns>ID_Item созданного рабочего набора</returns>
	public int InsertXWor(FileInfo xfi, string Name, int ID_Folder) {
		try {
			if (LimitedMode())
				return -1;
			if (!xfi.Exists) {
				XtraMessageBox.Show(owner, "файл расширенного рабочего набора не найден",
					"Сохранение расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return -1;
			}
			if (MapMngrCtrl.Prov!=null) {
				// New items are stored with the group flag false, which marks them as full
				// workspaces rather than layer groups.
				return MapMngrCtrl.Prov.PutXWor(null, ID_Folder, Name, xfi,false);
			}
			return -1;
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при сохранении расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Сохранение расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return -1;
		}
	}

	/// <summary>
	/// Заменяет расширенный рабочий набор в БД указанным файлом расширенного рабочего набора
	/// </summary>
	/// <param name="ID_Item">ID_Item заменяемого рабочего набора</param>
	/// <param name="xfi">Файл расширенного рабочего набора</param>
	/// <param name="Name">Имя расширенного рабочего набора в базе</param>
	public bool ReplaceByXWor(int ID_Item, FileInfo xfi, string Name) {
		try {
			if (LimitedMode())
				return false;
			if (!xfi.Exists) {
				XtraMessageBox.Show(owner, "файл расширенного рабочего набора не найден",
					"Сохранение расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			if (MapMngrCtrl.Prov != null)
				return 0 < MapMngrCtrl.Prov.PutXWor(ID_Item, null, Name, xfi, false);
			return false;
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при сохранении расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Сохранение расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
	}

	/// <summary>
	/// Регистрирует расширенный рабочий набор в базе данных
	/// </summary>
	/// <param name="Name">Имя расширенного рабочего набора в базе</param>
	/// <param name="ID_Folder">ID папки в которую сохраняется рабочий набор</param>
	/// <returns>ID_Item сохраняемого расширенного рабочего набора, либо -1 в случае ошибки</returns>
	public int InsertWorkspace(string Name, int ID_Folder) {
		try {
			if (LimitedMode())
				return -1;
			DirectoryInfo di = MapMngrConst.CreateTmpFolder();
			if (di == null) {
				XtraMessageBox.Show(owner, "Ошибка при создании папки",
					"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return -1;
			}
			try {
				// The .xwor file lives in the temporary folder, so it must be uploaded before the
				// finally block deletes that folder.
				FileInfo xfi = SaveWorkspaceAsXWor(Path.Combine(di.FullName, Guid.NewGuid().ToString("N") + ".xwor"));
				if (xfi == null || !xfi.Exists)
					return -1;
				return InsertXWor(xfi, Name, ID_Folder);
			} finally {
				try {
					di.Delete(true);
				} catch (Exception ex) { }
			}
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при сохранении расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Сохранение расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return -1;
		}
	}
	/// <summary>
	/// Регистрирует рабочий набор из внешней файловой системы в БД
	/// как расширенный рабочий набор
	/// </summary>
	/// <param name="fi">Файл рабочего набора</param>
	/// <param name="Name">Имя расширенного рабочего набора в базе</param>
	/// <param name="ID_Folder">ID папки в которую сохраняется рабочий набор</param>
	public int InsertWor(FileInfo fi, string Name, int ID_Folder) {
		try {
			if (LimitedMode())
				return -1;
			if (!fi.Exists) {
				XtraMessageBox.Show(owner, "файл рабочего набора не найден",
					"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return -1;
			}
			DirectoryInfo di = MapMngrConst.CreateTmpFolder();
			if (di == null) {
				XtraMessageBox.Show(owner, "Ошибка при создании папки",
					"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return -1;
			}
			try {
				// Same flow as InsertWorkspace, except the source is an existing .wor file instead
				// of the host's current workspace.
				FileInfo xfi = SaveWorAsXWor(fi, Path.Combine(di.FullName, Guid.NewGuid().ToString("N") + ".xwor"));
				if (xfi == null || !xfi.Exists)
					return -1;
				return InsertXWor(xfi, Name, ID_Folder);
			} finally {
				try {
					di.Delete(true);
				} catch (Exception ex) { }
			}
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при сохранении расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Сохранение расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return -1;
		}
	}

	/// <summary>
	/// Заменяет расширенный рабочий набор в БД текущим рабочим набором
	/// </summary>
	/// <param name="ID_Item">ID_Item заменяемого рабочего набора</param>
	/// <param name="Name">Имя расширенного рабочего набора в базе</param>
	public bool ReplaceByWorkspace(int ID_Item, string Name) {
		try {
			if (LimitedMode())
				return false;
			DirectoryInfo di = MapMngrConst.CreateTmpFolder();
			if (di == null) {
				XtraMessageBox.Show(owner, "Ошибка при создании папки",
					"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			try {
				// The current workspace is translated into a temporary .xwor and then replaces
				// item ID_Item.
				FileInfo xfi = SaveWorkspaceAsXWor(Path.Combine(di.FullName, Guid.NewGuid().ToString("N") + ".xwor"));
				if (xfi == null || !xfi.Exists)
					return false;
				return ReplaceByXWor(ID_Item, xfi, Name);
			} finally {
				try {
					di.Delete(true);
				} catch (Exception ex) { }
			}
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при сохранении расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Сохранение расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
	}
	/// <summary>
	/// Заменяет расшиенный рабочий набор в БД рабочим набором из внешней файловой системы
	/// </summary>
	/// <param name="ID_Item">ID_Item заменяемого рабочего набора</param>
	/// <param name="fi">Файл рабочего набора</param>
	/// <param name="Name">Имя расширенного рабочего набора в базе</param>
	public bool ReplaceByWor(int ID_Item, FileInfo fi, string Name) {
		try {
			if (LimitedMode())
				return false;
			if (!fi.Exists) {
				XtraMessageBox.Show(owner, "файл рабочего набора не найден",
					"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			DirectoryInfo di = MapMngrConst.CreateTmpFolder();
			if (di == null) {
				XtraMessageBox.Show(owner, "Ошибка при создании папки",
					"Сохранение рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			try {
				// The external .wor file is translated into a temporary .xwor and then replaces
				// item ID_Item.
				FileInfo xfi = SaveWorAsXWor(fi, Path.Combine(di.FullName, Guid.NewGuid().ToString("N") + ".xwor"));
				if (xfi == null || !xfi.Exists)
					return false;
				return ReplaceByXWor(ID_Item, xfi, Name);
			} finally {
				try {
					di.Delete(true);
				} catch (Exception ex) { }
			}
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при сохранении расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Сохранение расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
	}
	#endregion
	#region Открытие рабочего набора
	/// <summary>
	/// Выгружает из базы и загружает в систему расширенный рабочий набор, дополнительный к группе слоёв
	/// </summary>
	/// <param name="ID_Item">ID рабочего набора</param>
	/// <param name="createMapForGroup">Принудительное создание окна Map для слоёв</param>
	public bool LoadGWor(int ID_Item, bool createMapForGroup) {
		try {
			DirectoryInfo di = MapMngrConst.CreateTmpFolder();
			if (di == null) {
				XtraMessageBox.Show(owner, "Ошибка при создании временной папки",
					"Открытие группы", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			try {
				// The download and the loading both use the temporary folder. Templates and
				// wor.wor are written there, and the folder is deleted only after the host has run
				// the workspace.
				FileInfo xfi = DownloadFile(ID_Item, di, Guid.NewGuid().ToString("N") + ".xwor");
				if (xfi == null)
					return false;
				return LoadXWor(xfi, di, createMapForGroup);
			} finally {
				try {
					di.Delete(true);
				} catch {
				}
			}
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при открытии расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
	}
	/// <summary>
	/// Выгружает из базы и загружает в систему расширенный рабочий набор
	/// </summary>
	/// <param name="ID_Item">ID рабочего набора</param>
	public bool LoadXWor(int ID_Item, bool createMapForGroup=false) {
		try {
			DirectoryInfo di = MapMngrConst.CreateTmpFolder();
			if (di == null) {
				XtraMessageBox.Show(owner, "Ошибка при создании временной папки",
					"Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			try {
				// Same flow as LoadGWor. createMapForGroup defaults to false, so layer lines may
				// be added to the existing front window.
				FileInfo xfi = DownloadFile(ID_Item, di, Guid.NewGuid().ToString("N") + ".xwor");
				if(xfi==null)return false;
				return LoadXWor(xfi, di,createMapForGroup);
			} finally {
				try {
					di.Delete(true);
				} catch {
				}
			}
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при открытии расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
	}
	/// <summary>
	/// Декодирует и загружает расширенный рабочий набор
	/// </summary>
	/// <param name="xfi">Загруженный файл расширенного рабочего набора</param>
	/// <param name="d">Папка расширенного рабочего набора</param>
	public bool LoadXWor(FileInfo xfi, DirectoryInfo d, bool createMapForGroup) {
		try {
			XmlDocument doc = new XmlDocument();
			doc.Load(xfi.FullName);
			// The workspace is run only after CreateTmpWor has written wor.wor and every template
			// into d without error.
			if (CreateTmpWor(doc, d, createMapForGroup)) {
				try {
					MiHost.MB.RunApplication(Path.Combine(d.FullName, "wor.wor"));
				} catch (RalveVio.MBException mbex) {
					XtraMessageBox.Show(owner, "Ошибка при открытии расширенного рабочего набора:" +
						Environment.NewLine + mbex.Number + ": " + mbex.Message,
						"Открытие расширенного рабочего набора",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			} else
				return false;
			return true;
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при открытии расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Открытие расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return false;
		}
	}
	#endregion
	#region Действия с расширенными рабочими наборами
	/// <summary>
	/// Выгружает файл расширенного рабочего набора из БД
	/// </summary>
	/// <param name="ID_Item">ID выгружаемого рабочего набора</param>
	/// <param name="di">Папка для выгрузки</param>
	/// <param name="FileName">Имя файла расширенного рабочего набора</param>
	/// <returns>Возвращает заполненный FileInfo для файла расширенного рабочего набора</returns>
	public FileInfo DownloadFile(int ID_Item, DirectoryInfo di, string FileName) {
		try {
			// The download runs in the Shown handler, with the dialog passed to GetXWor as the
			// progress target. The result is carried out through the captured xwor variable after
			// ShowDialog returns.
			RalveVio.Progress pr = new RalveVio.Progress("Загрузка", 100);
			pr.CancelMessage = "Отменить загрузку?";
			pr.CancelEnabled = true;
			FileInfo xwor=null;
			pr.Shown += delegate(object _sender, EventArgs _e) {
				if (MapMngrCtrl.Prov != null) {
					bool completed;
					xwor = MapMngrCtrl.Prov.GetXWor(pr, null, di, FileName, ID_Item,out completed);
					// A null file means cancellation or an error, so the dialog is closed and null
					// is returned.
					if (xwor == null) {//Отменили, выключаем прогрессбар, прогрессбар ранее был закрыт, либо ошибка
						pr.Close();
						return;
					}
					pr.CancelEnabled = false;
					// With CloseProgress set, the dialog closes at once. Otherwise it stays open
					// until the user presses OK.
					if(_CloseProgress) {
						pr.Close();
						return;
					}
					pr.OKEnabled = true;
					pr.CancelEnabled = false;
					// The label text depends on the sign of ID_Item.
					if (ID_Item > 0) {
						pr.LabelText = "Загрузка завершена";
					} else {
						pr.LabelText = "Загрузка отменена";
					}
				} else
					pr.Close();
			};
			pr.ShowDialog(owner);
			return xwor;
		} catch (Exception ex) {
			XtraMessageBox.Show(owner, "Ошибка при сохранении расширенного рабочего набора:" + Environment.NewLine + ex.Message,
				"Сохранение расширенного рабочего набора", MessageBoxButtons.OK, MessageBoxIcon.Error);
			return null;
		}
	}
	/// <summary>
	/// Удаляет группу или расширенный рабочий набор из БД
	/// </summary>
	/// <param name="ID_Item">ID рабочего набора</param>
	public bool Delete(int ID_Item) {
		if (LimitedMode())
			return false;
		// Returns false without calling the provider when no provider is set.
		if (MapMngrCtrl.Prov != null)
			return MapMngrCtrl.Prov.DelXWor(ID_Item);
		return false;
	}
	/// <summary>
	/// Переименовывает рабочий набор, либо группу в БД
	/// </summary>
	/// <param name="ID_Item">ID рабочего набора</param>
	/// <param name="Name">Новое название</param>
	public bool Rename(int ID_Item, string Name) {
		if (LimitedMode())
			return false;
		if (MapMngrCtrl.Prov != null)
			return 0 < MapMngrCtrl.Prov.PutXWor(ID_Item, null, Name, null, null);
		return false;
	}
	/// <summary>
	/// Меняет папку расширенного рабочего набора
	/// </summary>
	/// <param name="ID_Item">ID рабочего набора</param>
	/// <param name="ID_Folder">ID новой папки</param>
	public bool ChangeFolder(int ID_Item, int ID_Folder) {
		if (LimitedMode())
			return false;
		if (MapMngrCtrl.Prov != null)
			return 0 < MapMngrCtrl.Prov.PutXWor(ID_Item, ID_Folder, null, null, null);
		return false;
	}
	#endregion
	#endregion
	#region Описания констант регулярных выражений

	const RegexOptions regOption = RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture;
	/// <summary>
	/// This lookbehind accepts a position only when the text before it on the line has balanced
	/// quotes, meaning it is outside a string, and when that position follows whitespace or line
	/// start. _bnb additionally accepts a position right after "(".
	/// </summary>
	const string _bn = "(?<=^([^\"\\n\\r]|\"[^\"\\n\\r]*\")*)(?<=\\s|^)";
	const string _bnb = "(?<=^([^\"\\n\\r]|\"[^\"\\n\\r]*\")*)(?<=\\s|^|\\()";
	/// <summary>
	/// Finds, per line, an apostrophe that comes after complete quoted strings, and captures it
	/// through the end of the line as rem.
	/// </summary>
	const string _comments = "^([^\\n']*\"[^\"\\n]*\")*[^\\n\"']*(?<rem>'[^\\r\\n]*)\\r?$";
	/// <summary>
	/// An unquoted name is a run without path-forbidden characters, comma, dot, parentheses or
	/// whitespace. _nameq allows spaces inside quotes.
	/// </summary>
	const string _name = "[^/:*?\"<>|\\\\,\\.\\)\\(\\s]+";
	const string _nameq = "\"[^/:*?\"<>|\\\\,\\.\\)\\(\\r\\n]+\"";
	/// <summary>
	/// A quoted string in which a doubled quote stands for a literal quote.
	/// </summary>
	const string _stringquotas = "(\"([^\\n\\r\"]|\"\")*\")";
	const string _operators = "(\\s+(mod|Like|Not|And|Or|In|Contains|Contains\\s+Part|Contains\\s+Entire|Within|Partly\\s+Within|Entirely\\s+Within|Intersects)\\s+|\\s*[\\.><=\\^\\-\\+\\*\\/\\\\\\&])";
	/// <summary>
	/// File-name parts, unlike _name, may contain dots. The quoted variant also allows spaces,
	/// commas and parentheses.
	/// </summary>
	const string _fname = "[^/:*?\"<>|\\\\,\\)\\(\\s]+";
	const string _fnameq = "[^/:*?\"<>|\\\\\\r\\n]+";
	const string _number = "-?(\\d|\\.)+";
	const string _numberi = "\\d+";
	/// <summary>
	/// Static initializers run in textual order, so _colname, _brackets and _operand must stay
	/// above sSelect, and _brackets above _operand, or sSelect would be built from null.
	/// </summary>
	static string _colname = String.Format(@"(({0}|{1})(\s*\.\s*({0}|{1}))?)", _name, _nameq);
//Имя колонки состоит из одного или двух имён, возможно, с кавычками
	static string _brackets = String.Format(@"\((?>([^()""]|{0})+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)", _stringquotas);
//Содержимое в скобках. В скобках могут быть другие скобки заданной вложенности, а также кавычки со стрками (скобки внутри кавычек)
	static string _operand = String.Format(@"(([^\s""\(\)\.><=\^\-\+\*\/\\\&]+|{1})(\s*{0})?|{0})", _brackets,_stringquotas);
//Операнд выражения состоит из любой последовательности не пробельных символов,
//чем угодно может быть строка в скобках. перед строкой в скобках может быть
//любая последовательность непробельных символов. а может и не быть.
	static string _path = String.Format(@"(([a-z]:\\)?({0}|[\\/])+|""([a-z]:\\)?({1}|[\\/])+"")", _fname, _fnameq);
	/// <summary>
	/// Matches Select columns From tables, followed by any number of Where, Into, Noselect, Group
	/// By and Order By clauses in any order. The named groups sel, frm, whr, into, nsl, grp and
	/// ordr feed ParseSelect.
	/// </summary>
	static string sSelect=String.Format(
				"Select\\s+(?<sel>([^\"]|{0})+?)\\bFrom\\s+(?<frm>({1}|{2})(\\s*,\\s*({1}|{2}))*)(\\s+(" +
				"Where(?<whr>{3}*\\s*{4}({3}+\\s*{4})*)|" +
				"Into\\s+(?<into>{1}|{2})|" +
				"(?<nsl>Noselect)|" +
				"Group\\s+By\\s+(?<grp>{5}(\\s*,\\s*{5})*)|" +
				"Order\\s+By\\s+(?<ordr>{5}(\\s+DESC)?(\\s*,\\s*{5}(\\s+DESC)?)*)" +
				"))*",
				_stringquotas/*0*/,  _name/*1*/, _nameq/*2*/, _operators /*3*/, _operand/*4*/, _colname/*5*/);
	/// <summary>
	/// Matches tokens such as #l3# or #p1#, with typ as the letter and num as the number. The
	/// single-# guards skip escaped ## text.
	/// </summary>
	static readonly Regex rxTable=new Regex(@"(?<!\#)\#(?!\#)\s*(?<typ>\w)\s*(?<num>\d+)\s*(?<!\#)\#(?!\#)",RegexOptions.Compiled);
	/// <summary>
	/// Removes leading whitespace from the statement text after the command word.
	/// </summary>
	static readonly Regex rxLTrim = new Regex(@"^\s+", RegexOptions.Compiled);
	#endregion
}
}
