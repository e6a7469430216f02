/*
 * Holds a validated description of a table: its key column, an optional geometry column with
 * coordinate system, style settings and an ordered set of columns, each with a type and a string.
 * The constructor checks its arguments in sequence and throws on the first failure. The properties
 * are set only there, so an instance that exists has passed every check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MapMngr.CopyDB {
	public class TableData {
		public enum MiDataType { Boolean, Float, SmallInt, Integer, String, Geometry, BLOB}

		///<summary>Первичный ключ</summary>
		public string PK { get; private set; }
		public string GeometryColumn { get; private set; }
		public bool FGF { get; private set; }
		public bool InMiCatalog { get; private set; }
		public string CoordSys { get; private set; }
		public string Style { get; private set; }
		public bool UseStyleColumn { get; private set; }
		public string StyleColumn { get; private set; }
		public OrderedDictionary<string, Tuple<MiDataType, string>> Columns { get; private set; }

		public TableData(string pk,
						 string gc,
						 bool bFGF,
						 bool inMiCatalog,
						 string cs,
						 string style,
						 bool useStyleColumn,
						 string styleColumn,
						 OrderedDictionary<string, Tuple<MiDataType, string>> columns) {

			GeometryColumn = gc;
			FGF = bFGF;
			InMiCatalog = inMiCatalog;

			// A coordinate system is demanded only when a geometry column is named; without one, a
			// blank cs is accepted.
			if (!string.IsNullOrWhiteSpace(gc) && string.IsNullOrWhiteSpace(cs))
				throw new Exception("Не определена координатная система");
			CoordSys = cs;

			Style = style;
			UseStyleColumn = useStyleColumn;
			// The minimum count depends on whether styleColumn is named, not on useStyleColumn:
			// with styleColumn "STYLE" two columns throw and three pass.
			if (columns == null || columns.Count < (string.IsNullOrWhiteSpace(styleColumn) ? 2 : 3)) throw new Exception("В таблице нет колонок");
			// Names are compared lower-cased, so keys "Id" and "ID" give two keys but one distinct
			// name, and this throws.
			if (columns.Count != columns.Select(s => s.Key.ToLower()).Distinct().Count())
				throw new Exception("Дублирующиеся имена колонок");
			Columns = columns;

			if (string.IsNullOrWhiteSpace(pk) || !columns.ContainsKey(pk))
				throw new Exception("Не найден первичный ключ");
			PK = pk;
			// The style column must exist only when useStyleColumn is true; otherwise styleColumn
			// is stored unchecked.
			if (useStyleColumn && (string.IsNullOrWhiteSpace(styleColumn) || !columns.ContainsKey(styleColumn)))
				throw new Exception("Не определена колонка стиля");
			StyleColumn = styleColumn;
		}
	}
}
