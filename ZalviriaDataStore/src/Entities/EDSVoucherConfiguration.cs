/*
 * A plain data holder for a flat set of typed values: 28 flags, 22 32-bit integers, 11 64-bit
 * integers, two doubles, one string, a series code, two send switches and a record-type byte. Each
 * property reads or writes only its own backing field, with no validation, conversion or change
 * notification. Callers must check ranges and fill the object before use. Nothing runs at
 * construction, so a new instance holds false, zero or null in every member.
 */
using Zalviria.Data.Store.Enumerations;
namespace Zalviria.Data.Store.Entities
{
    /// <summary>
    /// Equals is not overridden, so two instances with identical values still compare unequal,
    /// because the comparison is by reference.
    /// </summary>
    public class EDSVoucherConfiguration
    {
        #region Constructors

        #endregion
        #region Fields
        /// <summary>
        /// Each flag starts false. A flag that was never assigned cannot be told apart from one
        /// explicitly set to false.
        /// </summary>
        private bool _B3;
        private bool _B4;
        private bool _B7;
        private bool _B8;
        private bool _B9;
        private bool _B10;
        private bool _B11;
        private bool _B12;
        private bool _B13;
        private bool _B40;
        private bool _B41;
        private bool _B61;
        private bool _B63;
        private bool _B68;
        private bool _B102;
        private bool _B103;
        private bool _B104;
        private bool _B105;
        private bool _B106;
        private bool _B107;
        private bool _B108;
        private bool _B109;
        private bool _B110;
        private bool _B111;
        private bool _B112;
        private bool _B113;
        private bool _B115;
        private bool _B131;

        /// <summary>
        /// Starts at 0.0. Double is binary floating point, so decimal amounts such as 0.1 are
        /// stored only approximately and sums can drift in the last digits.
        /// </summary>
        private double _D2;

        /// <summary>
        /// Each starts at 0 and holds values from -2,147,483,648 to 2,147,483,647. As with the
        /// flags, an unassigned value reads the same as an explicit zero.
        /// </summary>
        private int _I1;
        private int _I2;
        private int _I3;
        private int _I4;
        private int _I5;
        private int _I6;
        private int _I8;
        private int _I11;
        private int _I16;
        private int _I17;
        private int _I19;
        private int _I20;
        private int _I21;
        private int _I22;
        private int _I23;
        private int _I35;

        /// <summary>
        /// These are 64-bit, so they can hold values too large for the int fields above. Narrowing
        /// one into an int needs an explicit cast, which can lose the high bits.
        /// </summary>
        private long _L2;
        private long _L3;
        private long _L4;
        private long _L11;
        private long _L12;
        private long _L13;
        private long _L14;
        private long _L15;
        private long _L16;
        private long _L17;
        private long _L18;
        /// <summary>
        /// This is the only reference-type field. It defaults to null rather than an empty string,
        /// so readers must handle null.
        /// </summary>
        private string _M1;
        /// <summary>
        /// Starts at 0 like the other longs, so a missing series code reads as zero.
        /// </summary>
        private long _SeriesCode;

        /// <summary>
        /// Both switches default to false, so a new instance has both sends off until a caller sets
        /// them.
        /// </summary>
        private bool _IsSendEmail;
        private bool _IsSendSms;

        /// <summary>
        /// Holds 0 to 255. Assigning an int needs an explicit cast, and in an unchecked context the
        /// value wraps: for example, (byte)256 stores 0 and (byte)300 stores 44.
        /// </summary>
        private byte _Rectype;
        #endregion
        #region Properties
        /// <summary>
        /// Every property from here on is a direct pass-through to its matching field. Reads and
        /// writes have no side effects, and the last value set wins.
        /// </summary>
        public bool B3
        {
            get { return _B3; }
            set { _B3 = value; }
        }

        public bool B4
        {
            get { return _B4; }
            set { _B4 = value; }
        }

        public bool B7
        {
            get { return _B7; }
            set { _B7 = value; }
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

        public bool B12
        {
            get { return _B12; }
            set { _B12 = value; }
        }

        public bool B13
        {
            get { return _B13; }
            set { _B13 = value; }
        }

        public bool B40
        {
            get { return _B40; }
            set { _B40 = value; }
        }

        public bool B41
        {
            get { return _B41; }
            set { _B41 = value; }
        }

        public bool B61
        {
            get { return _B61; }
            set { _B61 = value; }
        }

        public bool B63
        {
            get { return _B63; }
            set { _B63 = value; }
        }

        public bool B68
        {
            get { return _B68; }
            set { _B68 = value; }
        }

        public bool B102
        {
            get { return _B102; }
            set { _B102 = value; }
        }

        public bool B103
        {
            get { return _B103; }
            set { _B103 = value; }
        }

        public bool B104
        {
            get { return _B104; }
            set { _B104 = value; }
        }

        public bool B105
        {
            get { return _B105; }
            set { _B105 = value; }
        }

        public bool B106
        {
            get { return _B106; }
            set { _B106 = value; }
        }

        public bool B107
        {
            get { return _B107; }
            set { _B107 = value; }
        }

        public bool B108
        {
            get { return _B108; }
            set { _B108 = value; }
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

        public bool B111
        {
            get { return _B111; }
            set { _B111 = value; }
        }

        public bool B112
        {
            get { return _B112; }
            set { _B112 = value; }
        }

        public bool B113
        {
            get { return _B113; }
            set { _B113 = value; }
        }

        public bool B115
        {
            get { return _B115; }
            set { _B115 = value; }
        }

        public bool B131
        {
            get { return _B131; }
            set { _B131 = value; }
        }

        /// <summary>
        /// The setter accepts any double, including NaN and the infinities. A NaN stored here makes
        /// every ordinary comparison against it return false.
        /// </summary>
        public double D2
        {
            get { return _D2; }
            set { _D2 = value; }
        }

        /// <summary>
        /// This int pass-through accepts negatives and any other value in the int range unchanged.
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

        public int I8
        {
            get { return _I8; }
            set { _I8 = value; }
        }

        public int I11
        {
            get { return _I11; }
            set { _I11 = value; }
        }

        public int I16
        {
            get { return _I16; }
            set { _I16 = value; }
        }

        public int I17
        {
            get { return _I17; }
            set { _I17 = value; }
        }

        public int I19
        {
            get { return _I19; }
            set { _I19 = value; }
        }

        public int I20
        {
            get { return _I20; }
            set { _I20 = value; }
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

        public int I35
        {
            get { return _I35; }
            set { _I35 = value; }
        }

        /// <summary>
        /// The long setters accept the full 64-bit range, including negatives, without any check.
        /// </summary>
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

        public long L4
        {
            get { return _L4; }
            set { _L4 = value; }
        }

        public long L11
        {
            get { return _L11; }
            set { _L11 = value; }
        }

        public long L12
        {
            get { return _L12; }
            set { _L12 = value; }
        }

        public long L13
        {
            get { return _L13; }
            set { _L13 = value; }
        }

        public long L14
        {
            get { return _L14; }
            set { _L14 = value; }
        }

        public long L15
        {
            get { return _L15; }
            set { _L15 = value; }
        }

        public long L16
        {
            get { return _L16; }
            set { _L16 = value; }
        }

        public long L17
        {
            get { return _L17; }
            set { _L17 = value; }
        }

        public long L18
        {
            get { return _L18; }
            set { _L18 = value; }
        }

        /// <summary>
        /// The setter stores the given reference as is. Null and empty strings are both accepted
        /// and kept distinct.
        /// </summary>
        public string M1
        {
            get { return _M1; }
            set { _M1 = value; }
        }

        /// <summary>
        /// This is a plain long pass-through. Zero is stored like any other value, with no meaning
        /// of "unset" enforced here.
        /// </summary>
        public long SeriesCode
        {
            get { return _SeriesCode; }
            set { _SeriesCode = value; }
        }

        public bool IsSendEmail
        {
            get { return _IsSendEmail; }
            set { _IsSendEmail = value; }
        }

        public bool IsSendSms
        {
            get { return _IsSendSms; }
            set { _IsSendSms = value; }
        }

        /// <summary>
        /// The value is stored unchanged, so any byte from 0 to 255 passes.
        /// </summary>
        public byte Rectype
        {
            get { return _Rectype; }
            set { _Rectype = value; }
        }
        #endregion

        /// <summary>
        /// This field and those below it sit outside the regions, each next to its property. They
        /// behave exactly like the members above and start at 0.
        /// </summary>
        private double _D1;

        /// <summary>
        /// The setter has the same unrestricted double behaviour as D2, including NaN and
        /// infinities.
        /// </summary>
        public double D1
        {
            get { return _D1; }
            set { _D1 = value; }
        }

        private int _I7;

        /// <summary>
        /// This is a plain int pass-through with the same full range and zero default as the other
        /// ints.
        /// </summary>
        public int I7
        {
            get { return _I7; }
            set { _I7 = value; }
        }

        private int _I13;

        public int I13
        {
            get { return _I13; }
            set { _I13 = value; }
        }

        private int _I18;

        public int I18
        {
            get { return _I18; }
            set { _I18 = value; }
        }

        private int _I24;

        public int I24
        {
            get { return _I24; }
            set { _I24 = value; }
        }

        private int _I25;

        public int I25
        {
            get { return _I25; }
            set { _I25 = value; }
        }
    }
}
