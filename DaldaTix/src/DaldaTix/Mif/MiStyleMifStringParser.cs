/*
 * Turns style strings (pen, brush, font, symbol, label line and whole object styles) into style
 * objects using precompiled, case-insensitive regular expressions. Each public TryParse overload
 * matches one regex against the input and passes the Match to a private Make helper, which
 * converts named groups into numbers and builds the object. Composite helpers call the pen, brush,
 * font, symbol and label-line helpers on the same Match, which works only because each clause
 * keeps its own group names wherever it is embedded. Parse failures and thrown exceptions are both
 * reported as false with a null out value. Every object style except the point style turns a null
 * or whitespace string into a default with null parts.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Drawing;

using DaldaTix.Data;
using DaldaTix.MifStyle;

namespace DaldaTix.Mif {
	internal static class MiStyleMifStringParser {

		#region member fields
		/// <summary>
		/// The lookbehind allows only whitespace before the match and the lookahead in x_e allows
		/// only whitespace after it, so a single-clause regex must cover the whole string: "
		/// pen(1,2,0) " matches but "xpen(1,2,0)" does not.
		/// </summary>
		const string x_b = @"(?<=^\s*)";
		const string x_e = @"(?=\s*$)";
		/// <summary>
		/// Digits only, with no sign, so out-of-range values are caught later by the typed TryParse
		/// calls rather than here.
		/// </summary>
		const string x_ui = @"\d+";
		/// <summary>
		/// Accepts forms such as "3", "3.5", ".5" and "-0.5", with no plus sign or exponent.
		/// </summary>
		const string x_f = @"-?(\d+(\.\d+)?|\.\d+)";
		/// <summary>
		/// Body of a double-quoted string, where a doubled quote stands for one quote; the Make
		/// helpers undo this with Replace, so a""b becomes a"b.
		/// </summary>
		const string x_s = @"([^""]|"""")*";
		/// <summary>
		/// Width, pattern and colour groups use the p_ prefix; rx_ll, rx_pline, rx_polygon,
		/// rx_region, rx_coll and rx_db embed this text, and MakePen reads the same names from all
		/// of them.
		/// </summary>
		const string s_pen = @"pen\s*\(\s*(?<p_w>" + x_ui
		                                 +@")\s*,\s*(?<p_p>" + x_ui
		                                 +@")\s*,\s*(?<p_fc>" + x_ui
		                                 +@")\s*\)";
		/// <summary>
		/// Uses bp_ names so that a border pen can appear next to a plain pen in rx_coll without
		/// the two sharing groups.
		/// </summary>
		const string s_bpen = @"borderpen\s*\(\s*(?<bp_w>" + x_ui
		                                     +@")\s*,\s*(?<bp_p>" + x_ui
		                                     +@")\s*,\s*(?<bp_fc>" + x_ui
		                                     +@")\s*\)";
		/// <summary>
		/// The optional third argument is a background colour or -1; MakeBrush turns -1, or a
		/// missing argument, into Color.Transparent.
		/// </summary>
		const string s_brush = @"brush\s*\(\s*(?<b_p>" + x_ui
		                                  +@")\s*,\s*(?<b_fc>" + x_ui
		                                  +@")\s*(,\s*(?<b_bc>"+ x_ui
		                                  +@"|-\s*1"
		                                  +@")\s*)?\)";
		/// <summary>
		/// Quoted name, then style, size, foreground colour and an optional background colour or
		/// -1, handled the same way as the brush background.
		/// </summary>
		const string s_font = @"font\s*\(\s*""(?<f_n>" + x_s
		                                  +@")""\s*,\s*(?<f_st>" + x_ui
		                                  +@")\s*,\s*(?<f_sz>" + x_ui
		                                  +@")\s*,\s*(?<f_fc>" + x_ui
		                                  +@")\s*(,\s*(?<f_bc>"+ x_ui
		                                  +@"|-\s*1"
		                                  +@")\s*)?\)";
		/// <summary>
		/// An optional "simple" or "arrow" keyword, then x and y, then an optional pen; only the
		/// presence of ll_a matters. Because s_pen is nested, the p_ groups exist inside any regex
		/// that embeds this text.
		/// </summary>
		const string s_ll = @"label\s+line(\s+(simple|(?<ll_a>arrow)))?"
		                                          +@"\s+(?<ll_x>" + x_f
		                                          +@")\s+(?<ll_y>" + x_f
		                                          +@")(\s+(?<ll_pen>" + s_pen
		                                          +@"))?";
		/// <summary>
		/// Three alternatives: three integers; three integers plus a quoted font name, style and a
		/// decimal number; or a quoted name first followed by three integers. The group names
		/// repeat across alternatives, and MakeSymbol tells them apart by whether s_fn or s_ftn
		/// captured.
		/// </summary>
		const string s_sym = @"symbol\s*\(\s*(?<s_sh>" + x_ui
		                                  +@")\s*,\s*(?<s_fc>" + x_ui
		                                  +@")\s*,\s*(?<s_sz>" + x_ui
		                                  +@")\s*\)|symbol\s*\(\s*(?<s_sh>" + x_ui
		                                          +@")\s*,\s*(?<s_fc>" + x_ui
		                                          +@")\s*,\s*(?<s_sz>" + x_ui
		                                          +@")\s*,\s*""(?<s_ftn>" + x_s
		                                          +@")""\s*,\s*(?<s_st>" + x_ui
		                                          +@")\s*,\s*(?<s_r>" + x_f
		                                          +@")\s*\)|symbol\s*\(\s*""(?<s_fn>" + x_s
		                                                     +@")""\s*,\s*(?<s_fc>" + x_ui
		                                                     +@")\s*,\s*(?<s_sz>" + x_ui
		                                                     +@")\s*,\s*(?<s_st>" + x_ui
		                                                     +@")\s*\)";

		/// <summary>
		/// ExplicitCapture keeps unnamed parentheses from capturing, so only the named groups used
		/// by the Make helpers are filled.
		/// </summary>
		static Regex rx_pen = new Regex( x_b + s_pen + x_e, RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		static Regex rx_brush = new Regex( x_b + s_brush + x_e, RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		static Regex rx_font = new Regex( x_b + s_font + x_e, RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		static Regex rx_ll = new Regex( x_b + s_ll + x_e, RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
		static Regex rx_sym = new Regex( x_b + s_sym + x_e, RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

		/// <summary>
		/// One or two items in any order, each a pen or the keyword smooth; the repetition also
		/// admits duplicates such as two pens, which MakePline rejects by counting captures.
		/// </summary>
		static Regex rx_pline = new Regex( @"^(\s*\b((?<pen>" + s_pen
		                                              +@")|(?<smooth>smooth))){1,2}\s*$"
		                                 , RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

		/// <summary>
		/// Pen and brush in either order, at most two items; duplicates are rejected in
		/// MakePolygon.
		/// </summary>
		static Regex rx_polygon = new Regex( @"^(\s*\b((?<pen>" + s_pen
		                                                  +@")|(?<brush>" + s_brush
		                                             +@"))){1,2}\s*$"
		                                   , RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

		/// <summary>
		/// Adds "center x y" to pen and brush, up to three items in any order.
		/// </summary>
		static Regex rx_region = new Regex( @"^(\s*\b((?<pen>" + s_pen
		                                               +@")|(?<brush>" + s_brush
		                                               +@")|(?<cntr>center\s+(?<cntr_x>" + x_f
		                                                               +@")\s+(?<cntr_y>" + x_f
		                                          +@")))){1,3}\s*$"
		                                  , RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

		/// <summary>
		/// Up to five items in any order. The spacing pattern allows leading zeros and only the
		/// values 1, 1.5 and 2 with optional trailing zeros, for example "01.50" or "2.0"; justify
		/// is limited to left, center or right.
		/// </summary>
		static Regex rx_text = new Regex( @"^(\s*\b((?<font>" + s_font
		                                              +@")|(spacing\s+0*(?<spc>1(\.5?0*)?|2(\.0*)?))"
		                                              +@"|(justify\s+(?<jsf>left|center|right))"
		                                              +@"|(angle\s+(?<ang>" + x_f
		                                                        +@"))"
		                                              +@"|(?<lline>" + s_ll
		                                          +@"))){1,5}\s*$"
		                                , RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

		/// <summary>
		/// Up to six items in any order. borderpen and pen are distinct groups, and MakeCollection
		/// routes them to the region and polyline parts respectively.
		/// </summary>
		static Regex rx_coll = new Regex( @"^(\s*\b((?<pen>" + s_pen
		                                              +@")|(?<brush>" + s_brush
		                                              +@")|(?<cntr>center\s+(?<cntr_x>" + x_f
		                                                              +@")\s+(?<cntr_y>" + x_f
		                                              +@"))|(?<bpen>" + s_bpen
		                                              +@")|(?<smooth>smooth)"
		                                               +@"|(?<sym>" + s_sym
		                                          +@"))){1,6}\s*$"
		                                , RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);

		/// <summary>
		/// Not anchored; it is used with Matches to find clauses anywhere in a string. The first
		/// alternative takes a brush with an optional pen just before it, so "pen(1,2,0)
		/// brush(2,0)" is a single match with both groups; a lone pen and a lone symbol come next.
		/// </summary>
		static Regex rx_db = new Regex( @"(((?<pen>\b" + s_pen
		                                          +@")\s*)?(?<brush>" + s_brush
		                                                     +@"))"
		                               +@"|(?<pen>\b" + s_pen
		                                     +@")"
		                               +@"|(?<sym>\b" + s_sym
		                                     +@")", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);


		#endregion

		#region MiStylePen
		/// <summary>
		/// Regex.Match throws on a null string; the catch turns that into false.
		/// </summary>
		public static bool TryParse(String str, out MiStylePen pen ) {
			try {
				Match m = rx_pen.Match( str );
			   	if (MakePen(m, out pen)) return true;
			} catch {}
			pen = null; return false;
		}

		/// <summary>
		/// Width is read as Int16, pattern as Byte and colour as Int32, so a pattern of 256 or a
		/// width of 40000 fails TryParse and the helper returns false. Line, polyline, polygon,
		/// region, collection and label-line parsing all reuse it through the p_ groups.
		/// </summary>
		static bool MakePen(Match m, out MiStylePen pen) {
  			try {
				if (m.Success) {
  					short u1;
				 	byte u2;
					int u3;
					if (    Int16.TryParse(m.Groups["p_w"].Value, out u1)
				         && Byte.TryParse(m.Groups["p_p"].Value, out u2)
					     && Int32.TryParse(m.Groups["p_fc"].Value, out u3)
					   ) {
						pen = new MiStylePen(u1, u2, Utils.ToRGBColor(u3));
						return true;
					}
   				}
			} catch {}
			pen = null; return false;
		}

		/// <summary>
		/// Same conversion as MakePen but reading the bp_ groups; only MakeCollection calls it, and
		/// its result becomes the region's pen.
		/// </summary>
		static bool MakeBPen(Match m, out MiStylePen pen) {
  			try {
				if (m.Success) {
  					short u1;
				 	byte u2;
					int u3;
					if (    Int16.TryParse(m.Groups["bp_w"].Value, out u1)
				         && Byte.TryParse(m.Groups["bp_p"].Value, out u2)
					     && Int32.TryParse(m.Groups["bp_fc"].Value, out u3)
					   ) {
						pen = new MiStylePen(u1, u2, Utils.ToRGBColor(u3));
						return true;
					}
   				}
			} catch {}
			pen = null; return false;
		}

		#endregion

		#region MiStyleBrush
		public static bool TryParse(String str, out MiStyleBrush brush ) {
			try {
				Match m = rx_brush.Match(str);
			   	if (MakeBrush(m, out brush)) return true;
			} catch {}
			brush = null; return false;
		}

		/// <summary>
		/// u3 starts at -1, so an omitted background and an explicit -1 both produce
		/// Color.Transparent.
		/// </summary>
		static bool MakeBrush(Match m, out MiStyleBrush brush) {
  			try {
				if (m.Success) {
  					byte u1;
					int u2, u3 = -1;
					if (    Byte.TryParse(m.Groups["b_p"].Value, out u1)
				         && Int32.TryParse(m.Groups["b_fc"].Value, out u2)
			             && (!m.Groups["b_bc"].Success || Int32.TryParse(m.Groups["b_bc"].Value, out u3))
					   ) {
						brush = new MiStyleBrush(u1, Utils.ToRGBColor(u2), u3 == -1 ? Color.Transparent : Utils.ToRGBColor(u3));
						return true;
					}
   				}
			} catch {}
			brush = null; return false;
		}

		#endregion

		#region MiStyleFont
		public static bool TryParse(String str, out MiStyleFont font) {
			try {
				Match m = rx_font.Match(str);
			   	if (MakeFont(m, out font)) return true;
			} catch {}
			font = null; return false;
		}

		/// <summary>
		/// Style is parsed as Int32 and cast through Int16 to the enum; size must fit Int16. u2
		/// starts at -1, so a missing or -1 background gives Color.Transparent, as in MakeBrush.
		/// </summary>
		static bool MakeFont(Match m, out MiStyleFont font) {
  			try {
				if (m.Success) {
  					int u1, u2 = -1;
				 	short u3;
					int u4;
					if (    Int32.TryParse(m.Groups["f_st"].Value, out u4)
				         && Int16.TryParse(m.Groups["f_sz"].Value, out u3)
					     && Int32.TryParse(m.Groups["f_fc"].Value, out u1)
			             && (!m.Groups["f_bc"].Success || Int32.TryParse(m.Groups["f_bc"].Value, out u2))
					   ) {
						font = new MiStyleFont( m.Groups["f_n"].Value.Replace("\"\"", "\"")
						                      , (MiStyleFont.FontStyles) (Int16) u4, u3
											  , Utils.ToRGBColor(u1)
											  , u2 == -1 ? Color.Transparent : Utils.ToRGBColor(u2));
						return true;
					}
   				}
			} catch {}
			font = null; return false;
		}

		#endregion

		#region MiStyleLabelLine
		/// <summary>
		/// A null or whitespace string produces a label line from the parameterless constructor
		/// instead of failing.
		/// </summary>
		public static bool TryParse(String str, out MiStyleLabelLine ll) {
			try {
			   	if ( String.IsNullOrWhiteSpace(str) ) {
					ll = new MiStyleLabelLine(); return true;
				} else {
					Match m = rx_ll.Match(str);
			   		if ( MakeLL(m, out ll) ) return true;
			   	}
			} catch {}
			ll = null; return false;
		}

		/// <summary>
		/// Coordinates are parsed with NumberStyles.Number and Utils.EnFormatInfo rather than the
		/// current culture. The pen is optional, and MakePen can read it from this Match because
		/// s_pen is nested in s_ll; MakeText calls this helper on rx_text matches too.
		/// </summary>
		static bool MakeLL(Match m, out MiStyleLabelLine ll) {
  			try {
				if (m.Success) {
  					double x, y;
					MiStylePen pen = null;
					if (    Double.TryParse(m.Groups["ll_x"].Value, NumberStyles.Number, Utils.EnFormatInfo, out x)
				         && Double.TryParse(m.Groups["ll_y"].Value, NumberStyles.Number, Utils.EnFormatInfo, out y)
			             && (!m.Groups["ll_pen"].Success || MakePen(m, out pen))
					   ) {
						ll = new MiStyleLabelLine(x, y, m.Groups["ll_a"].Success ? MiStyleLabelLine.LineStyles.Arrow : MiStyleLabelLine.LineStyles.Line, pen);
						return true;
					}
   				}
			} catch {}
			ll = null; return false;
		}

		#endregion

		#region MiStyleSymbol
		public static bool TryParse(String str, out MiStyleSymbol sym) {
			try {
				Match m = rx_sym.Match(str);
			   	if (MakeSymbol(m, out sym)) return true;
			} catch {}
			sym = null; return false;
		}

		/// <summary>
		/// s_fn is captured only by the name-first form, giving a custom symbol, and s_ftn only by
		/// the font form, giving a font symbol; otherwise the plain three-integer form is built.
		/// Each branch checks that its numbers fit the target types, such as Int16 for size.
		/// </summary>
		static bool MakeSymbol(Match m, out MiStyleSymbol sym) {
  			try {
				if (m.Success) {
					if (m.Groups["s_fn"].Success) {
  						short u2;
						int u3, u4;
						if (   Int32.TryParse(m.Groups["s_fc"].Value, out u3)
				            && Int16.TryParse(m.Groups["s_sz"].Value, out u2)
					        && Int32.TryParse(m.Groups["s_st"].Value, out u4)
					      ) {
							sym = new MiStyleSymbolCustom(m.Groups["s_fn"].Value.Replace("\"\"", "\""), Utils.ToRGBColor(u3), u2, (MiStyleSymbolCustom.SymbolStyles) (Byte) u4);
							return true;
						}
					} else if (m.Groups["s_ftn"].Success) {
  						short u1, u3;
						int u4, u5;
						double d;
						if (   Int16.TryParse(m.Groups["s_sh"].Value, out u1)
				         	&& Int32.TryParse(m.Groups["s_fc"].Value, out u5)
				         	&& Int16.TryParse(m.Groups["s_sz"].Value, out u3)
					        && Int32.TryParse(m.Groups["s_st"].Value, out u4)
					        && Double.TryParse(m.Groups["s_r"].Value, NumberStyles.Number, Utils.EnFormatInfo, out d)
					      ) {
							sym = new MiStyleSymbolFont(u1, Utils.ToRGBColor(u5), u3, m.Groups["s_ftn"].Value.Replace("\"\"", "\""), (MiStyleSymbolFont.FontStyles) (Int16)u4, d);
							return true;
						}
					} else  {
  						short u2, u3;
						int u4;
						if (	Int16.TryParse(m.Groups["s_sh"].Value, out u2)
				         	 && Int32.TryParse(m.Groups["s_fc"].Value, out u4)
					         && Int16.TryParse(m.Groups["s_sz"].Value, out u3)
					   ) {
							sym = new MiStyleSymbolMi30(u2, Utils.ToRGBColor(u4), u3);
							return true;
						}
					}
   				}
			} catch {}
			sym = null; return false;
		}
		#endregion

		#region MiObjStyleLine
		/// <summary>
		/// Apart from a null or whitespace string, which gives a line style with no pen, the input
		/// must be a single pen clause.
		/// </summary>
		public static bool TryParse(String str, out MiObjStyleLine st ) {
			try {
			   	if ( String.IsNullOrWhiteSpace(str) ) {
					st = new MiObjStyleLine(null); return true;
				} else {
					Match m = rx_pen.Match( str );
			   		if (MakeLine(m, out st)) return true;
			   	}
			} catch {}
			st = null; return false;
		}

		static bool MakeLine(Match m, out MiObjStyleLine st) {
  			try {
				MiStylePen pen;
			   	if (MakePen(m, out pen)) {
					st = new MiObjStyleLine(pen);
					return true;
				}
			} catch {}
			st = null; return false;
		}
		#endregion

		#region MiObjStylePline
		public static bool TryParse(String str, out MiObjStylePline st ) {
			try {
			   	if ( String.IsNullOrWhiteSpace(str) ) {
					st = new MiObjStylePline(null, false); return true;
				} else {
					Match m = rx_pline.Match( str );
			   		if (MakePline(m, out st) ) return true;
			   	}
			} catch {}
			st = null; return false;
		}

		/// <summary>
		/// The check Captures.Count &lt; 2 rejects strings that the regex accepts, such as
		/// "pen(1,2,0) pen(2,2,0)" or "smooth smooth". "smooth" alone gives a null pen with
		/// smoothing on.
		/// </summary>
		static bool MakePline(Match m, out MiObjStylePline st) {
  			try {
				MiStylePen pen = null;
				if (    m.Success
				     && m.Groups["pen"].Captures.Count < 2
				     && m.Groups["smooth"].Captures.Count < 2
				     &&(!m.Groups["pen"].Success || MakePen(m, out pen))
				   ) {
					st = new MiObjStylePline(pen, m.Groups["smooth"].Success);
					return true;
				}
			} catch {}
			st = null; return false;
		}

		#endregion

		#region MiObjStylePoint
		/// <summary>
		/// Unlike the other object styles, a null or empty string is not turned into a default, so
		/// a symbol clause is required.
		/// </summary>
		public static bool TryParse(String str, out MiObjStylePoint st ) {
			try {
				Match m = rx_sym.Match( str );
			   	if ( MakePoint(m, out st) ) return true;
			} catch {}
			st = null; return false;
		}

		static bool MakePoint(Match m, out MiObjStylePoint st) {
  			try {
				MiStyleSymbol sym;
			   	if (MakeSymbol(m, out sym)) {
					st = new MiObjStylePoint(sym);
					return true;
				}
			} catch {}
			st = null; return false;
		}

		#endregion

		#region MiObjStylePolygon
		public static bool TryParse(String str, out MiObjStylePolygon st ) {
			try {
			   	if ( String.IsNullOrWhiteSpace(str) ) {
					st = new MiObjStylePolygon(null,null); return true;
				} else {
					Match m = rx_polygon.Match( str );
			   		if (MakePolygon(m, out st)) return true;
			   	}
			} catch {}
			st = null; return false;
		}

		/// <summary>
		/// Each of pen and brush may appear at most once, and either may be absent, leaving a null
		/// part.
		/// </summary>
		static bool MakePolygon(Match m, out MiObjStylePolygon st) {
  			try {
				MiStylePen pen = null;
				MiStyleBrush brush = null;
				if (    m.Success
				     && m.Groups["pen"].Captures.Count < 2
				     && m.Groups["brush"].Captures.Count < 2
				     &&(!m.Groups["pen"].Success || MakePen(m, out pen))
			         &&(!m.Groups["brush"].Success || MakeBrush(m, out brush))
				   ) {
					st = new MiObjStylePolygon(pen, brush);
					return true;
				}
			} catch {}
			st = null; return false;
		}
		#endregion

		#region MiObjStyleRegion
		public static bool TryParse(String str, out MiObjStyleRegion st ) {
			try {
			   	if ( String.IsNullOrWhiteSpace(str) ) {
					st = new MiObjStyleRegion(null, null, null); return true;
				} else {
					Match m = rx_region.Match( str );
			   		if (MakeRegion(m, out st)) return true;
			   	}
			} catch {}
			st = null; return false;
		}

		/// <summary>
		/// x and y start as NaN, and a centre point is created only when both coordinates parse;
		/// otherwise c is null. ParseDbString also calls this helper on rx_db matches, which have
		/// no cntr group, so that check does not fail there.
		/// </summary>
		static bool MakeRegion(Match m, out MiObjStyleRegion st) {
  			try {
				MiStylePen pen = null;
				MiStyleBrush brush = null;
				double x = Double.NaN, y = Double.NaN;
				if (    m.Success
				     && m.Groups["pen"].Captures.Count < 2
				     && m.Groups["brush"].Captures.Count < 2
			         && m.Groups["cntr"].Captures.Count < 2
				     &&(!m.Groups["pen"].Success || MakePen(m, out pen))
			         &&(!m.Groups["brush"].Success || MakeBrush(m, out brush))
			         &&(!m.Groups["cntr"].Success
			            || (    Double.TryParse(m.Groups["cntr_x"].Value, NumberStyles.Number, Utils.EnFormatInfo, out x)
			                 && Double.TryParse(m.Groups["cntr_y"].Value, NumberStyles.Number, Utils.EnFormatInfo, out y)
			                 ))
				   ) {
					KPointXY? c = (Double.IsNaN(x) || Double.IsNaN(y)) ? (KPointXY?) null : new KPointXY(x,y);
					st = new MiObjStyleRegion(pen, brush, c);
					return true;
				}
			} catch {}
			st = null; return false;
		}
		#endregion

		#region MiObjStyleText
		/// <summary>
		/// The default text style has no font, single spacing, left alignment, angle 0 and no label
		/// line.
		/// </summary>
		public static bool TryParse(String str, out MiObjStyleText st ) {
			try {
			   	if ( String.IsNullOrWhiteSpace(str) ) {
					st = new MiObjStyleText(null, MiObjStyleText.Spacings.Single, MiObjStyleText.Alignments.Left, 0.0, null); return true;
				} else {
					Match m = rx_text.Match( str );
			   		if (MakeText(m, out st)) return true;
			   	}
			} catch {}
			st = null; return false;
		}

		/// <summary>
		/// spc starts as NaN to mark that no spacing was given, which falls back to Single, as
		/// "1.0" does. Because the regex only admits left, center or right, any justify value that
		/// is not left or center is treated as right; the angle defaults to 0.
		/// </summary>
		static bool MakeText(Match m, out MiObjStyleText st) {
  			try {
				MiStyleFont font = null;
				float spc = float.NaN;
				double ang = 0.0;
				MiObjStyleText.Alignments jsf;
				MiObjStyleText.Spacings spacing;
				MiStyleLabelLine lline = null;
				if (    m.Success
				     && m.Groups["font"].Captures.Count < 2
				     && m.Groups["spc"].Captures.Count < 2
			         && m.Groups["jsf"].Captures.Count < 2
			         && m.Groups["ang"].Captures.Count < 2
			         && m.Groups["lline"].Captures.Count < 2
				     &&(!m.Groups["font"].Success || MakeFont(m, out font))
			         &&(!m.Groups["spc"].Success || float.TryParse(m.Groups["spc"].Value, NumberStyles.Number, Utils.EnFormatInfo, out spc))
			         &&(!m.Groups["ang"].Success || Double.TryParse(m.Groups["ang"].Value, NumberStyles.Number, Utils.EnFormatInfo, out ang))
			         &&(!m.Groups["lline"].Success || MakeLL(m, out lline))
				   ) {
					if (   Double.IsNaN(spc)
					    || spc == 1.0f) 			spacing = MiObjStyleText.Spacings.Single;
					else if (spc == 1.5f) 			spacing = MiObjStyleText.Spacings.OneAndHalf;
					else if (spc == 2.0f) 			spacing = MiObjStyleText.Spacings.Double;
					else {
						st = null; return false;
					}
					if (!m.Groups["jsf"].Success || m.Groups["jsf"].Value.ToLower() == "left")  jsf = MiObjStyleText.Alignments.Left;
					else if (m.Groups["jsf"].Value.ToLower() == "center")  				jsf = MiObjStyleText.Alignments.Center;
					else																jsf = MiObjStyleText.Alignments.Right;
					st = new MiObjStyleText(font, spacing, jsf, ang, lline);
					return true;
				}
			} catch {}
			st = null; return false;
		}
		#endregion

		#region MiObjStyleCollection
		/// <summary>
		/// There is no try block here; MakeCollection catches its own exceptions, but a regex
		/// exception from Match would propagate to the caller.
		/// </summary>
		public static bool TryParse(String str, out MiObjStyleCollection st ) {
			if ( String.IsNullOrWhiteSpace(str) ) {
				st = new MiObjStyleCollection(null, null, null); return true;
			} else {
				Match m = rx_coll.Match( str );
			   	return  MakeCollection(m, out st);
			}
		}

		/// <summary>
		/// borderpen becomes the region's pen and pen the polyline's. A region is built only when
		/// borderpen, brush or center is present, a polyline only for pen or smooth, and a point
		/// only for a symbol. For example, "pen(1,2,0) smooth symbol(35,0,12)" gives no region, a
		/// smoothed polyline with that pen, and a point.
		/// </summary>
		static bool MakeCollection(Match m, out MiObjStyleCollection st) {
  			try {
				MiStylePen lpen = null, pen = null;
				MiStyleBrush brush = null;
				double x = Double.NaN, y = Double.NaN;
				MiStyleSymbol sym = null;
				if (    m.Success
				     && m.Groups["pen"].Captures.Count < 2
				     && m.Groups["brush"].Captures.Count < 2
			         && m.Groups["cntr"].Captures.Count < 2
			         && m.Groups["bpen"].Captures.Count < 2
			         && m.Groups["smooth"].Captures.Count < 2
			         && m.Groups["sym"].Captures.Count < 2
				     &&(!m.Groups["bpen"].Success || MakeBPen(m, out lpen))
			         &&(!m.Groups["brush"].Success || MakeBrush(m, out brush))
			         &&(!m.Groups["cntr"].Success
			            || (    Double.TryParse(m.Groups["cntr_x"].Value, NumberStyles.Number, Utils.EnFormatInfo, out x)
			                 && Double.TryParse(m.Groups["cntr_y"].Value, NumberStyles.Number, Utils.EnFormatInfo, out y)
			                 ))
				     &&(!m.Groups["pen"].Success || MakePen(m, out pen))
				     &&(!m.Groups["sym"].Success || MakeSymbol(m, out sym))
				   ) {
				   	KPointXY? c = (Double.IsNaN(x) || Double.IsNaN(y)) ? (KPointXY?) null : new KPointXY(x,y);
				   	MiObjStyleRegion r = (!m.Groups["bpen"].Success && !m.Groups["brush"].Success && !m.Groups["cntr"].Success) ? null : new MiObjStyleRegion(lpen, brush, c);
				   	MiObjStylePline p = (!m.Groups["pen"].Success && !m.Groups["smooth"].Success) ? null : new MiObjStylePline(pen, m.Groups["smooth"].Success);
				   	MiObjStylePoint s = !m.Groups["sym"].Success ? null : new MiObjStylePoint(sym);
					st = new MiObjStyleCollection(r,p,s);
					return true;
				}
			} catch {}
			st = null; return false;
		}
		#endregion

		#region MiObjStyleCollection from ObjStyle database string (e.g. 'pen(...) brush(...)')
	    /// <summary>
	    /// Never throws and never returns null: an exception anywhere gives an empty collection and
	    /// discards anything already parsed. A brush match becomes the region, a pen-only match the
	    /// polyline and anything else the point, and a later match of the same kind replaces an
	    /// earlier one.
	    /// </summary>
	    internal static MiObjStyleCollection ParseDbString(string str) {
            try {
				MiObjStyleRegion rstyle = null;
				MiObjStylePline pstyle = null;
				MiObjStylePoint sstyle = null;
                foreach (Match m in rx_db.Matches(str)) {
		   			if (m.Groups["brush"].Success) {
						MakeRegion(m, out rstyle);
		   			} else if (m.Groups["pen"].Success) {
						MakePline(m, out pstyle);
		   			} else {
						MakePoint(m, out sstyle);
		   			}
                }
				// A region that has no pen of its own takes the polyline's pen. For example,
				// "brush(2,0) pen(1,2,0)" produces a lone brush match followed by a lone pen
				// match, because the pen comes after the brush.
				if (!(rstyle == null || rstyle.StylePen != null || pstyle == null)) rstyle.StylePen = pstyle.StylePen;
				return new MiObjStyleCollection(rstyle, pstyle, sstyle);
   			} catch {}
			return new MiObjStyleCollection(null, null, null);
		}

		#endregion

		#region common single-style parse
		/// <summary>
		/// Selects the TryParse overload for the requested style type; a type that is not listed
		/// falls out of the switch and returns false.
		/// </summary>
		public static bool TryParse(MiObjStyleBase.StyleTypes styletype, string str, out MiObjStyleBase objstyle) {
			try {
				switch (styletype) {
					case MiObjStyleBase.StyleTypes.Line : 
						{ MiObjStyleLine style;
						  if (TryParse(str, out style)) { objstyle = style; return true; }
						  break;
						}
					case MiObjStyleBase.StyleTypes.Pline :
						{ MiObjStylePline style;
						  if (TryParse(str, out style)) { objstyle = style; return true; }
						  break;
						}
					case MiObjStyleBase.StyleTypes.Polygon :
						{ MiObjStylePolygon style;
						  if (TryParse(str, out style)) { objstyle = style; return true; }
						  break;
						}
					case MiObjStyleBase.StyleTypes.Region :
						{ MiObjStyleRegion style;
						  if (TryParse(str, out style)) { objstyle = style; return true; }
						  break;
						}
					case MiObjStyleBase.StyleTypes.Point :
						{ MiObjStylePoint style;
						  if (TryParse(str, out style)) { objstyle = style; return true; }
						  break;
						}
					case MiObjStyleBase.StyleTypes.Text :
						{ MiObjStyleText style;
						  if (TryParse(str, out style)) { objstyle = style; return true; }
						  break;
						}
					case MiObjStyleBase.StyleTypes.Collection :
						{ MiObjStyleCollection style;
						  if (TryParse(str, out style)) { objstyle = style; return true; }
						  break;
						}
				}
			} catch { }
			objstyle = null; return false;
		}	

		/// <summary>
		/// Throwing counterpart of the type-based TryParse: any failure, including an unlisted
		/// style type, ends in a FormatException.
		/// </summary>
		public static MiObjStyleBase Parse(MiObjStyleBase.StyleTypes styletype, string str) {
			MiObjStyleBase objstyle;
			if (TryParse(styletype, str, out objstyle)) return objstyle;
			throw new FormatException("Incorrect Style string");	
		}	
		#endregion
	}
}
