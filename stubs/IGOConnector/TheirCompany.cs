// Stand-in for the host's connector library (IGOConnector): a company of the GP side as the
// host knows it. Only the members the configuration screens call are here.
using System;

namespace IGOConnector
{
    [Serializable]
    public class TheirCompany
    {
        private string taxRegistration;

        public TheirCompany()
        {
        }

        public TheirCompany(string id, string name, string phone, string taxRegistration)
        {
            TheirCompanyID = id;
            TheirCompanyName = name;
            TheirMainPhoneNumber = phone;
            this.taxRegistration = taxRegistration;
        }

        public string TheirCompanyID { get; set; }
        public string TheirCompanyName { get; set; }
        public string TheirMainPhoneNumber { get; set; }

        // The screens find saved companies with List.Contains on objects built afresh, so two
        // companies are the same company when their IDs match.
        public override bool Equals(object obj)
        {
            TheirCompany other = obj as TheirCompany;
            return other != null && string.Equals(TheirCompanyID, other.TheirCompanyID);
        }

        public override int GetHashCode()
        {
            return TheirCompanyID == null ? 0 : TheirCompanyID.GetHashCode();
        }

        public override string ToString()
        {
            return TheirCompanyID;
        }
    }

    /// <summary>Stand-in for the host's sync state object; ThreadObject only holds one.</summary>
    [Serializable]
    public class SyncObject
    {
    }
}
