/*
 * Prepares an isolated engine environment for one test: it copies the database from the test
 * output folder into a temporary folder, points the engine's folder settings into it and adds the
 * active user ann. Jobs are PostScript files written to a spool folder, and Run hands one to the
 * engine's Processor as the printer port would. Execute and Rows reach the same database copy
 * through a new Jet OLE DB connection per call, so tests can set settings before a run and inspect
 * tables after it. Disposing the object disposes the temporary folder holding all of it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using AlbeBex.EngineProcessor.Code.CoreProcessing;
using AlbeBex.EngineProcessor.Code.PdfProcessing;
using JetOleDb;

namespace AlbeBex.Tests.Engine
{
    /// <summary>
    /// A copy of the shipped database in a folder of its own, with the engine's folders inside
    /// it, mail pointed at a closed port of this machine and the active user ann (no e-mail).
    /// </summary>
    public sealed class EngineJob : IDisposable
    {
        /// <summary>
        /// Holds the database copy, the engine folders and the spool; File(name) gives a path
        /// inside it.
        /// </summary>
        private readonly TempFolder _folder = new TempFolder();

        public EngineJob()
        {
            DatabasePath = _folder.File("albebex.mdb");
            // Each instance works on its own copy, so changes made by one test never reach the
            // shipped database or another test.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "albebex.mdb"), DatabasePath);
            // Settings 10, 11, 100, 506 and 10001 get paths of subfolders named Default, Temp,
            // Fax, SysCaller and Templates; UserFolder and Pdfs rely on the Default one.
            foreach (var setting in new Dictionary<int, string> { { 10, "Default" }, { 11, "Temp" }, { 100, "Fax" }, { 506, "SysCaller" }, { 10001, "Templates" } })
                Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", _folder.File(setting.Value), setting.Key);
            // Settings 4 and 25000 are given the values for a mail port that nothing listens on; a
            // MailServer built afterwards overwrites 25000 with its own port.
            Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", "127.0.0.1", 4);
            Execute("UPDATE Settings SET SettingsValue = ? WHERE ID = ?", "9", 25000);
            // The user is active and has no e-mail address.
            Execute("INSERT INTO Users (UserID, Active) VALUES (?, ?)", "ann", true);
            // Only the spool folder is created here; Job writes into it and the tests check that
            // the engine empties it.
            Directory.CreateDirectory(_folder.File("spool"));
        }

        public string DatabasePath { get; }

        public string UserFolder(string user)
        {
            // Per-user folder below the folder of setting 10.
            return Path.Combine(_folder.File("Default"), user);
        }

        public string[] Pdfs(string user)
        {
            // File names only, not full paths; an empty array when the user's folder was never
            // created.
            return Directory.Exists(UserFolder(user)) ? Directory.GetFiles(UserFolder(user), "*.pdf").Select(Path.GetFileName).ToArray() : new string[0];
        }

        /// <summary>The text of a PDF in the user's folder, read by the engine's own reader.</summary>
        public string PdfText(string user, string pdfName)
        {
            // Built with the same arguments as Run minus the job file and never run, so the engine
            // is set up on this database without processing a job.
            new Processor(new[] { "albebex.exe", DatabasePath });
            return PdfHandling.GetTextFromPdf(new FileInfo(Path.Combine(UserFolder(user), pdfName)));
        }

        /// <summary>Writes a one-page PostScript job of the user with the given lines of text.</summary>
        public string Job(string user, params string[] lines)
        {
            // A Guid name keeps several jobs of one test from overwriting each other in the spool.
            var path = Path.Combine(_folder.File("spool"), Guid.NewGuid() + ".ps");
            File.WriteAllText(path, JobText(user, lines));
            return path;
        }

        public static string JobText(string user, params string[] lines)
        {
            // Each line is shown 20 points below the previous one from y = 720 at x = 72: lines
            // "A" and "B" give "72 720 moveto (A) show" and "72 700 moveto (B) show". The text
            // goes into the PostScript string unescaped, so tests can write PostScript octal
            // escapes such as \374 directly.
            var page = string.Concat(lines.Select((line, i) => $"72 {720 - 20 * i} moveto ({line}) show\n"));
            // The %%For comment names the job's user, and %%Pages: 1 gives the one page that the
            // print log is expected to count.
            return $"%!PS-Adobe-3.0\n%%For: {user}\n%%Pages: 1\n%%EndComments\n/Helvetica findfont 12 scalefont setfont\n{page}showpage\n%%EOF\n";
        }

        /// <summary>Runs the engine as the printer port does, with the job as file argument.</summary>
        public void Run(string jobPath)
        {
            // The arguments are the program name, the database path and the job file, in that
            // order.
            new Processor(new[] { "albebex.exe", DatabasePath, jobPath }).Process();
        }

        public int Execute(string sql, params object[] values)
        {
            // Returns the number of affected rows; the connection is opened and disposed for this
            // one statement.
            using (var connection = open())
            using (var command = create(connection, sql, values))
                return command.ExecuteNonQuery();
        }

        public List<object[]> Rows(string sql, params object[] values)
        {
            using (var connection = open())
            using (var command = create(connection, sql, values))
            {
                var rows = new List<object[]>();
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        // GetValues fills the array in column order, so row[0] is the first
                        // selected column; DBNull comes back for NULL fields.
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
                return rows;
            }
        }

        private static DbCommand create(DbConnection connection, string sql, object[] values)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            // Parameters are unnamed and bound by position to the ? placeholders, so values must
            // be passed in the order the placeholders appear.
            foreach (var value in values)
            {
                var parameter = command.CreateParameter();
                parameter.Value = value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private DbConnection open()
        {
            // Uses the Jet 4.0 OLE DB provider on the database copy.
            var connection = JetDatabase.CreateConnection($"Provider=Microsoft.Jet.OLEDB.4.0; Data Source={DatabasePath}; Persist Security Info=False;");
            connection.Open();
            return connection;
        }

        public void Dispose()
        {
            // Disposes the temporary folder with the database copy, folders and spool inside it.
            _folder.Dispose();
        }
    }
}
