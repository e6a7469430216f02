/*
 * In-memory schema for editing style rules. It holds the database tables and their columns, the
 * style dictionaries and their columns, and rules that bind a table to a dictionary and pair up
 * columns. Its five relations are created with constraints, so a child row must name an existing
 * parent or hold null. Deleting or renaming a parent cascades: removing a TABLES row removes its
 * DSTCOLS and UST_TABLES rows, and through UST_TABLES its UST_FIELDS rows. Parents must therefore
 * be added before their children.
 */
using System;
using System.Data;

namespace BRIBEZO.GenerateMaps
{
    /// <summary>
    /// Настройка правил стилей: таблицы базы (TABLES) с их полями (DSTCOLS), справочники стилей STL_
    /// (DICS) с их полями (SRCCOLS) и сами правила (UST_TABLES, UST_FIELDS).
    /// </summary>
    public class DS_Styles : DataSet
    {
        public DS_Styles()
        {
            DataSetName = "DS_Styles";
            Tables.Add(TABLES = new TABLESDataTable());
            Tables.Add(DICS = new DICSDataTable());
            Tables.Add(DSTCOLS = new DSTCOLSDataTable());
            Tables.Add(SRCCOLS = new SRCCOLSDataTable());
            Tables.Add(UST_TABLES = new UST_TABLESDataTable());
            Tables.Add(UST_FIELDS = new UST_FIELDSDataTable());
            Relations.Add("FK_DSTCOLS_TABLES", TABLES.Columns["TABLENAM"], DSTCOLS.Columns["TABLENAM"]);
            Relations.Add("FK_SRCCOLS_DICS", DICS.Columns["TABLENAM"], SRCCOLS.Columns["STLTABLENAM"]);
            Relations.Add("FK_UST_TABLES_TABLES", TABLES.Columns["TABLENAM"], UST_TABLES.Columns["TABLENAM"]);
            Relations.Add("FK_UST_TABLES_DICS", DICS.Columns["TABLENAM"], UST_TABLES.Columns["STLTABLENAM"]);
            // UST_FIELDS rows hang under a rule, not directly under TABLES, so field pairs can
            // only be added for a table that already has a UST_TABLES row.
            Relations.Add("FK_UST_FIELDS_TABLES", UST_TABLES.Columns["TABLENAM"], UST_FIELDS.Columns["TABLENAM"]);
        }

        /// <summary>
        /// A plain auto-property: the mode is stored in this class rather than handled by the base
        /// DataSet.
        /// </summary>
        public override SchemaSerializationMode SchemaSerializationMode { get; set; }

        public TABLESDataTable TABLES { get; private set; }
        public DICSDataTable DICS { get; private set; }
        public DSTCOLSDataTable DSTCOLS { get; private set; }
        public SRCCOLSDataTable SRCCOLS { get; private set; }
        public UST_TABLESDataTable UST_TABLES { get; private set; }
        public UST_FIELDSDataTable UST_FIELDS { get; private set; }

        public class TABLESDataTable : TypedTableBase<TABLESRow>
        {
            public TABLESDataTable()
            {
                TableName = "TABLES";
                Columns.Add("TABLENAM", typeof(string));
                // TABLENAM is the key, so each name appears once and is the parent value that the
                // DSTCOLS and UST_TABLES rows refer to.
                PrimaryKey = new[] { Columns["TABLENAM"] };
            }
            /// <summary>
            /// Fills the only column; adding a name that is already present throws a
            /// ConstraintException.
            /// </summary>
            public TABLESRow AddTABLESRow(string TABLENAM) { return (TABLESRow)Rows.Add(TABLENAM); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TABLESRow(builder); }
            protected override Type GetRowType() { return typeof(TABLESRow); }
        }

        public class TABLESRow : DataRow
        {
            internal TABLESRow(DataRowBuilder rb) : base(rb) { }
            public string TABLENAM { get { return this["TABLENAM"] as string; } set { this["TABLENAM"] = value; } }
        }

        public class DICSDataTable : TypedTableBase<DICSRow>
        {
            public DICSDataTable()
            {
                TableName = "DICS";
                Columns.Add("TABLENAM", typeof(string));
                PrimaryKey = new[] { Columns["TABLENAM"] };
            }
            public DICSRow AddDICSRow(string TABLENAM) { return (DICSRow)Rows.Add(TABLENAM); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DICSRow(builder); }
            protected override Type GetRowType() { return typeof(DICSRow); }
        }

        public class DICSRow : DataRow
        {
            internal DICSRow(DataRowBuilder rb) : base(rb) { }
            public string TABLENAM { get { return this["TABLENAM"] as string; } set { this["TABLENAM"] = value; } }
        }

        /// <summary>
        /// Rows stay plain DataRow, since no row factory is overridden, and columns are read by
        /// name.
        /// </summary>
        public class DSTCOLSDataTable : TypedTableBase<DataRow>
        {
            public DSTCOLSDataTable()
            {
                TableName = "DSTCOLS";
                Columns.Add("TABLENAM", typeof(string));
                Columns.Add("DSTCOL", typeof(string));
                // Composite key: the same column name may appear under different tables, but only
                // once per table.
                PrimaryKey = new[] { Columns["TABLENAM"], Columns["DSTCOL"] };
            }
            /// <summary>
            /// Copies the parent's name into TABLENAM, so the parent must already be in TABLES or
            /// the foreign key rejects the row.
            /// </summary>
            public DataRow AddDSTCOLSRow(TABLESRow parent, string DSTCOL) { return Rows.Add(parent.TABLENAM, DSTCOL); }
            /// <summary>
            /// Key values go in key order, TABLENAM then DSTCOL; the result is null when the pair
            /// is absent.
            /// </summary>
            public DataRow FindByTABLENAMDSTCOL(string TABLENAM, string DSTCOL) { return Rows.Find(new object[] { TABLENAM, DSTCOL }); }
        }

        public class SRCCOLSDataTable : TypedTableBase<DataRow>
        {
            public SRCCOLSDataTable()
            {
                TableName = "SRCCOLS";
                Columns.Add("STLTABLENAM", typeof(string));
                Columns.Add("SRCCOL", typeof(string));
                PrimaryKey = new[] { Columns["STLTABLENAM"], Columns["SRCCOL"] };
            }
            /// <summary>
            /// Same pattern as AddDSTCOLSRow: the dictionary must already be in DICS.
            /// </summary>
            public DataRow AddSRCCOLSRow(DICSRow parent, string SRCCOL) { return Rows.Add(parent.TABLENAM, SRCCOL); }
        }

        public class UST_TABLESDataTable : TypedTableBase<UST_TABLESRow>
        {
            public UST_TABLESDataTable()
            {
                TableName = "UST_TABLES";
                Columns.Add("TABLENAM", typeof(string));
                Columns.Add("STLTABLENAM", typeof(string));
                Columns.Add("STLFIELD", typeof(string));
                // The key is TABLENAM alone, so each database table has at most one rule, naming
                // one dictionary and one style field.
                PrimaryKey = new[] { Columns["TABLENAM"] };
            }
            /// <summary>
            /// Count and the indexer give positional access; the cast in the indexer holds because
            /// the row factory below creates UST_TABLESRow objects.
            /// </summary>
            public int Count { get { return Rows.Count; } }
            public UST_TABLESRow this[int index] { get { return (UST_TABLESRow)Rows[index]; } }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new UST_TABLESRow(builder); }
            protected override Type GetRowType() { return typeof(UST_TABLESRow); }
        }

        public class UST_TABLESRow : DataRow
        {
            /// <summary>
            /// No typed accessors: values are read and written by column name.
            /// </summary>
            internal UST_TABLESRow(DataRowBuilder rb) : base(rb) { }
        }

        public class UST_FIELDSDataTable : TypedTableBase<UST_FIELDSRow>
        {
            public UST_FIELDSDataTable()
            {
                TableName = "UST_FIELDS";
                DataColumn id = Columns.Add("ID", typeof(long));
                id.AutoIncrement = true;
                // New rows get IDs -1, -2, -3 and so on, which cannot coincide with positive IDs
                // already in the table.
                id.AutoIncrementSeed = -1;
                id.AutoIncrementStep = -1;
                Columns.Add("TABLENAM", typeof(string));
                Columns.Add("DSTCOL", typeof(string));
                Columns.Add("SRCCOL", typeof(string));
                PrimaryKey = new[] { id };
            }
            public int Count { get { return Rows.Count; } }
            public UST_FIELDSRow this[int index] { get { return (UST_FIELDSRow)Rows[index]; } }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new UST_FIELDSRow(builder); }
            protected override Type GetRowType() { return typeof(UST_FIELDSRow); }
        }

        public class UST_FIELDSRow : DataRow
        {
            internal UST_FIELDSRow(DataRowBuilder rb) : base(rb) { }
        }
    }
}
