/*
 * Text style made of a font, optional spacing, alignment and angle, and a label line. Font and
 * label line are reference parts cloned for copies, while the three nullable values are carried
 * over as they are. Equality and hash cover all five, and an unset value matches only another
 * unset value.
 */
using System;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Style of a text object: font, line spacing, justification, angle and label line.
	/// </summary>
	public sealed class MiObjStyleText : MiObjStyleBase, IEquatable<MiObjStyleText>
	{
		/// <summary>
		/// Line spacing: 1, 1.5 or 2.
		/// </summary>
		public enum Spacings
		{
			/// <summary>
			/// Default numbering applies: Single is 0, OneAndHalf 1 and Double 2.
			/// </summary>
			Single,
			OneAndHalf,
			Double
		}

		public enum Alignments
		{
			Left,
			Center,
			Right
		}

		private MiStyleFont styleFont;
		/// <summary>
		/// Null spacing, alignment or angle means the value is not set and the object keeps its
		/// own.
		/// </summary>
		private Spacings? spacing;
		private Alignments? alignment;
		private double? angle;
		private MiStyleLabelLine labelLine;

		internal override void Accept(IMiObjStyleVisitor visitor)
		{
			visitor.Visit(this);
		}

		public override StyleTypes StyleType { get { return StyleTypes.Text; } }

		public MiStyleFont StyleFont
		{
			get { return styleFont; }
			set { styleFont = value; OnPropertyChanged("StyleFont"); }
		}

		public Spacings? Spacing
		{
			get { return spacing; }
			set { spacing = value; OnPropertyChanged("Spacing"); }
		}

		public Alignments? Alignment
		{
			get { return alignment; }
			set { alignment = value; OnPropertyChanged("Alignment"); }
		}

		public double? Angle
		{
			get { return angle; }
			set { angle = value; OnPropertyChanged("Angle"); }
		}

		public MiStyleLabelLine LabelLine
		{
			get { return labelLine; }
			set { labelLine = value; OnPropertyChanged("LabelLine"); }
		}

		public MiObjStyleText(MiStyleFont font, Spacings? spacing, Alignments? alignment, double? angle, MiStyleLabelLine labelLine)
		{
			this.styleFont = font;
			this.spacing = spacing;
			this.alignment = alignment;
			this.angle = angle;
			this.labelLine = labelLine;
		}

		protected override object clone()
		{
			return Clone();
		}

		public new MiObjStyleText Clone()
		{
			// Font and label line are cloned when present; spacing, alignment and angle are plain
			// values passed on.
			return new MiObjStyleText(styleFont != null ? styleFont.Clone() : null, spacing, alignment, angle,
				labelLine != null ? labelLine.Clone() : null);
		}

		public override bool Equals(MiObjStyleBase obj)
		{
			return Equals(obj as MiObjStyleText);
		}

		public bool Equals(MiObjStyleText stl)
		{
			if ((object)stl == null || GetType() != stl.GetType())
				return false;
			// Angles are compared with == on double?, so they must match exactly: 45.0 and
			// 45.0000001 differ, and a set angle never equals an unset one.
			return Object.Equals(styleFont, stl.styleFont) && spacing == stl.spacing && alignment == stl.alignment
				&& angle == stl.angle && Object.Equals(labelLine, stl.labelLine);
		}

		public override int GetHashCode()
		{
			// StyleTypes.Text gives 5 as the first term, and each unset nullable or null part
			// contributes 0.
			return Utils.CombineHashCodes((int)StyleType, styleFont != null ? styleFont.GetHashCode() : 0, spacing.GetHashCode(),
				alignment.GetHashCode(), angle.GetHashCode(), labelLine != null ? labelLine.GetHashCode() : 0);
		}
	}
}
