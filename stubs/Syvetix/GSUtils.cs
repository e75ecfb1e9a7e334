// Stand-in for the maker's utility library, namespace Syvetix.GSUtils: the log, the SQL runner
// window, the connection read back from the GSC log and the AtParks switch, with only the members
// the configuration screens call.
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

namespace Syvetix.GSUtils
{
    public static class Logger
    {
        private static readonly object sync = new object();

        /// <summary>The app setting LogFile, else GSUtils.log in the temp folder.</summary>
        private static string LogFile
        {
            get
            {
                string file = ConfigurationManager.AppSettings["LogFile"];
                return string.IsNullOrEmpty(file) ? Path.Combine(Path.GetTempPath(), "GSUtils.log") : file;
            }
        }

        public static void WriteToLog(string message)
        {
            WriteToLog(message, null);
        }

        public static void WriteToLog(string message, Exception ex)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}{3}", DateTime.Now, message,
                ex == null ? "" : ": ", ex == null ? "" : ex.ToString());
            lock (sync)
            {
                File.AppendAllText(LogFile, line + Environment.NewLine);
            }
        }
    }

    public static class GeneralProperties
    {
        /// <summary>The app setting AtParks; false when absent.</summary>
        public static bool AtParks
        {
            get
            {
                bool atParks;
                return bool.TryParse(ConfigurationManager.AppSettings["AtParks"], out atParks) && atParks;
            }
        }
    }

    public static class ConnectionAndRegKeyInfo
    {
        /// <summary>
        /// {database, server, user, password} from the last line of the GSC log (app setting
        /// GSCLogFile, relative to the program's folder) that holds a connection string; four
        /// empty strings when there is none.
        /// </summary>
        public static string[] GetConnectionInfoFromGSCLogs()
        {
            string[] info = { "", "", "", "" };
            string file = ConfigurationManager.AppSettings["GSCLogFile"];
            if (string.IsNullOrEmpty(file))
            {
                return info;
            }
            file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
            if (!File.Exists(file))
            {
                return info;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                int start = line.IndexOf("Data Source=", StringComparison.OrdinalIgnoreCase);
                if (start < 0)
                {
                    continue;
                }
                try
                {
                    SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(line.Substring(start).Trim());
                    info = new string[] { builder.InitialCatalog, builder.DataSource, builder.UserID, builder.Password };
                }
                catch (ArgumentException)
                {
                    // Not a connection string after all; the line is skipped.
                }
            }
            return info;
        }
    }

    /// <summary>A window that runs the SQL typed in it on one connection and shows what it gives.</summary>
    public class SqlRunner : Form
    {
        private readonly string connectionString;
        private TextBox txtSql;
        private Button btnRun;
        private DataGridView dgvResults;
        private Label lblResult;

        public SqlRunner(string server, string database, string username, string password, string connectionString)
        {
            this.connectionString = connectionString;
            Text = string.Format("SQL Runner - {0} / {1}", server, database);
            ClientSize = new System.Drawing.Size(600, 420);
            txtSql = new TextBox { Name = "txtSql", Multiline = true, ScrollBars = ScrollBars.Vertical, Location = new System.Drawing.Point(8, 8), Size = new System.Drawing.Size(584, 120) };
            btnRun = new Button { Name = "btnRun", Text = "Run", Location = new System.Drawing.Point(8, 134), Size = new System.Drawing.Size(75, 23) };
            lblResult = new Label { Name = "lblResult", AutoSize = true, Location = new System.Drawing.Point(92, 139) };
            dgvResults = new DataGridView { Name = "dgvResults", ReadOnly = true, AllowUserToAddRows = false, Location = new System.Drawing.Point(8, 164), Size = new System.Drawing.Size(584, 248) };
            btnRun.Click += btnRun_Click;
            Controls.AddRange(new Control[] { txtSql, btnRun, lblResult, dgvResults });
        }

        private void btnRun_Click(object sender, EventArgs e)
        {
            dgvResults.DataSource = null;
            try
            {
                using (SqlConnection connection = new SqlConnection(connectionString))
                using (SqlCommand command = new SqlCommand(txtSql.Text, connection))
                {
                    connection.Open();
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        DataTable table = new DataTable();
                        if (reader.FieldCount > 0)
                        {
                            table.Load(reader);
                            dgvResults.DataSource = table;
                            lblResult.Text = string.Format("{0} row(s)", table.Rows.Count);
                        }
                        else
                        {
                            lblResult.Text = string.Format("{0} row(s) affected", reader.RecordsAffected);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                lblResult.Text = ex.Message;
            }
        }
    }
}
