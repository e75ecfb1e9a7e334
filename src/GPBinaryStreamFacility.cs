using System;
using IGOConnector;

namespace GP_GOConnector
{
    /// <summary>
    /// A Binary Stream facility of a GP company database, synced as a company of its own.
    /// </summary>
    [Serializable]
    public class GPBinaryStreamFacility : TheirCompany
    {
        public string Database;
        public string Address;
        public string City;
        public string State;
        public string Zip;
        public string County;
        public string Email;

        public GPBinaryStreamFacility(string facilityID, string name, string phone, string database, string address, string city, string state, string zip, string county, string email)
            : base(facilityID, name, phone, null)
        {
            Database = database;
            Address = address;
            City = city;
            State = state;
            Zip = zip;
            County = county;
            Email = email;
        }

        // One facility ID can stand in several company databases.
        public override bool Equals(object obj)
        {
            GPBinaryStreamFacility other = obj as GPBinaryStreamFacility;
            return other != null && base.Equals(other) && string.Equals(Database, other.Database);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode() ^ (Database == null ? 0 : Database.GetHashCode());
        }
    }
}
