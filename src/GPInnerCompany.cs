/*
 * Holds one inner company: its catalog, separator text, tax ID, contact details and the grouping
 * values that pick out its part of that database. It is built empty or from a GO_InnerCompanies
 * row, renders its grouping values as SQL literals, and can set its own row inactive.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using IGOConnector;
using Syvetix;

namespace GP_GOConnector
{
    /// <summary>
    /// A company made of some departments or locations of one GP company database, kept in its
    /// GO_InnerCompanies and GO_InnerCompanyValues tables.
    /// </summary>
    [Serializable]
    public class GPInnerCompany : TheirCompany
    {
        public string Database;
        public string Seperater;
        public string InnerCompanyEIN;
        public string InnerCompanyAddress;
        public string InnerCompanyEmail;
        public string InnerCompanyCity;
        public string InnerCompanyState;
        public string InnerCompanyZip;
        /// <summary>
        /// Starts empty, so GroupingValuesSql on a new company gives an empty string.
        /// </summary>
        public List<string> GroupingValues = new List<string>();

        public GPInnerCompany()
        {
        }

        /// <summary>Reads one GO_InnerCompanies row.</summary>
        public GPInnerCompany(GSSqlDataReader reader)
            : base(reader.GetString("InnerCompanyID"), reader.GetString("CompanyName"), reader.GetString("PhoneNumber"), null)
        {
            // Catalog becomes Database, which GPConnector.GetDatabase returns and
            // CompanyConnectionString opens as the catalog for this company's ID.
            Database = reader.GetString("Catalog");
            Seperater = reader.GetString("Seperator");
            InnerCompanyEIN = reader.GetString("EIN");
            InnerCompanyAddress = reader.GetString("Address");
            InnerCompanyEmail = reader.GetString("Email");
            InnerCompanyCity = reader.GetString("City");
            InnerCompanyState = reader.GetString("State");
            InnerCompanyZip = reader.GetString("Zip");
        }

        /// <summary>The grouping values as SQL string literals, e.g. 'ADMIN', 'O''BRIEN'.</summary>
        public string GroupingValuesSql()
        {
            // Each single quote is doubled so the value stays inside its literal; a null entry
            // throws on Replace.
            return string.Join(", ", GroupingValues.Select(value => "'" + value.Replace("'", "''") + "'").ToArray());
        }

        /// <summary>Marks the company's GO_InnerCompanies row inactive.</summary>
        public static void DeativateInnerCompany(GPInnerCompany company, SqlConnection connection)
        {
            using (SqlCommand command = new SqlCommand("UPDATE GO_InnerCompanies SET Active = 0 WHERE InnerCompanyID = @InnerCompanyID", connection))
            {
                // A null ID goes as an empty string, because SqlClient does not send a parameter
                // whose value is null at all.
                command.Parameters.AddWithValue("@InnerCompanyID", company.TheirCompanyID ?? "");
                command.ExecuteNonQuery();
            }
        }

        public override string ToString()
        {
            return TheirCompanyName;
        }
    }
}
