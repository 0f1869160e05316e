using System;
using System.Collections.Generic;
using System.Data;

namespace AlbeBex.Configurator.DAL.Access
{
    /// <summary>
    /// Typisiertes DataSet über albebex.mdb: je Tabelle eine DataTable mit ihren Zeilen, die die
    /// Entity-Interfaces implementieren, gefüllt und gespeichert durch die TableAdapter in
    /// AlbeBexAccessDataSetTableAdapters. Die Spalten heissen wie in der Datenbank.
    /// </summary>
    public partial class AlbeBexAccessDataSet : DataSet
    {
        /// <summary>
        /// A table of rows of type TRow; Count, the row indexer and the key lookup as a typed data
        /// set has them.
        /// </summary>
        public abstract class AlbeBexDataTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            private readonly Dictionary<Type, DataTable> lookups = new Dictionary<Type, DataTable>();

            protected AlbeBexDataTable(string tableName)
            {
                TableName = tableName;
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public TRow this[int index]
            {
                get { return (TRow)Rows[index]; }
            }

            protected DataColumn AddColumn(string columnName, Type dataType)
            {
                return Columns.Add(columnName, dataType);
            }

            /// <summary>An AUTOINCREMENT key: new rows count down from -1 until the database gives them their ID.</summary>
            protected DataColumn AddIdentityColumn(string columnName)
            {
                var column = AddColumn(columnName, typeof(int));
                column.AutoIncrement = true;
                column.AutoIncrementSeed = -1;
                column.AutoIncrementStep = -1;
                return column;
            }

            protected void SetKey(DataColumn column)
            {
                PrimaryKey = new[] { column };
            }

            protected TRow FindByKey(object key)
            {
                return (TRow)Rows.Find(key);
            }

            protected override Type GetRowType()
            {
                return typeof(TRow);
            }

            /// <summary>
            /// A table the rows refer to by ID, read once and read again after this table is
            /// cleared (a Fill clears it first).
            /// </summary>
            internal TTable Lookup<TTable>(Func<TTable, int> fill) where TTable : DataTable, new()
            {
                DataTable lookup;
                if (!lookups.TryGetValue(typeof(TTable), out lookup))
                {
                    var table = new TTable();
                    fill(table);
                    lookups[typeof(TTable)] = lookup = table;
                }
                return (TTable)lookup;
            }

            protected override void OnTableCleared(DataTableClearEventArgs e)
            {
                lookups.Clear();
                base.OnTableCleared(e);
            }
        }

        /// <summary>A row whose NULL fields read as null (text) or the type's default (numbers, flags).</summary>
        public abstract class AlbeBexDataRow : DataRow
        {
            protected AlbeBexDataRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            protected T Get<T>(string columnName)
            {
                var value = this[columnName];
                return value == DBNull.Value ? default(T) : (T)value;
            }

            protected void Set(string columnName, object value)
            {
                this[columnName] = value ?? DBNull.Value;
            }
        }
    }
}
