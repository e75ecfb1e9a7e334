/*
 * Lets the user split each company in settings.CurrentlySyncingMultiCompanyCompanies into inner
 * companies, each made of a chosen set of department or location codes, and stores them in the
 * GO_InnerCompanies and GO_InnerCompanyValues tables of that company's database. The constructor
 * makes sure both tables exist and loads the active inner companies into memory, and a tree then
 * shows each company with its inner companies beneath it. Creating walks through three setup
 * states on the setup panel: check separator values, enter company details, then choose to create
 * another or finish. Editing jumps straight to the details state with isEditing set. Finishing,
 * creating another or saving an edit calls AddCurrentlySelectedMultiCompany, which rebuilds
 * settings.CurrentlySyncingGPIDs and writes every inner company back to the database.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using Syvetix;
using Syvetix.GSUtils;
using IGOConnector;

namespace GP_GOConnector
{
    public partial class GPMultiCompanyConfiguration2 : UserControl
    {
        /// <summary>
        /// The company whose node, or whose inner company's node, was last selected in the tree;
        /// every create, edit and save step works on it.
        /// </summary>
        GPMultiCompany currentlySelectedMultiCompany;
        /// <summary>
        /// Either the inner company picked in the tree or the new one built by
        /// btnCreateCompany_Click_2 before it is saved; selecting a top-level node afterwards does
        /// not change it.
        /// </summary>
        GPInnerCompany currentlySelectedInnerCompany;
        int empDepartmentIndex = 1; //Order in seperator combobox
        int empLocationIndex = 2;   //Order in seperator combobox
        TreeNode currentlySelectedTreeNode;
        //The currently selected with the combobox on any given sync
        MultiCompanySeperatorOption currentSeperator;
        /// <summary>
        /// Shared settings object; its company list is read and reordered here, and its
        /// CurrentlySyncingGPIDs list is rebuilt here.
        /// </summary>
        GPConnectorSettings settings;
        int noSeperatorIndex;
        /// <summary>
        /// True from the Edit click until the edit is saved or cancelled. While it is set, the
        /// value list is pre-checked from the existing inner company, the detail boxes are filled
        /// from it, its ID is kept, and it replaces its old entry instead of being added as a new
        /// one.
        /// </summary>
        bool isEditing;

        /// <summary>
        /// This class was created to take the place of the current MultiCompanyConfiguration
        /// user control... it is basically the same except it changes from the current view
        /// (all companies visible at the same time) to a tree view. So we will select the 
        /// dynamics company we are currently "syncing" (because we are selecting from a subset
        /// of the companies that are currently associated with the GO accounts belonging to 
        /// this login) and using one of two options:
        /// 1.) Edit the currently existing inner companies by clicking one of the nodes and
        ///     viewing it's constituants
        /// 2.) Add a new inner company by selecting the sepetators on the left, and at least
        ///     one of them from the right and then clicking the action button (GO!)
        /// </summary>
        public GPMultiCompanyConfiguration2(GPConnectorSettings settings)
        {
            // settings must be assigned first because the two database steps below read connection
            // strings from it.
            this.settings = settings;
            InitializeComponent();
            // The tables have to exist before LoadInnerCompaniesFromDatabase queries them.
            CreateInnerCompanyTablesIfNotExists();
            LoadInnerCompaniesFromDatabase();
            // Both option groups stay disabled until a tree node is selected;
            // tvSyncingCompanies_AfterSelect_1 then enables the group that matches the node type.
            gbMainCompanyOptions.Enabled = false;
            gbInnerCompanyOptions.Enabled = false;
            // panMultiComp and panSetupInnerCompanies both fill the control, so z-order alone
            // decides which one is visible; the tree panel starts on top.
            panMultiComp.BringToFront();
            tvSyncingCompanies.Focus();
        }


        private void CreateInnerCompanyTablesIfNotExists()
        {
            // One connection object is reused for every company. Its connection string is changed
            // only while it is closed, which is why each pass ends with Close.
            using (System.Data.SqlClient.SqlConnection sqlConn = new System.Data.SqlClient.SqlConnection())
            {
                foreach (GPMultiCompany mc in settings.CurrentlySyncingMultiCompanyCompanies)
                {
                    sqlConn.ConnectionString = settings.CompanyConnectionString(mc.TheirCompanyID);
                    sqlConn.Open();

                    // Counts tables with this name in the company database; zero means the table
                    // is missing, and its creation script from application settings is run.
                    string checkForTableExistsQuery = "select count(*) from INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'GO_InnerCompanies'";
                    if (0 == Syvetix.SqlUtils.ExecuteScalarInt(checkForTableExistsQuery, sqlConn))
                    {
                        Syvetix.SqlUtils.ExecuteNonQuery(GP_GOConnector.Properties.Settings.Default.InnerCompaniesSQL, sqlConn);
                    }

                    checkForTableExistsQuery = "select count(*) from INFORMATION_SCHEMA.TABLES where TABLE_NAME = 'GO_InnerCompanyValues'";
                    if (0 == Syvetix.SqlUtils.ExecuteScalarInt(checkForTableExistsQuery, sqlConn))
                    {
                        Syvetix.SqlUtils.ExecuteNonQuery(GP_GOConnector.Properties.Settings.Default.InnerCompanyValues, sqlConn);
                    }

                    sqlConn.Close();
                }
            }
        }


        /// <summary>
        /// For each company, replaces its in-memory inner companies with the active rows of its own
        /// database, then attaches each inner company's grouping values.
        /// </summary>
        private void LoadInnerCompaniesFromDatabase()
        {
            using (System.Data.SqlClient.SqlConnection sqlConn = new System.Data.SqlClient.SqlConnection())
            {
                for (int i = 0; i < settings.CurrentlySyncingMultiCompanyCompanies.Count; i++)
                {
                    GPMultiCompany mc = settings.CurrentlySyncingMultiCompanyCompanies[i];
                    // Clearing first makes a reload replace the list rather than append
                    // duplicates.
                    mc.InnerCompanies.Clear();
                    sqlConn.ConnectionString = settings.CompanyConnectionString(mc.TheirCompanyID);
                    sqlConn.Open();
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", sqlConn);
                    // Only rows with Active = 1 are read, so inner companies deactivated through
                    // the Delete button do not come back.
                    cmd.CommandText = "SELECT * FROM GO_InnerCompanies where [Catalog] = @Catalog and Active = 1";
                    cmd.Parameters.AddWithValue("@Catalog", mc.TheirCompanyID ?? "");

                    using (GSSqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            GPInnerCompany ic = new GPInnerCompany(reader);
                            mc.InnerCompanies.Add(ic);
                        }
                    }

                    // Once the first reader is disposed, the same command is reused for one value
                    // query per inner company; Parameters.Clear drops @Catalog before
                    // @InnerCompanyID is added.
                    for (int j = 0; j < mc.InnerCompanies.Count; j++)
                    {
                        GPInnerCompany ic = mc.InnerCompanies[j];
                        cmd.Parameters.Clear();
                        cmd.CommandText = "SELECT InnerCompanyValue from GO_InnerCompanyValues WHERE InnerCompanyID = @InnerCompanyID";
                        cmd.Parameters.AddWithValue("@InnerCompanyID", ic.TheirCompanyID ?? "");

                        using (GSSqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Values are trimmed as they load, so GroupingValues holds trimmed
                                // codes for the Contains checks in SetSeperatorCheckedListBox and
                                // btnCreateCompany_Click_2.
                                ic.GroupingValues.Add(reader.GetString("InnerCompanyValue").Trim());
                            }
                        }
                    }
                    sqlConn.Close();
                }
            }
        }


        /// <summary>
        /// Fills the checked list with every value of the selected company's separator kind, read
        /// live from its database, and pre-checks the inner company's own values when editing.
        /// </summary>
        private void SetSeperatorCheckedListBox()
        {
            // The lowercased separator name plus the "s" in the format gives the plural; for
            // example, Department becomes "departments".
            lblSetupInstructions.Text = string.Format("Please select the {0}s that you would like this company to be comprised of then click the 'Create Company' button.",
                currentlySelectedMultiCompany.Seperator.ToString().ToLower());
            // The list is emptied on every call, so items never pile up across companies or
            // repeated clicks.
            cklbSeperatorValues.Items.Clear();

            try
            {
                using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(settings.CompanyConnectionString(currentlySelectedMultiCompany.TheirCompanyID)))
                {
                    conn.Open();

                    // Only Department and Location are handled; any other separator leaves the
                    // list empty, which then disables Create Company below.
                    if (currentlySelectedMultiCompany.Seperator == MultiCompanySeperatorOption.Department)
                    {
                        //Get all departments
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", conn);
                        // Reads the department code and description; each row becomes one
                        // Seperater item in the list.
                        cmd.CommandText = "SELECT DEPRTMNT, DSCRIPTN FROM UPR40300";

                        using (GSSqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                Seperater s = new Seperater("Department", reader);
                                bool shouldCheckBox = false; //Default value

                                if (isEditing)
                                {
                                    // When editing, an item is checked if its Code is among the
                                    // inner company's grouping values; otherwise every item starts
                                    // unchecked.
                                    shouldCheckBox = currentlySelectedInnerCompany.GroupingValues.Contains(s.Code);
                                }
                                cklbSeperatorValues.Items.Add(s, shouldCheckBox);
                            }
                        }
                    }
                    else if (currentlySelectedMultiCompany.Seperator == MultiCompanySeperatorOption.Location)
                    {
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", conn);
                        //Get all locations
                        cmd.CommandText = "SELECT LOCATNID, LOCATNNM, ADDRESS1, STATE, CITY, ZIPCODE, PHONE1 FROM SY00600";

                        using (GSSqlDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                Seperater s = new Seperater("Location", reader);
                                bool shouldCheckBox = false; //Default value

                                if (isEditing)
                                {
                                    // Same pre-check rule as for departments: match on Code
                                    // against the edited inner company's values.
                                    shouldCheckBox = currentlySelectedInnerCompany.GroupingValues.Contains(s.Code);
                                }
                                cklbSeperatorValues.Items.Add(s, shouldCheckBox);
                            }
                        }
                    }
                }
                // This sits inside the try, so after a failure the button keeps its previous
                // enabled state.
                btnCreateCompany.Enabled = cklbSeperatorValues.Items.Count > 0;
            }
            catch (Exception e)
            {
                // Errors are only logged; the list keeps whatever items were added before the
                // failure.
                Logger.WriteToLog(string.Format("Error grabbing {0}s", cbSeperatorOptions.SelectedText), e);
            }
        }


        /// <summary>
        /// Blanks all eight detail boxes. It is used when a selection has no location details, and
        /// after a save so the next company starts empty.
        /// </summary>
        private void ClearCompanyInfo()
        {
            tbAddress.Text = "";
            tbCity.Text = "";
            tbEIN.Text = "";
            tbEmail.Text = "";
            tbName.Text = "";
            tbPhone.Text = "";
            tbState.Text = "";
            tbZip.Text = "";
        }


        /// <summary>
        /// Copies the stored details of the inner company into the boxes; it does nothing when no
        /// inner company is selected.
        /// </summary>
        private void FillInnerCompanyInfoBoxes()
        {
            if (currentlySelectedInnerCompany != null)
            {
                tbAddress.Text = currentlySelectedInnerCompany.InnerCompanyAddress;
                tbCity.Text = currentlySelectedInnerCompany.InnerCompanyCity;
                tbEIN.Text = currentlySelectedInnerCompany.InnerCompanyEIN;
                tbEmail.Text = currentlySelectedInnerCompany.InnerCompanyEmail;
                tbName.Text = currentlySelectedInnerCompany.TheirCompanyName;
                tbPhone.Text = currentlySelectedInnerCompany.TheirMainPhoneNumber;
                tbState.Text = currentlySelectedInnerCompany.InnerCompanyState;
                tbZip.Text = currentlySelectedInnerCompany.InnerCompanyZip;
            }
        }


        //**************************************
        //Methods for moving between tab windows
        //**************************************
        private void ShowMultiCompanyPanel()
        {
            // Returns to the tree panel and gives the tree keyboard focus.
            panMultiComp.BringToFront();
            tvSyncingCompanies.Focus();
        }

        /// <summary>
        /// Opens the setup panel at step 1, where values are picked.
        /// </summary>
        private void ShowSetupMultiCompanyPanel()
        {
            panSetupInnerCompanies.BringToFront();
            splitContainer1.BringToFront();
            ShowSetupPanelSetup1State();
        }


        //**************************************
        //Methods for moving between tab windows
        //**************************************
        private void ShowSetupPanelSetup1State()
        {
            // Step 1: the value list and the Create/Cancel options are active, while the details
            // and after-create groups are hidden.
            panSetupInnerCompanies.BringToFront();
            panSeperatorConstituents.BringToFront();
            panCompanyInfo.SendToBack();
            panCreateAnotherOrFinish.SendToBack();
            panSelectInnerCompanyConstituents.BringToFront();
            lblSetupInstructions.Enabled = true;
            cklbSeperatorValues.Enabled = true;
            gbOptions.Visible = true;
            gbOptions.Enabled = true;
            gbCompanyInfo.Visible = false;
            gbAfterCreateOptions.Visible = false;
        }


        private void ShowSetupPanelSetup2State()
        {
            // Step 2: the value list is greyed out but stays visible, so the chosen values can
            // still be seen, and the details group is shown.
            panSetupInnerCompanies.BringToFront();
            panCreateAnotherOrFinish.SendToBack();
            panSelectInnerCompanyConstituents.SendToBack();
            panCompanyInfo.BringToFront();
            lblSetupInstructions.Enabled = false;
            cklbSeperatorValues.Enabled = false;
            gbOptions.Visible = false;
            gbAfterCreateOptions.Visible = false;
            gbCompanyInfo.Visible = true;
            gbCompanyInfo.Enabled = true;

            // When creating, the boxes already hold what btnCreateCompany_Click_2 put there, so
            // they are filled from the inner company only while editing.
            if (isEditing) { FillInnerCompanyInfoBoxes(); }
        }


        private void ShowSetupPanelSetup3State()
        {
            // Step 3: only the Create another / Finish choice is shown. A new inner company is
            // still not in the database at this point.
            panSetupInnerCompanies.BringToFront();
            panSelectInnerCompanyConstituents.SendToBack();
            panCompanyInfo.SendToBack();
            panCreateAnotherOrFinish.BringToFront();
            gbAfterCreateOptions.Visible = true;
            gbAfterCreateOptions.Enabled = true;
            gbOptions.Visible = false;
            gbCompanyInfo.Visible = false;
        }


        /// <summary>
        /// Pass true for a top-level company node and false for an inner company node; exactly one
        /// of the two option groups ends up enabled.
        /// </summary>
        private void SetGroupBoxEnabling(bool isGPMultiClient)
        {
            gbMainCompanyOptions.Enabled = isGPMultiClient;
            gbInnerCompanyOptions.Enabled = !isGPMultiClient;
        }


        /// <summary>
        /// Rebuilds the tree from the settings list, with one root per company and its inner
        /// companies as children; each node's Tag holds its object. The previous selection is found
        /// again with Equals. An inner company match wins over its parent because it is checked
        /// later, and without any match the first root is selected.
        /// </summary>
        public void RefreshTreeView()
        {
            tvSyncingCompanies.Nodes.Clear();
            TreeNode tNodeToSelect = null;
            foreach (GPMultiCompany gpmc in settings.CurrentlySyncingMultiCompanyCompanies)
            {
                TreeNode mcNode = new TreeNode(gpmc.ToString());
                mcNode.Tag = gpmc;
                tvSyncingCompanies.Nodes.Add(mcNode);
                if (currentlySelectedMultiCompany != null && currentlySelectedMultiCompany.Equals(gpmc)) tNodeToSelect = mcNode;

                foreach (GPInnerCompany gpc in gpmc.InnerCompanies)
                {
                    TreeNode icNode = new TreeNode(gpc.ToString());
                    // The tooltip shows the inner company's grouping values as produced by
                    // GroupingValuesSql.
                    icNode.ToolTipText = gpc.GroupingValuesSql();
                    icNode.Tag = gpc;
                    // Adds the child under mcNode, which was just appended to the root collection.
                    tvSyncingCompanies.Nodes[tvSyncingCompanies.Nodes.IndexOf(mcNode)].Nodes.Add(icNode);
                    if (currentlySelectedInnerCompany != null && currentlySelectedInnerCompany.Equals(gpc)) tNodeToSelect = icNode;
                }
            }
            tvSyncingCompanies.ExpandAll();
            // Setting SelectedNode raises AfterSelect, so this also refreshes
            // currentlySelectedMultiCompany and the group enabling.
            if (tNodeToSelect != null) tvSyncingCompanies.SelectedNode = tNodeToSelect;
            else if (tvSyncingCompanies.Nodes.Count > 0) tvSyncingCompanies.SelectedNode = tvSyncingCompanies.Nodes[0];
            tvSyncingCompanies.Focus();
        }


        //****************
        //Events
        //****************

        private void GPMultiCompanyConfiguration2_Load(object sender, EventArgs e)
        {
            // Fills the tree once the control loads; the constructor has already loaded the data.
            RefreshTreeView();
        }

        private void cklbSeperatorValues_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void panSetupInnerCompanies_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Used when nothing is selected in the tree.
        /// </summary>
        private void DisablePanel1GroupBoxes()
        {
            gbInnerCompanyOptions.Enabled = false;
            gbMainCompanyOptions.Enabled = false;
        }


        /// <summary>
        /// Records what the user picked; the type of the node's Tag tells a company apart from an
        /// inner company.
        /// </summary>
        private void tvSyncingCompanies_AfterSelect_1(object sender, TreeViewEventArgs e)
        {
            if (tvSyncingCompanies.SelectedNode != null)
            {
                TreeNode n = tvSyncingCompanies.SelectedNode;
                if (n.Tag is GPMultiCompany)
                {
                    SetGroupBoxEnabling(true);
                    currentlySelectedMultiCompany = (GPMultiCompany)n.Tag;
                    // The enum value is used directly as the combo index, so the enum order must
                    // match the items: blank, Employee Department, Employee Location.
                    cbSeperatorOptions.SelectedIndex = (int)currentlySelectedMultiCompany.Seperator;
                }

                else if (n.Tag is GPInnerCompany)
                {
                    SetGroupBoxEnabling(false);
                    currentlySelectedInnerCompany = (GPInnerCompany)n.Tag;
                    TreeNode parent = n.Parent;
                    // RefreshTreeView always places an inner company node directly under its
                    // company node, so the parent's Tag is the owning company.
                    currentlySelectedMultiCompany = (GPMultiCompany)parent.Tag;
                    // The company's separator is taken from the inner company's stored string; any
                    // value other than "Department" counts as Location.
                    currentlySelectedMultiCompany.Seperator = currentlySelectedInnerCompany.Seperater == "Department" ?
                        MultiCompanySeperatorOption.Department : MultiCompanySeperatorOption.Location;
                }
            }
            else
            {
                DisablePanel1GroupBoxes();
            }
        }

        private void btnSeperateCompany_Click_1(object sender, EventArgs e)
        {
            // Index 0 is the blank item and -1 means nothing is selected; both are rejected.
            if (cbSeperatorOptions.SelectedIndex < 1)
            {
                VisualUtils.ShowInfo("Please select a company separator option.", "No Separator Selected");
                return;
            }

            // If they have not already selected a company to create children from return
            if (currentlySelectedMultiCompany == null)
            {
                VisualUtils.ShowInfo("Please select a company from the left to perform this action on.", "No Company Selected");
                return;
            }

            switch (cbSeperatorOptions.SelectedIndex)
            {
                // A company may use only one separator kind. If it already has inner companies
                // under the other kind, the request is refused. For example, a company with
                // location-based inner companies plus the Employee Department choice gives the
                // message and returns, leaving Seperator unchanged.
                case 1:
                    //This will only occur if it has been previously created and someome somewhow has
                    //selected this company and tried to create from it
                    if (currentlySelectedMultiCompany.InnerCompanies.Count > 0 &&
                        currentlySelectedMultiCompany.Seperator != MultiCompanySeperatorOption.Department)
                    {
                        VisualUtils.ShowInfo("You are trying to create an child company using department" +
                            " however you have already created an child company using a different separator" +
                            " option. This is not allowed. Your separator option must remain consistent.",
                            "Invalid Selection");
                        return;
                    }
                    currentlySelectedMultiCompany.Seperator = MultiCompanySeperatorOption.Department;
                    break;
                case 2:
                    //This will only occur if it has been previously created and someome somewhow has
                    //selected this company and tried to create from it
                    if (currentlySelectedMultiCompany.InnerCompanies.Count > 0 &&
                        currentlySelectedMultiCompany.Seperator != MultiCompanySeperatorOption.Location)
                    {
                        VisualUtils.ShowInfo("You are trying to create an child company using location" +
                            " however you have already created an child company using a different separator" +
                            " option. This is not allowed. Your separator option must remain consistent.",
                            "Invalid Selection");
                        return;
                    }
                    currentlySelectedMultiCompany.Seperator = MultiCompanySeperatorOption.Location;
                    break;
            }
            // The separator must be set before the list loads, because SetSeperatorCheckedListBox
            // queries by it.
            SetSeperatorCheckedListBox();
            ShowSetupMultiCompanyPanel();
        }

        private void btnEditInnerCompany_Click(object sender, EventArgs e)
        {
            // Edit skips step 1 and opens step 2 directly, with the value list loaded and
            // pre-checked but disabled; the inner company comes from the last tree selection.
            isEditing = true;
            SetSeperatorCheckedListBox();
            ShowSetupPanelSetup2State();
        }

        private void btnDeleteInnerCompany_Click_1(object sender, EventArgs e)
        {
            TreeNode n = tvSyncingCompanies.SelectedNode;

            if (n == null) { return; }

            if (n.Tag is GPInnerCompany)
            {
                GPInnerCompany gpic = (GPInnerCompany)n.Tag;
                // Only the inner company record is affected; the message tells the user that any
                // online workspace remains.
                DialogResult dr = MessageBox.Show(string.Format("You are about to delete the selected company ({0})." +
                    " This will not delete any Syvetix Online workspace that may exist. Do you want to proceed?", gpic.TheirCompanyName),
                    "Delete this?", MessageBoxButtons.YesNo);

                if (dr == DialogResult.Yes)
                {
                    TreeNode parent = n.Parent;
                    GPMultiCompany gpmc = (GPMultiCompany)parent.Tag;
                    // Memory is updated first: the inner company leaves its parent's list, and the
                    // parent is moved to the end of the settings list by removing and re-adding
                    // it.
                    gpmc.InnerCompanies.Remove(gpic);
                    settings.CurrentlySyncingMultiCompanyCompanies.Remove(gpmc);
                    settings.CurrentlySyncingMultiCompanyCompanies.Add(gpmc);
                    // The row is deactivated in the database named by the inner company's
                    // Database, which Save sets to its company's ID. Since Load reads only active
                    // rows, it stays gone after a reload.
                    using (System.Data.SqlClient.SqlConnection sqlConn = new System.Data.SqlClient.SqlConnection(settings.CompanyConnectionString(gpic.Database)))
                    {
                        sqlConn.Open();
                        GPInnerCompany.DeativateInnerCompany(gpic, sqlConn);
                    }
                    // The deleted inner company no longer has a node, so the refresh selects its
                    // parent company's node.
                    RefreshTreeView();
                }
            }
        }

        /// <summary>
        /// Moves from step 1 to step 2 by building a new, unsaved inner company from the checked
        /// values and prefilling the details.
        /// </summary>
        private void btnCreateCompany_Click_2(object sender, EventArgs e)
        {
            // If there are no checked items give the user a warning. Users should 
            // never see this because the button is disabled if there are no items.
            if (cklbSeperatorValues.CheckedItems.Count == 0)
            {
                MessageBox.Show(string.Format("Please select the {0}s that you would like to include in this company.",
                    currentlySelectedMultiCompany.Seperator.ToString().ToLower()));
                return;
            }

            // Next instantiate a new GP Inner Company   
            GPInnerCompany gpc = new GPInnerCompany();

            // Create a boolean that will be flipped to indicate if the 
            // company info has been filled yet
            bool infoFilled = false;

            // For each selected value...
            foreach (object o in cklbSeperatorValues.CheckedItems)
            {
                // The checked items are the Seperater objects added by SetSeperatorCheckedListBox.
                Seperater selectedValue = (Seperater)o;

                // Loop through and look through all other companies that are syncing...
                // (There is the possibility that this selected value has already been
                // chosen for a different inner company and if so we need to let the 
                // user know and not let them add this value)
                foreach (GPInnerCompany gpc2 in currentlySelectedMultiCompany.InnerCompanies)
                {
                    // Each value may belong to only one inner company of this company. One clash
                    // aborts the whole creation and nothing is kept. For example, department ACCT
                    // already in inner company B gives a message naming B, and the user stays on
                    // step 1.
                    if (gpc2.GroupingValues.Contains(selectedValue.Code))
                    {
                        MessageBox.Show(string.Format("This {0} ({1}) cannot be added to this company because it is already a part of a different company ({2}).", gpc2.Seperater.ToLower(), o.ToString(), gpc2.TheirCompanyName), "Cannot add value");
                        return;
                    }
                }

                // Now if there is a location set
                if (selectedValue.LocationInfo != null && infoFilled == false)
                {
                    // Details come from the first checked item that has LocationInfo; infoFilled
                    // stops later items from overwriting them.
                    tbAddress.Text = selectedValue.LocationInfo.Address;
                    tbCity.Text = selectedValue.LocationInfo.City;
                    tbName.Text = selectedValue.Description;
                    tbState.Text = selectedValue.LocationInfo.State;
                    tbZip.Text = selectedValue.LocationInfo.Zip;
                    tbPhone.Text = selectedValue.LocationInfo.Phone;
                    infoFilled = true;
                }
                else if (!infoFilled)
                {
                    // Until such an item is found the boxes are blanked, so leftovers from a
                    // previous company are not carried over.
                    ClearCompanyInfo();
                }
                gpc.GroupingValues.Add(selectedValue.Code);
            }

            // Save this inner company to the temp 
            currentlySelectedInnerCompany = gpc;

            // Finally go to step 2
            ShowSetupPanelSetup2State();
        }

        /// <summary>
        /// Cancel on step 1 restores the step 1 layout and returns to the tree; nothing has been
        /// stored yet.
        /// </summary>
        private void btnCancel_Click_2(object sender, EventArgs e)
        {
            ShowSetupPanelSetup1State();
            ShowMultiCompanyPanel();
        }

        private void btnCancelInfo_Click_2(object sender, EventArgs e)
        {
            // Cancel on step 2 goes back to step 1 when creating and keeps the checked values.
            // When editing, it clears isEditing and returns to the tree without changing the inner
            // company.
            ShowSetupPanelSetup1State();
            if (isEditing)
            {
                isEditing = false;
                ShowMultiCompanyPanel();
            }
        }

        /// <summary>
        /// Validates the details, copies them into currentlySelectedInnerCompany, and then either
        /// persists an edit at once or moves a new company on to step 3.
        /// </summary>
        private void btnSave_Click_2(object sender, EventArgs e)
        {
            // Error checking for blanks goes here
            if (tbName.Text.Trim().Length == 0)
            {
                // Fields are checked in a fixed order and only the first blank one is reported;
                // City is the only box that may be left empty.
                MessageBox.Show("Please enter a company name.", "No Company Name");
                return;
            }
            if (tbEmail.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a company email.", "No Company Email");
                return;
            }
            if (tbAddress.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a company address.", "No Company Address");
                return;
            }
            if (tbEIN.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a company EIN.", "No Company EIN");
                return;
            }
            if (tbPhone.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter a company phone number", "No Company Phone Number");
                return;
            }
            if (tbState.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter the state abbreviation for the company address", "No Company State");
                return;
            }
            if (tbZip.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter the zip code for the company address", "No Zip Code");
                return;
            }

            //Fill all the company with all the user information
            currentlySelectedInnerCompany.Database = currentlySelectedMultiCompany.TheirCompanyID;
            // The separator string written here mirrors the mapping in
            // tvSyncingCompanies_AfterSelect_1.
            currentlySelectedInnerCompany.Seperater = currentlySelectedMultiCompany.Seperator == MultiCompanySeperatorOption.Department ?
                "Department" : "Location";

            // A new ID is generated only for new companies; an edit keeps the ID that links the
            // row to its values.
            if (!isEditing)
                currentlySelectedInnerCompany.TheirCompanyID = GetNewInnerCompanyID(currentlySelectedMultiCompany.TheirCompanyID);

            currentlySelectedInnerCompany.TheirCompanyName = tbName.Text.Trim();
            currentlySelectedInnerCompany.InnerCompanyEmail = tbEmail.Text.Trim();
            currentlySelectedInnerCompany.InnerCompanyEIN = tbEIN.Text.Trim();
            currentlySelectedInnerCompany.InnerCompanyAddress = tbAddress.Text.Trim();
            currentlySelectedInnerCompany.InnerCompanyCity = tbCity.Text.Trim();
            currentlySelectedInnerCompany.InnerCompanyState = tbState.Text.Trim();
            currentlySelectedInnerCompany.InnerCompanyZip = tbZip.Text.Trim();
            currentlySelectedInnerCompany.TheirMainPhoneNumber = tbPhone.Text.Trim();

            //User has saved his info so clear all the company info textboxes
            ClearCompanyInfo();

            // An edit is written to the database immediately. A new company waits until Create
            // another or Finish on step 3 calls AddCurrentlySelectedMultiCompany.
            if (isEditing)
            {
                AddCurrentlySelectedMultiCompany();
                RefreshTreeView();
                ShowMultiCompanyPanel();
            }
            else
                ShowSetupPanelSetup3State();
        }


        /// <summary>
        /// Builds the ID as the company ID, an underscore and a number. For example, catalog ABC
        /// with no rows gives ABC_1; if it has rows and the largest Id in the whole table is 7, the
        /// result is ABC_8, because MAX(Id) is not filtered by catalog.
        /// </summary>
        private string GetNewInnerCompanyID(string multiCompanyID)
        {
            using (System.Data.SqlClient.SqlConnection sqlConn = new System.Data.SqlClient.SqlConnection(settings.CompanyConnectionString(multiCompanyID)))
            {
                sqlConn.Open();

                int currentID = 1;
                int catalogCount;
                using (System.Data.SqlClient.SqlCommand countCmd = new System.Data.SqlClient.SqlCommand("SELECT count(*) from GO_InnerCompanies WHERE Catalog = @Catalog", sqlConn))
                {
                    countCmd.Parameters.AddWithValue("@Catalog", multiCompanyID ?? "");
                    catalogCount = Convert.ToInt32(countCmd.ExecuteScalar());
                }
                if (catalogCount > 0)
                {
                    currentID = Syvetix.SqlUtils.ExecuteScalarInt("Select MAX(Id) from GO_InnerCompanies", sqlConn) + 1;
                }
                return string.Format("{0}_{1}", multiCompanyID, currentID);
            }
        }


        private void btnCreateAnotherCompany_Click_3(object sender, EventArgs e)
        {
            // Persists the inner company just created and shows it in the tree before the next one
            // is started.
            AddCurrentlySelectedMultiCompany();
            RefreshTreeView();

            // Uncheck all of the selections so we can check for any new ones
            foreach (int i in new System.Collections.ArrayList(cklbSeperatorValues.CheckedIndices))
            {
                // CheckedIndices is first copied into an ArrayList, because unchecking an item
                // changes that collection while it is being enumerated.
                cklbSeperatorValues.SetItemChecked(i, false);
            }

            // The list keeps its items; any value now owned by the new inner company is rejected
            // by the clash check if checked again.
            ShowSetupPanelSetup1State();
        }


        /// <summary>
        /// Merges currentlySelectedInnerCompany into its company, rebuilds the sync ID list and
        /// writes everything to the database.
        /// </summary>
        private void AddCurrentlySelectedMultiCompany()
        {
            if (isEditing)
            {
                // When editing, the old entry is removed before the add so the edited inner
                // company is not listed twice; the edited company ends up at the end of the list.
                currentlySelectedMultiCompany.InnerCompanies.Remove(currentlySelectedInnerCompany);
                isEditing = false;
            }
            currentlySelectedMultiCompany.InnerCompanies.Add(currentlySelectedInnerCompany);
            // Removing and re-adding moves the company to the end of the settings list.
            settings.CurrentlySyncingMultiCompanyCompanies.Remove(currentlySelectedMultiCompany);
            settings.CurrentlySyncingMultiCompanyCompanies.Add(currentlySelectedMultiCompany);
            // CurrentlySyncingGPIDs is rebuilt from scratch: a company with inner companies is
            // represented by each of them, and a company without any by itself. For example,
            // company A with A_1 and A_2 plus company B with none gives A_1, A_2, B.
            settings.CurrentlySyncingGPIDs.Clear();
            foreach (GPMultiCompany mc in settings.CurrentlySyncingMultiCompanyCompanies)
            {
                if (mc.HasInnerCompanies)
                {
                    foreach (GPInnerCompany ic in mc.InnerCompanies)
                    {
                        settings.CurrentlySyncingGPIDs.Add(ic);
                    }
                }
                else
                {
                    settings.CurrentlySyncingGPIDs.Add(mc);
                }
            }

            //Commit the changes to the database
            SaveInnerCompaniesToDatabase();
        }


        /// <summary>
        /// Writes every inner company of every company that has any; companies without inner
        /// companies are skipped.
        /// </summary>
        private void SaveInnerCompaniesToDatabase()
        {
            using (System.Data.SqlClient.SqlConnection sqlConn = new System.Data.SqlClient.SqlConnection())
            {
                foreach (GPMultiCompany mc in settings.CurrentlySyncingMultiCompanyCompanies)
                {
                    if (mc.HasInnerCompanies)
                    {
                        // Reusing one connection depends on the Close at the end of each pass,
                        // before the connection string changes.
                        sqlConn.ConnectionString = settings.CompanyConnectionString(mc.TheirCompanyID);
                        sqlConn.Open();

                        foreach (GPInnerCompany ic in mc.InnerCompanies)
                        {
                            bool isNew;
                            using (System.Data.SqlClient.SqlCommand countCmd = new System.Data.SqlClient.SqlCommand("Select count(*) from GO_InnerCompanies where InnerCompanyID = @InnerCompanyID", sqlConn))
                            {
                                countCmd.Parameters.AddWithValue("@InnerCompanyID", ic.TheirCompanyID ?? "");
                                // Existence is decided by InnerCompanyID: a missing row is
                                // inserted as active, and an existing row is updated without
                                // touching Active.
                                isNew = 0 == Convert.ToInt32(countCmd.ExecuteScalar());
                            }
                            System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("", sqlConn);
                            try
                            {
                                //See if this inner company already exists or not
                                if (isNew)
                                {
                                    cmd.CommandText = "INSERT INTO GO_InnerCompanies (InnerCompanyID, Active, CompanyName, Catalog, Seperator, PhoneNumber, EIN, Address, Email, City, State, Zip) VALUES (@InnerCompanyID, 1, @CompanyName, @Catalog, @Seperator, @PhoneNumber, @EIN, @Address, @Email, @City, @State, @Zip)";
                                }
                                else
                                {
                                    cmd.CommandText = "UPDATE GO_InnerCompanies set CompanyName = @CompanyName, Catalog = @Catalog, Seperator = @Seperator, PhoneNumber = @PhoneNumber, EIN = @EIN, Address = @Address, Email = @Email, City = @City, State = @State, Zip = @Zip WHERE InnerCompanyID = @InnerCompanyID";
                                }

                                //Update/Insert properties
                                cmd.Parameters.AddWithValue("@InnerCompanyID", ic.TheirCompanyID);
                                cmd.Parameters.AddWithValue("@CompanyName", ic.TheirCompanyName);
                                cmd.Parameters.AddWithValue("@Catalog", ic.Database);
                                cmd.Parameters.AddWithValue("@Seperator", ic.Seperater);
                                cmd.Parameters.AddWithValue("@PhoneNumber", ic.TheirMainPhoneNumber);
                                cmd.Parameters.AddWithValue("@EIN", ic.InnerCompanyEIN);
                                cmd.Parameters.AddWithValue("@Address", ic.InnerCompanyAddress);
                                cmd.Parameters.AddWithValue("@Email", ic.InnerCompanyEmail);
                                cmd.Parameters.AddWithValue("@City", ic.InnerCompanyCity);
                                cmd.Parameters.AddWithValue("@State", ic.InnerCompanyState);
                                cmd.Parameters.AddWithValue("@Zip", ic.InnerCompanyZip);
                                cmd.ExecuteNonQuery();

                                // Grouping values are replaced as a whole: every stored row for
                                // the ID is deleted, then one row is inserted per value.
                                cmd.Parameters.Clear();
                                cmd.CommandText = "DELETE FROM GO_InnerCompanyValues where InnerCompanyID = @InnerCompanyID";
                                cmd.Parameters.AddWithValue("@InnerCompanyID", ic.TheirCompanyID);
                                cmd.ExecuteNonQuery();

                                cmd.CommandText = "INSERT INTO GO_InnerCompanyValues(InnerCompanyID, InnerCompanyValue) VALUES (@InnerCompanyID, @InnerCompanyValue)";
                                // The value parameter is added once and only its Value changes for
                                // each insert; an inner company with no values ends up with none
                                // stored.
                                cmd.Parameters.AddWithValue("@InnerCompanyValue", "");
                                foreach (string s in ic.GroupingValues)
                                {
                                    cmd.Parameters["@InnerCompanyValue"].Value = s;
                                    cmd.ExecuteNonQuery();
                                }
                            }
                            finally
                            {
                                if (cmd != null)
                                    cmd.Dispose();
                            }
                        }

                        sqlConn.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Finish on step 3 persists the new inner company, refreshes the tree and returns to it.
        /// </summary>
        private void btnFinish_Click_3(object sender, EventArgs e)
        {
            AddCurrentlySelectedMultiCompany();
            RefreshTreeView();
            ShowMultiCompanyPanel();
        }

        private void llTruncateSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Logger.WriteToLog("Truncate Support button has been selected");

            // At least one company is required, because the truncate screen is opened with the
            // first entry's connection string.
            if (settings.CurrentlySyncingMultiCompanyCompanies.Count == 0)
            {
                MessageBox.Show("Please select a Dynamics company to sync using the previous wizard page.",
                    "No Company Selected");
                return;
            }

            // Resets CurrentlySyncingGPIDs to the top-level companies only, so inner company
            // entries placed there by AddCurrentlySelectedMultiCompany are gone until it runs
            // again.
            settings.CurrentlySyncingGPIDs.Clear();
            foreach (GPMultiCompany mc in settings.CurrentlySyncingMultiCompanyCompanies)
            {
                settings.CurrentlySyncingGPIDs.Add(mc);
            }

            TruncateScreen t;
            try
            {
                t = new TruncateScreen(this.settings.CurrentlySyncingGPIDs, this.settings.CompanyConnectionString(this.settings.CurrentlySyncingGPIDs[0].TheirCompanyID), settings.Server);
                t.Show();
            }
            catch (Exception ex)
            {
                // A failure to open the screen is logged, not shown to the user.
                Syvetix.GSUtils.Logger.WriteToLog("Error Opening Trucate Screen", ex);
            }
        }

        private void llSqlSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opens the SQL runner against the DYNAMICS database with the stored server and
                // login; failures are only logged.
                SqlRunner sr = new SqlRunner(settings.Server, "DYNAMICS", settings.Username, settings.Password, settings.DynamicsConnectionString);
                sr.Show();
            }
            catch (Exception ex)
            {
                Syvetix.GSUtils.Logger.WriteToLog("Error Running Sql Runner", ex);
            }
        }
    }
}
