/*
 * Holds a flat set of boolean, string, int and long settings, each kept in a private field and
 * exposed through a public property whose getter returns the field and whose setter stores the
 * value unchanged. No property checks, converts or announces a change, so whatever a caller
 * assigns is exactly what the next read returns, and the calls can come in any order. The class is
 * internal and partial, so only code in the same assembly can reach it, and other parts of the
 * same class can read and write these fields directly without going through the properties.
 */
using System;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyConfiguration
    {
        #region "Boolean"

        /// <summary>
        /// Boolean fields start false until a setter assigns them. The numbers in the names skip
        /// values, such as B4 to B7, so a missing number means no member of that name exists in
        /// this part of the class; it is not a setting that was left unset.
        /// </summary>
        private bool _B1;
        private bool _B2;
        private bool _B3;
        private bool _B8;
        private bool _B9;
        private bool _B10;
        private bool _B11;
        private bool _B14;
        private bool _B15;
        private bool _B22;
        private bool _B32;
        private bool _B41;
        private bool _B47;
        private bool _B48;
        private bool _B49;
        private bool _B54;
        private bool _B55;
        private bool _B68;
        private bool _B69;
        /// <summary>
        /// _B26 is declared after _B69 rather than in number order. The accessors name their fields
        /// directly, so where a field sits in this list changes nothing about how its property
        /// reads or writes.
        /// </summary>
        private bool _B26;
        private bool _B75;
        private bool _B78;
        private bool _B80;
        private bool _B81;
        private bool _B86;
        private bool _B94;
        private bool _B109;
        private bool _B110;
        private bool _B112;
        private bool _B116;
        private bool _B117;
        private bool _B118;
        private bool _B119;
        private bool _B120;
        private bool _B121;
        private bool _B125;
        private bool _B126;
        private bool _B131;
        private bool _B132;
        private bool _B136;

        #endregion "Boolean"

        #region "Text"
        /// <summary>
        /// String fields start null. The setters also accept null and empty text as given, so code
        /// that reads any C property must handle null until something has assigned it.
        /// </summary>
        private string _C1;
        private string _C2;
        private string _C3;
        private string _C4;
        private string _C7;
        private string _C8;
        private string _C9;
        private string _C10;
        private string _C11;
        private string _C12;
        private string _C13;
        private string _C14;
        private string _C15;
        private string _C16;
        private string _C17;
        private string _C18;
        private string _C21;
        private string _C23;

        #endregion

        #region "Int"

        /// <summary>
        /// Int fields start at 0 and no range is enforced, so negative values, int.MinValue and
        /// int.MaxValue are all stored exactly as passed in.
        /// </summary>
        private int _I1;
        private int _I2;
        private int _I3;
        private int _I4;
        private int _I5;
        private int _I6;
        private int _I7;
        private int _I8;
        private int _I9;
        private int _I13;
        private int _I14;
        private int _I15;
        private int _I16;
        private int _I21;
        private int _I22;
        private int _I23;
        private int _I24;
        private int _PricingMode;
        private int _PricingModeForPurc;

        #endregion

        #region "Long"

        /// <summary>
        /// Long fields start at 0L and take any 64-bit value, with the same lack of checks as the
        /// int fields.
        /// </summary>
        private long _L1;
        private long _L2;
        private long _L3;
        private long _L4;

        #endregion

        #region Properties

        /// <summary>
        /// Each property below only passes through to the field of the same name with a leading
        /// underscore added. Renaming or retyping a field therefore means changing its property to
        /// match. Because get and set are both open to the whole assembly, any caller can overwrite
        /// a value that another caller has just read.
        /// </summary>
        public bool B1
        {
            get { return _B1; }
            set { _B1 = value; }
        }

        public bool B2
        {
            get { return _B2; }
            set { _B2 = value; }
        }

        public bool B3
        {
            get { return _B3; }
            set { _B3 = value; }
        }

        public bool B8
        {
            get { return _B8; }
            set { _B8 = value; }
        }

        public bool B9
        {
            get { return _B9; }
            set { _B9 = value; }
        }

        public bool B10
        {
            get { return _B10; }
            set { _B10 = value; }
        }

        public bool B11
        {
            get { return _B11; }
            set { _B11 = value; }
        }

        public bool B14
        {
            get { return _B14; }
            set { _B14 = value; }
        }

        public bool B15
        {
            get { return _B15; }
            set { _B15 = value; }
        }

        public bool B22
        {
            get { return _B22; }
            set { _B22 = value; }
        }

        public bool B32
        {
            get { return _B32; }
            set { _B32 = value; }
        }

        public bool B41
        {
            get { return _B41; }
            set { _B41 = value; }
        }

        public bool B47
        {
            get { return _B47; }
            set { _B47 = value; }
        }

        public bool B48
        {
            get { return _B48; }
            set { _B48 = value; }
        }

        public bool B49
        {
            get { return _B49; }
            set { _B49 = value; }
        }

        public bool B54
        {
            get { return _B54; }
            set { _B54 = value; }
        }

        public bool B55
        {
            get { return _B55; }
            set { _B55 = value; }
        }

        public bool B68
        {
            get { return _B68; }
            set { _B68 = value; }
        }

        public bool B69
        {
            get { return _B69; }
            set { _B69 = value; }
        }

        /// <summary>
        /// B26 follows B69 here in the same way as its field does. Callers reach it by name, so
        /// this position does not affect them.
        /// </summary>
        public bool B26
        {
            get { return _B26; }
            set { _B26 = value; }
        }

        public bool B75
        {
            get { return _B75; }
            set { _B75 = value; }
        }

        public bool B78
        {
            get { return _B78; }
            set { _B78 = value; }
        }

        public bool B80
        {
            get { return _B80; }
            set { _B80 = value; }
        }

        public bool B81
        {
            get { return _B81; }
            set { _B81 = value; }
        }

        public bool B86
        {
            get { return _B86; }
            set { _B86 = value; }
        }

        public bool B94
        {
            get { return _B94; }
            set { _B94 = value; }
        }

        public bool B109
        {
            get { return _B109; }
            set { _B109 = value; }
        }

        public bool B110
        {
            get { return _B110; }
            set { _B110 = value; }
        }

        public bool B112
        {
            get { return _B112; }
            set { _B112 = value; }
        }

        public bool B116
        {
            get { return _B116; }
            set { _B116 = value; }
        }

        public bool B117
        {
            get { return _B117; }
            set { _B117 = value; }
        }

        public bool B118
        {
            get { return _B118; }
            set { _B118 = value; }
        }

        public bool B119
        {
            get { return _B119; }
            set { _B119 = value; }
        }

        public bool B120
        {
            get { return _B120; }
            set { _B120 = value; }
        }

        public bool B121
        {
            get { return _B121; }
            set { _B121 = value; }
        }

        public bool B125
        {
            get { return _B125; }
            set { _B125 = value; }
        }

        public bool B126
        {
            get { return _B126; }
            set { _B126 = value; }
        }

        public bool B131
        {
            get { return _B131; }
            set { _B131 = value; }
        }

        public bool B132
        {
            get { return _B132; }
            set { _B132 = value; }
        }

        public bool B136
        {
            get { return _B136; }
            set { _B136 = value; }
        }

        /// <summary>
        /// The string getters return the stored reference itself. Since .NET strings are immutable,
        /// a caller cannot change the stored text through that reference; it can only replace the
        /// text by calling the setter.
        /// </summary>
        public string C1
        {
            get { return _C1; }
            set { _C1 = value; }
        }

        public string C2
        {
            get { return _C2; }
            set { _C2 = value; }
        }

        public string C3
        {
            get { return _C3; }
            set { _C3 = value; }
        }

        public string C4
        {
            get { return _C4; }
            set { _C4 = value; }
        }

        public string C7
        {
            get { return _C7; }
            set { _C7 = value; }
        }

        public string C8
        {
            get { return _C8; }
            set { _C8 = value; }
        }

        public string C9
        {
            get { return _C9; }
            set { _C9 = value; }
        }

        public string C10
        {
            get { return _C10; }
            set { _C10 = value; }
        }

        public string C11
        {
            get { return _C11; }
            set { _C11 = value; }
        }

        public string C12
        {
            get { return _C12; }
            set { _C12 = value; }
        }

        public string C13
        {
            get { return _C13; }
            set { _C13 = value; }
        }

        public string C14
        {
            get { return _C14; }
            set { _C14 = value; }
        }

        public string C15
        {
            get { return _C15; }
            set { _C15 = value; }
        }

        public string C16
        {
            get { return _C16; }
            set { _C16 = value; }
        }

        public string C17
        {
            get { return _C17; }
            set { _C17 = value; }
        }

        public string C18
        {
            get { return _C18; }
            set { _C18 = value; }
        }

        public string C21
        {
            get { return _C21; }
            set { _C21 = value; }
        }

        public string C23
        {
            get { return _C23; }
            set { _C23 = value; }
        }

        /// <summary>
        /// The int properties follow the same pattern. Assigning a long here needs an explicit
        /// cast, which can drop the high bits. For example, (int)4294967297L gives 1, because only
        /// the low 32 bits are kept.
        /// </summary>
        public int I1
        {
            get { return _I1; }
            set { _I1 = value; }
        }

        public int I2
        {
            get { return _I2; }
            set { _I2 = value; }
        }

        public int I3
        {
            get { return _I3; }
            set { _I3 = value; }
        }

        public int I4
        {
            get { return _I4; }
            set { _I4 = value; }
        }

        public int I5
        {
            get { return _I5; }
            set { _I5 = value; }
        }

        public int I6
        {
            get { return _I6; }
            set { _I6 = value; }
        }

        public int I7
        {
            get { return _I7; }
            set { _I7 = value; }
        }

        public int I8
        {
            get { return _I8; }
            set { _I8 = value; }
        }

        public int I9
        {
            get { return _I9; }
            set { _I9 = value; }
        }

        public int I13
        {
            get { return _I13; }
            set { _I13 = value; }
        }

        public int I14
        {
            get { return _I14; }
            set { _I14 = value; }
        }

        public int I15
        {
            get { return _I15; }
            set { _I15 = value; }
        }

        public int I16
        {
            get { return _I16; }
            set { _I16 = value; }
        }

        public int I21
        {
            get { return _I21; }
            set { _I21 = value; }
        }

        public int I22
        {
            get { return _I22; }
            set { _I22 = value; }
        }

        public int I23
        {
            get { return _I23; }
            set { _I23 = value; }
        }

        public int I24
        {
            get { return _I24; }
            set { _I24 = value; }
        }

        public int PricingMode
        {
            get { return _PricingMode; }
            set { _PricingMode = value; }
        }

        /// <summary>
        /// The pair shares no state: setting PricingModeForPurc leaves PricingMode as it was. A
        /// caller that wants both to match must assign each one.
        /// </summary>
        public int PricingModeForPurc
        {
            get { return _PricingModeForPurc; }
            set { _PricingModeForPurc = value; }
        }

        public long L1
        {
            get { return _L1; }
            set { _L1 = value; }
        }

        public long L2
        {
            get { return _L2; }
            set { _L2 = value; }
        }

        public long L3
        {
            get { return _L3; }
            set { _L3 = value; }
        }

        /// <summary>
        /// L4 is the last member in this part. To add a setting, declare a field in the matching
        /// region and add a property here that reads and writes only that field, which keeps the
        /// one-field-per-property pattern.
        /// </summary>
        public long L4
        {
            get { return _L4; }
            set { _L4 = value; }
        }

        #endregion //Properties
    }
}
