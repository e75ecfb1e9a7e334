/*
 * A form for emptying checksum tables. On load it opens its connection, lists each company's
 * database once and selects the one in use, then lists every table named like GO…CheckSums.
 * Choosing another database switches the same connection. Truncate empties each checked table,
 * falling back to DELETE when replication blocks TRUNCATE. Done closes the connection and the
 * form.
 */
using Syvetix;
using Syvetix.GSUtils;
using GSUtils = Syvetix.GSUtils;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Forms;
using System.Data.SqlClient;
using IGOConnector;

namespace GP_GOConnector
{
    public class TruncateScreen : System.Windows.Forms.Form
    {
        /// <summary>
        /// Every handler uses this one connection; the form creates it, so Dispose releases it.
        /// </summary>
        private SqlConnection con;
        private List<TheirCompany> companies = new List<TheirCompany>();
        private string Server = "";
        /// <summary>
        /// True only while the Load handler fills the lists, so the selection handler does not open
        /// the connection during that time.
        /// </summary>
        private bool loading = false;
        
        #region Designer Stuff

        #region "Windows Form Designer generated code"
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.CheckedListBox clbChecksumTables;
        private System.Windows.Forms.ComboBox cbDatabases;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labServer;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnTruncate;
        private System.Windows.Forms.Label labMessage;
        private System.Windows.Forms.Label labDesc;
        private System.Windows.Forms.Button btnCheckAll;
#endregion
        #endregion

        /// <summary>
        /// Only builds the connection, which the Load handler opens. Clearing labMessage removes
        /// the designer's placeholder text.
        /// </summary>
        public TruncateScreen(List<TheirCompany> syncingCompanies, string connectionString, string server)
        {
            InitializeComponent();
            con = new SqlConnection(connectionString);
            companies = syncingCompanies;
            Server = server;
            labMessage.Text = "";
        }

        private void TruncateScreen_Load(System.Object sender, System.EventArgs e)
        {
            try
            {
                loading = true;
                con.Open();

                cbDatabases.Items.Clear();
                // Several companies can map to the same database, so each name is added only once.
                foreach (TheirCompany tc in companies)
                {
                    string database = GPConnector.GetDatabase(tc);
                    if (!cbDatabases.Items.Contains(database))
                    {
                        cbDatabases.Items.Add(database);
                    }
                }

                // Setting the selection fires the change handler, which switches to the database
                // the connection is already using.
                cbDatabases.SelectedItem = con.Database;
                clbChecksumTables.Items.Clear();
                // LIKE 'GO%CheckSums' matches names that start with GO and end with CheckSums,
                // such as GOEmployeeCheckSums. The same name in two schemas comes back twice, so
                // the Contains check keeps one entry. The table list is filled only here.
                using (GSSqlDataReader r = new SqlCommand("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME LIKE 'GO%CheckSums'", con).ExecuteReader())
                {
                    while (r.Read())
                    {
                        if (!clbChecksumTables.Items.Contains(r.GetString("TABLE_NAME")))
                        {
                            clbChecksumTables.Items.Add(r.GetString("TABLE_NAME"));
                        }
                    }
                }


                labServer.Text = Server;

                loading = false;
            }
            catch (Exception ex)
            {
                GSUtils.Logger.WriteToLog("Error Loading the Truncate Screen", ex);
                labMessage.Text = ex.Message;
                // The error is logged and shown in labMessage, and loading is reset so later
                // selections can open the connection.
                loading = false;
            }
        }

        private void btnTruncate_Click(System.Object sender, System.EventArgs e)
        {
            labMessage.Text = "";
            if (clbChecksumTables.CheckedItems.Count == 0)
            {
                labMessage.Text = "Please select a table to truncate";
                return;
            }

            try
            {
                foreach (System.Object o in clbChecksumTables.CheckedItems)
                {
                    // Bracket-quotes the name and doubles any ] so it stays inside the quotes:
                    // GO]xCheckSums becomes [GO]]xCheckSums].
                    string table = "[" + o.ToString().Replace("]", "]]") + "]";
                    try
                    {
                        SqlUtils.ExecuteNonQuery("TRUNCATE TABLE " + table, con);
                    }
                    catch (Exception ex)
                    {
                        // TRUNCATE is refused on tables published for replication, so those tables
                        // are emptied with DELETE instead. The message is lower-cased so the match
                        // ignores case. Any other error ends the loop, leaves already emptied
                        // tables empty, and shows that error in place of the completion message.
                        if (ex.Message.ToLower().Contains("published for replication"))
                        {
                            SqlUtils.ExecuteNonQuery("DELETE FROM " + table, con);
                        }
                        else
                            throw ex;
                    }
                }
                labMessage.Text = "Truncation Complete";
            }
            catch (Exception ex)
            {
                GSUtils.Logger.WriteToLog("Error Truncating", ex);
                labMessage.Text = ex.Message;
            }
        }

        private void cbDatabases_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Switches the shared connection, so later Truncate commands run in the chosen
                // database.
                con.ChangeDatabase(cbDatabases.SelectedItem.ToString());
                if (con.State == System.Data.ConnectionState.Closed && !loading)
                {
                    con.Open();
                }
                labMessage.Text = "";
            }
            catch (Exception ex)
            {
                GSUtils.Logger.WriteToLog("Error switching databases", ex);
                // The list goes back to the database the connection is still on, so Truncate
                // empties the tables of the database it shows.
                cbDatabases.SelectedItem = con.Database;
            }


        }

        private void btnCancel_Click(System.Object sender, EventArgs e)
        {
            // Closes the connection only if it is open, then closes the form.
            if (con.State == System.Data.ConnectionState.Open)
            {
                con.Close();
            }
            Close();
        }

        private void btnCheckAll_Click(System.Object sender, System.EventArgs e)
        {
            for (int i = 0; i < clbChecksumTables.Items.Count; i++)
            {
                // Every item gets the same state: checked while the button reads Check All,
                // unchecked otherwise. The caption then flips, so the next click does the
                // opposite.
                clbChecksumTables.SetItemChecked(i, btnCheckAll.Text == "Check All");

            }

            btnCheckAll.Text = btnCheckAll.Text == "Check All" ? "Check None" : "Check All";
        }

        #region Designer Stuff
        //Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The form created con, so it disposes con here along with its components.
            if (disposing)
            {
                con.Dispose();
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
		
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TruncateScreen));
            this.clbChecksumTables = new System.Windows.Forms.CheckedListBox();
            this.cbDatabases = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labServer = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnTruncate = new System.Windows.Forms.Button();
            this.labMessage = new System.Windows.Forms.Label();
            this.labDesc = new System.Windows.Forms.Label();
            this.btnCheckAll = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            //clbChecksumTables
            //
            this.clbChecksumTables.CheckOnClick = true;
            this.clbChecksumTables.FormattingEnabled = true;
            this.clbChecksumTables.Location = new System.Drawing.Point(12, 61);
            this.clbChecksumTables.Name = "clbChecksumTables";
            this.clbChecksumTables.Size = new System.Drawing.Size(432, 199);
            this.clbChecksumTables.TabIndex = 0;
            //
            //cbDatabases
            //
            this.cbDatabases.FormattingEnabled = true;
            this.cbDatabases.Location = new System.Drawing.Point(301, 7);
            this.cbDatabases.Name = "cbDatabases";
            this.cbDatabases.Size = new System.Drawing.Size(144, 21);
            this.cbDatabases.TabIndex = 1;
            this.cbDatabases.SelectedIndexChanged += new System.EventHandler(this.cbDatabases_SelectedIndexChanged);
            //
            //label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Server:";
            //
            //labServer
            //
            this.labServer.AutoSize = true;
            this.labServer.Location = new System.Drawing.Point(57, 15);
            this.labServer.Name = "labServer";
            this.labServer.Size = new System.Drawing.Size(35, 13);
            this.labServer.TabIndex = 3;
            this.labServer.Text = "label2";
            //
            //label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(239, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Database:";
            //
            //btnCancel
            //
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(370, 266);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Done";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            //
            //btnTruncate
            //
            this.btnTruncate.Location = new System.Drawing.Point(286, 266);
            this.btnTruncate.Name = "btnTruncate";
            this.btnTruncate.Size = new System.Drawing.Size(75, 23);
            this.btnTruncate.TabIndex = 6;
            this.btnTruncate.Text = "Truncate";
            this.btnTruncate.UseVisualStyleBackColor = true;
            this.btnTruncate.Click += new System.EventHandler(this.btnTruncate_Click);
            //
            //labMessage
            //
            this.labMessage.AutoSize = true;
            this.labMessage.Location = new System.Drawing.Point(12, 272);
            this.labMessage.Name = "labMessage";
            this.labMessage.Size = new System.Drawing.Size(35, 13);
            this.labMessage.TabIndex = 7;
            this.labMessage.Text = "label2";
            //
            //labDesc
            //
            this.labDesc.AutoSize = true;
            this.labDesc.Location = new System.Drawing.Point(12, 43);
            this.labDesc.Name = "labDesc";
            this.labDesc.Size = new System.Drawing.Size(184, 13);
            this.labDesc.TabIndex = 8;
            this.labDesc.Text = "Select the tables you wish to truncate";
            //
            //btnCheckAll
            //
            this.btnCheckAll.Location = new System.Drawing.Point(180, 267);
            this.btnCheckAll.Name = "btnCheckAll";
            this.btnCheckAll.Size = new System.Drawing.Size(75, 21);
            this.btnCheckAll.TabIndex = 9;
            this.btnCheckAll.Text = "Check All";
            this.btnCheckAll.UseVisualStyleBackColor = true;
            this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
            //
            //TruncateScreen
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(468, 301);
            this.Controls.Add(this.btnCheckAll);
            this.Controls.Add(this.labDesc);
            this.Controls.Add(this.labMessage);
            this.Controls.Add(this.btnTruncate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labServer);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbDatabases);
            this.Controls.Add(this.clbChecksumTables);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TruncateScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Truncate Screen";
            this.Load += new System.EventHandler(this.TruncateScreen_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
