// Stand-in for the maker's utility library, namespace Syvetix: a reader wrapper, SQL helpers and
// a message box helper, with only the members the configuration screens call.
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Syvetix
{
    /// <summary>Reads columns by name from a SqlDataReader.</summary>
    public class GSSqlDataReader : IDisposable
    {
        private readonly SqlDataReader reader;

        public GSSqlDataReader(SqlDataReader reader)
        {
            this.reader = reader;
        }

        public static implicit operator GSSqlDataReader(SqlDataReader reader)
        {
            return new GSSqlDataReader(reader);
        }

        public bool Read()
        {
            return reader.Read();
        }

        /// <summary>The value as text; NULL gives "".</summary>
        public string GetString(string column)
        {
            return Convert.ToString(reader[column]);
        }

        public short GetShort(string column)
        {
            return Convert.ToInt16(reader[column]);
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }

    public static class SqlUtils
    {
        /// <summary>The first column of the first row as an int; NULL or no row gives 0.</summary>
        public static int ExecuteScalarInt(string sql, SqlConnection connection)
        {
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                object value = command.ExecuteScalar();
                return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
            }
        }

        /// <summary>The first column of the first row as text; NULL or no row gives "".</summary>
        public static string ExecuteScalarString(SqlCommand command)
        {
            return Convert.ToString(command.ExecuteScalar());
        }

        public static int ExecuteNonQuery(string sql, SqlConnection connection)
        {
            using (SqlCommand command = new SqlCommand(sql, connection))
            {
                return command.ExecuteNonQuery();
            }
        }
    }

    public static class VisualUtils
    {
        public static void ShowInfo(string text, string caption)
        {
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
