/*
 * Line style holding one pen, which may be null. It clones, compares and hashes by that pen alone,
 * with 0 from StyleTypes.Line as the first hash term.
 */
using System;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Style of a line or an arc: its pen.
	/// </summary>
	public sealed class MiObjStyleLine : MiObjStyleBase, IEquatable<MiObjStyleLine>
	{
		private MiStylePen stylePen;

		internal override void Accept(IMiObjStyleVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override StyleTypes StyleType { get { return StyleTypes.Line; } }

		public MiStylePen StylePen
		{
			get { return stylePen; }
			set { stylePen = value; OnPropertyChanged("StylePen"); }
		}

		public MiObjStyleLine(MiStylePen pen)
		{
			this.stylePen = pen;
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiObjStyleLine Clone()
		{
			// The pen is cloned rather than shared, so changing the copy's pen leaves this one as
			// it was; a null pen stays null.
			return new MiObjStyleLine(stylePen != null ? stylePen.Clone() : null);
		}

		public override bool Equals(MiObjStyleBase obj)
		{
			return Equals(obj as MiObjStyleLine);
		}

		public bool Equals(MiObjStyleLine stl)
		{
			if ((object)stl == null || GetType() != stl.GetType())
				return false;
			return Object.Equals(stylePen, stl.stylePen);
		}

		public override int GetHashCode()
		{
			// A null pen adds 0, so a style with no pen hashes as CombineHashCodes(0, 0).
			return Utils.CombineHashCodes((int)StyleType, stylePen != null ? stylePen.GetHashCode() : 0);
		}
	}
}
