/*
 * Parses OGC WKT text into geometry objects, one top-level geometry per enumeration step. Every
 * parser shares one OGCWordReader, and the reader's position is the only state. Each parser starts
 * with the tag already read, then consumes its own parentheses and coordinates, so the next parser
 * starts on the following word. An EMPTY geometry comes back as a null element. Numbers are always
 * parsed with Utils.EnFormatInfo, while onlyEnCul is passed only to the word reader.
 */
using System.Collections;
using System.Collections.Generic;

namespace DaldaTix.OGC
{
	using System;
	using System.IO;
	using Data;
	///<summary>Класс отвечающий за загрузку вьивода в формате OGC WKT геометрических объектов</summary>
	public class OGCReader : IEnumerable<OGCGeometry>
	{
		///<summary>Нельзя создавать объекты данного типа вне рамок библиотеки</summary>
		private OGCReader()
		{
		}
		/////<summary>Создать объект используя поток для считывания данных</summary>
		///<param name="rdr">поток ввода</param>
		///<param name="onlyEnCul">Чуствительность к культуре. Так при true всегда будет использоваться английская культура. Соответственно <value>false</value>  указывает на учет региональных настроек.</param>
		public OGCReader(StreamReader rdr, bool onlyEnCul)
		{
			owr = new OGCWordReader(rdr, onlyEnCul);
		}
		private OGCWordReader owr;

		#region IEnumerable<OGCGeometry> Members

		///<exclude/>
		public IEnumerator<OGCGeometry> GetEnumerator()
		{
			// Each ReadWord here moves onto the tag of the next geometry, and null ends the
			// sequence. The reader is shared, so a second enumeration resumes from the current
			// stream position instead of restarting.
			while (owr.ReadWord() != null)
				yield return GetOGCGeometry();
		}

		#endregion	
		#region IEnumerable Members

		///<exclude/>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Expects CurrentWord to already hold the tag. GetEnumerator and GetOGCGeometryCollection
		/// read it before calling, and each case reads onward from there.
		/// </summary>
		private OGCGeometry GetOGCGeometry()
		{
			if (owr == null || owr.CurrentWord == null)
				return null;
			switch (owr.CurrentWordUpper)
			{
				case "POINT": return GetOGCPoint();
				case "LINESTRING": return GetOGCLineString();
				case "POLYGON": return GetOGCPolygon();
				case "POLYHEDRALSURFACE": return GetOGCPolyhedralSurface();
				case "TRIANGLE": return GetOGCTriangle();
				case "TIN": return GetOGCTin();
				case "MULTIPOINT": return GetOGCMultipoint();
				case "MULTILINESTRING": return GetOGCMultilinestring();
				case "MULTIPOLYGON": return GetOGCMultipolygon();
				case "GEOMETRYCOLLECTION": return GetOGCGeometryCollection();
			}
			throw new FormatException(String.Format("Invalid term \"{0}\"", owr.CurrentWord));
		}

		private OGCPoint GetOGCPoint()
		{
			OGCPoint p;
			if (owr.ReadWord() == "(")
			{
				p = new OGCPoint(
					double.Parse(owr.ReadWord(), Utils.EnFormatInfo),
					double.Parse(owr.ReadWord(), Utils.EnFormatInfo));
				if (owr.ReadWord() == ")")
					return p;
			}
			else if (owr.CurrentWordUpper == "EMPTY")
				return null;
			throw new FormatException(String.Format("Invalid term \"{0}\" in Point defenition", owr.CurrentWord));
		}

		/// <summary>
		/// The opening parenthesis must already be consumed. The loop condition reads each X word
		/// and the body reads its Y word. For example, the words 1 2 3 4 ) give the points (1,2)
		/// and (3,4) and consume the closing parenthesis; a closing parenthesis right away gives an
		/// empty list.
		/// </summary>
		private KPointListData GetPointsToCloseParen()
		{
			KPointListData 	pts = new KPointListData 	();
			while (owr.ReadWord() != ")")
			{
				pts.Add(
					new KPointData(
					double.Parse(owr.CurrentWord, Utils.EnFormatInfo),
					double.Parse(owr.ReadWord(), Utils.EnFormatInfo)));
			}
			return pts;
		}

		private OGCLineString GetOGCLineString()
		{
			if (owr.ReadWord() == "(")
			{
				var pts = GetPointsToCloseParen();
				return new OGCLineString(pts);
			}
			else if (owr.CurrentWordUpper == "EMPTY")
				return null;
			throw new FormatException(String.Format("Invalid term \"{0}\" in LineString defenition", owr.CurrentWord));
		}

		/// <summary>
		/// Accepts two forms. In the nested form, the first inner list is the exterior ring; after
		/// it, every word read that is not the closing parenthesis starts another interior ring.
		/// The single-parenthesis form, such as (0 0 1 0 1 1 0 0), becomes an exterior ring with no
		/// interior rings.
		/// </summary>
		private OGCPolygon GetOGCPolygon()
		{
			if (owr.ReadWord() == "(")
			{
				if (owr.PeekWord() == "(")
				{
					owr.ReadWord();// skip "("
					var exterorRing = new OGCLinearRing(GetPointsToCloseParen());
					var interiorRing = new List<OGCLinearRing>();
					while (owr.ReadWord() != ")")
						interiorRing.Add(new OGCLinearRing(GetPointsToCloseParen()));
					return new OGCPolygon(exterorRing, interiorRing);
				}
				else
				{
					return new OGCPolygon(new OGCLinearRing(GetPointsToCloseParen()));
				}
			}
			else if (owr.CurrentWordUpper == "EMPTY")
				return null;
			throw new FormatException(String.Format("Invalid term \"{0}\" in Polygon defenition", owr.CurrentWord));
		}

		private OGCPolyhedralSurface GetOGCPolyhedralSurface()
		{
			if (owr.ReadWord() == "(")
			{
				var polygons = new List<OGCPolygon>();
				// PeekWord leaves each polygon's "(" unread, because GetOGCPolygon consumes that
				// parenthesis itself.
				while (owr.PeekWord() == "(")
					polygons.Add(GetOGCPolygon());
				if (owr.ReadWord() == ")")
					return new OGCPolyhedralSurface(polygons);
			}
			else if (owr.CurrentWordUpper == "EMPTY")
				return null;

			throw new FormatException(String.Format("Invalid term \"{0}\" in PolyhedralSurface defenition", owr.CurrentWord));
		}

		/// <summary>
		/// Accepts both ((x y ...)) and (x y ...). The doubly nested form must close with a second
		/// parenthesis or it throws. The OGCTriangle constructor enforces the four-point count.
		/// </summary>
		private OGCTriangle GetOGCTriangle()
		{
			if (owr.ReadWord() == "(")
			{
				if (owr.PeekWord() == "(")
				{
					owr.ReadWord();// skip "("
					var pts = GetPointsToCloseParen();
					if (owr.ReadWord() == ")")
						return new OGCTriangle(pts);
				}
				else
				{
					var pts = GetPointsToCloseParen();
					return new OGCTriangle(pts);
				}
			}
			else if (owr.CurrentWordUpper == "EMPTY")
				return null;

			throw new FormatException(String.Format("Invalid term \"{0}\" in Triangle defenition", owr.CurrentWord));
		}

		private OGCTin GetOGCTin()
		{
			if (owr.ReadWord() == "(")
			{
				var triangles = new List<OGCTriangle>();
				// Each triangle's opening parenthesis is only peeked here, so GetOGCTriangle can
				// read it.
				while (owr.PeekWord() == "(")
					triangles.Add(GetOGCTriangle());
				if (owr.ReadWord() == ")")
					return new OGCTin(triangles);
			}
			else if (owr.CurrentWordUpper == "EMPTY")
				return null;
			throw new FormatException(String.Format("Invalid term \"{0}\" in Tin defenition", owr.CurrentWord));
		}

		private OGCMultiPoint GetOGCMultipoint()
		{
			if (owr.ReadWord() == "(")
			{
				var points = new List<OGCPoint>();
				// The first word after the opening parenthesis picks the form. (1 2) (3 4) is
				// parsed point by point with GetOGCPoint, while 1 2 3 4 is read as bare coordinate
				// pairs.
				if (owr.PeekWord() == "(")
				{
					while (owr.PeekWord() != ")")
					{
						points.Add(GetOGCPoint());
					}
				}
				else
				{
					while (owr.PeekWord() != ")")
					{
						points.Add(new OGCPoint(
								double.Parse(owr.ReadWord(), Utils.EnFormatInfo),
								double.Parse(owr.ReadWord(), Utils.EnFormatInfo)));
					}
				}
				if (owr.ReadWord() == ")")
					return new OGCMultiPoint(points);
			}
			else if (owr.CurrentWordUpper == "EMPTY")
				return null;
			throw new FormatException(String.Format("Invalid term \"{0}\" in Multipoint defenition", owr.CurrentWord));
		}

		private OGCGeometry GetOGCMultilinestring()
		{
			if (owr.ReadWord() == "(")
			{
				var lines = new List<OGCLineString>();
				// Each member must begin with "(", which GetOGCLineString consumes. The result is
				// the internal OGCMultiLineString, returned typed as OGCGeometry.
				while (owr.PeekWord() == "(")
				{
					lines.Add(GetOGCLineString());
				}
				if (owr.ReadWord() == ")")
					return new OGCMultiLineString(lines);
			}
			else if (owr.CurrentWordUpper == "EMPTY")
				return null;
			throw new FormatException(String.Format("Invalid term \"{0}\" in Multilinestring defenition", owr.CurrentWord));
		}


		private OGCGeometry GetOGCMultipolygon()
		{
			if (owr.ReadWord() == "(")
			{
				var polygons = new List<OGCPolygon>();
				while (owr.PeekWord() == "(")
				{
					polygons.Add(GetOGCPolygon());
				}
				if (owr.ReadWord() == ")")
					return new OGCMultipolygon(polygons);
			}
			else if (owr.CurrentWordUpper == "EMPTY")
				return null;
			throw new FormatException(String.Format("Invalid term \"{0}\" in Multipolygon defenition", owr.CurrentWord));
		}



		private OGCGeometry GetOGCGeometryCollection()
		{
			if (owr.ReadWord() == "(")
			{
				var geometry = new List<OGCGeometry>();
				// Each member's tag is read by this loop condition and dispatched through
				// GetOGCGeometry, so nested collections recurse. A null word means the input ended
				// before the closing parenthesis.
				while (owr.ReadWord() != ")")
				{
					if (owr.CurrentWord == null)
						throw new FormatException("Unexpected end of input in GeometryCollection defenition");
					geometry.Add(GetOGCGeometry());
				}
				return new OGCGeometryCollection(geometry);
			}
			else if (owr.CurrentWordUpper == "EMPTY")
				return null;
			throw new FormatException(String.Format("Invalid term \"{0}\" in GeometryCollection defenition", owr.CurrentWord));
		}
	}
}
