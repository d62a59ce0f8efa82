/*
 * Holds a party's billing record as a plain mutable object. It has a numeric state code, name and
 * contact strings, GSTNo and ITPAN strings, two enum-typed classifications and four free address
 * lines. Every property is a direct read/write pair over its own private field, with no
 * validation, trimming or change notification, so whatever a caller assigns comes back unchanged.
 * The enum types come from the Zalviria.Data.Store.Enumerations namespace imported here.
 */
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSBillingDetails
    {
        #region Constructor
        /// <summary>
        /// Sets nothing, so a new instance has StateCode 0, every string property null and both
        /// enum properties at their zero value until a caller assigns them.
        /// </summary>
        public EDSBillingDetails()
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Kept as a long with no range check; the default of 0 reads the same as an explicitly
        /// assigned 0.
        /// </summary>
        private long stateCode;
        public long StateCode
        {
            get
            {
                return stateCode;
            }
            set
            {
                stateCode = value;
            }
        }

        private string partyName;
        public string PartyName
        {
            get
            {
                return partyName;
            }
            set
            {
                partyName = value;
            }
        }

        /// <summary>
        /// Email, MobileNo, GSTNo and ITPAN are stored exactly as given; no format or length check
        /// is made, so null and empty strings both pass through.
        /// </summary>
        private string email;
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
            }
        }

        private string mobileNo;
        public string MobileNo
        {
            get
            {
                return mobileNo;
            }
            set
            {
                mobileNo = value;
            }
        }

        private string gstNo;
        public string GSTNo
        {
            get
            {
                return gstNo;
            }
            set
            {
                gstNo = value;
            }
        }

        private string itPan;
        public string ITPAN
        {
            get
            {
                return itPan;
            }
            set
            {
                itPan = value;
            }
        }

        /// <summary>
        /// Returns whatever value was assigned, including values outside the enum's declared
        /// members, because C# enums accept any value of their underlying type and this setter does
        /// not check.
        /// </summary>
        private DSDealerType dealerType;
        public DSDealerType DealerType
        {
            get
            {
                return dealerType;
            }
            set
            {
                dealerType = value;
            }
        }

        private DSGSTReportBasis gstReportBasis;
        public DSGSTReportBasis GstReportBasis
        {
            get
            {
                return gstReportBasis;
            }
            set
            {
                gstReportBasis = value;
            }
        }

        /// <summary>
        /// There are four separate address lines rather than one string, and each may be null on
        /// its own, so code that joins them has to skip the null ones itself.
        /// </summary>
        private string address1;
        public string Address1
        {
            get
            {
                return address1;
            }
            set
            {
                address1 = value;
            }
        }

        private string address2;
        public string Address2
        {
            get
            {
                return address2;
            }
            set
            {
                address2 = value;
            }
        }

        private string address3;
        public string Address3
        {
            get
            {
                return address3;
            }
            set
            {
                address3 = value;
            }
        }

        private string address4;
        public string Address4
        {
            get
            {
                return address4;
            }
            set
            {
                address4 = value;
            }
        }

        #endregion
    }      
}
