/*
 * Links MapInfo tables of the map manager to the style rules read from the database. Each TABLES
 * row refers by Name to the UST_TABLES rule with that TABLENAM, and UST_FIELDS rows hang under a
 * rule by the same TABLENAM. From an open table, a caller reaches its rule through UST_TABLESRow
 * and the rule's field pairs through GetUST_FIELDSRows. Only the columns are defined here; rows
 * are filled from outside.
 */
using System;
using System.Data;

namespace BRIBEZO.GenerateMaps
{
    /// <summary>
    /// Таблицы менеджера карт, открытые в MapInfo (TABLES), и правила назначения стилей из базы:
    /// таблица-справочник стилей (UST_TABLES) и ключевые поля (UST_FIELDS).
    /// </summary>
    public class DS_Table : DataSet
    {
        public DS_Table()
        {
            DataSetName = "DS_Table";
            Tables.Add(UST_TABLES = new UST_TABLESDataTable());
            Tables.Add(UST_FIELDS = new UST_FIELDSDataTable());
            Tables.Add(TABLES = new TABLESDataTable());
            Relations.Add("FK_UST_FIELDS_UST_TABLES", UST_TABLES.Columns["TABLENAM"], UST_FIELDS.Columns["TABLENAM"], false);
            // Created without constraints, so a TABLES row without a rule is allowed and just
            // returns a null parent; several TABLES rows may share one rule, since ID, not Name,
            // is their key.
            Relations.Add("FK_TABLES_UST_TABLES", UST_TABLES.Columns["TABLENAM"], TABLES.Columns["Name"], false);
        }

        public override SchemaSerializationMode SchemaSerializationMode { get; set; }

        public TABLESDataTable TABLES { get; private set; }
        public UST_TABLESDataTable UST_TABLES { get; private set; }
        public UST_FIELDSDataTable UST_FIELDS { get; private set; }

        public class TABLESDataTable : TypedTableBase<TABLESRow>
        {
            public TABLESDataTable()
            {
                TableName = "TABLES";
                Columns.Add("ID", typeof(int));
                Columns.Add("Name", typeof(string));
                Columns.Add("Title", typeof(string));
                PrimaryKey = new[] { Columns["ID"] };
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TABLESRow(builder); }
            protected override Type GetRowType() { return typeof(TABLESRow); }
        }

        public class TABLESRow : DataRow
        {
            internal TABLESRow(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// ID must be set before it is read: a DBNull value fails the int cast.
            /// </summary>
            public int ID { get { return (int)this["ID"]; } set { this["ID"] = value; } }
            public string Name { get { return this["Name"] as string; } set { this["Name"] = value; } }
            public string Title { get { return this["Title"] as string; } set { this["Title"] = value; } }
            /// <summary>
            /// Matching uses the DataSet's string comparison, which ignores case unless
            /// CaseSensitive is set, so Name "Roads" finds rule "ROADS"; null when no rule matches.
            /// </summary>
            public UST_TABLESRow UST_TABLESRow { get { return (UST_TABLESRow)GetParentRow("FK_TABLES_UST_TABLES"); } }
        }

        public class UST_TABLESDataTable : TypedTableBase<UST_TABLESRow>
        {
            public UST_TABLESDataTable()
            {
                TableName = "UST_TABLES";
                Columns.Add("TABLENAM", typeof(string));
                Columns.Add("STLTABLENAM", typeof(string));
                Columns.Add("STLFIELD", typeof(string));
                PrimaryKey = new[] { Columns["TABLENAM"] };
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new UST_TABLESRow(builder); }
            protected override Type GetRowType() { return typeof(UST_TABLESRow); }
        }

        public class UST_TABLESRow : DataRow
        {
            internal UST_TABLESRow(DataRowBuilder rb) : base(rb) { }
            public string TABLENAM { get { return this["TABLENAM"] as string; } set { this["TABLENAM"] = value; } }
            public string STLTABLENAM { get { return this["STLTABLENAM"] as string; } set { this["STLTABLENAM"] = value; } }
            public string STLFIELD { get { return this["STLFIELD"] as string; } set { this["STLFIELD"] = value; } }
            /// <summary>
            /// Every UST_FIELDS row whose TABLENAM equals this rule's; an empty array when there
            /// are none.
            /// </summary>
            public UST_FIELDSRow[] GetUST_FIELDSRows() { return (UST_FIELDSRow[])GetChildRows("FK_UST_FIELDS_UST_TABLES"); }
        }

        public class UST_FIELDSDataTable : TypedTableBase<UST_FIELDSRow>
        {
            public UST_FIELDSDataTable()
            {
                TableName = "UST_FIELDS";
                // A plain long key with no auto-increment, so a row added without an ID is
                // rejected by the primary key.
                Columns.Add("ID", typeof(long));
                Columns.Add("TABLENAM", typeof(string));
                Columns.Add("DSTCOL", typeof(string));
                Columns.Add("SRCCOL", typeof(string));
                PrimaryKey = new[] { Columns["ID"] };
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new UST_FIELDSRow(builder); }
            protected override Type GetRowType() { return typeof(UST_FIELDSRow); }
        }

        public class UST_FIELDSRow : DataRow
        {
            internal UST_FIELDSRow(DataRowBuilder rb) : base(rb) { }
            public string TABLENAM { get { return this["TABLENAM"] as string; } set { this["TABLENAM"] = value; } }
            public string DSTCOL { get { return this["DSTCOL"] as string; } set { this["DSTCOL"] = value; } }
            public string SRCCOL { get { return this["SRCCOL"] as string; } set { this["SRCCOL"] = value; } }
        }
    }
}
