/*
 * Lists the Dynamics GP company databases that have a given table, shows each company's facilities
 * as a checked list, and keeps the user's ticked facilities in the shared settings object. The
 * constructor fills the company combo box, and filling the facility list queries GP once per
 * company and then serves that company from a cache. Ticks are stored per company in a dictionary,
 * and each change rewrites settings.CurrentlySyncingGPIDs from all companies together. The
 * isSettingUp flag stops the first automatic combo box selection from loading the facility list a
 * second time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;
using IGOConnector;
using Syvetix.GSUtils;
using System.Linq;

namespace GP_GOConnector
{
    public partial class BinaryStreamConfiguration1 : UserControl
    {
        /// <summary>
        /// The company whose facilities are on screen; the tick handler files the checked items
        /// under this key.
        /// </summary>
        private GP_BS_CompanyInfo currentlySelectedGPCompany;
        private GPConnectorSettings settings;
        private bool nonsyncing;

        #region Properties

        /// <summary>
        /// Scratch list reused for each GP query: it is cleared before reading and copied into the
        /// cache afterwards, so the cached lists don't change on later queries.
        /// </summary>
        List<GPBinaryStreamFacility> binaryStreamFacilityIds = new List<GPBinaryStreamFacility>();

        /// <summary>
        /// Holding place for each company database with its list of syncing facilities
        /// </summary>
        Dictionary<GP_BS_CompanyInfo, List<GPBinaryStreamFacility>> SyncingFacilitiesPerCompany = new Dictionary<GP_BS_CompanyInfo, List<GPBinaryStreamFacility>>();

        /// <summary>
        /// Holding place for each company database with its list of facilities
        /// </summary>
        Dictionary<GP_BS_CompanyInfo, List<GPBinaryStreamFacility>> GPFacilityCache = new Dictionary<GP_BS_CompanyInfo, List<GPBinaryStreamFacility>>();

        /// <summary>
        /// Returns a list of all the objects which the user has checked as syncing
        /// </summary>
        private List<GPBinaryStreamFacility> SyncingFacilities
        {
            // Builds a new flattened list on each access, in dictionary enumeration order. Before
            // anything is ticked it holds the saved facilities of the listed companies.
            get
            {
                List<GPBinaryStreamFacility> syncingFacilities = new List<GPBinaryStreamFacility>();

                foreach( GP_BS_CompanyInfo key in SyncingFacilitiesPerCompany.Keys )
                {
                    syncingFacilities.AddRange( SyncingFacilitiesPerCompany[key] );
                }

                return syncingFacilities;
            }
        }
        #endregion

        /// <summary>
        /// LoadGPDatabases runs before the conversion check, so each company's saved facilities are
        /// already copied into SyncingFacilitiesPerCompany when any old-style IDs are cleared.
        /// </summary>
        public BinaryStreamConfiguration1( GPConnectorSettings settings )
        {
            this.settings = settings;

            InitializeComponent();
            LoadGPDatabases();
            // this is an actual conversion
            if( settings.CurrentlySyncingGPIDs.Count > 0 && !( settings.CurrentlySyncingGPIDs[0] is GPBinaryStreamFacility ) )
            {
                settings.CurrentlySyncingGPIDs.Clear();
            }
        }

        /// <summary>
        /// Determines which Dynamics Databases the user has access to for this Sync Product.
        /// </summary>
        private void LoadGPDatabases()
        {
            cmbDatabases.Items.Clear();

            // loop through the other databases and read the cmpany names
            using( var dynamicsConnection = new SqlConnection( settings.DynamicsConnectionString ) )
            {
                dynamicsConnection.Open();

                // One row per company, ordered by database ID; each row needs its own connection
                // to that company database.
                SqlCommand companiesCmd = new SqlCommand( "select INTERID, CMPNYNAM, CMPANYID, PHONE1, ADRCNTCT, TAXREGTN from SY01500 order by INTERID", dynamicsConnection );
                using( Syvetix.GSSqlDataReader companyReader = companiesCmd.ExecuteReader() )
                {
                    while( companyReader.Read() )
                    {
                        try
                        {
                            using( var checkForSRMaintenanceTable = new SqlConnection( settings.CompanyConnectionString( companyReader.GetString( "INTERID" ) ) ) )
                            {
                                checkForSRMaintenanceTable.Open();
                                // Companies without this table are skipped; the continue also
                                // disposes the company connection before moving to the next row.
                                if( Syvetix.SqlUtils.ExecuteScalarInt( "SELECT COUNT(*) FROM sysobjects WHERE name LIKE 'B3980108'", checkForSRMaintenanceTable ) == 0 )
                                {
                                    continue;
                                }
                            }

                            {
                                GP_BS_CompanyInfo info = new GP_BS_CompanyInfo()
                                    {
                                        Database = companyReader.GetString( "INTERID" ),
                                        CompanyID = companyReader.GetShort( "CMPANYID" ),
                                        Name = companyReader.GetString( "CMPNYNAM" ),
                                        Phone = companyReader.GetString( "PHONE1" ),
                                        Email = companyReader.GetString( "ADRCNTCT" ),
                                    };
                                cmbDatabases.Items.Add( info );
                                // Starts from the saved facilities of this company, so ticking in
                                // another company keeps them.
                                SyncingFacilitiesPerCompany[info] = settings.CurrentlySyncingGPIDs.OfType<GPBinaryStreamFacility>().Where( f => f.Database == info.Database ).ToList();
                            }
                        }
                        catch( Exception ex )
                        {
                            // A failure for one company is logged with its database ID, and the
                            // loop goes on to the next row, leaving that company out of the combo
                            // box.
                            Syvetix.GSUtils.Logger.WriteToLog( string.Format( "Error gathering company database ({0}) for Binary Stream integration", companyReader.GetString( "INTERID" ) ), ex );
                        }
                    }
                }
            }

            if( cmbDatabases.Items.Count == 0 )
            {
                // With no companies the facility list stays empty, and the Load handler tries
                // again.
                MessageBox.Show( "There were no Dynamics GP Companies found. Please try to reconnect to your Dynamics server by verifying your log-in credentials on the previous screen. If you continue to experience this problem, please contact Syvetix Support at:\r\n\r\nsupport@support.example\r\n555.010.0100",
                    "No GP Companies Found" );
            }
            else
            {
                FillFacilities();
            }
        }


        /// <summary>
        /// Determines all the Facilities in GP for the currently selected GL segment.
        /// Displays all of these facilities to the user.
        /// </summary>
        private void FillFacilities()
        {
            // The list is cleared and refilled for one company at a time.
            clbBSCompanies.Items.Clear();

            cmbDatabases.Focus();
            currentlySelectedGPCompany = ( GP_BS_CompanyInfo )cmbDatabases.SelectedItem;

            if( currentlySelectedGPCompany == null )
            {
                if( cmbDatabases.Items.Count > 0 )
                {
                    currentlySelectedGPCompany = ( GP_BS_CompanyInfo )cmbDatabases.Items[0];
                    // Setting the index raises cmbDatabases_SelectedIndexChanged at once; with
                    // isSettingUp still true it just clears the flag, so FillFacilities is not
                    // re-entered.
                    cmbDatabases.SelectedIndex = 0;
                }
                else
                {
                    return;
                }
            }

            // if facility info for this company has already been gathered use it to save time
            if( GPFacilityCache.ContainsKey( currentlySelectedGPCompany ) )
            {
                foreach( GPBinaryStreamFacility key in GPFacilityCache[currentlySelectedGPCompany] )
                {
                    // On a cache hit, the tick state comes from the saved settings, compared with
                    // the facility type's equality.
                    clbBSCompanies.Items.Add( key, settings.CurrentlySyncingGPIDs.Contains( key ) );
                }
            }
            else
            {
                // otherwise gather it from GP 

                string database = currentlySelectedGPCompany.Database;

                using( var conn = new SqlConnection( settings.CompanyConnectionString( database ) ) )
                {
                    conn.Open();

                    // One command object is reused for both queries by replacing its text.
                    SqlCommand cmd = new SqlCommand( "", conn );

                    #region get Segment

                    cmd.CommandText = "SELECT BSSI_Facility_Segment from B3900100";
                    string segment = Syvetix.SqlUtils.ExecuteScalarString( cmd );

                    int segmentNumber = 0;
                    bool isNumber = false;

                    // we need to parse the number from the format of segment since it can contain chars... <number> - <char>
                    var parts = segment.Split( " ".ToCharArray() );
                    if( parts.Length > 0 )
                    {
                        isNumber = int.TryParse( parts[0], out segmentNumber );
                    }

                    #endregion

                    #region get facility

                    cmd.CommandText = "select ad.BSSI_Facility_ID, g.DSCRIPTN as CompanyName, ADDRESS1, ADDRESS2, CITY, STATE, ZIPCODE, COUNTY from B3900400 ad "
						+ "inner join GL40200 g on g.SGMNTID = rtrim(ad.BSSI_Facility_ID)";
                    if( isNumber )
                    {
                        // The filter joins the condition of the GL40200 join, so rows of other
                        // segments drop out of the inner join.
                        cmd.CommandText += " and sgmtnumb = " + segmentNumber;
                    }
                    // The left join keeps facilities that have no matching location row.
                    cmd.CommandText += " left join SY00600 loc on loc.LOCATNID = ad.PRBTADCD and loc.CMPANYID = " + currentlySelectedGPCompany.CompanyID;

                    binaryStreamFacilityIds.Clear();

                    using( Syvetix.GSSqlDataReader reader = cmd.ExecuteReader() )
                    {
                        while( reader.Read() )
                        {
                            // The ID is trimmed so it matches the rtrim used in the join.
                            string facilityID = reader.GetString( "BSSI_Facility_ID" ).Trim();

                            GPBinaryStreamFacility gpbs = new GPBinaryStreamFacility(
                                facilityID,
                                reader.GetString( "CompanyName" ),
                                currentlySelectedGPCompany.Phone,
                                currentlySelectedGPCompany.Database,
                                reader.GetString( "ADDRESS1" ).Trim(),
                                reader.GetString( "CITY" ).Trim(),
                                reader.GetString( "STATE" ).Trim(),
                                reader.GetString( "ZIPCODE" ).Trim(),
                                reader.GetString( "COUNTY" ).Trim(),
                                currentlySelectedGPCompany.Email );

                            // Contains uses the facility type's equality, so rows that compare
                            // equal, such as repeats from the joins, are listed and stored only
                            // once.
                            if( !binaryStreamFacilityIds.Contains( gpbs ) )
                            {
                                binaryStreamFacilityIds.Add( gpbs );
                                clbBSCompanies.Items.Add( gpbs, settings.CurrentlySyncingGPIDs.Contains( gpbs ) );
                            }
                        }
                    }
                    // The cache gets a copy, so clearing binaryStreamFacilityIds on the next fetch
                    // leaves it intact.
                    GPFacilityCache[currentlySelectedGPCompany] = new List<GPBinaryStreamFacility>( binaryStreamFacilityIds );

                    #endregion
                }
            }

            // This clears the flag when the combo box already had a selection and no index change
            // was raised above.
            if( isSettingUp )
            {
                isSettingUp = false;
            }
        }

        private void BinaryStreamConfiguration1_Load( object sender, EventArgs e )
        {
            // This retries only when the constructor found no companies, so the no-companies
            // message can appear again.
            if( cmbDatabases.Items.Count == 0 )
            {
                LoadGPDatabases();
            }
        }

        private void clbBSCompanies_SelectedIndexChanged( object sender, EventArgs e )
        {
            // The tick handler can run before any company is remembered; it falls back to the
            // combo box and does nothing if that is empty too.
            if( currentlySelectedGPCompany == null )
            {
                currentlySelectedGPCompany = ( GP_BS_CompanyInfo )cmbDatabases.SelectedItem;
                if( currentlySelectedGPCompany == null )
                    return;
            }

            // add the checked items that are from the currently select GP company database
            // remove existing items that correspond to this GP company database
            if( SyncingFacilitiesPerCompany.ContainsKey( currentlySelectedGPCompany ) )
            {
                // This replaces the company's list with what is ticked now, so unticked facilities
                // drop out while other companies' lists are kept.
                SyncingFacilitiesPerCompany[currentlySelectedGPCompany] = clbBSCompanies.CheckedItems.OfType<GPBinaryStreamFacility>().ToList();
            }
            else
            {
                SyncingFacilitiesPerCompany.Add( currentlySelectedGPCompany, clbBSCompanies.CheckedItems.OfType<GPBinaryStreamFacility>().ToList() );
            }

            // The settings list is rebuilt from every company, keeping only the entries of type
            // TheirCompany.
            settings.CurrentlySyncingGPIDs = SyncingFacilities.OfType<TheirCompany>().ToList();
        }

        private void cmbDatabases_SelectedIndexChanged( object sender, EventArgs e )
        {
            // This stores the new company before the isSettingUp check, so the early return still
            // leaves it current.
            currentlySelectedGPCompany = ( GP_BS_CompanyInfo )cmbDatabases.SelectedItem;

            if( currentlySelectedGPCompany == null )
            {
                return;
            }

            // The first selection, made inside FillFacilities, only clears the flag; later user
            // selections reload the list.
            if( isSettingUp )
            {
                isSettingUp = false;
                return;
            }

            FillFacilities();
        }
    }

    /// <summary>
    /// Company database information used by the Binary Stream configuration
    /// </summary>
    public class GP_BS_CompanyInfo
    {
        public string Database;
        public short CompanyID;
        public string Name;
        public string Phone;
        public string Email;

        /// <summary>
        /// Used as the combo box text, for example Name "Acme" and Database "ACM" show as
        /// "Acme(ACM)".
        /// </summary>
        public override string ToString()
        {
            return string.Format( "{0}({1})", Name, Database );
        }
    }
}
