/*
 * Lets a user map special tax codes fetched from a GO web service onto a company's local tax,
 * deduction or benefit codes, storing each pair in a GO_TAXCODEMAPPING table in that company's
 * database and listing the stored pairs in a grid. The constructor loads the special codes into
 * comboBox1, then chooses the company: a label when one company syncs, or comboBox4 when several
 * do. Choosing a type in comboBox2 fills comboBox3 from one of three company tables. Picking an
 * entry in comboBox3 replaces any clashing mapping, inserts the new one and reloads the grid.
 * companyConnectionString is the shared state every query uses, so it must be set before any
 * handler that touches the database runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IGOConnector.GOServiceSpace;
using Syvetix;
using System.Data.SqlClient;

namespace GP_GOConnector
{
    public partial class GPSpecialTaxMappingControl : UserControl
    {
        /// <summary>
        /// Key passed to every GetSpecialTaxCodes call on the web service.
        /// </summary>
        public static string GOServiceKey = "YOUR_GO_SERVICE_KEY";
        /// <summary>
        /// Supplies the list of syncing companies and builds each company's connection string from
        /// its ID.
        /// </summary>
        public GPConnectorSettings settings;
        /// <summary>
        /// Set once in the constructor when one company syncs, otherwise by
        /// comboBox4_SelectedIndexChanged on each company switch; every database call in this
        /// control reads it.
        /// </summary>
        private string companyConnectionString;  

        /// <summary>
        /// Holds the special codes in the order the service returned them; the same objects become
        /// comboBox1's items.
        /// </summary>
        private List<CodeDesc> specialCodesToMap;
        /// <summary>
        /// One special tax code from the service, kept as the comboBox1 item so its fields can be
        /// written into the mapping row.
        /// </summary>
        private class CodeDesc
        {
            public string Code{ get; set;}
            public string OptionalSubtypeDescriptionPrefix { get; set; }
            public string SubTypeDescription { get; set; }
            public string TaxType { get; set; }
            public string SubType { get; set; }
            public bool EmployeeVisible { get; set; }
            public string Jurisdiction { get; set; }
            public int RecordTypeID { get; set; }

            public override string ToString()
            {
                // Supplies comboBox1's display text; a null prefix concatenates as empty, leaving
                // a leading space, e.g. prefix "City" and description "Wage Tax" show as "City
                // Wage Tax".
                return (OptionalSubtypeDescriptionPrefix + " " + SubTypeDescription);
            }
        }

        public GPSpecialTaxMappingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the control for a settings object; it calls the web service and, when one company
        /// syncs, the company database, so both must be reachable at construction.
        /// </summary>
        public GPSpecialTaxMappingControl(GPConnectorSettings settings)
        {
            InitializeComponent();
            this.settings = settings;


            var syncingCompanies = settings.CurrentlySyncingGPIDs.ToList();

            mappingsDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Replaces the designer's CellSelect so that a click selects the whole row, which
            // makes SelectedRows return the clicked rows.
            mappingsDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            specialCodesToMap = new List<CodeDesc>();

            using (GOWebService s = new GOWebService())
            {
                var codes = s.GetSpecialTaxCodes(GOServiceKey);

                // The service returns a flat string array of seven fields per code, so a
                // 14-element array yields two codes, starting at indexes 0 and 7; a length that is
                // not a multiple of seven makes codes[i + k] throw IndexOutOfRangeException.
                for (int i = 0; i < codes.Length; i = i + 7)
                {
                    specialCodesToMap.Add(new CodeDesc()
                    {
                        Code = codes[i],
                        OptionalSubtypeDescriptionPrefix = codes[i + 1],
                        SubTypeDescription = codes[i + 2],
                        TaxType = codes[i + 3],
                        SubType = codes[i + 4],
                        EmployeeVisible = codes[i + 5] == "1",
                        Jurisdiction = codes[i + 6]
                    });
                }
            }

            comboBox1.Items.AddRange(specialCodesToMap.ToArray());

            // With a single syncing company the picker is hidden and the company is shown as fixed
            // text in labelPanel.
            if (syncingCompanies.Count == 1)
            {
                comboBoxPanel.Visible = false;
                comboBoxPanel.Enabled = false;

                labelPanel.Visible = true;
                labelPanel.Enabled = true;

                // The connection string must be set here, before comboBox2.SelectedIndex is
                // assigned below, because that assignment queries this database.
                companyConnectionString = settings.CompanyConnectionString(syncingCompanies.ElementAt(0).TheirCompanyID);
                // This label text is later written as the CompanyID of each inserted mapping.
                companyLabel.Text = syncingCompanies.ElementAt(0).ToString();
                label1.Visible = false;
            }
            else
            {
                label1.Visible = true;

                labelPanel.Enabled = false;            
                labelPanel.Visible = false;
                comboBoxPanel.Visible = true;
                comboBoxPanel.Enabled = true;

                foreach (var c in syncingCompanies)
                {
                    comboBox4.Items.Add(c.TheirCompanyName + "-" + c.TheirCompanyID);
                }
                // Setting the index raises comboBox4_SelectedIndexChanged, which sets
                // companyConnectionString and lists that company's mappings. This must run before
                // comboBox2.SelectedIndex is set below, because that handler queries the company
                // database. An empty company list throws ArgumentOutOfRangeException here.
                comboBox4.SelectedIndex = 0;          
            }
            
            // Raises comboBox1's wired handler, which does nothing; an empty special-code list
            // makes this assignment throw ArgumentOutOfRangeException.
            comboBox1.SelectedIndex = 0;
            // Raises comboBox2_SelectedIndexChanged, which fills comboBox3 with the company's
            // local taxes as the starting type.
            comboBox2.SelectedIndex = 0;        
 
            // DropDownList is applied after the items and selections are set and restricts each
            // box to choosing from its list, so comboBox3's text always has the "code -
            // description" form that its handler splits.
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;

            comboBox3.DropDownStyle = ComboBoxStyle.DropDownList;

            comboBox4.DropDownStyle = ComboBoxStyle.DropDownList;
        

            // In the several-companies case the grid was already loaded when comboBox4's index was
            // set, so only the single-company case loads it here.
            if(syncingCompanies.Count == 1){

                using(SqlConnection con = new SqlConnection(companyConnectionString)){            
                    LoadMappingDGV(con);
                }
            }
        }

        /// <summary>
        /// Refills the grid from the current company's table, creating the table first if it is
        /// absent; callers pass either a closed connection, as the constructor and comboBox4 do, or
        /// one they already opened, so the method opens it only when needed.
        /// </summary>
        private void LoadMappingDGV(SqlConnection con)
        {
            mappingsDataGridView.Rows.Clear();

            if (con.State != ConnectionState.Open)
            {
                con.Open();
            }

            SqlCommand cmd = new SqlCommand();            
            cmd.Connection = con;
			// Checks sysobjects by name, so the CREATE runs only when no object called
			// GO_TAXCODEMAPPING exists in the database.
			cmd.CommandText = @"IF NOT EXISTS (Select name from sysobjects where name = 'GO_TAXCODEMAPPING')" +
                "CREATE TABLE [dbo].[GO_TAXCODEMAPPING](" + 
                "	[SpecialTaxCode] [varchar](150) NOT NULL," +
                "	[LocalMapping] [varchar](150) NOT NULL," +
                "	[Description] [varchar](150) NULL," +
                "	[Type] [varchar](90) NOT NULL,"+
                " [CompanyID][varchar](150) NOT NULL,"+
                "[DescriptivePrefix][varchar](150) NULL,"+
                " [RecordTypeID][int] NULL,"+
                " [Jurisdiction][varchar](30) NOT NULL,"+
                "[TaxType][varchar](150) NOT NULL,"+
                "[SubType][varchar](150) NOT NULL,"+
                " [EmployeeVisible][int] NOT NULL,"+
                ")";
			cmd.ExecuteNonQuery();			

            // Reads every row in the table, without filtering on CompanyID or Type.
            cmd.CommandText = @"Select * from GO_TAXCODEMAPPING";

            using (GSSqlDataReader dr = cmd.ExecuteReader())
            {
                while (dr.Read())
                {
                    string description = dr.GetString("DescriptivePrefix");
                    description = description + " ";

                    // The first cell holds the stored LocalMapping value even though its header
                    // says GP Code; both remove paths read it back as the delete key.
                    mappingsDataGridView.Rows.Add(
                        dr.GetString("LocalMapping"),
                        description + (dr.GetString("Description")), Remove.Text);
                }
            }

        }
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Fills comboBox3 with "code - description" entries read from the table for the chosen
        /// type; with no selection (-1) it only disables comboBox3.
        /// </summary>
        private void comboBox2_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBox3.Enabled = comboBox2.SelectedIndex > -1;
            

            if (comboBox2.SelectedIndex == 0)
            {
                comboBox3.Items.Clear();
                List<string> taxes = new List<string>();
                using (SqlConnection con = new SqlConnection(companyConnectionString))
                {
                    con.Open();
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = con;
                    // Source rows for the Local Tax type, using the LOCALTAX and DSCRIPTN columns.
                    cmd.CommandText = @"SELECT * FROM dbo.UPR41400";  
                    using (GSSqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            taxes.Add(dr.GetString("LOCALTAX") + " - " + dr.GetString("DSCRIPTN"));
                        }
                    }
                }

                foreach (var tax in taxes)
                {
                    comboBox3.Items.Add(tax);
                }

                // Clears the shown text so that no target code appears chosen after the list is
                // refilled.
                comboBox3.Text = "";
            }
            else if(comboBox2.SelectedIndex == 1){

       
                comboBox3.Items.Clear();
                List<string> taxes = new List<string>();        
                
                using (SqlConnection con = new SqlConnection(companyConnectionString))
                {
                    con.Open();
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = con;
                    // Source rows for the Deduction type, using the DEDUCTON and DSCRIPTN columns.
                    cmd.CommandText = @"Select * from UPR40900";  
                    using (GSSqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            taxes.Add(dr.GetString("DEDUCTON") + " - " + dr.GetString("DSCRIPTN"));
                        }
                    }
                }

                foreach (var tax in taxes)
                {
                    comboBox3.Items.Add(tax);
                }

                comboBox3.Text = "";
            }
            else if(comboBox2.SelectedIndex == 2)
            {
                             comboBox3.Items.Clear();
                List<string> taxes = new List<string>();        
                
                using (SqlConnection con = new SqlConnection(companyConnectionString))
                {
                    con.Open();
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = con;
                    // Source rows for the Benefit type, using the BENEFIT and DSCRIPTN columns.
                    cmd.CommandText = @"select * from dbo.UPR40800";  
                    using (GSSqlDataReader dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            taxes.Add(dr.GetString("BENEFIT") + " - " + dr.GetString("DSCRIPTN"));
                        }
                    }
                }

                foreach (var tax in taxes)
                {
                    comboBox3.Items.Add(tax);
                }

                comboBox3.Text = "";
            }
        }


        /// <summary>
        /// Saves a mapping from the special code in comboBox1 to the code chosen in comboBox3, then
        /// reloads the grid.
        /// </summary>
        private void comboBox3_SelectedIndexChanged(object sender, EventArgs e)
        {
            // strings[0] is the code part of the "code - description" text; "CITY1 - City wage"
            // gives "CITY1". A code that itself contains a hyphen keeps only the text before its
            // first hyphen.
            string[] strings = comboBox3.Text.Split('-');
			// The type stays 0 when comboBox2 has no selection.
			int type = 0; //Local Tax = 5, Deduction = 2, Benefit = 3
            if (comboBox2.SelectedIndex == 0)
            {
                type = 5; //storing a number in the database
            }
            else if (comboBox2.SelectedIndex == 1)
            {
                type = 2;
            }
            else if (comboBox2.SelectedIndex == 2)
            {
                type = 3;
            }           
            

            using (SqlConnection con = new SqlConnection(companyConnectionString))
            {
                con.Open();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                // Removes any row for the same special code, and any row that already maps the
                // same local code of the same type, so after the insert each special code and each
                // typed local code has at most one mapping.
                cmd.CommandText = @"Delete from dbo.GO_TAXCODEMAPPING where SpecialTaxCode = @SpecialTaxCode OR ([Type] = @Type and LocalMapping = @LocalMapping)";
                cmd.Parameters.AddWithValue("@LocalMapping", strings[0].Trim());
                cmd.Parameters.AddWithValue("@Type", type);
                cmd.Parameters.AddWithValue("@SpecialTaxCode", ((CodeDesc)comboBox1.SelectedItem).Code ?? "");
                cmd.ExecuteNonQuery();
                
                //insert
                CodeDesc specialCode = (CodeDesc)comboBox1.SelectedItem;
                if (specialCode != null)
                {
                    cmd.Parameters.Clear();
                    // The company ID stored is the label text when one company syncs. Otherwise it
                    // is the part after the last hyphen in comboBox4's "Name-ID" text.
                    if (settings.CurrentlySyncingGPIDs.Count == 1)
                    {
                        // The EmployeeVisible column is an int, so the flag is stored as 1 or 0.
                        int employeeVisible = -1;
                        if (specialCode.EmployeeVisible)
                        {
                            employeeVisible = 1;
                        }
                        else
                        {
                            employeeVisible = 0;
                        }

                        // Null string fields are written as empty strings because most columns are
                        // NOT NULL.
                        cmd.CommandText =
                                @"INSERT INTO dbo.GO_TAXCODEMAPPING (SpecialTaxCode, LocalMapping, Description, Type, CompanyID, DescriptivePrefix, RecordTypeID, Jurisdiction, TaxType, SubType, EmployeeVisible) values (@SpecialTaxCode, @LocalMapping, @Description, @Type, @CompanyID, @DescriptivePrefix, @RecordTypeID, @Jurisdiction, @TaxType, @SubType, @EmployeeVisible) ";
                        cmd.Parameters.AddWithValue("@SpecialTaxCode", specialCode.Code ?? "");
                        cmd.Parameters.AddWithValue("@LocalMapping", strings[0].Trim());
                        cmd.Parameters.AddWithValue("@Description", specialCode.SubTypeDescription ?? "");
                        cmd.Parameters.AddWithValue("@Type", type);
                        // Uses the company text set on the label in the constructor.
                        cmd.Parameters.AddWithValue("@CompanyID", companyLabel.Text);
                        cmd.Parameters.AddWithValue("@DescriptivePrefix", specialCode.OptionalSubtypeDescriptionPrefix ?? "");
                        cmd.Parameters.AddWithValue("@RecordTypeID", specialCode.RecordTypeID);
                        cmd.Parameters.AddWithValue("@Jurisdiction", specialCode.Jurisdiction ?? "");
                        cmd.Parameters.AddWithValue("@TaxType", specialCode.TaxType ?? "");
                        cmd.Parameters.AddWithValue("@SubType", specialCode.SubType ?? "");
                        cmd.Parameters.AddWithValue("@EmployeeVisible", employeeVisible);
                    }
                    else
                    {
                        
                        int employeeVisible =-1;
                        if(specialCode.EmployeeVisible){
                            employeeVisible = 1;
                        }else{
                            employeeVisible = 0;
                        }                        
                        
                        cmd.CommandText = @"INSERT INTO dbo.GO_TAXCODEMAPPING (SpecialTaxCode, LocalMapping, Description, Type, CompanyID, DescriptivePrefix, RecordTypeID,Jurisdiction, TaxType, SubType, EmployeeVisible) values (@SpecialTaxCode, @LocalMapping, @Description, @Type, @CompanyID, @DescriptivePrefix, @RecordTypeID, @Jurisdiction, @TaxType, @SubType, @EmployeeVisible) ";
                        cmd.Parameters.AddWithValue("@SpecialTaxCode", specialCode.Code ?? "");
                        cmd.Parameters.AddWithValue("@LocalMapping", strings[0].Trim());
                        cmd.Parameters.AddWithValue("@Description", specialCode.SubTypeDescription ?? "");
                        cmd.Parameters.AddWithValue("@Type", type);
                        // Stores the part after the last hyphen of comboBox4's "Name-ID" text;
                        // "Payroll Co-TWO" gives "TWO".
                        cmd.Parameters.AddWithValue("@CompanyID", comboBox4.Text.Split('-').Last());
                        cmd.Parameters.AddWithValue("@DescriptivePrefix", specialCode.OptionalSubtypeDescriptionPrefix ?? "");
                        cmd.Parameters.AddWithValue("@RecordTypeID", specialCode.RecordTypeID);
                        cmd.Parameters.AddWithValue("@Jurisdiction", specialCode.Jurisdiction ?? "");
                        cmd.Parameters.AddWithValue("@TaxType", specialCode.TaxType ?? "");
                        cmd.Parameters.AddWithValue("@SubType", specialCode.SubType ?? "");
                        cmd.Parameters.AddWithValue("@EmployeeVisible", employeeVisible);
                    }
                    cmd.ExecuteNonQuery();
                }
                // Reuses the connection that is still open, so LoadMappingDGV skips opening it.
                LoadMappingDGV(con);
            }

        }

        /// <summary>
        /// Switching company clears the target list, points all later queries at the chosen
        /// company's database, and lists that company's mappings, creating its table when missing.
        /// </summary>
        private void comboBox4_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clears the previous company's target codes, which belong to the other database.
            comboBox3.Items.Clear();

            // Derives the company ID the same way as the insert path: the text after the last
            // hyphen.
            companyConnectionString = settings.CompanyConnectionString(comboBox4.Text.Split('-').Last());
            using (SqlConnection con = new SqlConnection(companyConnectionString))
            {
                LoadMappingDGV(con);
            }
        }

        /// <summary>
        /// Handles clicks on the Remove link column by deleting that row's mapping and reloading
        /// the grid.
        /// </summary>
        private void mappingsDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index means the header was clicked, which has no mapping behind it.
            if (e.RowIndex < 0)
                return;

            DataGridView dgv = (DataGridView)sender;
            DataGridViewColumn dgvc = dgv.Columns[e.ColumnIndex];

            // The column is identified by its header text, so renaming that header would stop
            // removal.
            if (dgvc.HeaderText == "Remove")
            {
                var localMapping = dgv.Rows[e.RowIndex].Cells[0].Value.ToString();

                using (SqlConnection con = new SqlConnection(companyConnectionString))
                {
                    con.Open();

                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = con;
                    // Deletes every row with this LocalMapping in the table, whatever its Type or
                    // CompanyID.
                    cmd.CommandText = @"Delete from GO_TAXCODEMAPPING where LocalMapping = @LocalMapping";
                    cmd.Parameters.AddWithValue("@LocalMapping", localMapping);
                    cmd.ExecuteNonQuery();

                    LoadMappingDGV(con);

                }
            }


        }

        private void comboBox1_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Deletes the mapping of each selected row by its LocalMapping value, opening a fresh
        /// connection and reloading the grid once per row.
        /// </summary>
        private void removeButton_Click(object sender, EventArgs e)
        {
            if (mappingsDataGridView.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow r in mappingsDataGridView.SelectedRows)
                {
                    using (SqlConnection con = new SqlConnection(companyConnectionString))
                    {
                        con.Open();
                        SqlCommand cmd = new SqlCommand();
                        cmd.Connection = con;
                        cmd.CommandText = @"Delete from GO_TAXCODEMAPPING where LocalMapping = @LocalMapping";
                        cmd.Parameters.AddWithValue("@LocalMapping", Convert.ToString(r.Cells[0].Value));
                        cmd.ExecuteNonQuery();
                        
                        LoadMappingDGV(con);
                    }
                }
            }
        }

    }
}
