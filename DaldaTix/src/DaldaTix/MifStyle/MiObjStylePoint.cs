/*
 * Point style holding one symbol, which may be null. Copies, equality and hash all go through that
 * symbol, and StyleTypes.Point gives 4 as the first hash term.
 */
using System;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Style of a point or a multipoint: its symbol.
	/// </summary>
	public sealed class MiObjStylePoint : MiObjStyleBase, IEquatable<MiObjStylePoint>
	{
		private MiStyleSymbol styleSymbol;

		internal override void Accept(IMiObjStyleVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override StyleTypes StyleType { get { return StyleTypes.Point; } }

		public MiStyleSymbol StyleSymbol
		{
			get { return styleSymbol; }
			set { styleSymbol = value; OnPropertyChanged("StyleSymbol"); }
		}

		public MiObjStylePoint(MiStyleSymbol symbol)
		{
			this.styleSymbol = symbol;
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiObjStylePoint Clone()
		{
			// A present symbol is cloned, so the copy shares nothing with this style; a null one
			// stays null.
			return new MiObjStylePoint(styleSymbol != null ? styleSymbol.Clone() : null);
		}

		public override bool Equals(MiObjStyleBase obj)
		{
			return Equals(obj as MiObjStylePoint);
		}

		public bool Equals(MiObjStylePoint stl)
		{
			if ((object)stl == null || GetType() != stl.GetType())
				return false;
			// Object.Equals treats two null symbols as equal and calls the symbol's own Equals
			// otherwise.
			return Object.Equals(styleSymbol, stl.styleSymbol);
		}

		public override int GetHashCode()
		{
			return Utils.CombineHashCodes((int)StyleType, styleSymbol != null ? styleSymbol.GetHashCode() : 0);
		}
	}
}
