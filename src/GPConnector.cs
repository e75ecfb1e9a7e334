using IGOConnector;

namespace GP_GOConnector
{
    public static class GPConnector
    {
        /// <summary>
        /// The GP company database an entry lives in: its own Database for combined companies,
        /// Binary Stream facilities and inner companies, else the GP company ID (INTERID).
        /// </summary>
        public static string GetDatabase(TheirCompany company)
        {
            if (company is GPCombinedCompany)
            {
                return ((GPCombinedCompany)company).Database;
            }
            if (company is GPBinaryStreamFacility)
            {
                return ((GPBinaryStreamFacility)company).Database;
            }
            if (company is GPInnerCompany)
            {
                return ((GPInnerCompany)company).Database;
            }
            return company.TheirCompanyID;
        }
    }
}
