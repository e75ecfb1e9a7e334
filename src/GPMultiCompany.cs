/*
 * Copies another company's ID, name and phone into a company that can be split into inner
 * companies, starting with no separator and no inner companies; a null company throws in the base
 * constructor call.
 */
using System;
using System.Collections.Generic;
using IGOConnector;

namespace GP_GOConnector
{
    /// <summary>
    /// A GP company split into inner companies by department or location.
    /// </summary>
    [Serializable]
    public class GPMultiCompany : TheirCompany
    {
        public List<GPInnerCompany> InnerCompanies = new List<GPInnerCompany>();
        public MultiCompanySeperatorOption Seperator = MultiCompanySeperatorOption.None;

        public GPMultiCompany(TheirCompany company)
            : base(company.TheirCompanyID, company.TheirCompanyName, company.TheirMainPhoneNumber, null)
        {
        }

        public bool HasInnerCompanies
        {
            get { return InnerCompanies.Count > 0; }
        }
    }
}
