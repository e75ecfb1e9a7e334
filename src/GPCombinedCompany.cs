using System;
using IGOConnector;

namespace GP_GOConnector
{
    /// <summary>
    /// One database of a group of companies synced as one. The main company and its
    /// subcompanies share the main company's TheirCompanyID; Database is each one's own.
    /// </summary>
    [Serializable]
    public class GPCombinedCompany : TheirCompany
    {
        public string Database;
        public bool IsMainCompany;
        public string ActualName;

        public GPCombinedCompany(string theirCompanyID, string theirCompanyName, string theirMainPhoneNumber, string database, bool isMainCompany, string actualName)
            : base(theirCompanyID, theirCompanyName, theirMainPhoneNumber, null)
        {
            Database = database;
            IsMainCompany = isMainCompany;
            ActualName = actualName;
        }
    }
}
