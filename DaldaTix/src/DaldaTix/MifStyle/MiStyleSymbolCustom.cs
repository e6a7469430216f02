using System;
using System.ComponentModel;
using System.Drawing;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Represents information about a user's default custom symbol file.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class MiStyleSymbolCustom : MiStyleSymbol, IEquatable<MiStyleSymbolCustom>
	{
		// declare private fields

		private const String defaultFileName = "PIN5-32.BMP";

		/// <summary>
		/// Never null or blank, so Equals and GetHashCode can use it directly.
		/// </summary>
		private String filename;
		private SymbolStyles symbolstyle;

		internal override void Accept(IMiStyleVisitor visitor)
		{
			visitor.Visit(this);
		}


		/// <summary>
		/// Represents MiStyleSymbolCustom.SymbolStyles enumeration constants
		/// </summary>
		[Flags]
		public enum SymbolStyles : byte
		{
			None = 0,
			ShowBackground = 1,
			ApplyColor = 2,
			ActualSize = 4
		}


		/// <summary>Gets or sets name of custom symbol image file</summary>
		public String FileName
		{
			get { return filename; }
			set
			{
				// Blank or null names are ignored, so the previous file name stays and no
				// notification is raised.
				if (!String.IsNullOrWhiteSpace(value))
				{
					filename = value;
					OnPropertyChanged("FileName");
				}
			}
		}

		/// <summary>
		/// Gets or sets display style of custom symbol image file.
		/// </summary>
		public SymbolStyles SymbolStyle
		{
			get { return symbolstyle; }
			set
			{
				symbolstyle = value;
				OnPropertyChanged("SymbolStyle");
			}
		}

		/// <summary>
		/// Gets or sets whether the background color of custom symbol image file is showing.
		/// </summary>
		public Boolean IsShowBackground
		{
			get { return (symbolstyle & SymbolStyles.ShowBackground) > 0; }
			set
			{
				// Going through SymbolStyle raises "SymbolStyle" before "IsShowBackground".
				SymbolStyle = value == false ? symbolstyle & (~SymbolStyles.ShowBackground) : symbolstyle | SymbolStyles.ShowBackground;
				OnPropertyChanged("IsShowBackground");
			}
		}

		/// <summary>
		/// Gets or sets whether the color is applied as parent custom symbol image file color.
		/// </summary>
		public Boolean IsApplyColor
		{
			get { return (symbolstyle & SymbolStyles.ApplyColor) > 0; }
			set
			{
				SymbolStyle = value == false ? symbolstyle & (~SymbolStyles.ApplyColor) : symbolstyle | SymbolStyles.ApplyColor;
				OnPropertyChanged("IsApplyColor");
			}
		}

		/// <summary>
		/// Gets or sets wheter the Point object should be sized.
		/// </summary>
		public Boolean IsActualSize
		{
			get { return (symbolstyle & SymbolStyles.ActualSize) > 0; }
			set
			{
				SymbolStyle = value == false ? symbolstyle & (~SymbolStyles.ActualSize) : symbolstyle | SymbolStyles.ActualSize;
				OnPropertyChanged("IsActualSize");
			}
		}

		/// <summary>
		/// Initializes a new instance of the MiStyleSymbolCustom class that is set to default.
		/// </summary>
		public MiStyleSymbolCustom() :
			this(defaultFileName, Color.Black, defaultSize, SymbolStyles.None)
		{
		}

		/// <summary>
		/// Initializes a new instance of the MiStyleSymbolCustom class with the specified style elements.
		/// </summary>
		/// <param name="filename">Symbol file name</param>
		/// <param name="color">Symbol color</param>
		/// <param name="size">Symbol size</param>
		/// <param name="symbolstyle">Symbol styles</param>
		public MiStyleSymbolCustom(String filename, Color color, Int16 size, SymbolStyles symbolstyle = SymbolStyles.None) : base(color, size)
		{
			// Null or blank names fall back to the default image file.
			if (!String.IsNullOrWhiteSpace(filename))
				this.filename = filename;
			else
				this.filename = defaultFileName;

			this.symbolstyle = symbolstyle;
		}

		protected override Object clone()
		{
			return Clone();
		}

		/// <summary>
		/// Create new instance using specified values
		/// </summary>
		public MiStyleSymbolCustom Clone()
		{
			// Colour and size come from the base properties, and the base constructor validates
			// them again.
			return new MiStyleSymbolCustom(filename, Color, Size, symbolstyle);
		}


		/// <summary>
		/// Determines whether the specified MiStyleBase is equal to the current MiStyleBase.
		/// </summary>
		/// <param name="obj">The MiStyleBase to compare with the current MiStyleBase.</param>
		/// <returns>true if the specified MiStyleBase is equal to the current MiStyleBase; otherwise, false.</returns>
		public override Boolean Equals(MiStyleBase obj)
		{
			return Equals(obj as MiStyleSymbolCustom);
		}

		public Boolean Equals(MiStyleSymbolCustom stl)
		{
			if ((Object)stl == null || GetType() != stl.GetType()) return false;

			// File names compare without regard to case, and the hash code uses the matching
			// comparer so that equal names hash alike.
			return filename.Equals(stl.filename, StringComparison.OrdinalIgnoreCase) && Color == stl.Color &&
				Size == stl.Size && symbolstyle == stl.symbolstyle;
		}

		public override int GetHashCode()
		{
			return Utils.CombineHashCodes(StringComparer.OrdinalIgnoreCase.GetHashCode(filename), Color.GetHashCode(), Size.GetHashCode(), symbolstyle.GetHashCode());
		}

	}
}
