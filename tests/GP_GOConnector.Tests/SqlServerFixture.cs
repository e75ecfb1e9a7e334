/*
 * Runs a local SQL server process for a test class on a free loopback port, with a new temporary
 * data folder for each fixture. It hands out connector settings and query helpers that reach that
 * server. The constructor blocks until the server prints its first line, then writes the log file.
 * Dispose clears the connection pools before killing the process, then deletes the data folder.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GP_GOConnector.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free port of 127.0.0.1 with a fresh copy of the sample
    /// data, and writes the GSC log the tests' app settings name.
    /// </summary>
    public class SqlServerFixture : IDisposable
    {
        public const string User = "gpadmin";
        public const string Password = "GPsample1";
        public readonly string Server;
        private readonly Process process;
        private readonly string dataFolder;

        public SqlServerFixture()
        {
            // Port 0 asks the OS for any free port. The listener is stopped at once so the server
            // process can bind that same port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Server = "127.0.0.1," + port;
            dataFolder = Path.Combine(Path.GetTempPath(), "gpgo-tests-" + Guid.NewGuid().ToString("N"));

            // The build configuration is the name of the output folder's parent, so
            // .../bin/Debug/netX gives Debug. Five levels up is the repository root, from which
            // the server DLL path for the same configuration is built.
            string bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
            string configuration = Path.GetFileName(Path.GetDirectoryName(bin));
            string root = Path.GetFullPath(Path.Combine(bin, "..", "..", "..", "..", ".."));
            string dll = Path.Combine(root, "stubs", "SqlServer", "bin", configuration, "net10.0", "SqlServer.dll");
            process = Process.Start(new ProcessStartInfo("dotnet",
                string.Format("\"{0}\" --port {1} --user {2} --password {3} --data \"{4}\"", dll, port, User, Password, dataFolder))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // The stand-in prints its first line once it listens.
            process.StandardOutput.ReadLine();
            // The log line is written only after the server listens, and it carries this fixture's
            // server address and credentials.
            File.WriteAllText(Path.Combine(bin, "GSC.test.log"), string.Format(
                "2026-12-01 09:00:01 Opening Dynamics GP connection: Data Source={0};Initial Catalog=DYNAMICS;User ID={1};Password={2}\n", Server, User, Password));
        }

        public GPConnectorSettings Settings()
        {
            return new GPConnectorSettings { Server = Server, Username = User, Password = Password };
        }

        public object Scalar(string database, string sql)
        {
            using (SqlConnection connection = new SqlConnection(Settings().CompanyConnectionString(database)))
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                connection.Open();
                return command.ExecuteScalar();
            }
        }

        public int Count(string database, string table)
        {
            // The table name is concatenated straight into the SQL, and the scalar count is
            // converted to int.
            return Convert.ToInt32(Scalar(database, "select count(*) from " + table));
        }

        public void Dispose()
        {
            SqlConnection.ClearAllPools();
            process.Kill();
            process.WaitForExit();
            // The short pause gives the killed process time to release its files, or the folder
            // delete may fail.
            Thread.Sleep(100);
            Directory.Delete(dataFolder, true);
        }
    }
}
