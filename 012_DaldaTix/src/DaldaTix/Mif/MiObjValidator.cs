using System;
using System.Collections.Generic;
using System.Linq;
using DaldaTix.Data;
using DaldaTix.MifGeo;

namespace DaldaTix.Mif
{
	/// <summary>
	/// Checks that an object can exist in MapInfo: a known type, a geometry of that type with
	/// finite coordinates and enough points, and a style of the kind the type takes.
	/// </summary>
	internal class MiObjValidator : IMiGeoVisitor
	{
		private readonly List<string> errors = new List<string>();

		public static bool IsMiObjValid(MiObjBase obj)
		{
			string errString;
			return IsMiObjValid(obj, out errString);
		}

		/// <summary>
		/// errString lists every fault found, one per line; it is empty for a valid object.
		/// </summary>
		public static bool IsMiObjValid(MiObjBase obj, out string errString)
		{
			var v = new MiObjValidator();
			if (obj == null || obj.Geometry == null)
				v.errors.Add("Объект не задан");
			else if (!Enum.IsDefined(typeof(TObjType), obj.ObjType))
				v.errors.Add(string.Format("Недопустимый тип объекта {0}", obj.ObjType));
			else
			{
				obj.Geometry.Accept(v);
				if (obj.Style != null && !IsStyleFor(obj))
					v.errors.Add(string.Format("Стиль {0} не подходит объекту {1}", obj.Style.StyleType, obj.ObjName));
			}
			errString = string.Join(Environment.NewLine, v.errors);
			return v.errors.Count == 0;
		}

		static bool IsStyleFor(MiObjBase obj)
		{
			switch ((TObjType)obj.ObjType)
			{
				case TObjType.Arc:
				case TObjType.Line: return obj.Style is MifStyle.MiObjStyleLine;
				case TObjType.Pline: return obj.Style is MifStyle.MiObjStylePline;
				case TObjType.Point:
				case TObjType.Multipoint: return obj.Style is MifStyle.MiObjStylePoint;
				case TObjType.Region: return obj.Style is MifStyle.MiObjStyleRegion;
				case TObjType.Text: return obj.Style is MifStyle.MiObjStyleText;
				case TObjType.Collection: return obj.Style is MifStyle.MiObjStyleCollection;
				default: return obj.Style is MifStyle.MiObjStylePolygon;
			}
		}

		void CheckPoint(KPointXY pt)
		{
			if (double.IsNaN(pt.X) || double.IsInfinity(pt.X) || double.IsNaN(pt.Y) || double.IsInfinity(pt.Y))
				errors.Add(string.Format(Utils.EnFormatInfo, "Недопустимая координата ({0}, {1})", pt.X, pt.Y));
		}

		void CheckCorners(double x1, double y1, double x2, double y2)
		{
			CheckPoint(new KPointXY(x1, y1));
			CheckPoint(new KPointXY(x2, y2));
		}

		/// <summary>
		/// A list of point lists needs at least one list, and each list at least minPoints points.
		/// </summary>
		void CheckLists(string what, ICollection<KPointList<KPointXY>> lists, int minPoints)
		{
			if (lists == null || lists.Count == 0)
				errors.Add(string.Format("{0}: нет ни одной части", what));
			else
				foreach (var list in lists)
				{
					if (list == null || list.Count < minPoints)
						errors.Add(string.Format("{0}: в части меньше {1} точек", what, minPoints));
					else
						list.ForEach(CheckPoint);
				}
		}

		public void Visit(MiGeoArc obj) { CheckCorners(obj.X1, obj.Y1, obj.X2, obj.Y2); }
		public void Visit(MiGeoEllipse obj) { CheckCorners(obj.X1, obj.Y1, obj.X2, obj.Y2); }
		public void Visit(MiGeoLine obj) { CheckCorners(obj.X1, obj.Y1, obj.X2, obj.Y2); }
		public void Visit(MiGeoRect obj) { CheckCorners(obj.X1, obj.Y1, obj.X2, obj.Y2); }
		public void Visit(MiGeoRoundRect obj) { CheckCorners(obj.X1, obj.Y1, obj.X2, obj.Y2); }
		public void Visit(MiGeoText obj) { CheckCorners(obj.X1, obj.Y1, obj.X2, obj.Y2); }
		public void Visit(MiGeoPoint obj) { CheckPoint(new KPointXY(obj.X, obj.Y)); }
		public void Visit(MiGeoPline obj) { CheckLists(obj.ObjName, obj.Sections, 2); }
		public void Visit(MiGeoRegion obj) { CheckLists(obj.ObjName, obj.Polygons, 3); }

		public void Visit(MiGeoMultipoint obj)
		{
			if (obj.Points == null || obj.Points.Count == 0)
				errors.Add(string.Format("{0}: нет ни одной точки", obj.ObjName));
			else
				foreach (var pt in obj.Points)
					CheckPoint(pt);
		}

		public void Visit(MiGeoCollection obj)
		{
			if (obj.Region == null && obj.Pline == null && obj.Multipoint == null)
				errors.Add(string.Format("{0}: нет ни одной части", obj.ObjName));
			if (obj.Region != null) obj.Region.Accept(this);
			if (obj.Pline != null) obj.Pline.Accept(this);
			if (obj.Multipoint != null) obj.Multipoint.Accept(this);
		}
	}
}
