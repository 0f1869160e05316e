// Stand-in for the Jet/ACE OLE DB database engine: a data adapter over one table whose insert,
// update and delete commands are made from the table's key when rows are written back.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;

namespace JetOleDb
{
    internal sealed class JetDataAdapter : DbDataAdapter
    {
        private readonly JetConnection _connection;

        public JetDataAdapter(JetConnection connection, DbCommand selectCommand)
        {
            _connection = connection;
            SelectCommand = selectCommand;
        }

        protected override int Update(DataRow[] dataRows, DataTableMapping tableMapping)
        {
            // Commands are built from the table's key on the first write, whereas a plain
            // DbDataAdapter without an InsertCommand throws on an added row and OLE DB needs a
            // command builder.
            if (InsertCommand == null)
            {
                var wasClosed = _connection.State != ConnectionState.Open;
                if (wasClosed) _connection.Open();
                try { buildCommands(); }
                finally { if (wasClosed) _connection.Close(); }
            }
            return base.Update(dataRows, tableMapping);
        }

        private void buildCommands()
        {
            var table = Regex.Match(JetDatabase.TranslateSql(SelectCommand.CommandText), @"\bFROM\s+(\[[^\]]+\]|\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
            var columns = query("PRAGMA table_info(" + table + ")");
            var keys = columns.Where(c => Convert.ToInt32(c["pk"]) > 0).Select(c => (string)c["name"]).ToList();
            if (keys.Count == 0)
            {
                var unique = query("PRAGMA index_list(" + table + ")").FirstOrDefault(i => Convert.ToInt32(i["unique"]) == 1);
                if (unique == null)
                    throw new InvalidOperationException("Table " + table + " has no key to write rows back.");
                keys = query("PRAGMA index_info([" + unique["name"] + "])").Select(c => (string)c["name"]).ToList();
            }

            var autoIncrement = Convert.ToString(scalar("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @name", table.Trim('[', ']')))
                .IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) >= 0 && keys.Count == 1 ? keys[0] : null;
            var names = columns.Select(c => (string)c["name"]).ToList();
            var inserted = names.Where(n => n != autoIncrement).ToList();

            InsertCommand = command(string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table,
                string.Join(", ", inserted.Select(n => "[" + n + "]")), string.Join(", ", inserted.Select(n => "@v" + names.IndexOf(n)))), names, inserted, null);
            if (autoIncrement != null)
            {
                // The new AUTOINCREMENT value is read back into the row, which a Jet OLE DB insert
                // does not return by itself.
                InsertCommand.CommandText += string.Format("; SELECT last_insert_rowid() AS [{0}]", autoIncrement);
                InsertCommand.UpdatedRowSource = UpdateRowSource.FirstReturnedRecord;
            }
            // Rows match on the key's original values alone, unlike a command builder, which by
            // default also compares other searchable original values.
            var where = string.Join(" AND ", keys.Select(k => string.Format("[{0}] = @k{1}", k, names.IndexOf(k))));
            UpdateCommand = command(string.Format("UPDATE {0} SET {1} WHERE {2}", table,
                string.Join(", ", names.Select((n, i) => string.Format("[{0}] = @v{1}", n, i))), where), names, names, keys);
            DeleteCommand = command(string.Format("DELETE FROM {0} WHERE {1}", table, where), names, null, keys);
        }

        private DbCommand command(string sql, List<string> names, List<string> values, List<string> keys)
        {
            var result = _connection.CreateCommand();
            result.CommandText = sql;
            foreach (var value in values ?? new List<string>())
                addParameter(result, "@v" + names.IndexOf(value), value, DataRowVersion.Current);
            foreach (var key in keys ?? new List<string>())
                addParameter(result, "@k" + names.IndexOf(key), key, DataRowVersion.Original);
            result.UpdatedRowSource = UpdateRowSource.None;
            return result;
        }

        private static void addParameter(DbCommand command, string name, string column, DataRowVersion version)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.SourceColumn = column;
            parameter.SourceVersion = version;
            command.Parameters.Add(parameter);
        }

        private List<DataRow> query(string sql)
        {
            var result = new DataTable();
            using (var cmd = _connection.CreateCommand())
            {
                cmd.CommandText = sql;
                using (var reader = cmd.ExecuteReader())
                    result.Load(reader);
            }
            return result.Rows.Cast<DataRow>().ToList();
        }

        private object scalar(string sql, string name)
        {
            using (var cmd = _connection.CreateCommand())
            {
                cmd.CommandText = sql;
                var parameter = cmd.CreateParameter();
                parameter.ParameterName = "@name";
                parameter.Value = name;
                cmd.Parameters.Add(parameter);
                return cmd.ExecuteScalar();
            }
        }
    }
}
