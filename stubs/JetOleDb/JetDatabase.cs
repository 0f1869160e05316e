// Stand-in for the Jet/ACE OLE DB database engine (Mono: "OleDb is not implemented").
// The database file (albebex.mdb) is an SQLite file opened through Mono.Data.Sqlite. The Jet
// connection strings the product builds are taken as they are ("Data Source" is the file path),
// and the Jet SQL forms the product sends are rewritten for SQLite: TOP n, DELETE *, #date#,
// True/False, "text" literals, AUTOINCREMENT/COUNTER, MEMO/TEXT(n), ALTER ... ADD CONSTRAINT
// ... PRIMARY KEY. Text columns compare case-insensitively and a True written through a
// parameter is stored as -1, as in Jet.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace JetOleDb
{
    public static class JetDatabase
    {
        /// <summary>A closed connection to the database file named by the Jet connection string.</summary>
        public static DbConnection CreateConnection(string jetConnectionString)
        {
            return new JetConnection(jetConnectionString);
        }

        /// <summary>The database file path of a Jet connection string ("Data Source").</summary>
        public static string GetDataSource(string jetConnectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = jetConnectionString };
            object value;
            return builder.TryGetValue("Data Source", out value) ? ExpandDataDirectory(Convert.ToString(value)) : null;
        }

        /// <summary>
        /// A leading "|DataDirectory|" stands for the folder the AppDomain's "DataDirectory" names,
        /// or its base directory when none is set, as in ADO.NET connection strings.
        /// </summary>
        static string ExpandDataDirectory(string path)
        {
            const string macro = "|DataDirectory|";
            if (!path.StartsWith(macro, StringComparison.OrdinalIgnoreCase))
                return path;
            var folder = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
            return System.IO.Path.Combine(string.IsNullOrEmpty(folder) ? AppDomain.CurrentDomain.BaseDirectory : folder, path.Substring(macro.Length).TrimStart('\\', '/'));
        }

        /// <summary>True when the database holds the table; brackets around the name are allowed.</summary>
        public static bool ContainsTable(DbConnection connection, string tableName)
        {
            return connection.GetSchema("Tables").Rows.Cast<DataRow>()
                .Any(r => string.Equals(Convert.ToString(r["TABLE_NAME"]), Unbracket(tableName), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>True when the table has the column; brackets around the names are allowed.</summary>
        public static bool ContainsTableColumn(DbConnection connection, string tableName, string columnName)
        {
            return connection.GetSchema("Columns", new[] { null, null, Unbracket(tableName) }).Rows.Cast<DataRow>()
                .Any(r => string.Equals(Convert.ToString(r["COLUMN_NAME"]), Unbracket(columnName), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// A data adapter for a single-table SELECT whose insert, update and delete commands are
        /// made from the table's key, so filled rows can be changed, added and written back.
        /// Added rows get their AUTOINCREMENT ID back.
        /// </summary>
        public static DbDataAdapter CreateUpdatingAdapter(DbConnection connection, string selectSql)
        {
            var command = connection.CreateCommand();
            command.CommandText = selectSql;
            return new JetDataAdapter((JetConnection)connection, command);
        }

        static string Unbracket(string name)
        {
            return name.Trim().TrimStart('[').TrimEnd(']');
        }

        #region SQL translation

        /// <summary>Rewrites one Jet SQL statement into SQLite's dialect.</summary>
        public static string TranslateSql(string sql)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;

            var constraint = Regex.Match(sql, @"^\s*ALTER\s+TABLE\s+(\[[^\]]+\]|\w+)\s+ADD\s+CONSTRAINT\s+(\[[^\]]+\]|\w+)\s+PRIMARY\s+KEY\s*(\([^)]*\))\s*;?\s*$", RegexOptions.IgnoreCase);
            if (constraint.Success)
                return string.Format("CREATE UNIQUE INDEX IF NOT EXISTS [PK_{0}] ON {1} {2}", Unbracket(constraint.Groups[1].Value), constraint.Groups[1].Value, constraint.Groups[3].Value);

            var masked = Mask(sql);
            var edits = new List<Tuple<int, int, string>>();
            Action<string, RegexOptions, Func<Match, string>> rewrite = (pattern, options, replacement) =>
            {
                foreach (Match m in Regex.Matches(masked, pattern, options | RegexOptions.IgnoreCase))
                    edits.Add(Tuple.Create(m.Index, m.Length, replacement(m)));
            };

            // "text" is a string literal in Jet.
            foreach (Match m in Regex.Matches(masked, "\"[^\"]*\"(\"[^\"]*\")*"))
                edits.Add(Tuple.Create(m.Index, m.Length, "'" + sql.Substring(m.Index + 1, m.Length - 2).Replace("\"\"", "\"").Replace("'", "''") + "'"));

            rewrite(@"#(\d{4}-\d{1,2}-\d{1,2}(?:[ T]\d{1,2}:\d{2}(?::\d{2})?)?)#", RegexOptions.None, m => "'" + m.Groups[1].Value + "'");
            rewrite(@"\bDELETE\s+\*\s+FROM\b", RegexOptions.None, m => "DELETE FROM");
            rewrite(@"\bTRUE\b", RegexOptions.None, m => "-1");
            rewrite(@"\bFALSE\b", RegexOptions.None, m => "0");

            var isCreate = Regex.IsMatch(masked, @"^\s*CREATE\s+TABLE\b", RegexOptions.IgnoreCase);
            if (isCreate || Regex.IsMatch(masked, @"^\s*ALTER\s+TABLE\b", RegexOptions.IgnoreCase))
            {
                var hasCounter = false;
                rewrite(@"\b(AUTOINCREMENT|COUNTER)\b(\s*\(\s*\d+\s*,\s*\d+\s*\))?", RegexOptions.None, m =>
                {
                    hasCounter = true;
                    return isCreate ? "INTEGER PRIMARY KEY AUTOINCREMENT" : "INTEGER";
                });
                rewrite(@"\bMEMO\b", RegexOptions.None, m => "TEXT COLLATE NOCASE");
                rewrite(@"\b(N?VARCHAR|TEXT)\s*\(\s*\d+\s*\)", RegexOptions.None, m => m.Value + " COLLATE NOCASE");
                // The AUTOINCREMENT column is the key already, SQLite takes one primary key only.
                if (hasCounter && isCreate)
                    rewrite(@",\s*PRIMARY\s+KEY\s*\([^)]*\)", RegexOptions.None, m => string.Empty);
            }

            foreach (Match m in Regex.Matches(masked, @"\bSELECT\s+(DISTINCT\s+)?(TOP\s+(\d+)\s+)", RegexOptions.IgnoreCase))
            {
                edits.Add(Tuple.Create(m.Groups[2].Index, m.Groups[2].Length, string.Empty));
                edits.Add(Tuple.Create(EndOfQuery(masked, m.Index), 0, " LIMIT " + m.Groups[3].Value + " "));
            }

            var result = new StringBuilder(sql);
            foreach (var edit in edits.OrderByDescending(e => e.Item1).ThenByDescending(e => e.Item2))
                result.Remove(edit.Item1, edit.Item2).Insert(edit.Item1, edit.Item3);
            return result.ToString();
        }

        /// <summary>The statement with the insides of '…', "…" and […] blanked out.</summary>
        static string Mask(string sql)
        {
            var chars = sql.ToCharArray();
            char close = '\0';
            for (var i = 0; i < chars.Length; i++)
            {
                if (close == '\0')
                {
                    if (chars[i] == '\'' || chars[i] == '"') close = chars[i];
                    else if (chars[i] == '[') close = ']';
                }
                else if (chars[i] == close)
                    close = '\0';
                else
                    chars[i] = '_';
            }
            return new string(chars);
        }

        /// <summary>Where the SELECT at start ends: its closing parenthesis, a ';' or the end.</summary>
        static int EndOfQuery(string masked, int start)
        {
            var depth = 0;
            for (var i = start; i < masked.Length; i++)
            {
                if (masked[i] == '(') depth++;
                else if (masked[i] == ')' && --depth < 0) return i;
                else if (masked[i] == ';' && depth == 0) return i;
            }
            return masked.Length;
        }

        #endregion
    }
}
