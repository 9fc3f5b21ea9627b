// Stand-in for the Jet OLE DB provider (System.Data.OleDb), which exists only on Windows.
// It holds the members that AppCommon.Access.CAccessLogic calls and reads the table that a
// SELECT names through mdbtools: `mdb-json FILE TABLE` prints one JSON object a row, booleans as
// 0/1; a column missing from a row reads as DBNull. Compiled into the program when not building
// on Windows.
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        /// <summary>The Data Source file, with the program's '\' separators made native.</summary>
        internal string DataSource { get; private set; }

        public OleDbConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            DataSource = Convert.ToString(builder["Data Source"]).Replace('\\', Path.DirectorySeparatorChar);
        }

        public void Open()
        {
            if (!File.Exists(DataSource))
            {
                throw new FileNotFoundException("Could not find file '" + DataSource + "'.", DataSource);
            }
        }

        public void Close()
        {
        }

        /// <summary>Holds no handle: each read runs mdb-json on its own.</summary>
        public void Dispose()
        {
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(this);
        }
    }

    public class OleDbCommand : IDisposable
    {
        private readonly OleDbConnection connection;

        public string CommandText { get; set; }

        internal OleDbCommand(OleDbConnection connection)
        {
            this.connection = connection;
        }

        public OleDbDataReader ExecuteReader()
        {
            string table = Regex.Match(CommandText, @"\bFROM\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
            var info = new ProcessStartInfo("mdb-json", "\"" + connection.DataSource + "\" " + table)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            var rows = new List<Dictionary<string, object>>();
            using (Process process = Process.Start(info))
            {
                var serializer = new JavaScriptSerializer();
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    if (line.Trim().Length > 0)
                    {
                        rows.Add(serializer.Deserialize<Dictionary<string, object>>(line));
                    }
                }
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("mdb-json " + table + ": " + error.Trim());
                }
            }
            return new OleDbDataReader(rows);
        }

        public void Dispose()
        {
        }
    }

    public class OleDbDataReader : IDisposable
    {
        private readonly List<Dictionary<string, object>> rows;
        private int index = -1;

        internal OleDbDataReader(List<Dictionary<string, object>> rows)
        {
            this.rows = rows;
        }

        public bool Read()
        {
            return ++index < rows.Count;
        }

        public object this[string name]
        {
            get
            {
                object value;
                return rows[index].TryGetValue(name, out value) && value != null ? value : DBNull.Value;
            }
        }

        public void Dispose()
        {
        }
    }
}
