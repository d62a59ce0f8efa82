using System;

namespace Zalviria.Data.Store.Entities
{
    /// <summary>
    /// Plain mutable container in which each public property reads and writes one private field
    /// directly, with no validation, conversion or change notification, so any value the type
    /// allows is stored as given and read back unchanged.
    /// </summary>
    public class EDSMasterSupport
    {
        /// <summary>
        /// Stays 0 until MasterCode is assigned, because the constructor sets nothing.
        /// </summary>
        private long masterCode;
        /// <summary>
        /// Type and SubType are bytes, so they hold only 0 to 255; a caller narrowing a larger
        /// integer with an unchecked cast stores it wrapped, for example 300 becomes 44.
        /// </summary>
        private byte type;
        private byte subType;
        /// <summary>
        /// Holds default(DateTime), which is DateTime.MinValue, until assigned; the caller's
        /// DateTime value is stored whole, Kind included.
        /// </summary>
        private System.DateTime date;
        /// <summary>
        /// This is the only reference-type field, so it is null on a new instance and readers of C1
        /// must allow for null.
        /// </summary>
        private string c1;
        /// <summary>
        /// CM1 to CM4 start at 0, the double fields below start at 0.0 and the int fields start at
        /// 0.
        /// </summary>
        private long cm1;
        private long cm2;
        private long cm3;
        private long cm4;
        private double d1;
        private double d2;
        private double d3;
        private double d4;
        private double d5;
        private double d8;
        private int i1;
        private int i2;
        private int i3;

        /// <summary>
        /// Assigns nothing, so every field keeps its language default until a setter runs.
        /// </summary>
        public EDSMasterSupport()
        {
        }

        /// <summary>
        /// Setting it again overwrites the previous value, and nothing checks for the same code on
        /// other instances.
        /// </summary>
        public long MasterCode
        {
            get
            {
                return this.masterCode;
            }
            set
            {
                this.masterCode = value;
            }
        }

        public byte Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        public byte SubType
        {
            get
            {
                return this.subType;
            }
            set
            {
                this.subType = value;
            }
        }

        public System.DateTime Date
        {
            get
            {
                return this.date;
            }
            set
            {
                this.date = value;
            }
        }

        /// <summary>
        /// Null and empty strings are both accepted and returned unchanged.
        /// </summary>
        public string C1
        {
            get
            {
                return this.c1;
            }
            set
            {
                this.c1 = value;
            }
        }

        public long CM1
        {
            get
            {
                return this.cm1;
            }
            set
            {
                this.cm1 = value;
            }
        }

        public long CM2
        {
            get
            {
                return this.cm2;
            }
            set
            {
                this.cm2 = value;
            }
        }

        public long CM3
        {
            get
            {
                return this.cm3;
            }
            set
            {
                this.cm3 = value;
            }
        }

        public long CM4
        {
            get
            {
                return this.cm4;
            }
            set
            {
                this.cm4 = value;
            }
        }

        /// <summary>
        /// Any double is stored as given, NaN and infinities included, with no rounding.
        /// </summary>
        public double D1
        {
            get
            {
                return this.d1;
            }
            set
            {
                this.d1 = value;
            }
        }

        public double D2
        {
            get
            {
                return this.d2;
            }
            set
            {
                this.d2 = value;
            }
        }

        public double D3
        {
            get
            {
                return this.d3;
            }
            set
            {
                this.d3 = value;
            }
        }

        public double D4
        {
            get
            {
                return this.d4;
            }
            set
            {
                this.d4 = value;
            }
        }

        public double D5
        {
            get
            {
                return this.d5;
            }
            set
            {
                this.d5 = value;
            }
        }

        public double D8
        {
            get
            {
                return this.d8;
            }
            set
            {
                this.d8 = value;
            }
        }

        public int I1
        {
            get
            {
                return this.i1;
            }
            set
            {
                this.i1 = value;
            }
        }

        public int I2
        {
            get
            {
                return this.i2;
            }
            set
            {
                this.i2 = value;
            }
        }

        /// <summary>
        /// Like I1 and I2, it accepts any Int32, negative values included.
        /// </summary>
        public int I3
        {
            get
            {
                return this.i3;
            }
            set
            {
                this.i3 = value;
            }
        }
    }
}
