// Stand-in for SQL Server. It speaks as much TDS 7.4 as System.Data.SqlClient sends here and
// keeps each database as a SQLite file in a data folder, seeded from SampleData.sql (sample
// Dynamics GP databases) when that folder is new or empty. One SQL login is accepted.
//
//   dotnet SqlServer.dll --port 14330 --user sa --password Passw0rd! --data ./data
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Dictionary<string, string> options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i].TrimStart('-').ToLowerInvariant()] = args[i + 1];
            }
            if (!options.ContainsKey("port") || !options.ContainsKey("user") || !options.ContainsKey("password") || !options.ContainsKey("data"))
            {
                Console.Error.WriteLine("usage: SqlServer --port N --user NAME --password SECRET --data FOLDER");
                return 2;
            }
            Server server = new Server(Path.GetFullPath(options["data"]), options["user"], options["password"]);
            server.SeedIfEmpty(Path.Combine(AppContext.BaseDirectory, "SampleData.sql"));

            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(options["port"]));
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:{0}, data in {1}", options["port"], server.DataFolder);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(() => new TdsSession(server, client).Run());
                thread.IsBackground = true;
                thread.Start();
            }
        }
    }

    /// <summary>The data folder, its databases and the one login.</summary>
    public class Server
    {
        public readonly string DataFolder;
        public readonly string User;
        public readonly string Password;

        public Server(string dataFolder, string user, string password)
        {
            DataFolder = dataFolder;
            User = user;
            Password = password;
        }

        /// <summary>Database names (file names without .db) in the data folder.</summary>
        public List<string> Databases()
        {
            List<string> names = new List<string>();
            foreach (string file in Directory.GetFiles(DataFolder, "*.db"))
            {
                names.Add(Path.GetFileNameWithoutExtension(file));
            }
            return names;
        }

        /// <summary>The database's own spelling of a name, or null when there is none.</summary>
        public string FindDatabase(string name)
        {
            foreach (string database in Databases())
            {
                if (string.Equals(database, name, StringComparison.OrdinalIgnoreCase))
                {
                    return database;
                }
            }
            return null;
        }

        public string FileOf(string database)
        {
            return Path.Combine(DataFolder, database + ".db");
        }

        /// <summary>
        /// Runs the sample script into a new or empty data folder. Each "USE NAME" line starts the
        /// part of the script that goes into database NAME.
        /// </summary>
        public void SeedIfEmpty(string script)
        {
            Directory.CreateDirectory(DataFolder);
            if (Databases().Count > 0)
            {
                return;
            }
            string database = null;
            List<string> part = new List<string>();
            foreach (string line in File.ReadAllLines(script))
            {
                Match use = Regex.Match(line, @"^\s*USE\s+\[?(\w+)\]?\s*;?\s*$", RegexOptions.IgnoreCase);
                if (use.Success)
                {
                    RunScript(database, part);
                    database = use.Groups[1].Value;
                    part.Clear();
                }
                else
                {
                    part.Add(line);
                }
            }
            RunScript(database, part);
        }

        private void RunScript(string database, List<string> lines)
        {
            if (database == null)
            {
                return;
            }
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + FileOf(database) + ";Pooling=False"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = string.Join("\n", lines);
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
