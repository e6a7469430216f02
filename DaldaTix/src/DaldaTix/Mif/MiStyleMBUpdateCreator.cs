/*
 * Converts a style object into a flat sequence of string tokens: a short keyword followed by that
 * style's values, with numbers formatted through Utils.EnFormatInfo and colors through
 * Utils.ToRGB. The class visits both simple styles and object styles, and each Visit method stores
 * its tokens in Params. The static GetMBUpdateParams overloads create a new visitor, dispatch
 * through Accept, then return Params. Object styles call GetMBUpdateParams on each part and
 * concatenate the results in a fixed order, skipping null parts and unset nullable values, so a
 * style with nothing set yields an empty sequence.
 */
using DaldaTix.MifStyle;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DaldaTix.Mif
{
	class MiStyleMBUpdateCreator : IMiStyleVisitor, IMiObjStyleVisitor
	{
		const string x_pen = "pen";
		const string x_brush = "brush";
		const string x_bpen = "bpen";
		const string x_symbolmi30 = "sym30";
		const string x_symbolfont = "symfont";
		const string x_symbolcust = "symcust";
		const string x_center = "center";
		const string x_smooth = "smooth";
		const string x_font = "font";
		const string x_ll = "ll";
		const string x_llpt = "llpt";
		const string x_spc = "spc";
		const string x_jstf = "jstf";
		const string x_angt = "angt";

		/// <summary>
		/// A new visitor per call keeps Params from one style from leaking into another, which
		/// matters because object styles call back in here for each part.
		/// </summary>
		public static IEnumerable<string> GetMBUpdateParams(MiStyleBase stl)
		{
			var vis = new MiStyleMBUpdateCreator();
			stl.Accept(vis);
			return vis.Params;
		}

		public static IEnumerable<string> GetMBUpdateParams(MiObjStyleBase stl)
		{
			var vis = new MiStyleMBUpdateCreator();
			stl.Accept(vis);
			return vis.Params;
		}

		/// <summary>
		/// Written by the Visit overload that Accept selects; for composite styles it holds a
		/// deferred LINQ Concat chain rather than an array.
		/// </summary>
		public IEnumerable<string> Params { get; private set; }

		public void Visit(MiStylePen stl)
		{
			Params = new[]
			{ 
				x_pen, 
				stl.Width.ToString(Utils.EnFormatInfo),
				stl.Pattern.ToString(Utils.EnFormatInfo),
				Utils.ToRGB(stl.Color).ToString(Utils.EnFormatInfo)
			};
		}

		/// <summary>
		/// A Transparent back color is written as "-1" instead of an RGB value; any other color
		/// goes through ToRGB.
		/// </summary>
		public void Visit(MiStyleBrush stl)
		{
			Params = new[]
			{ 
				x_brush,
				stl.Pattern.ToString(Utils.EnFormatInfo),
				Utils.ToRGB(stl.ForeColor).ToString(Utils.EnFormatInfo),
				stl.BackColor == System.Drawing.Color.Transparent ? "-1" : Utils.ToRGB(stl.BackColor).ToString(Utils.EnFormatInfo)
			};
		}

		/// <summary>
		/// FontStyle is written as its numeric short value, not its enum name.
		/// </summary>
		public void Visit(MiStyleFont stl)
		{
			Params = new[]
			{ 
				x_font,
				stl.FontName,
				((short)stl.FontStyle).ToString(Utils.EnFormatInfo),
				stl.FontSize.ToString(Utils.EnFormatInfo),
				Utils.ToRGB(stl.ForeColor).ToString(Utils.EnFormatInfo), 
				stl.BackColor == System.Drawing.Color.Transparent ? "-1" : Utils.ToRGB(stl.BackColor).ToString(Utils.EnFormatInfo)
			};
		}

		public void Visit(MiStyleLabelLine stl)
		{
			IEnumerable<string> p1;

			// A null LineStyle becomes the enum's default value, so it can still match a case;
			// values outside the three cases add no ll pair.
			switch (stl.LineStyle.GetValueOrDefault())
			{
				case MiStyleLabelLine.LineStyles.None: p1 = new[] { x_ll, "0" };
					break;
				case MiStyleLabelLine.LineStyles.Line: p1 = new[] { x_ll, "1" };
					break;
				case MiStyleLabelLine.LineStyles.Arrow: p1 = new[] { x_ll, "2" };
					break;
				default: p1 = Enumerable.Empty<string>();
					break;
			}

			// The label point is added only when a line style is set and is not None, so a label
			// without a drawn line never gets an llpt triple.
			if (stl.LineStyle.HasValue && stl.LineStyle != MiStyleLabelLine.LineStyles.None)
			{
				if (stl.LabelPoint.HasValue)
				{
					p1 = p1.Concat(
						new[] { 
							x_llpt,
							stl.LabelPoint.Value.X.ToString(Utils.EnFormatInfo),
							stl.LabelPoint.Value.Y.ToString(Utils.EnFormatInfo)
						});
				}
			}

			Params = p1;
		}

		public void Visit(MiStyleSymbolCustom stl)
		{
			Params = new[] 
			{
				x_symbolcust,
				stl.FileName,
				Utils.ToRGB(stl.Color).ToString(Utils.EnFormatInfo),
				stl.Size.ToString(Utils.EnFormatInfo),
				((byte)stl.SymbolStyle).ToString(Utils.EnFormatInfo)
			};
		}

		public void Visit(MiStyleSymbolFont stl)
		{
			Params = new[] 
			{ 
				x_symbolfont,
				stl.Shape.ToString(Utils.EnFormatInfo),
				Utils.ToRGB(stl.Color).ToString(Utils.EnFormatInfo),
				stl.Size.ToString(Utils.EnFormatInfo),
				stl.FontName,
				((short)stl.FontStyle).ToString(Utils.EnFormatInfo),
				((int)stl.Rotation).ToString(Utils.EnFormatInfo)
			};
		}

		public void Visit(MiStyleSymbolMi30 stl)
		{
			Params = new[] 
			{ 
				x_symbolmi30,
				stl.Shape.ToString(Utils.EnFormatInfo),
				Utils.ToRGB(stl.Color).ToString(Utils.EnFormatInfo),
				stl.Size.ToString(Utils.EnFormatInfo)
			};
		}

		/// <summary>
		/// A line style without a pen yields an empty sequence instead of recursing on null.
		/// </summary>
		public void Visit(MiObjStyleLine stl)
		{
			if (stl.StylePen == null)
			{
				Params = Enumerable.Empty<string>();
				return;
			}

			Params = GetMBUpdateParams(stl.StylePen);
		}

		public void Visit(MiObjStylePline stl)
		{
			var p = Enumerable.Empty<string>();
			if (stl.StylePen != null)
			{
				p = p.Concat(GetMBUpdateParams(stl.StylePen));
			}
			if (stl.Smooth.HasValue)
			{
				// Smooth is written as "0" for false and "1" for true, and only when it has a
				// value.
				p = p.Concat(new[] { x_smooth, stl.Smooth.Value == false ? "0" : "1" });
			}

			Params = p;
		}

		public void Visit(MiObjStylePoint stl)
		{
			if (stl.StyleSymbol == null)
			{
				Params = Enumerable.Empty<string>();
				return;
			}

			Params = GetMBUpdateParams(stl.StyleSymbol);
		}

		public void Visit(MiObjStylePolygon stl)
		{
			var p = Enumerable.Empty<string>();
			if (stl.StylePen != null)
			{
				// Skip(1) drops the pen's leading "pen" keyword and "bpen" takes its place, so
				// width, pattern and color keep their order; a pen width 2 and pattern 3 gives
				// "bpen", "2", "3", then the RGB value.
				p = p.Concat(new[] { x_bpen }).Concat(GetMBUpdateParams(stl.StylePen).Skip(1));
			}
			if (stl.StyleBrush != null)
			{
				p = p.Concat(GetMBUpdateParams(stl.StyleBrush));
			}
			Params = p;
		}

		public void Visit(MiObjStyleRegion stl)
		{
			var p = Enumerable.Empty<string>();
			if (stl.StylePen != null)
			{
				p = p.Concat(new[] { x_bpen }).Concat(GetMBUpdateParams(stl.StylePen).Skip(1));
			}
			if (stl.StyleBrush != null)
			{
				p = p.Concat(GetMBUpdateParams(stl.StyleBrush));
			}
			// The center pair is appended after the border and brush tokens, and only when it has
			// a value.
			if (stl.Center.HasValue)
			{
				p = p.Concat(new[] { x_center, stl.Center.Value.X.ToString(Utils.EnFormatInfo), stl.Center.Value.Y.ToString(Utils.EnFormatInfo) });
			}
			Params = p;
		}

		public void Visit(MiObjStyleText stl)
		{
			var p = Enumerable.Empty<string>();
			if (stl.StyleFont != null)
			{
				p = p.Concat(GetMBUpdateParams(stl.StyleFont));
			}
			// A null Spacing or Alignment becomes the enum default and adds a pair only if that
			// default matches a case; the spacing values are fixed strings, not formatted numbers.
			switch (stl.Spacing.GetValueOrDefault())
			{
				case MiObjStyleText.Spacings.Single: p = p.Concat(new[] { x_spc, "1.0" });
					break;
				case MiObjStyleText.Spacings.OneAndHalf: p = p.Concat(new[] { x_spc, "1.5" });
					break;
				case MiObjStyleText.Spacings.Double: p = p.Concat(new[] { x_spc, "2.0" });
					break;
			}
			switch (stl.Alignment.GetValueOrDefault())
			{
				case MiObjStyleText.Alignments.Left: p = p.Concat(new[] { x_jstf, "0" });
					break;
				case MiObjStyleText.Alignments.Center: p = p.Concat(new[] { x_jstf, "1" });
					break;
				case MiObjStyleText.Alignments.Right: p = p.Concat(new[] { x_jstf, "2" });
					break;
			}
			if (stl.Angle.HasValue)
			{
				p = p.Concat(new[] { x_angt, stl.Angle.Value.ToString(Utils.EnFormatInfo) });
			}
			// The label line tokens always come last, after font, spacing, justification and
			// angle.
			if (stl.LabelLine != null)
			{
				p = p.Concat(GetMBUpdateParams(stl.LabelLine));
			}
			Params = p;
		}

		/// <summary>
		/// Part tokens are concatenated in the order polyline, region, point, and a null part adds
		/// nothing.
		/// </summary>
		public void Visit(MiObjStyleCollection stl)
		{
			var p = Enumerable.Empty<string>();
			if (stl.StylePline != null)
			{
				p = p.Concat(GetMBUpdateParams(stl.StylePline));
			}
			if (stl.StyleRegion != null)
			{
				p = p.Concat(GetMBUpdateParams(stl.StyleRegion));
			}
			if (stl.StylePoint != null)
			{
				p = p.Concat(GetMBUpdateParams(stl.StylePoint));
			}
			Params = p;
		}
	}
}
