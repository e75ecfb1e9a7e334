/*
 * Lets the user group companies listed in the DYNAMICS database's SY01500 table into syncing
 * companies, which are stored in the shared settings.CurrentlySyncingGPIDs list. The right-hand
 * tree shows the current groups, each main entry with its member entries beneath it. The left-hand
 * grid shows only companies that are not yet syncing. Creating a group appends entries to the list
 * and runs an employee-ID duplicate check that can remove entries again. Deleting removes the
 * selected main entry. After every change the tree is rebuilt and the grid reloaded, so both views
 * follow the list.
 */
using Syvetix;
using Syvetix.GSUtils;

using IGOConnector;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace GP_GOConnector
{
    /// <summary>
    /// Combined companies Configuration Screen
    /// </summary>
    public class GPCombinedCompaniesConfiguration1 : UserControl
    {   
        /// <summary>
        /// Supplied by the caller. Its CurrentlySyncingGPIDs list is changed in place by create,
        /// delete and the duplicate check, so the caller sees every change. The connection strings,
        /// server and credentials used here also come from it.
        /// </summary>
        private GPConnectorSettings settings;

        /// <summary>
        /// Initialize and initialize components. Load 
        /// </summary>
        public GPCombinedCompaniesConfiguration1(GPConnectorSettings settings)
        {
            // Must run first, because both refresh calls below use tvSyncingCompanies and
            // dgvCombinedCompanies, which are created here.
            InitializeComponent();
            // Assigned before the loads, because both of them read settings.CurrentlySyncingGPIDs
            // and the DYNAMICS connection string.
            this.settings = settings;
            RefreshSyncingCompanies();
            LoadGPCompanies();
        }

        #region helper methods
        /// <summary>
        /// Loads all GP Compaies from DYNAMICS Companies table and puts them into the dgvCombinedCompanies control
        /// </summary>
        private void LoadGPCompanies()
        {
            // A new table is built on every call, so rows from an earlier load never carry over
            // after companies start or stop syncing.
            DataTable myDataTable = new DataTable();
            // Holds the whole company object in a hidden grid column bound by DataPropertyName.
            // btnCreateCompany_Click casts these cell values back to TheirCompany.
            myDataTable.Columns.Add("TheirCompany", typeof(TheirCompany));
            myDataTable.Columns.Add("CompanyName", typeof(string));
            myDataTable.Columns.Add("Include", typeof(bool));
            myDataTable.Columns.Add("IsMainCompany", typeof(bool));
            // Bound before any rows are added, so the grid is reset to an empty table with these
            // columns even when the query returns nothing.
            dgvCombinedCompanies.DataSource = myDataTable;

            using (SqlConnection conn = new SqlConnection(settings.DynamicsConnectionString))
            {
                conn.Open();
                // Rows come back ordered by INTERID, which sets the grid order. Every field is
                // trimmed below so that IDs compare equal to stored IDs without trailing spaces.
                SqlCommand cmd = new SqlCommand("select INTERID, CMPNYNAM, PHONE1, TAXREGTN from SY01500 order by INTERID", conn);
                using (GSSqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Logger.WriteToLog(string.Format("ID: {0}, Name: {1}, Phone: {2}", reader.GetString("INTERID").Trim(), reader.GetString("CMPNYNAM").Trim(), reader.GetString("PHONE1").Trim()));
                        TheirCompany curCompany = new TheirCompany(reader.GetString("INTERID").Trim(), reader.GetString("CMPNYNAM").Trim(), reader.GetString("PHONE1").Trim(), reader.GetString("TAXREGTN").Trim());
                        Logger.WriteToLog(string.Format("Created TheirCompany. Null?: {0}, ID: {1}, Name: {2}", curCompany == null, curCompany.TheirCompanyID, curCompany.TheirCompanyName));

                        Logger.WriteToLog(string.Format("CurrentlySyncingGPIDs count: {0}", settings.CurrentlySyncingGPIDs.Count));
                        bool alreadySyncing = false;
                        // Hides companies that already take part in a sync. For combined entries
                        // the row's ID is compared with Database rather than TheirCompanyID,
                        // because a member entry carries its main company's TheirCompanyID.
                        foreach (TheirCompany tc in settings.CurrentlySyncingGPIDs)
                        {                        
                            if (tc is GPCombinedCompany)
                            {
                                GPCombinedCompany gpCompany = (GPCombinedCompany)tc;
                                if (curCompany.TheirCompanyID == gpCompany.Database)
                                {
                                
                                    alreadySyncing = true;
                                    break;
                                }
                            }
                            else
                            {
                                
                                if (curCompany.TheirCompanyID == tc.TheirCompanyID)
                                {
                                    alreadySyncing = true;
                                    break;
                                }
                            }
                        }

                        // Only companies that are not syncing get a row, and both checkboxes start
                        // unchecked. The create handler relies on those cell values being "True"
                        // or "False" strings once converted.
                        if (!alreadySyncing)
                        {
                            DataRow myDataRow = myDataTable.NewRow();
                            myDataRow["TheirCompany"] = curCompany;
                            myDataRow["CompanyName"] = curCompany.TheirCompanyName;
                            myDataRow["Include"] = false;
                            myDataRow["IsMainCompany"] = false;
                            myDataTable.Rows.Add(myDataRow);
                        }
                    }
                }
            }
            if (myDataTable.Rows.Count > 0)
                dgvCombinedCompanies.DataSource = myDataTable;
        }

        /// <summary>
        /// Loads trvSyncingCompanies from the CurrentlySyncingGPIDs list object that is owned by settings 
        /// </summary>
        private void RefreshSyncingCompanies()
        {
            // Cleared first, so that repeated refreshes after create or delete do not duplicate
            // nodes.
            tvSyncingCompanies.Nodes.Clear();
            // Main entries become top-level nodes. Member entries are collected separately and
            // attached under the main entry that has the same TheirCompanyID.
            List<GPCombinedCompany> mainCompanies = new List<GPCombinedCompany>();
            List<GPCombinedCompany> actualCompanies = new List<GPCombinedCompany>();
            foreach (TheirCompany tc in settings.CurrentlySyncingGPIDs)
            {
                GPCombinedCompany curCompany;
                if (tc is GPCombinedCompany)
                {
                    curCompany = tc as GPCombinedCompany;
                    if (curCompany.IsMainCompany)
                    {
                        mainCompanies.Add(curCompany);
                    }
                    else
                    {
                        actualCompanies.Add(curCompany);
                    }
                }
                else
                {
                    // this is an individual company, which must be updated to be a combined company
                    curCompany = new GPCombinedCompany(tc.TheirCompanyID, tc.TheirCompanyName, tc.TheirMainPhoneNumber, tc.TheirCompanyID, true, tc.TheirCompanyName);
                    // The converted object exists only for display and as the node Tag. The plain
                    // TheirCompany entry in settings is left unchanged.
                    mainCompanies.Add(curCompany);
                }
            }
            foreach (GPCombinedCompany mainCompany in mainCompanies)
            {
                TreeNode mainNode = new TreeNode();
                mainNode.Text = mainCompany.TheirCompanyName;
                mainNode.Tag = mainCompany;
                foreach (GPCombinedCompany actualCompany in actualCompanies)
                {
                    // Members are matched to their main entry by the shared TheirCompanyID that
                    // btnCreateCompany_Click gives them. For example, main A with members B and C
                    // shows A's name with child nodes for B's and C's ActualName. A member whose
                    // main entry is absent gets no node.
                    if (actualCompany.TheirCompanyID == mainCompany.TheirCompanyID)
                    {
                        TreeNode actualNode = new TreeNode();
                        actualNode.Text = actualCompany.ActualName;
                        actualNode.Tag = actualCompany;
                        mainNode.Nodes.Add(actualNode);
                    }
                }
                tvSyncingCompanies.Nodes.Add(mainNode);
            }
            // Expanded so that every member is visible without clicking.
            tvSyncingCompanies.ExpandAll();
        }
        #endregion

        #region event handlers
        /// <summary>
        /// When this button is clicked it checks to make sure a company is selected that has a checkbox next to it (and removes combined databases whose employee IDs are duplicated)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCreateCompany_Click(object sender, EventArgs e)
        {
            // Counts of checked Include and Main boxes drive the validation below. companyIndices
            // keeps the included row numbers in grid order.
            int companyCount = 0;
            int mainCount = 0;
            List<int> companyIndices = new List<int>();
            // Holds the last row whose Main box is checked. It is read only in the multi-company
            // branch, where the checks have ensured exactly one such row.
            int mainIndex = 0;

            Logger.WriteToLog("Grabbing selected companies to include for combined companies");
            // Cells are read by column name. Value.ToString() of a bool cell gives "True" or
            // "False", which is why they are compared with the string "True".
            for (int index = 0; index < dgvCombinedCompanies.RowCount; index++)
            {
                // checking for the include checkbox
                if (dgvCombinedCompanies["Include", index].Value.ToString() == "True")
                {
                    companyCount += 1;
                    companyIndices.Add(index);
                }

                // check and see if it is main
                if (dgvCombinedCompanies["IsMainCompany", index].Value.ToString() == "True")
                {
                    mainCount += 1;
                    mainIndex = index;
                }
            }
            Logger.WriteToLog(string.Format("MainCount: {0}, companyCount: {1}", mainCount, companyCount));
            // now lets make sure they gave us something to work with
            if (companyCount == 0)
                MessageBox.Show("Please check the checkbox in the 'Include' column next to the companies that you would like to combine/sync.", "Include At Least One Company");
            // if they gave us more than 1 file, we will need to know which one is the main one
            else if ((mainCount == 0) && (companyCount > 1))
                MessageBox.Show("Please check the checkbox in the 'Main' column next to the company that will represent this group of combined companies", "Select Main Company");
            // Make sure they gave us only 1 main choice
            else if (mainCount > 1)
                MessageBox.Show("More than one company has been selected as the Main company. Please choose just one company to represent this group of combined companies.", "Too Many Main Companies");
            else
            {
                // A single included company becomes a stand-alone main entry, whatever its Main
                // box says.
                if (companyCount == 1)
                {
                    Logger.WriteToLog(string.Format("One Company. Index = {0}", (companyIndices.Count > 0) ? companyIndices[0] : -2));
                    TheirCompany curCompany = (TheirCompany)dgvCombinedCompanies["TheirCompany", companyIndices[0]].Value;
                    // A stand-alone entry passes its own ID in both ID positions and is flagged as
                    // main, the same shape RefreshSyncingCompanies gives plain entries.
                    GPCombinedCompany addingCompany = new GPCombinedCompany(curCompany.TheirCompanyID, curCompany.TheirCompanyName, curCompany.TheirMainPhoneNumber,
                        curCompany.TheirCompanyID, true, curCompany.TheirCompanyName);
                    settings.CurrentlySyncingGPIDs.Add(addingCompany);
                }
                else
                {
                    // With two or more included rows, exactly one Main box is checked at this
                    // point.
                    Logger.WriteToLog("Creating Combined Company with mainindex: " + mainIndex);
                    TheirCompany mainComp = (TheirCompany)dgvCombinedCompanies["TheirCompany", mainIndex].Value;
                    GPCombinedCompany addingCompany = new GPCombinedCompany(mainComp.TheirCompanyID, mainComp.TheirCompanyName,
                        mainComp.TheirMainPhoneNumber, mainComp.TheirCompanyID, true, mainComp.TheirCompanyName);
                    Logger.WriteToLog("Including subcompanies: " + companyIndices.Count);
                    foreach (int index in companyIndices)
                    {
                        // The main row is skipped here because it is added separately as the main
                        // entry.
                        if (index != mainIndex)
                        {
                            Logger.WriteToLog("Subcompany Index: " + index);
                            TheirCompany curComp = (TheirCompany)dgvCombinedCompanies["TheirCompany", index].Value;
                            // Each member keeps the main company's ID, name and phone, and adds
                            // its own ID and name. For example, including A (main), B and C
                            // appends B-under-A and C-under-A, then A as main at the end.
                            GPCombinedCompany subCompany = new GPCombinedCompany(mainComp.TheirCompanyID, mainComp.TheirCompanyName, mainComp.TheirMainPhoneNumber,
                                curComp.TheirCompanyID, false, curComp.TheirCompanyName);
                            settings.CurrentlySyncingGPIDs.Add(subCompany);
                        }
                    }
                    settings.CurrentlySyncingGPIDs.Add(addingCompany);
                }
                // Runs before the refresh so that entries it removes are never shown. Its return
                // value is not used. The grid reload afterwards drops the newly syncing companies
                // from the grid.
                CheckForDuplicateEmployeeID();
                RefreshSyncingCompanies();
                LoadGPCompanies();
            }
        }

        /// <summary>
        /// This will 
        /// 1) Scan the databases for the current syncing databases to see if EE IDs are duplicated
        /// 2) Generate a screen for them to see which EEs are duplicated and in which databases
        /// 3) Remove the duplicate databases from the CurrentlySyncingCompanies list
        /// </summary>
        private bool CheckForDuplicateEmployeeID()
        {
            // allEEIds maps each employee ID to the first database it was seen in. dupedEEs maps
            // each repeated ID to every database that has it, starting with that first database.
            Dictionary<string, string> allEEIds = new Dictionary<string, string>();
            Dictionary<string, List<string>> dupedEEs = new Dictionary<string, List<string>>();
            List<string> databasesToRemove = new List<string>();
            //grab all enabled EEs
            string EEsSql = "SELECT EMPLOYID FROM UPR00100 WHERE INACTIVE = 0 OR YEAR(DEMPINAC) >= (YEAR(GETDATE()) - 1)";

            // only check for duplicated if we have at least 2 dbs
            if (settings.CurrentlySyncingGPIDs.Count > 1)
            {
                // this makes sure we are only checking dbs that have more than one company going together
                Dictionary<string, int> dbCount = new Dictionary<string, int>();
                // Set once any TheirCompanyID occurs more than once in the list, that is, once a
                // main entry has at least one member. If no ID repeats, no database is queried.
                bool dupedDbs = false;
                // Counts entries per TheirCompanyID. A group of a main and two members counts 3,
                // and a stand-alone company counts 1.
                foreach (TheirCompany tc in settings.CurrentlySyncingGPIDs)
                {
                    if (dbCount.ContainsKey(tc.TheirCompanyID))
                    {
                        dbCount[tc.TheirCompanyID] = dbCount[tc.TheirCompanyID] + 1;
                        dupedDbs = true;
                    }
                    else
                        dbCount.Add(tc.TheirCompanyID, 1);
                }
                //only test for dupes if we have more than one company in at least one db
                if (dupedDbs)
                {
                    // One connection to the DYNAMICS connection string is switched between company
                    // databases with ChangeDatabase, rather than opening a connection per entry.
                    using (SqlConnection conn = new SqlConnection(settings.DynamicsConnectionString))
                    {
                        conn.Open();
                        // Only entries in groups are scanned, but allEEIds is shared across all of
                        // them. An ID found in databases of two different groups therefore also
                        // counts as a duplicate.
                        foreach (TheirCompany tc in settings.CurrentlySyncingGPIDs)
                        {
                            //only scan those that need it
                            if (dbCount[tc.TheirCompanyID] == 1)
                                continue;

                            // The same GetDatabase call is used when removing entries below, so
                            // the recorded database names match the removal test.
                            string database = GPConnector.GetDatabase(tc);
                            conn.ChangeDatabase(database);
                            SqlCommand cmd = new SqlCommand(EEsSql, conn);
                            using (GSSqlDataReader reader = cmd.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    // Trimmed so that the same ID with different trailing padding
                                    // still counts as a duplicate.
                                    string curEEId = reader.GetString("EMPLOYID").Trim();
                                    if (allEEIds.ContainsKey(curEEId))
                                    {
                                        if (dupedEEs.ContainsKey(curEEId))
                                        {
                                            // Third and later sightings append to the list. For
                                            // example, E1 in DB1, DB2 and DB3 gives
                                            // allEEIds[E1]=DB1, then dupedEEs[E1]=[DB1,DB2], then
                                            // [DB1,DB2,DB3].
                                            dupedEEs[curEEId].Add(database);
                                        }
                                        else
                                        {
                                            List<string> curDups = new List<string>();
                                            curDups.Add(allEEIds[curEEId]);
                                            curDups.Add(database);
                                            dupedEEs.Add(curEEId, curDups);
                                        }

                                    }
                                    else
                                    {
                                        allEEIds.Add(curEEId, database);
                                    }
                                }
                            }
                        }
                    }
                    if (dupedEEs.Count > 0)
                    {

                        // The dialog is modal, so the removal below happens only after the user
                        // closes the list of duplicates.
                        GPCombinedCompaniesDuplicateEEs duplicateEEsForm = new GPCombinedCompaniesDuplicateEEs(dupedEEs);
                        duplicateEEsForm.ShowDialog();

                        //remove the duplicated databases
                        foreach (string key in dupedEEs.Keys)
                        {
                            foreach (string curDB in dupedEEs[key])
                            {
                                // Builds a distinct list of every database involved in any
                                // duplicate, including the first database where the ID was seen.
                                // Both sides of each clash are therefore removed.
                                if (!databasesToRemove.Contains(curDB))
                                    databasesToRemove.Add(curDB);
                            }
                        }
                        // Walks backwards so that RemoveAt does not shift entries that have not
                        // been checked yet. Main and member entries are both removed when their
                        // database is listed; for example, E1 in DB1 and DB2 removes the entries
                        // for both DB1 and DB2.
                        for (int i = settings.CurrentlySyncingGPIDs.Count - 1; i >= 0; i--)
                        {
                            TheirCompany curTC = settings.CurrentlySyncingGPIDs[i];
                            string curDB = GPConnector.GetDatabase(curTC);
                            if (databasesToRemove.Contains(curDB))
                                settings.CurrentlySyncingGPIDs.RemoveAt(i);
                        }
                        // false means entries were removed. true means fewer than two entries, no
                        // shared ID, or no duplicate employees.
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the spaces needed to pad a string to the given length
        /// </summary>
        /// <param name="curString"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private string PadSpaces(string curString, int length)
        {
            // Returns only the padding, not the padded string. For example, "abc" with length 6
            // gives three spaces, and any string at least as long as length gives "". A null
            // curString throws when Length is read.
            string output = "";
            if (curString.Length >= length)
                return output;
            else
            {
                for (int i = 0; i < (length - curString.Length); i++)
                {
                    output += " ";
                }
            }
            return output;
        }
        /// <summary>
        /// Deletes Selected Company fromCurrentlySyncingGPIDs List 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeleteSyncingCompany_Click(object sender, EventArgs e)
        {
            // first lets check to make sure a company has been selected
            if (tvSyncingCompanies.SelectedNode == null)
                MessageBox.Show("Please select a Main Company to delete.", "No Company Selected");
            else
            {
                // Node Tags are always GPCombinedCompany objects, set in RefreshSyncingCompanies,
                // so this cast holds.
                GPCombinedCompany selectedCompany = (GPCombinedCompany)tvSyncingCompanies.SelectedNode.Tag;
                if (DialogResult.Yes == MessageBox.Show(string.Format("You are about to delete a syncing company ({0}). This will not delete any Syvetix Online workspace that may exist. Do you want to proceed?", selectedCompany.TheirCompanyName), "Delete this?", MessageBoxButtons.YesNo))
                {
                    // Remove takes out one match per call, so the loop repeats until it returns
                    // false. Every entry that List.Remove treats as equal to the selected one is
                    // removed.
                    bool removed = true;
                    while (removed)
                    {
                        removed = settings.CurrentlySyncingGPIDs.Remove(selectedCompany);
                    }
                }
                // Both views are rebuilt even when the user answers No. A deleted company
                // reappears in the grid as available.
                RefreshSyncingCompanies();
                LoadGPCompanies();
            }
        }        

        /// <summary>
        /// If a Main Company is selected enable the Delete button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvSyncingCompanies_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Disabled first, so that selecting a member node leaves the button off. Only main
            // entries can be deleted.
            btnDeleteSyncingCompany.Enabled = false;
            if (tvSyncingCompanies.SelectedNode != null)
            {
                GPCombinedCompany selectedCompany = (GPCombinedCompany)tvSyncingCompanies.SelectedNode.Tag;
                if (selectedCompany.IsMainCompany)
                    btnDeleteSyncingCompany.Enabled = true;
            }
        }

        /// <summary>
        /// Opens Truncate Screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void llTruncateSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Logger.WriteToLog("Truncate Support button has been selected");
            // Guard needed because the call below reads entry [0].
            if (settings.CurrentlySyncingGPIDs.Count == 0)
            {
                MessageBox.Show("Please create a company to sync.", "No Companies Available");
                return;
            }
            try
            {
                // The connection string is built from the first syncing entry's TheirCompanyID.
                // The whole list is passed to the screen.
                TruncateScreen ts = new TruncateScreen(settings.CurrentlySyncingGPIDs, settings.CompanyConnectionString(settings.CurrentlySyncingGPIDs[0].TheirCompanyID), settings.Server);
                ts.Show();
            }
            catch (Exception exc)
            {
                // Failures are only logged. The user sees no message.
                Logger.WriteToLog("Error Opening Trucate Screen", exc);
            }

        }

        /// <summary>
        /// Opens SQL Runner 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void llSqlSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens against the DYNAMICS database with the server and credentials from
                // settings. Exceptions are logged and not shown.
                Syvetix.GSUtils.SqlRunner myRunner = new Syvetix.GSUtils.SqlRunner(settings.Server, "DYNAMICS", settings.Username, settings.Password, settings.DynamicsConnectionString);
                myRunner.Show();
            }
            catch (Exception exc)
            {
                Logger.WriteToLog("Error Running Sql Runner", exc);
            }
        }
        #endregion

        #region Windows Designer stuff
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvCombinedCompanies = new System.Windows.Forms.DataGridView();
            this.btnCreateCompany = new System.Windows.Forms.Button();
            this.tvSyncingCompanies = new System.Windows.Forms.TreeView();
            this.lblCombinedCompaniesDirections = new System.Windows.Forms.Label();
            this.lblCurrentlySyncing = new System.Windows.Forms.Label();
            this.btnDeleteSyncingCompany = new System.Windows.Forms.Button();
            this.TheirCompany = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CompanyName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Include = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.IsMainCompany = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.llSqlSupport = new System.Windows.Forms.LinkLabel();
            this.llTruncateSupport = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCombinedCompanies)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvCombinedCompanies
            // 
            this.dgvCombinedCompanies.AllowUserToAddRows = false;
            this.dgvCombinedCompanies.AllowUserToDeleteRows = false;
            this.dgvCombinedCompanies.AllowUserToResizeColumns = false;
            this.dgvCombinedCompanies.AllowUserToResizeRows = false;
            this.dgvCombinedCompanies.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvCombinedCompanies.BackgroundColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvCombinedCompanies.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvCombinedCompanies.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvCombinedCompanies.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.TheirCompany,
            this.CompanyName,
            this.Include,
            this.IsMainCompany});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvCombinedCompanies.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvCombinedCompanies.GridColor = System.Drawing.SystemColors.Control;
            this.dgvCombinedCompanies.Location = new System.Drawing.Point(18, 48);
            this.dgvCombinedCompanies.MultiSelect = false;
            this.dgvCombinedCompanies.Name = "dgvCombinedCompanies";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvCombinedCompanies.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvCombinedCompanies.RowHeadersVisible = false;
            this.dgvCombinedCompanies.Size = new System.Drawing.Size(349, 252);
            this.dgvCombinedCompanies.TabIndex = 0;
            // 
            // btnCreateCompany
            // 
            this.btnCreateCompany.Location = new System.Drawing.Point(18, 307);
            this.btnCreateCompany.Name = "btnCreateCompany";
            this.btnCreateCompany.Size = new System.Drawing.Size(144, 23);
            this.btnCreateCompany.TabIndex = 2;
            this.btnCreateCompany.Text = "Create Syncing Company";
            this.btnCreateCompany.UseVisualStyleBackColor = true;
            this.btnCreateCompany.Click += new System.EventHandler(this.btnCreateCompany_Click);
            // 
            // tvSyncingCompanies
            // 
            this.tvSyncingCompanies.BackColor = System.Drawing.SystemColors.Control;
            this.tvSyncingCompanies.HideSelection = false;
            this.tvSyncingCompanies.Location = new System.Drawing.Point(400, 36);
            this.tvSyncingCompanies.Name = "tvSyncingCompanies";
            this.tvSyncingCompanies.Size = new System.Drawing.Size(248, 264);
            this.tvSyncingCompanies.TabIndex = 4;
            this.tvSyncingCompanies.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvSyncingCompanies_AfterSelect);
            // 
            // lblCombinedCompaniesDirections
            // 
            this.lblCombinedCompaniesDirections.Location = new System.Drawing.Point(15, 8);
            this.lblCombinedCompaniesDirections.Name = "lblCombinedCompaniesDirections";
            this.lblCombinedCompaniesDirections.Size = new System.Drawing.Size(352, 34);
            this.lblCombinedCompaniesDirections.TabIndex = 6;
            this.lblCombinedCompaniesDirections.Text = "\'Include\' the companies that you would like to combine and sync. Click \"Create Syn" +
                "cing Company\" to complete the setup.";
            // 
            // lblCurrentlySyncing
            // 
            this.lblCurrentlySyncing.AutoSize = true;
            this.lblCurrentlySyncing.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCurrentlySyncing.Location = new System.Drawing.Point(397, 12);
            this.lblCurrentlySyncing.Name = "lblCurrentlySyncing";
            this.lblCurrentlySyncing.Size = new System.Drawing.Size(171, 13);
            this.lblCurrentlySyncing.TabIndex = 7;
            this.lblCurrentlySyncing.Text = "Currently Syncing Companies";
            // 
            // btnDeleteSyncingCompany
            // 
            this.btnDeleteSyncingCompany.Enabled = false;
            this.btnDeleteSyncingCompany.Location = new System.Drawing.Point(400, 306);
            this.btnDeleteSyncingCompany.Name = "btnDeleteSyncingCompany";
            this.btnDeleteSyncingCompany.Size = new System.Drawing.Size(144, 23);
            this.btnDeleteSyncingCompany.TabIndex = 8;
            this.btnDeleteSyncingCompany.Text = "Delete Syncing Company";
            this.btnDeleteSyncingCompany.UseVisualStyleBackColor = true;
            this.btnDeleteSyncingCompany.Click += new System.EventHandler(this.btnDeleteSyncingCompany_Click);
            // 
            // TheirCompany
            // 
            this.TheirCompany.DataPropertyName = "TheirCompany";
            this.TheirCompany.HeaderText = "TheirCompany";
            this.TheirCompany.Name = "TheirCompany";
            this.TheirCompany.Visible = false;
            // 
            // CompanyName
            // 
            this.CompanyName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.CompanyName.DataPropertyName = "CompanyName";
            this.CompanyName.HeaderText = "Company Name";
            this.CompanyName.Name = "CompanyName";
            this.CompanyName.Width = 249;
            // 
            // Include
            // 
            this.Include.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Include.DataPropertyName = "Include";
            this.Include.HeaderText = "Include";
            this.Include.Name = "Include";
            this.Include.Width = 50;
            // 
            // IsMainCompany
            // 
            this.IsMainCompany.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IsMainCompany.DataPropertyName = "IsMainCompany";
            this.IsMainCompany.HeaderText = "Main Company";
            this.IsMainCompany.Name = "IsMainCompany";
            this.IsMainCompany.Width = 50;
            // 
            // llSqlSupport
            // 
            this.llSqlSupport.AutoSize = true;
            this.llSqlSupport.Location = new System.Drawing.Point(284, 312);
            this.llSqlSupport.Name = "llSqlSupport";
            this.llSqlSupport.Size = new System.Drawing.Size(68, 13);
            this.llSqlSupport.TabIndex = 10;
            this.llSqlSupport.TabStop = true;
            this.llSqlSupport.Text = "SQL Support";
            this.llSqlSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSqlSupport_LinkClicked);
            // 
            // llTruncateSupport
            // 
            this.llTruncateSupport.AutoSize = true;
            this.llTruncateSupport.Location = new System.Drawing.Point(188, 312);
            this.llTruncateSupport.Name = "llTruncateSupport";
            this.llTruncateSupport.Size = new System.Drawing.Size(90, 13);
            this.llTruncateSupport.TabIndex = 9;
            this.llTruncateSupport.TabStop = true;
            this.llTruncateSupport.Text = "Truncate Support";
            this.llTruncateSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llTruncateSupport_LinkClicked);
            // 
            // GPCombinedCompaniesConfiguration2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.llSqlSupport);
            this.Controls.Add(this.llTruncateSupport);
            this.Controls.Add(this.btnDeleteSyncingCompany);
            this.Controls.Add(this.lblCurrentlySyncing);
            this.Controls.Add(this.lblCombinedCompaniesDirections);
            this.Controls.Add(this.tvSyncingCompanies);
            this.Controls.Add(this.btnCreateCompany);
            this.Controls.Add(this.dgvCombinedCompanies);
            this.Name = "GPCombinedCompaniesConfiguration2";
            this.Size = new System.Drawing.Size(685, 378);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCombinedCompanies)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        /// <summary>
        /// Combined Companies data source 
        /// </summary>
        private DataGridView dgvCombinedCompanies;
        /// <summary>
        /// Create syncing companies
        /// </summary>
        private Button btnCreateCompany;
        /// <summary>
        /// Displays currently syncing companies
        /// </summary>
        private TreeView tvSyncingCompanies;
        /// <summary>
        /// Directions label
        /// </summary>
        private Label lblCombinedCompaniesDirections;
        /// <summary>
        /// Currently Syncing label
        /// </summary>
        private Label lblCurrentlySyncing;
        /// <summary>
        /// Delete button
        /// </summary>
        private Button btnDeleteSyncingCompany;
        /// <summary>
        /// Atribute for their company
        /// </summary>
        private DataGridViewTextBoxColumn TheirCompany;
        /// <summary>
        /// Atribute for their company name
        /// </summary>
        private DataGridViewTextBoxColumn CompanyName;
        /// <summary>
        /// Column that will indicate which companies will be included in this company sync
        /// </summary>
        private DataGridViewCheckBoxColumn Include;
        /// <summary>
        /// Column for whether it is a Main company. Every combination of companies will have exactly one main company, which is also a one of the companies participating in the sync.
        /// </summary>
        private DataGridViewCheckBoxColumn IsMainCompany;
        /// <summary>
        /// Opens SQL Runner
        /// </summary>
        private LinkLabel llSqlSupport;
        /// <summary>
        /// Opens truncate screen
        /// </summary>
        private LinkLabel llTruncateSupport;
        #endregion
    }
}
