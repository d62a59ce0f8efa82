/*
 * Carries one row of per-company configuration as a flat mutable object. It holds a company ID,
 * two byte-sized type codes, two long master codes and a date, plus generic value slots: one
 * string, five doubles and one int. Each property is a plain get/set over a private field with no
 * validation. The class gives the generic slots no meaning and checks nothing, so every reader and
 * writer of a row has to agree on what each slot holds.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSCompanyOtherConfigurations
    {
        #region Constructor
        /// <summary>
        /// Sets nothing, so every numeric property starts at 0, C1 at null and Date at
        /// DateTime.MinValue.
        /// </summary>
        public EDSCompanyOtherConfigurations()
        {

        }
        #endregion

        #region Properties

        private long companyID;
        public long CompanyID
        {
            get
            {
                return companyID;
            }
            set
            {
                companyID = value;
            }
        }

        /// <summary>
        /// VchType and RecType are bytes, so each holds 0 to 255. Assigning an int needs an
        /// explicit cast, which wraps silently in an unchecked context; for example, 300 becomes
        /// 44.
        /// </summary>
        private byte vchType;
        public byte VchType
        {
            get
            {
                return vchType;
            }
            set
            {
                vchType = value;
            }
        }

        private byte recType;
        public byte RecType
        {
            get
            {
                return recType;
            }
            set
            {
                recType = value;
            }
        }

        private long masterCode1;
        public long MasterCode1
        {
            get
            {
                return masterCode1;
            }
            set
            {
                masterCode1 = value;
            }
        }

        private long masterCode2;
        public long MasterCode2
        {
            get
            {
                return masterCode2;
            }
            set
            {
                masterCode2 = value;
            }
        }

        /// <summary>
        /// Reads DateTime.MinValue until assigned, since the constructor sets nothing.
        /// </summary>
        private DateTime date;
        public DateTime Date
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
            }
        }

        private string c1;
        public string C1
        {
            get
            {
                return c1;
            }
            set
            {
                c1 = value;
            }
        }

        /// <summary>
        /// The double slots default to 0.0. Being binary floating point, values stored here can
        /// carry small rounding error; for example, 0.1 + 0.2 gives 0.30000000000000004.
        /// </summary>
        private double d1;
        public double D1
        {
            get
            {
                return d1;
            }
            set
            {
                d1 = value;
            }
        }

        private double d2;
        public double D2
        {
            get
            {
                return d2;
            }
            set
            {
                d2 = value;
            }
        }

        private double d3;
        public double D3
        {
            get
            {
                return d3;
            }
            set
            {
                d3 = value;
            }
        }

        private double d4;
        public double D4
        {
            get
            {
                return d4;
            }
            set
            {
                d4 = value;
            }
        }

        /// <summary>
        /// The double slots run D1 to D4 and then D7; this class has no D5 or D6 members.
        /// </summary>
        private double d7;
        public double D7
        {
            get { return d7; }
            set { d7 = value; }
        }

        /// <summary>
        /// I1 is the only int slot and defaults to 0.
        /// </summary>
        private int i1;
        public int I1
        {
            get { return i1; }
            set { i1 = value; }
        }
        #endregion
    }
}
