using System;
using DaldaTix.MifGeo;

namespace DaldaTix.Mif
{
	/// <summary>
	/// Checks that an object can exist in MapInfo: a known type and a style of the kind the type takes.
	/// </summary>
	internal class MiObjValidator
	{
		public static bool IsMiObjValid(MiObjBase obj)
		{
			string errString;
			return IsMiObjValid(obj, out errString);
		}

		/// <summary>
		/// errString tells the fault found; it is empty for a valid object.
		/// </summary>
		public static bool IsMiObjValid(MiObjBase obj, out string errString)
		{
			errString = "";
			if (!Enum.IsDefined(typeof(TObjType), obj.ObjType))
				errString = string.Format("Недопустимый тип объекта {0}", obj.ObjType);
			else if (obj.Style != null && !IsStyleFor(obj))
				errString = string.Format("Стиль {0} не подходит объекту {1}", obj.Style.StyleType, obj.ObjName);
			return errString == "";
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
	}
}
