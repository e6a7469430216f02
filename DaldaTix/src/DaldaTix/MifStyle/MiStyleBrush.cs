using System;
using System.ComponentModel;
using System.Drawing;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Represents information about a user's default brush (area fill).
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class MiStyleBrush : MiStyleBase, IEquatable<MiStyleBrush>
	{
		// declare private fields

		private Byte pattern;
		private Color forecolor;
		/// <summary>
		/// Color.Transparent means no background: the fill is drawn over what lies below.
		/// </summary>
		private Color backcolor;

		internal override void Accept(IMiStyleVisitor visitor)
		{
			visitor.Visit(this);
		}

		/// <summary>
		/// Gets or sets the fill pattern of the brush.
		/// </summary>
		public Byte Pattern
		{
			get { return pattern; }
			set
			{
				pattern = value;
				OnPropertyChanged("Pattern");
			}
		}

		/// <summary>
		/// Gets or sets the pattern color.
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
		/// Gets or sets the background color; Color.Transparent means none.
		/// </summary>
		public Color BackColor
		{
			get { return backcolor; }
			set
			{
				backcolor = value == Color.Transparent ? value : Utils.ToRGBColor(value);
				OnPropertyChanged("BackColor");
			}
		}

		/// <summary>
		/// Initializes a new instance of the MiStyleBrush class with the specified style elements.
		/// </summary>
		/// <param name="pattern">Fill pattern</param>
		/// <param name="forecolor">Pattern color</param>
		/// <param name="backcolor">Background color, Color.Transparent for none</param>
		public MiStyleBrush(Byte pattern, Color forecolor, Color backcolor)
		{
			this.pattern = pattern;
			this.forecolor = Utils.ToRGBColor(forecolor);
			this.backcolor = backcolor == Color.Transparent ? backcolor : Utils.ToRGBColor(backcolor);
		}

		protected override Object clone()
		{
			return Clone();
		}

		/// <summary>
		/// Create new instance using specified values
		/// </summary>
		public new MiStyleBrush Clone()
		{
			return new MiStyleBrush(pattern, forecolor, backcolor);
		}

		public override Boolean Equals(MiStyleBase obj)
		{
			return Equals(obj as MiStyleBrush);
		}

		public Boolean Equals(MiStyleBrush stl)
		{
			if ((Object)stl == null || GetType() != stl.GetType()) return false;

			return pattern == stl.pattern && forecolor == stl.forecolor && backcolor == stl.backcolor;
		}

		public override int GetHashCode()
		{
			return Utils.CombineHashCodes(pattern.GetHashCode(), forecolor.GetHashCode(), backcolor.GetHashCode());
		}
	}
}
