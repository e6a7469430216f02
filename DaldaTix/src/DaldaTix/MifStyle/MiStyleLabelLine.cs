using DaldaTix.Data;
using System;
using System.ComponentModel;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Represents information about a user's default label display style.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class MiStyleLabelLine : MiStyleBase, IEquatable<MiStyleLabelLine>
	{
		// declare private fields

		private Nullable<KPointXY> labelPoint;
		/// <summary>
		/// Null means no line style is set; this is distinct from LineStyles.None.
		/// </summary>
		private Nullable<LineStyles> lineStyle;
		/// <summary>
		/// Can be null; Clone, Equals and GetHashCode all handle a missing pen.
		/// </summary>
		private MiStylePen linePen;

		internal override void Accept(IMiStyleVisitor visitor)
		{
			visitor.Visit(this);
		}


		/// <summary>
		/// Represents MiStyleLabelLine.LineStyles enumeration constants
		/// </summary>
		public enum LineStyles : byte
		{
			None = 0,
			Line = 1,
			Arrow = 2
		}


		/// <summary>Gets or sets line style of the display.</summary>
		public Nullable<LineStyles> LineStyle
		{
			get { return lineStyle; }
			set
			{
				lineStyle = value;
				OnPropertyChanged("LineStyle");
			}
		}

		/// <summary>Gets or sets label point of the display.</summary>
		public Nullable<KPointXY> LabelPoint
		{
			get { return labelPoint; }
			set
			{
				labelPoint = value;
				OnPropertyChanged("LabelPoint");
			}
		}

		/// <summary>
		/// Gets pen style of the line displayed
		/// </summary>
		public MiStylePen LinePen
		{
			get { return linePen; }
		}

		/// <summary>
		/// Initializes a new instance of the MiStyleLabelLine with no label point, line style or pen.
		/// </summary>
		public MiStyleLabelLine() :
			this((Nullable<KPointXY>)null, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the MiStyleLabelLine with the specified style elements.
		/// </summary>
		/// <param name="labelX">X coordinate of the label point</param>
		/// <param name="labelY">Y coordinate of the label point</param>
		/// <param name="lineStyle">Line style</param>
		/// <param name="linePen">Pen style of the line</param>
		public MiStyleLabelLine(Double labelX, Double labelY, Nullable<LineStyles> lineStyle = LineStyles.Line, MiStylePen linePen = null) :
			this(new KPointXY(labelX, labelY), lineStyle, linePen)
		{
		}

		/// <summary>
		/// Initializes a new instance of the MiStyleLabelLine with the specified style elements.
		/// </summary>
		/// <param name="labelPoint">Position of the label point</param>
		/// <param name="lineStyle">Line style</param>
		/// <param name="linePen">Pen style of the line</param>
		public MiStyleLabelLine(Nullable<KPointXY> labelPoint, Nullable<LineStyles> lineStyle = LineStyles.Line, MiStylePen linePen = null)
		{
			this.labelPoint = labelPoint;
			this.lineStyle = lineStyle;
			// The pen is stored by reference, so later edits to the caller's pen show up here.
			// Clone makes a separate copy.
			this.linePen = linePen;
		}


		protected override Object clone()
		{
			return Clone();
		}

		/// <summary>
		/// Create new instance using specified values
		/// </summary>
		public MiStyleLabelLine Clone()
		{
			// Deep-copies the pen so that editing the clone's pen leaves this instance untouched.
			return new MiStyleLabelLine(labelPoint, lineStyle, (linePen != null) ? linePen.Clone() : null);
		}


		/// <summary>
		/// Determines whether the specified MiStyleBase is equal to the current MiStyleBase.
		/// </summary>
		/// <param name="obj">The MiStyleBase to compare with the current MiStyleBase.</param>
		/// <returns>true if the specified MiStyleBase is equal to the current MiStyleBase; otherwise, false.</returns>
		public override Boolean Equals(MiStyleBase obj)
		{
			return Equals(obj as MiStyleLabelLine);
		}

		public Boolean Equals(MiStyleLabelLine stl)
		{
			if ((Object)stl == null || GetType() != stl.GetType()) return false;

			// Nullable == treats two nulls as equal. Object.Equals handles null pens on either
			// side.
			return labelPoint == stl.labelPoint && lineStyle == stl.lineStyle && Object.Equals(linePen, stl.linePen);
		}

		public override int GetHashCode()
		{
			// A missing pen contributes 0 to the hash.
			int penCodes = (linePen != null) ? linePen.GetHashCode() : 0;
			return Utils.CombineHashCodes(labelPoint.GetHashCode(), lineStyle.GetHashCode(), penCodes);
		}

	}
}
