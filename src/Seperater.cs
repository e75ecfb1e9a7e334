using Syvetix;

namespace GP_GOConnector
{
    /// <summary>
    /// One department or location a GP company can be split by.
    /// </summary>
    public class Seperater
    {
        public string Code;
        public string Description;
        public LocationInfo LocationInfo;

        /// <summary>Reads a UPR40300 row ("Department") or an SY00600 row ("Location").</summary>
        public Seperater(string seperatorType, GSSqlDataReader reader)
        {
            if (seperatorType == "Department")
            {
                Code = reader.GetString("DEPRTMNT").Trim();
                Description = reader.GetString("DSCRIPTN").Trim();
            }
            else
            {
                Code = reader.GetString("LOCATNID").Trim();
                Description = reader.GetString("LOCATNNM").Trim();
                LocationInfo = new LocationInfo
                {
                    Address = reader.GetString("ADDRESS1").Trim(),
                    City = reader.GetString("CITY").Trim(),
                    State = reader.GetString("STATE").Trim(),
                    Zip = reader.GetString("ZIPCODE").Trim(),
                    Phone = reader.GetString("PHONE1").Trim()
                };
            }
        }

        public override string ToString()
        {
            return Code + " - " + Description;
        }
    }

    /// <summary>The address of a location, used to fill in a new inner company.</summary>
    public class LocationInfo
    {
        public string Address;
        public string City;
        public string State;
        public string Zip;
        public string Phone;
    }
}
