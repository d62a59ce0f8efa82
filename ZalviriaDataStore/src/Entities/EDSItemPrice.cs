/*
 * Holds one item-price record as a set of mutable fields, each exposed through a get/set property
 * that stores and returns the value unchanged, with no validation, computation or links between
 * fields.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSItemPrice
    {
        /// <summary>
        /// Until set, each field holds its type's default: zero for the long, byte, double and int
        /// fields, default(DateTime) for date, and null for c1.
        /// </summary>
        private long companyID;          private byte vchType;          private byte recType;          private long masterCode1;          private long masterCode2;          private System.DateTime date;          private string c1;          private double d1;          private double d2;          private double d3;          private double d4;          private double d7;          private int i1;
        /// <summary>
        /// The empty constructor sets nothing, so a new instance carries those defaults until
        /// callers fill it through the properties.
        /// </summary>
        public EDSItemPrice()
        {
        }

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
        /// VchType and RecType are bytes, so they hold 0 to 255, and an int source must be cast
        /// first, which wraps or throws depending on the checked context.
        /// </summary>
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

        /// <summary>
        /// MasterCode1 and MasterCode2 are independent, and nothing here requires either one to be
        /// set or to differ from the other.
        /// </summary>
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
        /// Date keeps whatever DateTime is assigned, including its Kind and time of day; nothing
        /// here truncates it to the date part.
        /// </summary>
        public System.DateTime Date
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

        /// <summary>
        /// C1 accepts null or empty strings without complaint.
        /// </summary>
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
        /// The double properties store values as given, so NaN, infinities and negative numbers
        /// pass through unchanged.
        /// </summary>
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

        public double D7
        {
            get
            {
                return d7;
            }
            set
            {
                d7 = value;
            }
        }

        /// <summary>
        /// Like every other property, I1 has no side effects, so the order in which properties are
        /// assigned does not matter.
        /// </summary>
        public int I1
        {
            get
            {
                return i1;
            }
            set
            {
                i1 = value;
            }
        }
    }
}
