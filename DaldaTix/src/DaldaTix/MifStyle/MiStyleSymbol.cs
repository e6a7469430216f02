using System;
using System.ComponentModel;
using System.Drawing;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Represents information about a user's default symbol.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class MiStyleSymbol : MiStyleBase, IEquatable<MiStyleSymbol>
	{
		/// <summary>
		/// Explicit numbering starts at 1, so the default value 0 is not a named member.
		/// </summary>
		public enum SymbolTypes : byte
		{
			SymbolMi30 = 1,
			SymbolFont = 2,
			SymbolCustom = 3,
		}


		// declare private fields

		protected const Int32 defaultSize = 12;

		private Color color;
		private Int16 size;

		/// <summary>
		/// Gets or sets the symbol color.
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
		/// Gets or sets the size of the symbol in points.
		/// </summary>
		public Int16 Size
		{
			get { return size; }
			set
			{
				// Sizes outside 1 to 240 are ignored without notification.
				if (value >= 1 && value <= 240)
				{
					size = value;
					OnPropertyChanged("Size");
				}
			}
		}

		/// <summary>
		/// Initialize base from MiStyleSymbol class
		/// </summary>
		private MiStyleSymbol() { }

		/// <summary>
		/// Initializes a new instance of the MiStyleSymbol with the specified style elements.
		/// </summary>
		/// <param name="color">Symbol color</param>
		/// <param name="size">Symbol size</param>
		protected MiStyleSymbol(Color color, Int16 size)
		{
			this.color = Utils.ToRGBColor(color);

			// Out-of-range sizes fall back to the default of 12 rather than throwing.
			if (size >= 1 && size <= 240)
				this.size = size;
			else
				this.size = defaultSize;
		}

		/// <summary>
		/// Create new item as copy of current instance.
		/// </summary>
		public MiStyleSymbol Clone()
		{
			// Relies on each subclass's clone override to return an instance of its own type.
			return (MiStyleSymbol)clone();
		}


		/// <summary>
		/// Determines whether the specified MiStyleBase is equal to the current MiStyleBase.
		/// </summary>
		/// <param name="obj">The MiStyleBase to compare with the current MiStyleBase.</param>
		/// <returns>true if the specified MiStyleBase is equal to the current MiStyleBase; otherwise, false.</returns>
		public override Boolean Equals(MiStyleBase obj)
		{
			return Equals(obj as MiStyleSymbol);
		}

		public Boolean Equals(MiStyleSymbol stl)
		{
			if ((Object)stl == null || GetType() != stl.GetType()) return false;

			return Object.Equals(this, stl);
		}
	}
}
