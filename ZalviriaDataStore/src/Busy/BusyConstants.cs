/*
 * Names the numeric and string codes used across the data store: database type strings, detail
 * record kinds, bill reference types and methods, voucher type codes, account group codes, master
 * and H1 codes, configuration record types, stock valuation methods, and country and state ids.
 * Every member is a const on a partial class, so other partial declarations of BusyConstants can
 * add members to the same type. C# copies const values into each calling assembly at build time,
 * so a changed value only reaches callers after they are rebuilt. Each group numbers its values on
 * its own, so the same number recurs across groups and means something only within its group.
 */
using System;

namespace Zalviria.Data.Store.Busy
{
    partial class BusyConstants
    {
        // Database Types
        public const string BUSY_14 = "14";
        public const string BUSY_16 = "16";
        public const string BUSY_17 = "17";
        public const string BUSY_18 = "18";

        /// <summary>
        /// Detail record kinds run from 1 to 19 with no gaps or repeats. Each value names one kind
        /// of stored detail, and the unapproved, cancelled and PDC variants each have their own
        /// number.
        /// </summary>
        public const short T2_ACC_DATA = 1;
        public const short T2_ITEM_DATA = 2;
        public const short T2_BS_DATA = 3;
        public const short T2_ITEM_ORDER = 4;
        public const short T2_ACC_DATA_PDC = 5;
        public const short T2_MRP_OP_STOCK = 6; // used to store opening Stock MRP
        public const short T2_ITEM_DATA_COMPOSITE = 7;  // Used to store composite item amt & qty variation
        public const short T2_ACC_DATA_UNAPPROVED = 8;  // Used to store Unapproved Voucher Details<Receipt/Payaments/Journals/Contra>
        public const short T2_ITEM_DATA_UNAPPROVED = 9;  // Used to store Unapproved item details
        public const short T2_BS_DATA_UNAPPROVED = 10;  // Used to store unapproved BS details (applicable for multicurrency issue only)
        public const short T2_ACC_DATA_CANCELLED = 11; // Used to store Cancelled Voucher Details<Receipt/Payaments/Journals/Contra>
        public const short T2_ITEM_DATA_CANCELLED = 12; // Used to store Cancelled item details<Included all type Vouchers>
        public const short T2_BS_DATA_CANCELLED = 13;  // Used to store cancelled BS details (applicable for multicurrency issue only)
        public const short T2_ITEM_ORDER_CANCELLED = 14; // Used to store Cancelled Order/Enquiry item details
        public const short T2_ITEM_ORDER_UNAPPROVED = 15; // Used to store Unapproved Order/Enquiry item details
        public const short T2_ITEM_DATA_INVOICE_UNAPPROVED = 16; // Used to store Unapproved Voucher Details<all type Vouchers>
        public const short T2_SUB_ACC_DATA = 17; // Used to store Sub Account Data
        public const short T2_SUB_ACC_DATA_UNAPPROVED = 18; // Used to store Unapproved Voucher Details
        public const short T2_SUB_ACC_DATA_PDC = 19; // Used to store PDC Data

        // Bill Reference Types
        public const short ACC_REF = 1;            // bill type created for account
        /// <summary>
        /// Bill reference types run from 1 to 4, starting with ACC_REF. The methods below run from
        /// 1 to 6 and the entry types from 1 to 2, so a stored 2 can mean ITEM_REF,
        /// METHOD_ADJUSTMENT or TYPE_ADJ, depending on the field it was read from.
        /// </summary>
        public const short ITEM_REF = 2;           // bill type created for item
        public const short CHALLAN_REF = 3;        // bill type created for item challan
        public const short ORDER_REF = 4;          // bill type created for item order

        // Bill Reference Methods
        public const short METHOD_NEWREF = 1;      // Created on new basis on account basis
        public const short METHOD_ADJUSTMENT = 2;  // adjusted against created entries (on acc basis)
        public const short METHOD_ADDREF = 3;      // created additional link in ADJ_ITEM_AMT for a transaction
        public const short METHOD_ON_ACC = 4;      // new entry refernce on account basis - used when no adj cr are available for this voucher
        public const short METHOD_BOTH = 5;        // Added Bill refference by choosing On Account & New Ref both
        public const short METHOD_ORPHAN = 6;

        // Bill Reference Entry Type 1:New (debit entry) 2:Adjustment (credit entry)
        public const short TYPE_NEW = 1;
        /// <summary>
        /// TYPE_NEW (debit) is 1 and TYPE_ADJ (credit) is 2. This is the reverse of CREDIT = 1 and
        /// DEBIT = 2 further down, so translate between the two sets by name, never by copying the
        /// number.
        /// </summary>
        public const short TYPE_ADJ = 2;

        // Notification Format
        public const byte SALES_INVOICE_NOTIFICATION_FORMAT = 1;
        /// <summary>
        /// The notification formats are declared out of numeric order, but checked one by one they
        /// cover 1 through 13 exactly once. For example, PAYMENT_ADVICE takes 12 and
        /// STOCK_TRANSFER_MEMO takes 13, so a new format needs a number outside that range.
        /// </summary>
        public const byte PURCHASE_INVOICE_NOTIFICATION_FORMAT = 2;
        public const byte PAYMENT_ADVICE_NOTIFICATION_FORMAT = 12;
        public const byte RECEIPT_NOTIFICATION_FORMAT = 3;
        public const byte DEBIT_NOTE_NOTIFICATION_FORMAT = 4;
        public const byte CREDIT_NOTE_NOTIFICATION_FORMAT = 5;
        public const byte SALES_RETURN_INVOICE_NOTIFICATION_FORMAT = 9;
        public const byte PURCHASE_RETURN_INVOICE_NOTIFICATION_FORMAT = 10;
        public const byte SALES_ORDER_NOTIFICATION_FORMAT = 8;
        public const byte PURCHASE_ORDER_NOTIFICATION_FORMAT = 7;
        public const byte DELIVERY_NOTE_NOTIFICATION_FORMAT = 6;
        public const byte GOODS_RECEIPT_NOTE_NOTIFICATION_FORMAT = 11;
        public const byte STOCK_TRANSFER_MEMO_NOTIFICATION_FORMAT = 13;


        // Voucher Type Code Used in the VOUCHER_TYPE_CODE column in VOUCHER_TYPE Table
        public const byte OPENING_BALANCE = 1;
        /// <summary>
        /// Voucher type codes 1 to 24 are contiguous, then the list continues at 26, 27 and 31.
        /// Further down, VOUCHER_TYPE_CALLRECIPT, VOUCHER_TYPE_ALLOCATION and VOUCHER_Type_Report
        /// take 29, 30 and 32. The last of these is short, while the others are byte.
        /// </summary>
        public const byte PURCHASE = 2;
        public const byte SALE_RETURN = 3;
        public const byte MATERIAL_RECEIPT = 4;
        public const byte STOCK_TRANSFER = 5;
        public const byte PRODUCTION = 6;
        public const byte UNASSEMBLE = 7;
        public const byte STOCK_JOURNAL = 8;
        public const byte SALE = 9;
        public const byte PURCHASE_RETURN = 10;
        public const byte MATERIAL_ISSUE = 11;
        public const byte SALE_ORDER = 12;
        public const byte PURCHASE_ORDER = 13;
        public const byte RECEIPT = 14;
        public const byte CONTRA = 15;
        public const byte JOURNAL = 16;
        public const byte DEBIT_NOTE = 17;
        public const byte CREDIT_NOTE = 18;
        public const byte PAYMENT = 19;
        public const byte FORMS_RECEIVED_ATHOURITY = 20;
        public const byte FORMS_RECEIVED = 21;
        public const byte FORMS_ISSUED = 22;
        public const byte ADJUST_EXCISE_AMOUNTS = 23;
        public const byte VAT_JOURNAL = 24;
        public const byte SALE_QUOTATION = 26;
        public const byte PURCHASE_QUOTATION = 27;
        public const byte PURCHASE_INDENT = 31;
        // ACCOUNTS OUTSTANDING/PENDING - Payable and receivable
        public const short REFS_NOTPENDING = 0;
        /// <summary>
        /// A default short value of 0 equals REFS_NOTPENDING, not either outstanding direction.
        /// Payable and receivable need an explicit 1 or 2.
        /// </summary>
        public const short REFS_PAYABLE = 1;
        public const short REFS_RECEIVABLE = 2;

        // Major Groups
        public const byte AG_CAPITAL = 101;
        /// <summary>
        /// Account group codes form one contiguous range: major groups 101 to 110, sub groups 111
        /// to 121 and minor groups 122 to 129. They are byte constants, so any new code must stay
        /// at or below 255 to compile.
        /// </summary>
        public const byte AG_CURRENT_ASSET = 102;
        public const byte AG_CURRENT_LIABILITY = 103;
        public const byte AG_FIXED_ASSET = 104;
        public const byte AG_INVESTMENTS = 105;
        public const byte AG_LOAN_LIABILITY = 106;
        public const byte AG_PRE_OPERATIVE_EXPENSES = 107;
        public const byte AG_PROFIT_LOSS = 108;
        public const byte AG_REVENUE = 109;
        public const byte AG_SUSPENSE = 110;
        // Sub Groups    
        public const byte AG_CASH_IN_HAND = 111;
        public const byte AG_BANK_ACCOUNTS = 112;
        public const byte AG_SECURITIES_DEPOSITS = 113;
        public const byte AG_LOAN_ADVANCES = 114;
        public const byte AG_STOCK_IN_HAND = 115;
        public const byte AG_SUNDRY_DEBTORS = 116;
        public const byte AG_SUNDRY_CREDITORS = 117;
        public const byte AG_DUTIES_TAXES = 118;
        public const byte AG_PROVISIONS = 119;
        public const byte AG_SECURED_LOANS = 120;
        public const byte AG_UNSECURED_LOANS = 121;
        // Minor Groups
        public const byte AG_PURCHASE = 122;
        public const byte AG_SALE = 123;
        public const byte AG_EXPENSE_DIRECT = 124;
        public const byte AG_EXPENSE_INDIRECT = 125;
        public const byte AG_INCOME_DIRECT = 126;
        public const byte AG_INCOME_INDIRECT = 127;
        public const byte AG_BANK_OD = 128;
        public const byte AG_RESERVE_SURPLUS = 129;

        //Report Constants
        public const int I_GST_ItemWise = 1185;
        /// <summary>
        /// Report constants are int. Both 1185 and 1163 exceed 255, the byte limit used by most
        /// codes above.
        /// </summary>
        public const int L_GST_ItemWise = 1163;

        // Tax Types for the COMP_DATA.PURC_TAX & COMP_DATA.SALE_TAX columns
        public const short ACC_CASH = 1;
        /// <summary>
        /// The ACC_, ACT_ and ACN_ prefixes are three separate sets that each restart at 1.
        /// ACC_CASH, ACT_PERCENT and ACN_ADDITIVE all equal 1 and can only be told apart by the
        /// field they apply to.
        /// </summary>
        public const short ACC_PL = 2;
        public const short ACC_STOCK = 3;
        public const short ACC_SALE = 4;
        public const short ACC_PURC = 5;
        public const short ACT_PERCENT = 1;
        public const short ACT_ABSOLUTE = 2;
        public const short ACT_TOTALQTY = 3;
        public const short ACN_ADDITIVE = 1;
        public const short ACN_SUBTRACTIVE = 2;

        // Transaction Types
        public const short CREDIT = 1;
        public const short DEBIT = 2;

        // GROUP TYPES
        public const short PRIMARY_GROUP = 0;

        // VALIDATION NUMBERS
        public const double ZERO_VAL = 0.000000001; // 0 ADD VALUE
        /// <summary>
        /// 1E12 is a 1 followed by twelve zeros. A value strictly below it has at most twelve
        /// integer digits, the largest whole number being 999,999,999,999. ZERO_VAL above is 1E-9,
        /// far below 0.01.
        /// </summary>
        public const double MAX_NUM = 1E12;         // 12 DIGIT MAXIMUM

        // CONFIG TYPES
        public const short MC_DEFAULT = 201;
        public const short ST_DEFAULT = 0;

        // MASTERS
        public const byte AGRP_MAST = 1;
        /// <summary>
        /// Master codes run from 1 to 30 without gaps, then jump to 55 and 56 for country and
        /// state, matching H1_COUNTRY_MAST and H1_STATE_MAST. MASTER_SUPPORT uses 100.
        /// </summary>
        public const byte ACC_MAST = 2;
        public const byte CCGRP_MAST = 3;
        public const byte CC_MAST = 4;
        public const byte IGRP_MAST = 5;
        public const byte ITEM_MAST = 6;
        public const byte CUR_MAST = 7;
        public const byte UNIT_MAST = 8;
        public const byte BS_MAST = 9;
        public const byte MCGRP_MAST = 10;
        public const byte MC_MAST = 11;
        public const byte FORM_MAST = 12;
        public const byte ST_MAST = 13;
        public const byte PT_MAST = 14;
        public const byte BOM_MAST = 15;
        public const byte UNITCON_MAST = 16;
        public const byte CURCON_MAST = 17;
        public const byte SN_MAST = 18;
        public const byte BROKER_MAST = 19;
        public const byte AUTHOR_MAST = 20;
        public const byte SERIES_MAST = 21;
        public const byte TDS_MAST = 22;
        public const byte PARTY_MAST = 23;
        public const byte BRANCH_MAST = 24;
        public const byte TAX_CATEGORY_MAST = 25;
        public const byte MAST_SERIES_GRP_MAST = 26;
        public const byte EMPLOYEE_MAST = 27;
        public const byte EMP_GRP_MAST = 28;
        public const byte SALARY_COMPONENT_MAST = 29;
        public const byte DIS_STRUCTURE_MAST = 30;
        public const byte COUNTRY_MAST = 55;
        public const byte STATE_MAST = 56;
        public const byte MASTER_SUPPORT = 100;
        /// <summary>
        /// ITEM_GROUP_MAST and ACC_GROUP_MAST are short and reuse 1 and 2, the same numbers as
        /// AGRP_MAST and ACC_MAST above. A value alone does not show which set it belongs to.
        /// </summary>
        public const short ITEM_GROUP_MAST = 1;
        public const short ACC_GROUP_MAST = 2;
        // VOUCHER NUMBERING 
        public const short VCH_NUMBERING_AUTO = 1;
        public const short VCH_NUMBERING_MANUAL = 2;
        public const short VCH_NUMBERING_NA = 3;
        // MANUAL NUMBERING OPTIONS
        public const short MANUALNUM_NOACTION = 1;
        /// <summary>
        /// Manual numbering values do not follow declaration order: MANUALNUM_WARNING is 0,
        /// MANUALNUM_NOACTION 1 and MANUALNUM_NOTALLOWED 2. A default of 0 therefore matches
        /// WARNING, so compare against the names, not their position.
        /// </summary>
        public const short MANUALNUM_WARNING = 0;
        public const short MANUALNUM_NOTALLOWED = 2;
        // RENUMBERING OPTIONS

        public const short RENUMBER_DAILY = 1;
        /// <summary>
        /// The voucher numbering modes above run from 1 to 3 and the renumbering options here from
        /// 1 to 4. Neither set has a zero, so 0 matches none of them.
        /// </summary>
        public const short RENUMBER_MONTHLY = 2;
        public const short RENUMBER_YEARLY = 3;
        public const short RENUMBER_CARRYOVER = 4;
        // MASTER H1 VALUES NORMAL MASTERS
        public const short H1_ACC = 1;
        /// <summary>
        /// H1 values are grouped by hundreds: normal masters 1 to 23 and 51 to 60, common values
        /// 101 to 111, pseudo group values 201 to 205 and item stock values 251 to 252. The range
        /// alone shows which family a value belongs to.
        /// </summary>
        public const short H1_AGRP = 2;
        public const short H1_ITEM = 3;
        public const short H1_IGRP = 4;
        public const short H1_CC = 5;
        public const short H1_CCGRP = 6;
        public const short H1_UNIT = 7;
        public const short H1_CUR = 8;
        public const short H1_BS = 9;
        public const short H1_MC = 10;
        public const short H1_FORM = 11;
        public const short H1_ST = 12;
        public const short H1_PT = 13;
        public const short H1_MCGRP = 14;
        public const short H1_BROKER = 15;
        public const short H1_BOM = 16;
        public const short H1_AUTHOR = 17;
        public const short H1_SERIES = 18;
        public const short H1_TDS = 19;
        public const short H1_PARTYMAST = 20;
        public const short H1_EMP_GRP = 21;
        public const short H1_EMPLOYEE = 22;
        public const short H1_SAL_COMP = 23;
        /// <summary>
        /// The normal master H1 values resume at 51 after H1_SAL_COMP at 23. H1_COUNTRY_MAST and
        /// H1_STATE_MAST at 55 and 56 line up with the COUNTRY_MAST and STATE_MAST codes.
        /// </summary>
        public const short H1_VCH_SERIES_GRP = 51;
        public const short H1_BILL_REFGRP = 52;
        public const short H1_BATCH_REFGRP = 53;
        public const short H1_ORDER_REFGRP = 54;
        public const short H1_COUNTRY_MAST = 55;
        public const short H1_STATE_MAST = 56;
        public const short H1_CITY_MAST = 57;
        public const short H1_MAST_SERIES_GRP = 58;
        public const short H1_BRANCH_MAST = 59;
        public const short H1_TAX_CATEGORY_MAST = 60;

        // Common H1 VALUES
        public const short H1_CASHBANK = 101;
        public const short H1_NOCASHBANK = 102;
        public const short H1_PARTY = 103;
        public const short H1_PARTYCASHBANK = 104;
        public const short H1_SALE = 105;
        public const short H1_PURC = 106;
        public const short H1_JRNL = 107;
        public const short H1_BANK = 108;
        public const short H1_DUTIES_TAXES = 109;
        public const short H1_STOCK = 110;
        public const short H1_PARTYLOAN = 111;
        // Pseudo group Master H1 Values: used by subscriber
        public const short H1_AG_NOPLRS = 201;
        public const short H1_AG_NOPLR  = 202;
        public const short H1_AG_PARTY = 203;
        public const short H1_AG_PARTYLOAN = 204;
        public const short H1_AG_PARTYCASHBANK = 205;
        // Item Stock Status H1 Values
        public const short H1_ITEM_STOCK = 251;
        public const short H1_ITEM_NOSTOCK = 252;
        // Master Status Values: used by Subscriber
        public const byte H1_STATUS_SHOW_ALL = 0;
        /// <summary>
        /// The status and search values are byte and reuse 0 to 2, which overlaps the H1 master
        /// codes above. H1_STATUS_SHOW_ALL and H1_SEARCH_ON_ALIAS are both 0.
        /// </summary>
        public const byte H1_STATUS_UNAPPROVED = 1;
        public const byte H1_STATUS_DISABLED = 2;
        public const byte H1_SEARCH_ON_ALIAS = 0;
        public const byte H1_SEARCH_ON_NAME = 1;

        //CONFIG TYPES for Database Configuration        
        public const byte CONFIG_RECTYPE_VOUCHER_IMG = 1;
        /// <summary>
        /// Configuration record types are listed out of numeric order; for example, INVENTORY_OPT
        /// is 63, OTHER is 84 and INVENTORY_OPT1 is 111. All values here are distinct, so check the
        /// whole list before adding one.
        /// </summary>
        public const byte CONFIG_RECTYPE_COMPANY_OPT = 5;
        public const byte CONFIG_RECTYPE_VOUCHER_NUM = 6;
        public const byte CONFIG_RECTYPE_WARNING_ALARM = 7;
        public const byte CONFIG_RECTYPE_POS = 27;
        public const byte CONFIG_RECTYPE_BARCODE = 39;
        public const byte CONFIG_RECTYPE_SR_NO_STRUCT = 45;
        public const byte CONFIG_RECTYPE_OTHER = 84;
        public const byte CONFIG_RECTYPE_INVENTORY_OPT = 63;
        public const byte CONFIG_RECTYPE_INVENTORY_OPT1 = 111;
        public const byte CONFIG_ITEM_PARAMETER = 58;

        // Maximum length of Voucher Number
        public const byte MAX_VOUCHER_LENGTH = 25;

        // Posdated Cheque Type
        public const byte COLLECTION_MODE_CASH = 1;
        /// <summary>
        /// Collection modes run from 1 to 3, one per payment method named.
        /// </summary>
        public const byte COLLECTION_MODE_CHEQUE = 2;
        public const byte COLLECTION_MODE_NEFT = 3;

        public const short VOUCHER_Type_Report = 32;
       // Constant for Call Sub Status. 
        public const byte Call_SubStatus_Open = 65;
        public const byte Call_SubStatus_Closed = 62;

        public const byte VOUCHER_TYPE_CALLRECIPT = 29;
        public const byte CONTACT_RECTYPE = 30;
        /// <summary>
        /// VOUCHER_TYPE_ALLOCATION shares the value 30 with CONTACT_RECTYPE above. A reverse lookup
        /// from 30 cannot tell which name was meant without knowing the field the value came from.
        /// </summary>
        public const byte VOUCHER_TYPE_ALLOCATION = 30;
        public const byte CONTACT_MAST = 36;
        public const byte EXECUTIVE_MAST = 33;
        public const byte CONTACT_SOURCE_MAST = 61;
        /// <summary>
        /// Used to maintain Reference Number of Call Receipt Voucher Type(BLUE) for Next Action Date Requirment.
        /// </summary>
        public const byte NEXTACTION_MAST = 63;

        public const byte CONTACT_CATEOGORY_MAST = 66;

        #region ////////////// Stock Status/////////////////

        /// <summary>
        /// Stock valuation methods are declared in ascending order: 1 to 3, then 5 to 10. The two
        /// average price methods take 9 and 10.
        /// </summary>
        public const byte LAST_PURCHASE = 1;
        public const byte LAST_SALE = 2;
        public const byte LAST_QTY_IN = 3;
        public const byte WEIGHT_AVERAGE = 5;
        public const byte LIFO = 6;
        public const byte FIFO = 7;
        public const byte SELF_EVALUATION = 8;
        public const byte AVRAGE_PRICE_QTY_IN = 9;
        public const byte AVRAGE_PRICE_INVOICE = 10;

        #endregion

        // STATE AND COUNTRY IDs

        #region // COUNTRY IDs ( for StGA/GST )
        public const int COUNTRY_INDIA = 1;
        /// <summary>
        /// Country ids are int and run from 1 to 39 without gaps, one per country named.
        /// </summary>
        public const int COUNTRY_PAKISTAN = 2;
        public const int COUNTRY_NEPAL = 3;
        public const int COUNTRY_SINGAPORE = 4;
        public const int COUNTRY_SRILANKA = 5;
        public const int COUNTRY_NIGERIA = 6;
        public const int COUNTRY_UK = 7;
        public const int COUNTRY_USA = 8;
        public const int COUNTRY_GHANA = 9;
        public const int COUNTRY_BANGLADESH = 10;
        public const int COUNTRY_BHUTAN = 11;
        public const int COUNTRY_MALDIVES = 12;
        public const int COUNTRY_UAE = 13;
        public const int COUNTRY_OMAN = 14;
        public const int COUNTRY_ABUDHABI = 15;
        public const int COUNTRY_SAUDIARABIA = 16;
        public const int COUNTRY_KENYA = 17;
        public const int COUNTRY_TANZANIA = 18;
        public const int COUNTRY_BOTSWANA = 19;
        public const int COUNTRY_KUWAIT = 20;
        public const int COUNTRY_MALAWI = 21;
        public const int COUNTRY_UGANDA = 22;
        public const int COUNTRY_RWANDA = 23;
        public const int COUNTRY_ETHIOPIA = 24;
        public const int COUNTRY_SOUTH_SUDAN = 25;
        public const int COUNTRY_SIERRA_LEONE = 26;
        public const int COUNTRY_LIBYA = 27;
        public const int COUNTRY_CANADA = 28;
        public const int COUNTRY_SUDAN = 29;
        public const int COUNTRY_AUSTRALIA = 30;
        public const int COUNTRY_HONG_KONG = 31;
        public const int COUNTRY_MALAYSIA = 32;
        public const int COUNTRY_BHARAIN = 33;
        public const int COUNTRY_QATAR = 34;
        public const int COUNTRY_PHILIPPINES = 35;
        public const int COUNTRY_CONGO = 36;
        public const int COUNTRY_ZAMBIA = 37;
        public const int COUNTRY_EGYPT = 38;
        public const int COUNTRY_GAMBIA = 39;
        /// <summary>
        /// COUNTRY_OTHERS is -1, outside the positive id range, so it cannot clash with any listed
        /// country. It also could not be stored in a byte, which has no negative values.
        /// </summary>
        public const int COUNTRY_OTHERS = -1;

        #endregion

        #region // STATE IDs ( for StGA/GST )
        /// <summary>
        /// State ids run from 1 to 36 without gaps, one per state or territory named, and are int
        /// like the country ids.
        /// </summary>
        public const int STATE_ANDAMAN_NICOBAR = 1;
        public const int STATE_ANDHRA_PRADESH = 2;
        public const int STATE_ARUNCHAL_PRADESH = 3;
        public const int STATE_ASSAM = 4;
        public const int STATE_BIHAR = 5;
        public const int STATE_CHANDIGARH = 6;
        public const int STATE_CHATTISGARH = 7;
        public const int STATE_DADAR_NAGAR = 8;
        public const int STATE_DAMAN_DIU = 9;
        public const int STATE_DELHI = 10;
        public const int STATE_GOA = 11;
        public const int STATE_GUJRAT = 12;
        public const int STATE_HARYANA = 13;
        public const int STATE_HIMACHAL_PRADESH = 14;
        public const int STATE_JAMMU_KASHMIR = 15;
        public const int STATE_JHARKHAND = 16;
        public const int STATE_KARNATAKA = 17;
        public const int STATE_KERALA = 18;
        public const int STATE_LAKSHDWEEP = 19;
        public const int STATE_MADHYA_PRADESH = 20;
        public const int STATE_MAHARASHTRA = 21;
        public const int STATE_MANIPUR = 22;
        public const int STATE_MEGHALYA = 23;
        public const int STATE_MIZORAM = 24;
        public const int STATE_NAGALAND = 25;
        public const int STATE_ORISSA = 26;
        public const int STATE_PONDICHERRY = 27;
        public const int STATE_PUNJAB = 28;
        public const int STATE_RAJASTHAN = 29;
        public const int STATE_SIKKIM = 30;
        public const int STATE_TAMILNADU = 31;
        public const int STATE_TRIPURA = 32;
        public const int STATE_UTTRANCHAL = 33;
        public const int STATE_UTTAR_PRADESH = 34;
        public const int STATE_WEST_BENGAL = 35;
        public const int STATE_TELENGANA = 36;
        #endregion

    }
}
