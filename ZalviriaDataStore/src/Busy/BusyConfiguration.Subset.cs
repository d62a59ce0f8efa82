/*
 * Holds a set of configuration values as plain settable state: true/false flags, strings, 32-bit
 * integers and 64-bit integers. Each value lives in a private field and is exposed through a
 * public property of matching name that reads and writes that field directly. The class is
 * internal and partial, so these members join the other declarations of BusyConfiguration inside
 * the same assembly. Nothing here loads, validates or saves the values, so whichever code fills
 * the object decides what they mean and in what order they are assigned. A new instance reports
 * false, null, 0 and 0L until something sets them.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;

using IDTRegmtn = System.UInt32;
using IDTAccMast = System.UInt32;
using IDTBankRecon = System.UInt32;
using IDTCenterCatg = System.UInt32;
using IDTCenterMast = System.UInt32;
using IDTVoucher = System.UInt64;
using IDTItemBilling = System.UInt64;
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyConfiguration
    {
        #region "Private Variables And New Fields Of Configuration Entity"

        /// <summary>
        /// Boolean fields start as false on a new instance. The declaration order, with fB26 after
        /// fB69 and fB47 last, has no effect because each field is read and written only through
        /// its own property.
        /// </summary>
        private bool fB1;
        private bool fB2;
        private bool fB3;
        private bool fB8;
        private bool fB9;
        private bool fB10;
        private bool fB14;
        private bool fB15;
        private bool fB22;
        private bool fB32;
        private bool fB49;
        private bool fB54;
        private bool fB55;
        private bool fB68;
        private bool fB69;
        private bool fB26;
        private bool fB78;
        private bool fB81;
        private bool fB86;
        private bool fB94;
        private bool fB112;
        private bool fB116;
        private bool fB117;
        private bool fB121;
        private bool fB136;
        private bool fB47;
        /// <summary>
        /// String fields start as null, and the properties below return null unchanged until
        /// something assigns them, so code reading C1 through C23 has to cope with null as well as
        /// with empty text.
        /// </summary>
        private string fC1;
        private string fC2;
        private string fC3;
        private string fC21;
        private string fC23;
        /// <summary>
        /// Integer fields start at 0. None has a range check, so negative numbers and int.MaxValue
        /// are stored exactly as given.
        /// </summary>
        private int fI1;
        private int fI2;
        private int fI3;
        private int fI4;
        private int fI5;
        private int fI6;
        private int fI9;
        private int fI13;
        private int fI15;
        private int fI21;
        private int fI22;
        private int fI24;
        /// <summary>
        /// Starts at 0 like the other integers. Its property accepts any int, so a value outside
        /// whatever set of modes the rest of the program recognises is stored without complaint.
        /// </summary>
        private int fPricingMode;
        /// <summary>
        /// 64-bit fields start at 0L and can hold values beyond int range, such as 3000000000,
        /// which an int field could not store.
        /// </summary>
        private long fL1;
        private long fL2;
        private long fL3;
        private long fL4;

        #endregion

        #region "Public Properties"

        /// <summary>
        /// Every property below follows one pattern: the getter returns its backing field and the
        /// setter overwrites it. There is no validation, locking or change notification, so
        /// concurrent writers race and the last assignment wins.
        /// </summary>
        public bool B1
        {
            get { return (fB1); }
            set { fB1 = value; }
        }
        public bool B2
        {
            get { return (fB2); }
            set { fB2 = value; }
        }
        public bool B3
        {
            get { return (fB3); }
            set { fB3 = value; }
        }
        public bool B8
        {
            get { return (fB8); }
            set { fB8 = value; }
        }
        public bool B9
        {
            get { return (fB9); }
            set { fB9 = value; }
        }
        public bool B10
        {
            get { return (fB10); }
            set { fB10 = value; }
        }
        public bool B14
        {
            get { return (fB14); }
            set { fB14 = value; }
        }
        public bool B15
        {
            get { return (fB15); }
            set { fB15 = value; }
        }
        public bool B22
        {
            get { return (fB22); }
            set { fB22 = value; }
        }
        public bool B32
        {
            get { return (fB32); }
            set { fB32 = value; }
        }
        public bool B49
        {
            get { return (fB49); }
            set { fB49 = value; }
        }
        public bool B54
        {
            get { return (fB54); }
            set { fB54 = value; }
        }
        public bool B55
        {
            get { return (fB55); }
            set { fB55 = value; }
        }
        public bool B68
        {
            get { return (fB68); }
            set { fB68 = value; }
        }
        public bool B69
        {
            get { return (fB69); }
            set { fB69 = value; }
        }
        public bool B26
        {
            get { return (fB26); }
            set { fB26 = value; }
        }
        public bool B78
        {
            get { return (fB78); }
            set { fB78 = value; }
        }
        public bool B81
        {
            get { return (fB81); }
            set { fB81 = value; }
        }
        public bool B86
        {
            get { return (fB86); }
            set { fB86 = value; }
        }
        public bool B94
        {
            get { return (fB94); }
            set { fB94 = value; }
        }
        public bool B112
        {
            get { return (fB112); }
            set { fB112 = value; }
        }
        public bool B116
        {
            get { return (fB116); }
            set { fB116 = value; }
        }
        public bool B117
        {
            get { return (fB117); }
            set { fB117 = value; }
        }
        public bool B121
        {
            get { return (fB121); }
            set { fB121 = value; }
        }
        public bool B136
        {
            get { return (fB136); }
            set { fB136 = value; }
        }
        public bool B47
        {
            get { return (fB47); }
            set { fB47 = value; }
        }

        /// <summary>
        /// Assigning null or an empty string stores it as is; nothing trims or normalises the text
        /// before it reaches the field.
        /// </summary>
        public string C1
        {
            get { return (fC1); }
            set { fC1 = value; }
        }
        public string C2
        {
            get { return (fC2); }
            set { fC2 = value; }
        }
        public string C3
        {
            get { return (fC3); }
            set { fC3 = value; }
        }
        public string C21
        {
            get { return (fC21); }
            set { fC21 = value; }
        }
        public string C23
        {
            get { return (fC23); }
            set { fC23 = value; }
        }

        public int I1
        {
            get { return (fI1); }
            set { fI1 = value; }
        }
        public int I2
        {
            get { return (fI2); }
            set { fI2 = value; }
        }
        public int I3
        {
            get { return (fI3); }
            set { fI3 = value; }
        }

        public int I4
        {
            get { return (fI4); }
            set { fI4 = value; }
        }
        public int I5
        {
            get { return (fI5); }
            set { fI5 = value; }
        }
        public int I6
        {
            get { return (fI6); }
            set { fI6 = value; }
        }
        public int I9
        {
            get { return (fI9); }
            set { fI9 = value; }
        }
        public int I13
        {
            get { return (fI13); }
            set { fI13 = value; }
        }
        public int I15
        {
            get { return (fI15); }
            set { fI15 = value; }
        }

        public int I21
        {
            get { return (fI21); }
            set { fI21 = value; }
        }

        public int I22
        {
            get { return (fI22); }
            set { fI22 = value; }
        }
        public int I24
        {
            get { return (fI24); }
            set { fI24 = value; }
        }
        /// <summary>
        /// Despite its descriptive name, this behaves exactly like its neighbours: reading returns
        /// fPricingMode and writing replaces it, with no mapping or check in between.
        /// </summary>
        public int PricingMode
        {
            get { return (fPricingMode); }
            set { fPricingMode = value; }
        }

        /// <summary>
        /// Nothing here narrows the long properties, so a value set through L1 to L4 comes back
        /// with all 64 bits intact.
        /// </summary>
        public long L1
        {
            get { return (fL1); }
            set { fL1 = value; }
        }
        public long L2
        {
            get { return (fL2); }
            set { fL2 = value; }
        }
        public long L3
        {
            get { return (fL3); }
            set { fL3 = value; }
        }
        public long L4
        {
            get { return (fL4); }
            set { fL4 = value; }
        }

        #endregion
    }
}
