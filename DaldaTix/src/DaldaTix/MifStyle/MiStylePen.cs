using System;
using System.ComponentModel;
using System.Drawing;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Represents information about a user's default pen.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class MiStylePen : MiStyleBase, IEquatable<MiStylePen>
	{
		// declare private fields

		private const Int16 defaultWidth = 1;
		/// <summary>
		/// Pattern 1 is tied to width 0, so values of 1 or less never stand alone with a nonzero
		/// width.
		/// </summary>
		private const Byte defaultPattern = 2;

		private Int16 width;
		private Byte pattern;
		private Color color;

		internal override void Accept(IMiStyleVisitor visitor)
		{
			visitor.Visit(this);
		}


		/// <summary>
		/// Gets or sets the line width of the pen in points.
		/// </summary>
		public Int16 Width
		{
			get { return width; }
			set
			{
				// Widths outside 0 to 2047 are ignored without notification.
				if (value >= 0 && value <= 2047)
				{
					width = value;
					
					// Width 0 forces pattern 1, keeping the width-0 and pattern-1 pairing. Only
					// "Width" is raised here, not "Pattern".
					if (width == 0)
						pattern = 1;

					OnPropertyChanged("Width");
				}
			}
		}

		/// <summary>
		/// Get line width of the pen
		/// </summary>
		public Single GetWidth(UInt16 DPI)
		{
			// Widths below 10 are returned unchanged. From 10 upward the value is (width - 10)
			// tenths of a point, scaled to the DPI. For example, 25 at 96 DPI gives 15/10 = 1.5
			// pt, and 1.5 / 72 * 96 = 2.0.
			if (width < 10)
				return width;
			else
				return (float)(width - 10) / 10.0f / 72 * DPI;
		}

		/// <summary>
		/// Gets or sets the line pattern of the pen.
		/// </summary>
		public Byte Pattern
		{
			get { return pattern; }
			set
			{
				pattern = value;

				// Patterns 0 and 1 both become 1 and force width 0. Only "Pattern" is raised, even
				// though the width also changed.
				if (pattern <= 1)
				{
					pattern = 1;
					width = 0;
				}

				OnPropertyChanged("Pattern");
			}
		}

		/// <summary>
		/// Gets or sets the pen color.
		/// </summary>
		public Color Color
		{
			get { return color; }
			set
			{
				color = Utils.ToRGBColor(value);
				OnPropertyChanged("Color");
			}
		}

		/// <summary>
		/// Initializes a new instance of the MiStylePen class that is set to default.
		/// </summary>
		public MiStylePen() :
			this(defaultWidth, defaultPattern, Color.Black)
		{
		}

		/// <summary>
		/// Initializes a new instance of the MiStylePen class with the specified style elements.
		/// </summary>
		/// <param name="width">Line width</param>
		/// <param name="pattern">Line pattern</param>
		/// <param name="color">Pen color</param>
		public MiStylePen(Int16 width, Byte pattern, Color color)
		{
			if (width >= 0 && width <= 2047)
				this.width = width;
			else
				this.width = defaultWidth;

			this.pattern = pattern;
			// The width is checked first, so an in-range width of 0 overrides any pattern, and a
			// pattern of 1 or less then zeroes a nonzero width.
			if (this.width == 0)
				this.pattern = 1;
			else if (this.pattern <= 1)
			{
				this.pattern = 1;
				this.width = 0;
			}

			this.color = Utils.ToRGBColor(color);
		}


		protected override Object clone()
		{
			return Clone();
		}

		/// <summary>
		/// Create new instance using specified values
		/// </summary>
		public MiStylePen Clone()
		{
			// The fields are copied as they are after construction, so the copy equals the source.
			MiStylePen copy = new MiStylePen(width, pattern, color);
			copy.width = width;
			copy.pattern = pattern;
			copy.color = color;
			return copy;
		}

		/// <summary>
		/// Determines whether the specified MiStyleBase is equal to the current MiStyleBase.
		/// </summary>
		/// <param name="obj">The MiStyleBase to compare with the current MiStyleBase.</param>
		/// <returns>true if the specified MiStyleBase is equal to the current MiStyleBase; otherwise, false.</returns>
		public override Boolean Equals(MiStyleBase obj)
		{
			return Equals(obj as MiStylePen);
		}

		public Boolean Equals(MiStylePen stl)
		{
			if ((Object)stl == null || GetType() != stl.GetType()) return false;

			return width == stl.width && pattern == stl.pattern && color == stl.color;
		}

		public override int GetHashCode()
		{
			return Utils.CombineHashCodes(width.GetHashCode(), pattern.GetHashCode(), color.GetHashCode());
		}

	}
}
