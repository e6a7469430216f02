using System;
using System.Collections.Generic;
using System.ComponentModel;
using DaldaTix.MB;
using DaldaTix.Mif;

namespace DaldaTix.MifStyle
{
	/// <summary>
	/// Base class for the style of a whole object (line, polyline, point, area, region, text or
	/// collection), made of elementary styles.
	/// </summary>
	public abstract class MiObjStyleBase : INotifyPropertyChanged, ICloneable, IEquatable<MiObjStyleBase>
	{
		/// <summary>
		/// The kind of an object style, one per class derived from MiObjStyleBase.
		/// </summary>
		public enum StyleTypes
		{
			Line,
			Pline,
			Polygon,
			Region,
			Point,
			Text,
			Collection
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			var p = PropertyChanged;
			if (p != null)
				p(this, new PropertyChangedEventArgs(propertyName));
		}

		internal abstract void Accept(IMiObjStyleVisitor visitor);

		protected abstract object clone();

		/// <summary>
		/// Deep copy: the elementary styles are cloned too.
		/// </summary>
		public object Clone() { return clone(); }

		public abstract StyleTypes StyleType { get; }

		public abstract bool Equals(MiObjStyleBase obj);

		public override bool Equals(object obj)
		{
			return Equals(obj as MiObjStyleBase);
		}

		public override int GetHashCode()
		{
			return -1;
		}

		/// <summary>Style clauses as written in a MIF file, e.g. "Pen (1, 2, 0) Brush (2, 255)".</summary>
		public string GetMifString()
		{
			return MiStyleMifStringCreator.GetMifString(this);
		}

		/// <summary>The style as keyword/value parameters for updating an object's style in the host.</summary>
		public IEnumerable<string> GetMBUpdateParams()
		{
			return MiStyleMBUpdateCreator.GetMBUpdateParams(this);
		}

		public override string ToString()
		{
			return GetMifString();
		}

		/// <summary>
		/// Reads a style of the given kind from its MapBasic form; throws FormatException.
		/// </summary>
		public static MiObjStyleBase Parse(StyleTypes styletype, string str)
		{
			return MiStyleMbStringParser.Parse(styletype, str);
		}

		/// <summary>
		/// Reads a style stored in a database column ("Pen (...) Brush (...) Symbol (...)") into
		/// its region, polyline and point parts.
		/// </summary>
		public static MiObjStyleCollection ParseDbString(string str)
		{
			return MiStyleMbStringParser.ParseDbString(str);
		}
	}
}
