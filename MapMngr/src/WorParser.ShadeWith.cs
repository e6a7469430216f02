/*
 * Defines regex-driven match classes for the With, Ignore, Apply, Use and From Variable clauses.
 * Each group class owns a static compiled pattern and turns its matches into class objects, adding
 * its _shift to the position it is given. Each class object builds child groups on first use from
 * its named-group captures, chosen by group name and sorted by index. Its Matches property merges
 * those children into one array sorted by position. Children and Matches are cached in fields
 * after the first read, so later reads return the same objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

#pragma warning disable 1591

namespace MapMngr
{
  public partial class WorParser
  {
public partial class sh_with_ClassGroup : ClassGroupBase<sh_with_Class>
{
	/// <summary>
	/// Matches With followed by comma-separated expressions. Each expression is operands joined by
	/// keyword operators (And, Like, Contains Part, Within and others) or symbol operators, and
	/// each operand may carry -, + or Not prefixes. An operand is a quoted string, in which a
	/// doubled quote stands for one quote; an identifier-like token, optionally followed by a
	/// bracketed list; or a bracketed group alone. Brackets balance through the depth balancing
	/// group, and quoted strings inside brackets are skipped whole, so a bracket inside a string is
	/// not counted. ExplicitCapture keeps only the named groups, and IgnoreCase lets the keywords
	/// match in any case.
	/// </summary>
	private static readonly Regex _rx = new Regex( @"(?<sh_with>With\s+(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*)(\s*,\s*(?<expr>(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))((?<opr>(\s+(mod|Like|Not\s+Like|And|Or|In|Contains\s+Part|Contains\s+Entire|Contains|Within|Partly\s+Within|Entirely\s+Within|Intersects)\s+|\s*([\.\^\-\+\*\/\\\&]|(<>|<=|>=|<|>|=))\s*))(?<oprp>\s*(\-|\+|Not\s+)\s*)*((?<oprd>((?<str>""([^""\r\n]|"""")*"")|[$%&!@#_~.\w]+))(\s*(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\)))?|(?<br>\((?>([^()""]|(?<str>""([^""\r\n]|"""")*""))+|\((?<depth>)|\)(?<-depth>))*(?(depth)(?!))\))))*))*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
}
public class sh_with_Class : MatchClassBase
{
	/// <summary>
	/// Only the expr captures become children, so operands and operators are reached only through
	/// each expr capture.
	/// </summary>
	private static readonly List<string> _classGroups = new List<string>() { "expr" };
	public sh_with_Class( int pos, Match m ) : base( pos, m ) { }
	public override string ClassName { get { return "sh_with_Class"; } }
	protected override List<string> ClassGroups { get { return _classGroups; } }
	private MatchClassBase[] _matches = null;
	public override MatchClassBase[] Matches { get {
 if ( _matches == null )
 {
		// Sorting by position and then by descending length puts an enclosing match before a
		// shorter one starting at the same index. For example, matches at index 5 with lengths 10
		// and 3 come out in that order.
		_matches = expr.Cast<MatchClassBase>().OrderBy( mc => mc.Match_Pos ).ThenByDescending( mc => mc.Match_Value.Length ).ToArray();
 }
		return _matches; } }
	private expr_ClassGroup _expr = null;
	public expr_ClassGroup expr { get {
 if ( _expr == null )
 {
		// Keeps the captures whose group name is expr, orders them by index, and passes _shift so
		// child positions are offset the same way as this match.
		_expr = new expr_ClassGroup( _shift, GroupCaptures.Where( cc => cc.Item1 == "expr" ).Select( ss => ss.Item2 ).OrderBy( c => c.Index ).ToArray() );
 }
		return _expr; } }
}
public class sh_ignore_ClassGroup : ClassGroupBase<sh_ignore_Class>
{
	/// <summary>
	/// Ignore followed by one number or one quoted string. The number alternatives are tried in
	/// order: one-digit exponent form, then signed integer or decimal, then a leading-dot fraction.
	/// Because nothing has to follow, putting the exponent form first matters: "1.5e-3" matches
	/// whole, whereas the decimal form alone would stop at "1.5".
	/// </summary>
	private static readonly Regex _rx = new Regex( @"(?<sh_ignore>Ignore\s+((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|(?<str>""([^""\r\n]|"""")*"")))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
	protected override Regex rx { get { return _rx; } }
	public sh_ignore_ClassGroup( int pos, Capture[] cc ) : base( pos, cc ) { }
	/// <summary>
	/// The class position is the group's shift plus the given pos. With _shift 100 and pos 7, the
	/// class records 107.
	/// </summary>
	protected override sh_ignore_Class CreateClass( int pos, Match m ) { return new sh_ignore_Class( _shift + pos, m ); }
}
public class sh_ignore_Class : MatchClassBase
{
	private static readonly List<string> _classGroups = new List<string>() { "num", "str" };
	public sh_ignore_Class( int pos, Match m ) : base( pos, m ) { }
	public override string ClassName { get { return "sh_ignore_Class"; } }
	protected override List<string> ClassGroups { get { return _classGroups; } }
	private MatchClassBase[] _matches = null;
	public override MatchClassBase[] Matches { get {
 if ( _matches == null )
 {
		// The pattern allows either a number or a string after Ignore, never both, so only one of
		// these two children is filled from a given match.
		_matches = num.Cast<MatchClassBase>().Concat( str.Cast<MatchClassBase>() ).OrderBy( mc => mc.Match_Pos ).ThenByDescending( mc => mc.Match_Value.Length ).ToArray();
 }
		return _matches; } }
	private num_ClassGroup _num = null;
	public num_ClassGroup num { get {
 if ( _num == null )
 {
		_num = new num_ClassGroup( _shift, GroupCaptures.Where( cc => cc.Item1 == "num" ).Select( ss => ss.Item2 ).OrderBy( c => c.Index ).ToArray() );
 }
		return _num; } }
	private str_ClassGroup _str = null;
	public str_ClassGroup str { get {
 if ( _str == null )
 {
		_str = new str_ClassGroup( _shift, GroupCaptures.Where( cc => cc.Item1 == "str" ).Select( ss => ss.Item2 ).OrderBy( c => c.Index ).ToArray() );
 }
		return _str; } }
}
public class shr_apply_ClassGroup : ClassGroupBase<shr_apply_Class>
{
	/// <summary>
	/// The trailing \b rejects a longer word, so "Apply Colors" does not match, while "Apply Color"
	/// does.
	/// </summary>
	private static readonly Regex _rx = new Regex( @"(?<shr_apply>Apply\s+(Color|Size|All)\b)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
	protected override Regex rx { get { return _rx; } }
	public shr_apply_ClassGroup( int pos, Capture[] cc ) : base( pos, cc ) { }
	protected override shr_apply_Class CreateClass( int pos, Match m ) { return new shr_apply_Class( _shift + pos, m ); }
}
public class shr_apply_Class : MatchClassBase
{
	/// <summary>
	/// The pattern has no named groups besides its own, so there are no child groups.
	/// </summary>
	private static readonly List<string> _classGroups = new List<string>() {  };
	public shr_apply_Class( int pos, Match m ) : base( pos, m ) { }
	public override string ClassName { get { return "shr_apply_Class"; } }
	protected override List<string> ClassGroups { get { return _classGroups; } }
	private MatchClassBase[] _matches = null;
	public override MatchClassBase[] Matches { get {
 if ( _matches == null )
 {
		// Stays an empty array rather than null, so callers can iterate it without a check.
		_matches = new MatchClassBase[0];
 }
		return _matches; } }
}
public class shr_use_ClassGroup : ClassGroupBase<shr_use_Class>
{
	/// <summary>
	/// Use Color, Size or All, followed by any number of clauses. Line takes width, pattern and
	/// colour; Brush takes pattern, fore colour and an optional back colour; Symbol has three
	/// forms. A colour is a number, RGB(r, g, b) or -1. sym1 is tried before sym2, so for
	/// Symbol(35, 0, 12, "F", 0, 0) sym1 fails at the comma after 12 and the engine backtracks into
	/// sym2. The num, numi, clr and str names repeat across clauses, so they collect captures from
	/// every clause.
	/// </summary>
	private static readonly Regex _rx = new Regex( @"(?<shr_use>Use\s+(Color|Size|All)\b(\s+((?<line>Line\s*\(\s*(?<line_width>(?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+)))\s*,\s*(?<line_pattern>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*\))|(?<brush>Brush\s*\(\s*(?<brush_pattern>(?<numi>\d+))\s*,\s*(?<brush_clr_fore>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*(,\s*(?<brush_clr_bck>(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b)))\s*)?\))|(?<sym>(?<sym1>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*\))|(?<sym2>Symbol\s*\(\s*(?<sym_shape>(?<numi>\d+))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_fntname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<sym_fntstl>(?<numi>\d+))\s*,\s*(?<sym_rotation>(?<numi>\d+))\s*\))|(?<sym3>Symbol\s*\(\s*(?<sym_fname>(?<str>""([^""\r\n]|"""")*""))\s*,\s*(?<clr>((?<num>-?\d\.\d+e-?\d{1,3}|-?\d+(\.\d+)?|(\.\d+))|RGB\s*\(\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*,\s*(?<numi>\d+)\s*\)|-1\b))\s*,\s*(?<sym_size>(?<numi>\d+))\s*,\s*(?<sym_style>(?<numi>\d+))\s*\)))))*)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
	protected override Regex rx { get { return _rx; } }
	public shr_use_ClassGroup( int pos, Capture[] cc ) : base( pos, cc ) { }
	protected override shr_use_Class CreateClass( int pos, Match m ) { return new shr_use_Class( _shift + pos, m ); }
}
public class shr_use_Class : MatchClassBase
{
	/// <summary>
	/// Only the three clause kinds become children; inner groups such as clr and numi are not
	/// listed here.
	/// </summary>
	private static readonly List<string> _classGroups = new List<string>() { "line", "brush", "sym" };
	public shr_use_Class( int pos, Match m ) : base( pos, m ) { }
	public override string ClassName { get { return "shr_use_Class"; } }
	protected override List<string> ClassGroups { get { return _classGroups; } }
	private MatchClassBase[] _matches = null;
	public override MatchClassBase[] Matches { get {
 if ( _matches == null )
 {
		// The three kinds are merged before sorting, so clauses come out in source order whatever
		// their kind. A Brush at 20 sorts before a Line at 40.
		_matches = line.Cast<MatchClassBase>().Concat( brush.Cast<MatchClassBase>() ).Concat( sym.Cast<MatchClassBase>() ).OrderBy( mc => mc.Match_Pos ).ThenByDescending( mc => mc.Match_Value.Length ).ToArray();
 }
		return _matches; } }
	private line_ClassGroup _line = null;
	public line_ClassGroup line { get {
 if ( _line == null )
 {
		_line = new line_ClassGroup( _shift, GroupCaptures.Where( cc => cc.Item1 == "line" ).Select( ss => ss.Item2 ).OrderBy( c => c.Index ).ToArray() );
 }
		return _line; } }
	private brush_ClassGroup _brush = null;
	public brush_ClassGroup brush { get {
 if ( _brush == null )
 {
		_brush = new brush_ClassGroup( _shift, GroupCaptures.Where( cc => cc.Item1 == "brush" ).Select( ss => ss.Item2 ).OrderBy( c => c.Index ).ToArray() );
 }
		return _brush; } }
	private sym_ClassGroup _sym = null;
	public sym_ClassGroup sym { get {
 if ( _sym == null )
 {
		_sym = new sym_ClassGroup( _shift, GroupCaptures.Where( cc => cc.Item1 == "sym" ).Select( ss => ss.Item2 ).OrderBy( c => c.Index ).ToArray() );
 }
		return _sym; } }
}
public class shr_from_ClassGroup : ClassGroupBase<shr_from_Class>
{
	/// <summary>
	/// Both names go into the same name group, so a match holds two name captures, the variable
	/// first and the style variable second. The name character class excludes whitespace, brackets,
	/// dots, commas and path-reserved characters, so a name ends at the first such character.
	/// </summary>
	private static readonly Regex _rx = new Regex( @"(?<shr_from>From\s+Variable\s+(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+)\s+Style\s+Variable\s+(?<name>[^/:*?""<>{}|\\,\.\)\(\s]+))", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
	protected override Regex rx { get { return _rx; } }
	public shr_from_ClassGroup( int pos, Capture[] cc ) : base( pos, cc ) { }
	protected override shr_from_Class CreateClass( int pos, Match m ) { return new shr_from_Class( _shift + pos, m ); }
}
public partial class shr_from_Class : MatchClassBase
{
	public shr_from_Class( int pos, Match m ) : base( pos, m ) { }
	public override string ClassName { get { return "shr_from_Class"; } }
	protected override List<string> ClassGroups { get { return _classGroups; } }
	private MatchClassBase[] _matches = null;
	public override MatchClassBase[] Matches { get {
 if ( _matches == null )
 {
		// Ordering by position keeps the two names in source order, the variable before the style
		// variable.
		_matches = name.Cast<MatchClassBase>().OrderBy( mc => mc.Match_Pos ).ThenByDescending( mc => mc.Match_Value.Length ).ToArray();
 }
		return _matches; } }
	/// <summary>
	/// Backing field for the name child group; it stays null until it is assigned.
	/// </summary>
	private name_ClassGroup _name = null;
}
  }
}
