/*
 * A WinForms panel that collects SQL Server name, user name, password and three mutually exclusive
 * company-mode options, writing them into a shared GPConnectorSettings object. On load it fills
 * the fields from the settings and starts a background scan of SQL Server instances on the
 * network, which feeds the server box's autocomplete list through the UI thread. AttemptConnection
 * copies the typed values into the settings, opens a connection with them, and reports the outcome
 * both as a return value and through the Connected and ConnectionError fields.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data;
using System.Threading;
using System.ComponentModel;
using Syvetix.GSUtils;
using IGOConnector;

namespace GP_GOConnector
{
    [Serializable()]
    public class GPConnectionControl : UserControl
    {
        public bool Connected = false;
        public string ConnectionError;

        private GPConnectorSettings settings;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private Label lUserName;
        private Label lPassword;
        private TextBox txtUserName;
        private TextBox txtPassword;
        private TextBox txtServerName;
        private PictureBox pbGPIcon;
        private AutoCompleteStringCollection networkSqlServers = new AutoCompleteStringCollection();
        private CheckBox cbCombinedCompanies;
        private CheckBox cbMultiCompany;
        private CheckBox cbBinaryStream;
        private GroupBox gbMultiOptions;

        /// <summary>
        /// The settings object is kept and shared, not copied: the load handler reads from it, and
        /// the checkbox handlers and AttemptConnection write to it.
        /// </summary>
        public GPConnectionControl(GPConnectorSettings settings)
        {
            this.settings = settings;
            InitializeComponent();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so each found name is passed to AddGpServer through Invoke
        /// rather than touching the control directly.
        /// </summary>
        private void PopulateSqlServers(object state)
        {
            DataTable table = SqlDataSourceEnumerator.Instance.GetDataSources();
            string serverName = string.Empty;
            foreach (DataRow row in table.Rows)
            {
                // A default instance has an empty instance name, so "SRV" formats as "SRV\" and
                // the trailing backslash is removed; a named instance such as "SRV\SQL1" is kept
                // whole.
                serverName = String.Format("{0}\\{1}", row["ServerName"], row["InstanceName"]);
                if (serverName.EndsWith("\\"))
                {
                    serverName = serverName.Substring(0, serverName.Length - 1);
                }
                // A failing Invoke is swallowed, so the loop goes on to the next row.
                try
                {
                    txtServerName.Invoke(new EventHandler(AddGpServer), new Object[] { serverName });
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Matches the EventHandler shape so it can be passed to Invoke; the single argument passed
        /// to Invoke arrives here as server.
        /// </summary>
        private void AddGpServer(object server, EventArgs e)
        {
            txtServerName.Enabled = true;
            string sql = server as string;
            if (string.IsNullOrEmpty(sql))
            {
                return;
            }

            this.networkSqlServers.Add(sql);
            this.Cursor = Cursors.Default;
            // The collection is assigned again after each Add so the text box uses the updated
            // list.
            txtServerName.AutoCompleteCustomSource = this.networkSqlServers;
        }

        private void GPConnectionControl_Load(object sender, EventArgs e)
        {
            // A fresh collection is made before the scan is queued, so names from an earlier load
            // are dropped.
            networkSqlServers = new AutoCompleteStringCollection();
            ThreadPool.QueueUserWorkItem(new WaitCallback(PopulateSqlServers));

            // Only an empty server name triggers the fallback; entries 1 to 3 of the returned
            // array are read as server, user name and password.
            if (settings.Server.Length == 0)
            {
                string[] connectionInfo = ConnectionAndRegKeyInfo.GetConnectionInfoFromGSCLogs();
                settings.Server = connectionInfo[1];
                settings.Username = connectionInfo[2];
                settings.Password = connectionInfo[3];
            }
            txtServerName.Text = settings.Server;
            txtUserName.Text = settings.Username;
            txtPassword.Text = settings.LoadedStateFromUserSpace() ? settings.Password : ""; // Do not bind password. Doesn't make sense.

            // The group of company options is shown only when GeneralProperties.AtParks is true;
            // the designer hides it by default.
            gbMultiOptions.Visible = GeneralProperties.AtParks;
            cbMultiCompany.Checked = settings.IsMultiCompanyOneToMany;
            cbCombinedCompanies.Checked = settings.IsMultiCompanyManyToOne;
            cbBinaryStream.Checked = settings.IsBinaryStream;
        }

        /// <summary>
        /// Returns null on success and a short message on failure, with the detail left in
        /// ConnectionError. The typed values are written to settings first so
        /// DynamicsConnectionString is built from them.
        /// </summary>
        public string AttemptConnection()
        {
            Connected = false;
            settings.Server = txtServerName.Text;
            settings.Username = txtUserName.Text;
            settings.Password = txtPassword.Text;
            try
            {
                using (SqlConnection connection = new SqlConnection(settings.DynamicsConnectionString))
                {
                    connection.Open();
                    try
                    {
                        using (SqlCommand command = connection.CreateCommand())
                        {
                            command.CommandText = "SELECT count(*) FROM sysobjects where name like 'TW000020'";
                            int result = (int)command.ExecuteScalar();
                            // A nonzero count means an object named TW000020 exists, and the
                            // database is then rejected.
                            if (result != 0)
                            {
                                ConnectionError = "You are trying to connect to a database that is not Dynamics GP.";
                                this.Connected = false;
                                return "Could not connect to Dynamics";
                            }
                            ConnectionError = null;
                            Connected = true;
                            return null;
                        }
                    }
                    catch (Exception)
                    {
                        //ignore it
                        ConnectionError = null;
                        Connected = true;
                        return null;
                    }
                }
            }
            catch (Exception e)
            {
                // Reached when opening the connection fails; the exception message becomes
                // ConnectionError.
                ConnectionError = e.Message;
                Connected = false;
                return "Could not connect to Dynamics";
            }
        }

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.lUserName = new System.Windows.Forms.Label();
            this.lPassword = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtServerName = new System.Windows.Forms.TextBox();
            this.cbCombinedCompanies = new System.Windows.Forms.CheckBox();
            this.cbMultiCompany = new System.Windows.Forms.CheckBox();
            this.cbBinaryStream = new System.Windows.Forms.CheckBox();
            this.pbGPIcon = new System.Windows.Forms.PictureBox();
            this.gbMultiOptions = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbGPIcon)).BeginInit();
            this.gbMultiOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Server name:";
            // 
            // lUserName
            // 
            this.lUserName.AutoSize = true;
            this.lUserName.Location = new System.Drawing.Point(17, 43);
            this.lUserName.Name = "lUserName";
            this.lUserName.Size = new System.Drawing.Size(61, 13);
            this.lUserName.TabIndex = 2;
            this.lUserName.Text = "User name:";
            // 
            // lPassword
            // 
            this.lPassword.AutoSize = true;
            this.lPassword.Location = new System.Drawing.Point(17, 69);
            this.lPassword.Name = "lPassword";
            this.lPassword.Size = new System.Drawing.Size(56, 13);
            this.lPassword.TabIndex = 3;
            this.lPassword.Text = "Password:";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(106, 40);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(216, 20);
            this.txtUserName.TabIndex = 1;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(106, 66);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(216, 20);
            this.txtPassword.TabIndex = 2;
            // 
            // txtServerName
            // 
            this.txtServerName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.txtServerName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.txtServerName.Location = new System.Drawing.Point(106, 13);
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.Size = new System.Drawing.Size(216, 20);
            this.txtServerName.TabIndex = 0;
            // 
            // cbCombinedCompanies
            // 
            this.cbCombinedCompanies.AutoSize = true;
            this.cbCombinedCompanies.Location = new System.Drawing.Point(12, 19);
            this.cbCombinedCompanies.Name = "cbCombinedCompanies";
            this.cbCombinedCompanies.Size = new System.Drawing.Size(198, 17);
            this.cbCombinedCompanies.TabIndex = 12;
            this.cbCombinedCompanies.Text = "Combined Companies (Many to One)";
            this.cbCombinedCompanies.UseVisualStyleBackColor = true;
            this.cbCombinedCompanies.CheckedChanged += new System.EventHandler(this.cbCombinedCompanies_CheckedChanged);
            // 
            // cbMultiCompany
            // 
            this.cbMultiCompany.AutoSize = true;
            this.cbMultiCompany.Location = new System.Drawing.Point(12, 37);
            this.cbMultiCompany.Name = "cbMultiCompany";
            this.cbMultiCompany.Size = new System.Drawing.Size(165, 17);
            this.cbMultiCompany.TabIndex = 13;
            this.cbMultiCompany.Text = "Multi-Company (One to Many)";
            this.cbMultiCompany.UseVisualStyleBackColor = true;
            this.cbMultiCompany.CheckedChanged += new System.EventHandler(this.cbMultiCompany_CheckedChanged);
            // 
            // cbBinaryStream
            // 
            this.cbBinaryStream.AutoSize = true;
            this.cbBinaryStream.Location = new System.Drawing.Point(12, 55);
            this.cbBinaryStream.Name = "cbBinaryStream";
            this.cbBinaryStream.Size = new System.Drawing.Size(91, 17);
            this.cbBinaryStream.TabIndex = 14;
            this.cbBinaryStream.Text = "Binary Stream";
            this.cbBinaryStream.UseVisualStyleBackColor = true;
            this.cbBinaryStream.CheckedChanged += new System.EventHandler(this.cbBinaryStream_CheckedChanged);
            // 
            // pbGPIcon
            // 
            this.pbGPIcon.Image = global::GP_GOConnector.Properties.Resources.gpIcon;
            this.pbGPIcon.Location = new System.Drawing.Point(328, 13);
            this.pbGPIcon.Name = "pbGPIcon";
            this.pbGPIcon.Size = new System.Drawing.Size(106, 73);
            this.pbGPIcon.TabIndex = 11;
            this.pbGPIcon.TabStop = false;
            // 
            // gbMultiOptions
            // 
            this.gbMultiOptions.Controls.Add(this.cbCombinedCompanies);
            this.gbMultiOptions.Controls.Add(this.cbBinaryStream);
            this.gbMultiOptions.Controls.Add(this.cbMultiCompany);
            this.gbMultiOptions.Location = new System.Drawing.Point(20, 106);
            this.gbMultiOptions.Name = "gbMultiOptions";
            this.gbMultiOptions.Size = new System.Drawing.Size(222, 83);
            this.gbMultiOptions.TabIndex = 15;
            this.gbMultiOptions.TabStop = false;
            this.gbMultiOptions.Text = "Multiple Company Environment?";
            this.gbMultiOptions.Visible = false;
            // 
            // GPConnectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbMultiOptions);
            this.Controls.Add(this.pbGPIcon);
            this.Controls.Add(this.txtServerName);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lPassword);
            this.Controls.Add(this.lUserName);
            this.Controls.Add(this.label1);
            this.Name = "GPConnectionControl";
            this.Size = new System.Drawing.Size(496, 211);
            this.Load += new System.EventHandler(this.GPConnectionControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbGPIcon)).EndInit();
            this.gbMultiOptions.ResumeLayout(false);
            this.gbMultiOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Copies all three boxes every time, so the settings always match what the screen shows.
        /// </summary>
        private void SetMultiCompanyFlags()
        {
            settings.IsBinaryStream = cbBinaryStream.Checked;
            settings.IsMultiCompanyManyToOne = cbCombinedCompanies.Checked;
            settings.IsMultiCompanyOneToMany = cbMultiCompany.Checked;
        }

        /// <summary>
        /// Checking one option unchecks the other two. Each of those changes fires its own handler,
        /// which finds its box unchecked and only refreshes the flags. At most one option stays
        /// checked, and all three may be off.
        /// </summary>
        private void cbCombinedCompanies_CheckedChanged(object sender, EventArgs e)
        {
            if (cbCombinedCompanies.Checked)
            {
                cbBinaryStream.Checked = false;
                cbMultiCompany.Checked = false;
            }
            SetMultiCompanyFlags();
        }

        private void cbMultiCompany_CheckedChanged(object sender, EventArgs e)
        {
            if (cbMultiCompany.Checked)
            {
                cbCombinedCompanies.Checked = false;
                cbBinaryStream.Checked = false;
            }
            SetMultiCompanyFlags();
        }

        private void cbBinaryStream_CheckedChanged(object sender, EventArgs e)
        {
            if (cbBinaryStream.Checked)
            {
                cbMultiCompany.Checked = false;
                cbCombinedCompanies.Checked = false;
            }
            SetMultiCompanyFlags();
        }
    }
}
