/*
 * Holds a polyline's pen and optional smoothing flag, and raises a change notification from each
 * setter. It also supports visitor dispatch, deep cloning and value equality. Clone copies the
 * pen, so edits to the copy's pen leave the original alone. Equals and GetHashCode both treat a
 * null pen as a value, with 0 standing for it in the hash.
 */
using System;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Style of a polyline: its pen and whether it is drawn smoothed.
	/// </summary>
	public sealed class MiObjStylePline : MiObjStyleBase, IEquatable<MiObjStylePline>
	{
		private MiStylePen stylePen;
		/// <summary>
		/// Null means smoothing is not set and the object keeps its own.
		/// </summary>
		private bool? smooth;

		internal override void Accept(IMiObjStyleVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override StyleTypes StyleType { get { return StyleTypes.Pline; } }

		public MiStylePen StylePen
		{
			get { return stylePen; }
			set { stylePen = value; OnPropertyChanged("StylePen"); }
		}

		public bool? Smooth
		{
			get { return smooth; }
			set { smooth = value; OnPropertyChanged("Smooth"); }
		}

		public MiObjStylePline(MiStylePen pen, bool? smooth)
		{
			this.stylePen = pen;
			this.smooth = smooth;
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiObjStylePline Clone()
		{
			return new MiObjStylePline(stylePen != null ? stylePen.Clone() : null, smooth);
		}

		public override bool Equals(MiObjStyleBase obj)
		{
			return Equals(obj as MiObjStylePline);
		}

		public bool Equals(MiObjStylePline stl)
		{
			if ((object)stl == null || GetType() != stl.GetType())
				return false;
			// Nullable == makes two unset smoothing values equal, and an unset value unequal to
			// true or false.
			return Object.Equals(stylePen, stl.stylePen) && smooth == stl.smooth;
		}

		public override int GetHashCode()
		{
			return Utils.CombineHashCodes((int)StyleType, stylePen != null ? stylePen.GetHashCode() : 0, smooth.GetHashCode());
		}
	}
}
