/*
 * In-memory schema for map settings, built from five typed tables whose columns come from name
 * lists. Four relations let code walk from a folder to its maps, from a map to its layer links,
 * from a link to its layer, and from a layer to its conditions. Typed row classes expose only the
 * columns and navigations used, and any other value is read by column name.
 */
using System;
using System.Data;

namespace BRIBEZO.GenerateMaps
{
    /// <summary>
    /// Настройки создаваемых карт (файл "Карты.sqlite"): папки, карты в папках, слои с условиями
    /// отбора и состав слоёв каждой карты.
    /// </summary>
    public class DS_MAPS : DataSet
    {
        public DS_MAPS()
        {
            DataSetName = "DS_MAPS";
            Tables.Add(FOLDERS = new FOLDERSDataTable());
            Tables.Add(MAPS = new MAPSDataTable());
            Tables.Add(LAYERS = new LAYERSDataTable());
            Tables.Add(CONDS = new CONDSDataTable());
            Tables.Add(MAPLAYERS = new MAPLAYERSDataTable());
            // The false argument creates each relation without foreign-key constraints, so tables
            // can be filled in any order, and a child whose parent key is missing is accepted and
            // simply has no parent.
            Relations.Add("FK_MAPS_FOLDERS", FOLDERS.Columns["ID_FOLDER"], MAPS.Columns["ID_FOLDER"], false);
            Relations.Add("FK_CONDS_LAYERS", LAYERS.Columns["ID_LAYER"], CONDS.Columns["ID_LAYER"], false);
            Relations.Add("FK_MAPLAYERS_MAPS", MAPS.Columns["ID_MAP"], MAPLAYERS.Columns["ID_MAP"], false);
            Relations.Add("FK_MAPLAYERS_LAYERS", LAYERS.Columns["ID_LAYER"], MAPLAYERS.Columns["ID_LAYER"], false);
        }

        public FOLDERSDataTable FOLDERS { get; private set; }
        public MAPSDataTable MAPS { get; private set; }
        public LAYERSDataTable LAYERS { get; private set; }
        public CONDSDataTable CONDS { get; private set; }
        public MAPLAYERSDataTable MAPLAYERS { get; private set; }

        /// <summary>
        /// Sets the table name and types each column by prefix: ID_FOLDER and ID_MAP become long,
        /// while NAM and NUM become string, so NUM holds text, not a number.
        /// </summary>
        static void AddColumns(DataTable t, string name, params string[] cols)
        {
            t.TableName = name;
            foreach (string c in cols)
                t.Columns.Add(c, c.StartsWith("ID_") ? typeof(long) : typeof(string));
        }

        public class FOLDERSDataTable : TypedTableBase<FOLDERSRow>
        {
            public FOLDERSDataTable() { AddColumns(this, "FOLDERS", "ID_FOLDER", "NAM"); }
            /// <summary>
            /// These overrides make new and loaded rows FOLDERSRow objects, and make GetChildRows
            /// build arrays of the child's row type, which the typed array casts below rely on.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FOLDERSRow(builder); }
            protected override Type GetRowType() { return typeof(FOLDERSRow); }
        }

        public class FOLDERSRow : DataRow
        {
            internal FOLDERSRow(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// Maps whose ID_FOLDER equals this folder's; an empty array when there are none.
            /// </summary>
            public MAPSRow[] GetMAPSRows() { return (MAPSRow[])GetChildRows("FK_MAPS_FOLDERS"); }
        }

        public class MAPSDataTable : TypedTableBase<MAPSRow>
        {
            public MAPSDataTable() { AddColumns(this, "MAPS", "ID_MAP", "ID_FOLDER", "NUM", "NAM"); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new MAPSRow(builder); }
            protected override Type GetRowType() { return typeof(MAPSRow); }
        }

        public class MAPSRow : DataRow
        {
            internal MAPSRow(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// A DBNull value comes back as null, since the as-cast yields null for anything that
            /// is not a string; the other string getters behave the same.
            /// </summary>
            public string NAM { get { return this["NAM"] as string; } }
            public MAPLAYERSRow[] GetMAPLAYERSRows() { return (MAPLAYERSRow[])GetChildRows("FK_MAPLAYERS_MAPS"); }
        }

        public class LAYERSDataTable : TypedTableBase<LAYERSRow>
        {
            public LAYERSDataTable() { AddColumns(this, "LAYERS", "ID_LAYER", "NAM", "TABLENAM"); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new LAYERSRow(builder); }
            protected override Type GetRowType() { return typeof(LAYERSRow); }
        }

        public class LAYERSRow : DataRow
        {
            internal LAYERSRow(DataRowBuilder rb) : base(rb) { }
            public string TABLENAM { get { return this["TABLENAM"] as string; } }
            public CONDSRow[] GetCONDSRows() { return (CONDSRow[])GetChildRows("FK_CONDS_LAYERS"); }
        }

        public class CONDSDataTable : TypedTableBase<CONDSRow>
        {
            public CONDSDataTable() { AddColumns(this, "CONDS", "ID_COND", "ID_LAYER", "FIELDNAM", "CONDVAL"); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CONDSRow(builder); }
            protected override Type GetRowType() { return typeof(CONDSRow); }
        }

        public class CONDSRow : DataRow
        {
            internal CONDSRow(DataRowBuilder rb) : base(rb) { }
            public string FIELDNAM { get { return this["FIELDNAM"] as string; } }
            public string CONDVAL { get { return this["CONDVAL"] as string; } }
        }

        public class MAPLAYERSDataTable : TypedTableBase<MAPLAYERSRow>
        {
            public MAPLAYERSDataTable() { AddColumns(this, "MAPLAYERS", "ID_MAPLAYER", "ID_MAP", "ID_LAYER"); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new MAPLAYERSRow(builder); }
            protected override Type GetRowType() { return typeof(MAPLAYERSRow); }
        }

        public class MAPLAYERSRow : DataRow
        {
            internal MAPLAYERSRow(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// The layer whose ID_LAYER matches this link's, or null when no such layer row is
            /// present.
            /// </summary>
            public LAYERSRow LAYERSRow { get { return (LAYERSRow)GetParentRow("FK_MAPLAYERS_LAYERS"); } }
        }
    }
}
