/*
 * Holds the program's three tables in one DataSet, with no relations between them; each table gets
 * its own row class so that columns are read and written as typed properties. MIS is keyed by MI,
 * MIPROFILES by NAM and MIBACKUP by MIFPPATH, so adding a second row with an existing key throws.
 * The getters read values with as, so a DBNull cell comes back as null, or as false for Valid. The
 * typed Add methods build rows through NewRow, which the NewRowFromBuilder overrides turn into the
 * matching row class.
 */
using System;
using System.Data;

namespace MiProfiles
{
    /// <summary>
    /// Данные программы: установки MapInfo (MIS), профили (MIPROFILES) и резервные копии исходных
    /// ресурсов установок (MIBACKUP).
    /// </summary>
    public class DS_MI : DataSet
    {
        public DS_MI()
        {
            DataSetName = "DS_MI";
            // Each property is set inside Tables.Add, so the table is registered with the set and
            // reachable through its typed property at the same time.
            Tables.Add(MIS = new MISDataTable());
            Tables.Add(MIPROFILES = new MIPROFILESDataTable());
            Tables.Add(MIBACKUP = new MIBACKUPDataTable());
        }

        public MISDataTable MIS { get; private set; }
        public MIPROFILESDataTable MIPROFILES { get; private set; }
        public MIBACKUPDataTable MIBACKUP { get; private set; }

        /// <summary>
        /// Установки MapInfo: ProgID, признак найденных ресурсов, файл стилей линий (или текст ошибки),
        /// папка символов, файл ресурсов, название.
        /// </summary>
        public class MISDataTable : TypedTableBase<MISRow>
        {
            public MISDataTable() : base()
            {
                TableName = "MIS";
                var mi = Columns.Add("MI", typeof(string));
                Columns.Add("Valid", typeof(bool));
                Columns.Add("Pen", typeof(string));
                Columns.Add("Sym", typeof(string));
                Columns.Add("Path", typeof(string));
                Columns.Add("Title", typeof(string));
                // Being the primary key makes MI unique and non-null, and lets rows be found by MI
                // with Rows.Find.
                PrimaryKey = new[] { mi };
            }

            protected override Type GetRowType() { return typeof(MISRow); }
            /// <summary>
            /// This override is what makes NewRow return an MISRow instead of a plain DataRow.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new MISRow(builder); }
        }

        public class MISRow : DataRow
        {
            internal MISRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// A DBNull cell reads as null here instead of throwing an invalid cast.
            /// </summary>
            public string MI { get { return this["MI"] as string; } set { this["MI"] = value; } }
            /// <summary>
            /// as bool? maps DBNull to null, and ?? turns that into false, so a row whose Valid was
            /// never set reads as not valid.
            /// </summary>
            public bool Valid { get { return this["Valid"] as bool? ?? false; } set { this["Valid"] = value; } }
            public string Pen { get { return this["Pen"] as string; } set { this["Pen"] = value; } }
            public string Sym { get { return this["Sym"] as string; } set { this["Sym"] = value; } }
            public string Path { get { return this["Path"] as string; } set { this["Path"] = value; } }
            public string Title { get { return this["Title"] as string; } set { this["Title"] = value; } }
        }

        /// <summary>
        /// Профили: название, файл стилей линий, штриховки (коллекция .mifp), файлы символов.
        /// </summary>
        public class MIPROFILESDataTable : TypedTableBase<MIPROFILESRow>
        {
            public MIPROFILESDataTable() : base()
            {
                TableName = "MIPROFILES";
                var nam = Columns.Add("NAM", typeof(string));
                Columns.Add("PEN", typeof(byte[]));
                Columns.Add("MIFP", typeof(byte[]));
                Columns.Add("ICONS", typeof(byte[]));
                // Profile names must be unique and non-null.
                PrimaryKey = new[] { nam };
            }

            public MIPROFILESRow AddMIPROFILESRow(string NAM, byte[] PEN, byte[] MIFP, byte[] ICONS)
            {
                var row = (MIPROFILESRow)NewRow();
                // The array order must match the column order set in the constructor: NAM, PEN,
                // MIFP, ICONS.
                row.ItemArray = new object[] { NAM, PEN, MIFP, ICONS };
                // Throws ConstraintException if NAM repeats an existing profile's name or is null;
                // the row is returned only once it is in the table.
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType() { return typeof(MIPROFILESRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new MIPROFILESRow(builder); }
        }

        public class MIPROFILESRow : DataRow
        {
            internal MIPROFILESRow(DataRowBuilder rb) : base(rb) { }

            public string NAM { get { return this["NAM"] as string; } set { this["NAM"] = value; } }
            public byte[] PEN { get { return this["PEN"] as byte[]; } set { this["PEN"] = value; } }
            public byte[] MIFP { get { return this["MIFP"] as byte[]; } set { this["MIFP"] = value; } }
            public byte[] ICONS { get { return this["ICONS"] as byte[]; } set { this["ICONS"] = value; } }
        }

        /// <summary>
        /// Исходные ресурсы установки (по одной записи на файл ресурсов): пути и содержимое файла стилей
        /// линий, штриховок и папки символов.
        /// </summary>
        public class MIBACKUPDataTable : TypedTableBase<MIBACKUPRow>
        {
            public MIBACKUPDataTable() : base()
            {
                TableName = "MIBACKUP";
                Columns.Add("PENPATH", typeof(string));
                Columns.Add("PEN", typeof(byte[]));
                var mifppath = Columns.Add("MIFPPATH", typeof(string));
                Columns.Add("MIFP", typeof(byte[]));
                Columns.Add("ICONSPATH", typeof(string));
                Columns.Add("ICONS", typeof(byte[]));
                // Only the fill-pattern path is the key, so a second backup with the same MIFPPATH
                // is rejected even when its pen or icon paths differ.
                PrimaryKey = new[] { mifppath };
            }

            public MIBACKUPRow AddMIBACKUPRow(string PENPATH, byte[] PEN, string MIFPPATH, byte[] MIFP, string ICONSPATH, byte[] ICONS)
            {
                var row = (MIBACKUPRow)NewRow();
                // The values follow the column order PENPATH, PEN, MIFPPATH, MIFP, ICONSPATH,
                // ICONS; swapping a path and its content would store a string in a byte[] column
                // and throw.
                row.ItemArray = new object[] { PENPATH, PEN, MIFPPATH, MIFP, ICONSPATH, ICONS };
                Rows.Add(row);
                return row;
            }

            protected override Type GetRowType() { return typeof(MIBACKUPRow); }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new MIBACKUPRow(builder); }
        }

        public class MIBACKUPRow : DataRow
        {
            internal MIBACKUPRow(DataRowBuilder rb) : base(rb) { }

            public string PENPATH { get { return this["PENPATH"] as string; } set { this["PENPATH"] = value; } }
            public byte[] PEN { get { return this["PEN"] as byte[]; } set { this["PEN"] = value; } }
            public string MIFPPATH { get { return this["MIFPPATH"] as string; } set { this["MIFPPATH"] = value; } }
            public byte[] MIFP { get { return this["MIFP"] as byte[]; } set { this["MIFP"] = value; } }
            public string ICONSPATH { get { return this["ICONSPATH"] as string; } set { this["ICONSPATH"] = value; } }
            public byte[] ICONS { get { return this["ICONS"] as byte[]; } set { this["ICONS"] = value; } }
        }
    }
}
