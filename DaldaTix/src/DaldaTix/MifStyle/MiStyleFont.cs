using DaldaTix;
using DaldaTix.MifEditors;
using System;
using System.ComponentModel;
using System.Drawing;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Represents information about a user's default font.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class MiStyleFont : MiStyleBase, IEquatable<MiStyleFont>, ICloneable
	{
		// declare private fields

		private const String defaultFont = "Arial";
		/// <summary>
		/// Font sizes outside 1 to 999 fall back to this value in the constructor.
		/// </summary>
		private const Int16 defaultSize = 9;

		/// <summary>
		/// Never null or blank: the constructor substitutes the default name and the setter ignores
		/// blank values.
		/// </summary>
		private string fontname;
		private FontStyles fontstyle;
		/// <summary>
		/// Set only through the constructor; there is no setter, so the size is fixed once the
		/// instance exists.
		/// </summary>
		private Int16 fontsize;
		/// <summary>
		/// Held as a plain RGB colour (via Utils.ToRGBColor) so that equality compares colour
		/// values and not how the colour was named.
		/// </summary>
		private Color forecolor;
		/// <summary>
		/// Either Color.Transparent itself or a plain RGB colour; transparency is the one value
		/// kept as given.
		/// </summary>
		private Color backcolor;

		internal override void Accept(IMiStyleVisitor visitor)
		{
			visitor.Visit(this);
		}


		/// <summary>
		/// Gets or sets the name of the font.
		/// </summary>
		[TypeConverter(typeof(MiFontNameConverter))]
		[Editor(typeof(FontNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public String FontName
		{
			get { return fontname; }
			set
			{
				// Blank or null names are ignored without a change notification, so the previous
				// name stays.
				if (!String.IsNullOrWhiteSpace(value))
				{
					fontname = value;
					OnPropertyChanged("FontName");
				}
			}
		}

		/// <summary>
		/// Gets or sets the font style.
		/// </summary>
		public FontStyles FontStyle
		{
			get
			{
				return fontstyle;
			}
			set
			{
				fontstyle = value;
				OnPropertyChanged("FontStyle");
			}
		}

		/// <summary>
		/// Gets the size of the font in points.
		/// </summary>
		public Int16 FontSize
		{
			get { return fontsize; }
		}

		/// <summary>
		/// Gets or sets the font color.
		/// </summary>
		public Color ForeColor
		{
			get { return forecolor; }
			set
			{
				forecolor = Utils.ToRGBColor(value);
				OnPropertyChanged("ForeColor");
			}
		}

		/// <summary>
		/// Gets or sets the background color of the text.
		/// </summary>
		public Color BackColor
		{
			get { return backcolor; }
			set
			{
				// Transparent is kept as is so it still means "no background" and still compares
				// equal to the default.
				if (value == Color.Transparent)
					backcolor = value;
				else
					backcolor = Utils.ToRGBColor(value);

				OnPropertyChanged("BackColor");
			}
		}

		/// <summary>
		/// Gets the style is plain.
		/// </summary>
		public Boolean IsPlain
		{
			// True only when no flag is set at all; any flag, including Shadow or Halo, makes the
			// style not plain.
			get { return fontstyle == FontStyles.Plain; }
		}

		/// <summary>
		/// Gets or sets the style is bold.
		/// </summary>
		public Boolean IsBold
		{
			get { return (fontstyle & FontStyles.Bold) > 0; }
			set
			{
				// Going through FontStyle raises a "FontStyle" notification before "IsBold", so
				// listeners on either name see the change.
				FontStyle = value == false ? fontstyle & (~FontStyles.Bold) : fontstyle | FontStyles.Bold;
				OnPropertyChanged("IsBold");
			}
		}

		/// <summary>
		/// Gets or sets the style is italic.
		/// </summary>
		public Boolean IsItalic
		{
			get { return (fontstyle & FontStyles.Italic) > 0; }
			set
			{
				FontStyle = value == false ? fontstyle & (~FontStyles.Italic) : fontstyle | FontStyles.Italic;
				OnPropertyChanged("IsItalic");
			}
		}

		/// <summary>
		/// Gets or sets the style is underline.
		/// </summary>
		public Boolean IsUnderline
		{
			get { return (fontstyle & FontStyles.Underline) > 0; }
			set
			{
				FontStyle = value == false ? fontstyle & (~FontStyles.Underline) : fontstyle | FontStyles.Underline;
				OnPropertyChanged("IsUnderline");
			}
		}

		/// <summary>
		/// Gets or sets the style has shadow.
		/// </summary>
		public Boolean HasShadow
		{
			get { return (fontstyle & FontStyles.Shadow) > 0; }
			set
			{
				FontStyle = value == false ? fontstyle & (~FontStyles.Shadow) : fontstyle | FontStyles.Shadow;
				OnPropertyChanged("HasShadow");
			}
		}

		/// <summary>
		/// Gets or sets the style has halo.
		/// </summary>
		public Boolean HasHalo
		{
			get { return (fontstyle & FontStyles.Halo) > 0; }
			set
			{
				FontStyle = value == false ? fontstyle & (~FontStyles.Halo) : fontstyle | FontStyles.Halo;
				OnPropertyChanged("HasHalo");
			}
		}

		/// <summary>
		/// Gets or sets the style is all caps.
		/// </summary>
		public Boolean IsAllCaps
		{
			get { return (fontstyle & FontStyles.AllCaps) > 0; }
			set
			{
				FontStyle = value == false ? fontstyle & (~FontStyles.AllCaps) : fontstyle | FontStyles.AllCaps;
				OnPropertyChanged("IsAllCaps");
			}
		}

		/// <summary>
		/// Gets or sets the style is expanded.
		/// </summary>
		public Boolean IsExpanded
		{
			get { return (fontstyle & FontStyles.Expanded) > 0; }
			set
			{
				FontStyle = value == false ? fontstyle & (~FontStyles.Expanded) : fontstyle | FontStyles.Expanded;
				OnPropertyChanged("IsExpanded");
			}
		}


		/// <summary>
		/// Initializes a new instance of the MiStyleFont class that is set to default.
		/// </summary>
		public MiStyleFont() :
			this(defaultFont, FontStyles.Plain, defaultSize, Color.Black, Color.Transparent)
		{
		}

		/// <summary>
		/// Initializes a new instance of the MiStyleFont class with the specified style elements.
		/// </summary>
		/// <param name="fontname">Font Name</param>
		/// <param name="fontstyle">Font style</param>
		/// <param name="fontsize">Font size</param>
		/// <param name="forecolor">Font color</param>
		public MiStyleFont(String fontname, FontStyles fontstyle, Int16 fontsize, Color forecolor) :
			this(fontname, fontstyle, fontsize, forecolor, Color.Transparent)
		{
		}

		/// <summary>
		/// Initializes a new instance of the MiStyleFont class with the specified style elements.
		/// </summary>
		/// <param name="fontname">Font Name</param>
		/// <param name="fontstyle">Font style</param>
		/// <param name="fontsize">Font size</param>
		/// <param name="forecolor">Font color</param>
		/// <param name="backcolor">Background color</param>
		public MiStyleFont(String fontname, FontStyles fontstyle, Int16 fontsize, Color forecolor, Color backcolor)
		{
			// Null, empty or whitespace names fall back to the default font rather than throwing.
			if (!String.IsNullOrWhiteSpace(fontname))
				this.fontname = fontname;
			else
				this.fontname = defaultFont;

			this.fontstyle = fontstyle;

			// Out-of-range sizes, including zero and negatives, are replaced by the default size
			// of 9 instead of being rejected.
			if (fontsize >= 1 && fontsize <= 999)
				this.fontsize = fontsize;
			else
				this.fontsize = defaultSize;

			this.forecolor = Utils.ToRGBColor(forecolor);
			if (backcolor == Color.Transparent)
				this.backcolor = backcolor;
			else
				this.backcolor = Utils.ToRGBColor(backcolor);
		}

		protected override Object clone()
		{
			return Clone();
		}

		/// <summary>
		/// Create new instance using specified values
		/// </summary>
		public MiStyleFont Clone()
		{
			// Passes the stored colours unchanged; they are already RGB, so the copy compares
			// equal to this instance.
			return new MiStyleFont(fontname, fontstyle, fontsize, forecolor, backcolor);
		}

		/// <summary>
		/// Determines whether the specified MiStyleBase is equal to the current MiStyleBase.
		/// </summary>
		/// <param name="obj">The MiStyleBase to compare with the current MiStyleBase.</param>
		/// <returns>true if the specified MiStyleBase is equal to the current MiStyleBase; otherwise, false.</returns>
		public override Boolean Equals(MiStyleBase obj)
		{
			return Equals(obj as MiStyleFont);
		}

		public Boolean Equals(MiStyleFont stl)
		{
			// An exact type match is required, not merely a compatible one.
			if ((Object)stl == null || GetType() != stl.GetType())
				return false;

			// Font names compare without regard to case, and the hash code uses the same comparer
			// so that equal names hash alike.
			return fontname.Equals(stl.fontname, StringComparison.OrdinalIgnoreCase) && fontstyle == stl.fontstyle &&
				fontsize == stl.fontsize && forecolor == stl.forecolor && backcolor == stl.backcolor;
		}

		public override int GetHashCode()
		{
			return Utils.CombineHashCodes(StringComparer.OrdinalIgnoreCase.GetHashCode(fontname), fontstyle.GetHashCode(),
				fontsize.GetHashCode(), forecolor.GetHashCode(), backcolor.GetHashCode());
		}

		/// <summary>
		/// Represents MiStyleFont.FontStyles enumeration constants
		/// </summary>
		[Flags]
		public enum FontStyles : short
		{
			Plain = 0,
			Bold = 1,
			Italic = 2,
			Underline = 4,
			Shadow = 32,
			Halo = 256,
			AllCaps = 512,
			Expanded = 1024
		}
	}
}
