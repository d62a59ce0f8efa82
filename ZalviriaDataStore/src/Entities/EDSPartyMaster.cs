
/*
 * Extends EDSMaster with location codes and contact details: country and state codes as longs, and
 * three address lines, a pincode, a mobile number and an email as strings. All are plain
 * properties. Nothing checks formats or that the state code fits the country code. The Address
 * region only groups members in the editor and has no effect at run time.
 */
namespace Zalviria.Data.Store.Entities
{
    public class EDSPartyMaster : EDSMaster
    {
        public EDSPartyMaster()
        {
        }

        private long countryCode;
        public long CountryCode
        {
            get { return countryCode; }
            set { countryCode = value; }
        }

        private long stateCode;
        public long StateCode
        {
            get { return stateCode; }
            set { stateCode = value; }
        }

        #region Address

        private string addressLine1;
        public string AddressLine1
        {
            get { return addressLine1; }
            set { addressLine1 = value; }
        }

        private string addressLine2;
        public string AddressLine2
        {
            get { return addressLine2; }
            set { addressLine2 = value; }
        }

        private string addressLine3;
        public string AddressLine3
        {
            get { return addressLine3; }
            set { addressLine3 = value; }
        }

        /// <summary>
        /// Held as a string, so leading zeros and non-digit characters are kept exactly as given.
        /// </summary>
        private string pincode;
        public string Pincode
        {
            get { return pincode; }
            set { pincode = value; }
        }

        private string mobile;
        public string Mobile
        {
            get { return mobile; }
            set { mobile = value; }
        }

        private string email;
        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        #endregion
    }
}
