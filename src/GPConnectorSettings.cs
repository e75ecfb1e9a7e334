using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using IGOConnector;

namespace GP_GOConnector
{
    /// <summary>
    /// The settings every configuration screen gets, kept between runs in the user's own store.
    /// </summary>
    [Serializable]
    public class GPConnectorSettings
    {
        public string Server = "";
        public string Username = "";
        public string Password = "";
        public bool AdvancedSettings;
        public bool IsMultiCompanyOneToMany;
        public bool IsMultiCompanyManyToOne;
        public bool IsBinaryStream;
        public bool _showSpecialMapping;
        public LimitingFactor LimitingFactor;
        public TheirCompany LastLimitingFactorCompanyEdited;

        private List<TheirCompany> currentlySyncingGPIDs = new List<TheirCompany>();
        private List<GPMultiCompany> currentlySyncingMultiCompanyCompanies = new List<GPMultiCompany>();
        private Dictionary<TheirCompany, List<LimitingFactor>> limitingFactors = new Dictionary<TheirCompany, List<LimitingFactor>>();

        [NonSerialized]
        private bool loadedFromUserSpace;

        public List<TheirCompany> CurrentlySyncingGPIDs
        {
            get { return currentlySyncingGPIDs; }
            set { currentlySyncingGPIDs = value ?? new List<TheirCompany>(); }
        }

        public List<GPMultiCompany> CurrentlySyncingMultiCompanyCompanies
        {
            get { return currentlySyncingMultiCompanyCompanies; }
        }

        public Dictionary<TheirCompany, List<LimitingFactor>> LimitingFactors
        {
            get { return limitingFactors; }
        }

        public string DynamicsConnectionString
        {
            get { return CompanyConnectionString("DYNAMICS"); }
        }

        /// <summary>
        /// The connection string for a company's database. An ID of a syncing inner company or
        /// Binary Stream facility opens the database it lives in; any other ID is the database name.
        /// </summary>
        public string CompanyConnectionString(string companyID)
        {
            TheirCompany syncing = currentlySyncingGPIDs.Find(c => (c is GPInnerCompany || c is GPBinaryStreamFacility) && c.TheirCompanyID == companyID);
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = Server;
            builder.InitialCatalog = syncing == null ? companyID : GPConnector.GetDatabase(syncing);
            builder.UserID = Username;
            builder.Password = Password;
            return builder.ConnectionString;
        }

        /// <summary>True only for settings read back from the user's own store.</summary>
        public bool LoadedStateFromUserSpace()
        {
            return loadedFromUserSpace;
        }

        /// <summary>The file in the user's application-data folder that holds the settings.</summary>
        private static string StoreFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "GP_GOConnector", "GPConnectorSettings.bin");
            }
        }

        /// <summary>The settings saved in the user's own store, or new settings when there are none.</summary>
        public static GPConnectorSettings Load()
        {
            if (!File.Exists(StoreFile))
            {
                return new GPConnectorSettings();
            }
            using (FileStream stream = File.OpenRead(StoreFile))
            {
                GPConnectorSettings settings = (GPConnectorSettings)new BinaryFormatter().Deserialize(stream);
                settings.loadedFromUserSpace = true;
                return settings;
            }
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(StoreFile));
            using (FileStream stream = File.Create(StoreFile))
            {
                new BinaryFormatter().Serialize(stream, this);
            }
        }
    }
}
