// Part of the SQL Server stand-in: a session's current database, as a SQLite connection to that
// database's file; another database that a statement names (X.dbo.T) is attached for that statement.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public class Database : IDisposable
    {
        /// <summary>
        /// Every declared type that ColumnsOf does not list, such as datetime, is reported as Text,
        /// while SQL Server keeps a distinct type for each.
        /// </summary>
        public enum Kind { Text, LongText, Int, SmallInt, Bit, Float }

        public class Column
        {
            public string Name;
            public Kind Kind;
        }

        /// <summary>Columns is null for a statement that returns no rows; Count is -1 when no count applies.</summary>
        public class Result
        {
            public List<Column> Columns;
            public List<object[]> Rows = new List<object[]>();
            public long Count = -1;
        }

        private readonly Server server;
        private SqliteConnection connection;

        public string Name { get; private set; }

        public Database(Server server, string name)
        {
            this.server = server;
            Use(name);
        }

        public void Use(string name)
        {
            Dispose();
            Name = name;
            connection = new SqliteConnection("Data Source=" + server.FileOf(name) + ";Pooling=False;Default Timeout=30");
            connection.Open();
            // GETDATE here returns the time as text in yyyy-MM-dd HH:mm:ss.fff form, where SQL
            // Server returns a datetime value.
            connection.CreateFunction("GETDATE", () => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            connection.CreateFunction("YEAR", (string date) => date == null ? (int?)null : DateTime.Parse(date, CultureInfo.InvariantCulture).Year);
        }

        /// <summary>Runs one T-SQL statement.</summary>
        public Result Execute(string statement, Dictionary<string, object> parameters)
        {
            Match use = Regex.Match(statement, @"^\s*use\s+\[?([^\]\s;]+)\]?\s*$", RegexOptions.IgnoreCase);
            if (use.Success)
            {
                string found = server.FindDatabase(use.Groups[1].Value);
                if (found == null)
                {
                    throw new InvalidOperationException(string.Format("Database '{0}' does not exist. Make sure that the name is entered correctly.", use.Groups[1].Value));
                }
                Use(found);
                return new Result();
            }

            Match condition = Regex.Match(statement, @"^\s*IF\s+(NOT\s+)?EXISTS\s*\(", RegexOptions.IgnoreCase);
            if (condition.Success)
            {
                int close = TsqlTranslator.MatchingParenthesis(statement, condition.Length - 1);
                Result test = Execute(statement.Substring(condition.Length, close - condition.Length), parameters);
                bool exists = test.Rows.Count > 0;
                if (exists == condition.Groups[1].Success)
                {
                    return new Result();
                }
                return Execute(statement.Substring(close + 1), parameters);
            }

            // Only the databases a statement names are attached, and only while it runs, so that
            // an unqualified name never finds a table of another database.
            List<string> others = new List<string>();
            string sql = TsqlTranslator.Translate(statement, Name, others);
            List<string> attached = new List<string>();
            try
            {
                foreach (string other in others)
                {
                    string found = server.FindDatabase(other);
                    if (found != null && !attached.Contains(other))
                    {
                        Run("ATTACH DATABASE @file AS [" + other + "]", "@file", server.FileOf(found));
                        attached.Add(other);
                    }
                }
                return Run(sql, parameters);
            }
            finally
            {
                foreach (string other in attached)
                {
                    Run("DETACH DATABASE [" + other + "]", null, null);
                }
            }
        }

        private void Run(string sql, string name, object value)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                if (name != null)
                {
                    command.Parameters.AddWithValue(name, value);
                }
                command.ExecuteNonQuery();
            }
        }

        private Result Run(string sql, Dictionary<string, object> parameters)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                foreach (KeyValuePair<string, object> parameter in parameters)
                {
                    if (command.CommandText.IndexOf(parameter.Key, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                    }
                }
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    Result result = new Result();
                    if (reader.FieldCount == 0)
                    {
                        result.Count = reader.RecordsAffected;
                        return result;
                    }
                    // Computed columns have no declared type; their type is read off the first row.
                    while (reader.Read())
                    {
                        if (result.Columns == null)
                        {
                            result.Columns = ColumnsOf(reader);
                        }
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        result.Rows.Add(row);
                    }
                    if (result.Columns == null)
                    {
                        result.Columns = ColumnsOf(reader);
                    }
                    foreach (object[] row in result.Rows)
                    {
                        for (int i = 0; i < row.Length; i++)
                        {
                            string text = row[i] as string;
                            if (result.Columns[i].Kind == Kind.Text && text != null && text.Length > 4000)
                            {
                                result.Columns[i].Kind = Kind.LongText;
                            }
                        }
                    }
                    result.Count = result.Rows.Count;
                    return result;
                }
            }
        }

        /// <summary>The TDS type of each column: its declared type, else the type of its value.</summary>
        private static List<Column> ColumnsOf(SqliteDataReader reader)
        {
            List<Column> columns = new List<Column>();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string declared = reader.GetDataTypeName(i).Trim('[', ']').ToLowerInvariant();
                Kind kind = Kind.Text;
                if (declared == "int" || declared == "integer" || declared == "bigint")
                {
                    kind = Kind.Int;
                }
                else if (declared == "smallint" || declared == "tinyint")
                {
                    kind = Kind.SmallInt;
                }
                else if (declared == "bit")
                {
                    kind = Kind.Bit;
                }
                else if (declared == "real" || declared == "float" || declared.StartsWith("decimal") || declared.StartsWith("numeric") || declared == "money")
                {
                    // decimal, numeric and money come back as Float here, while SQL Server keeps
                    // them as exact decimal types.
                    kind = Kind.Float;
                }
                columns.Add(new Column { Name = reader.GetName(i), Kind = kind });
            }
            return columns;
        }

        public void Dispose()
        {
            if (connection != null)
            {
                connection.Dispose();
                connection = null;
            }
        }
    }
}
