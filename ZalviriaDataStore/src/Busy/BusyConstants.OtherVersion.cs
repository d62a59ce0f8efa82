/*
 * Collects named codes used by the Busy store code: version strings, data-type codes, reference
 * and adjustment methods, notification formats, transaction types, account-group and
 * default-account codes, master and selection-list codes, numbering options, configuration record
 * types, a voucher length limit and collection modes. Every member is a public const, so the
 * compiler copies each value into the code that uses it, and changing a value means rebuilding
 * that code. Different groups reuse the same small numbers; for example, 1 is T2_ACC_DATA,
 * ACC_REF, METHOD_NEWREF and several others. The constant's name, not its value, tells which
 * meaning applies.
 */
using System;
using System.Data.SqlClient;
using System.Data.OleDb;
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyConstants
    {
        #region Version
        /// <summary>
        /// Versions are held as text, so any comparison against them matches on the exact string;
        /// "16" and "016" would not be equal.
        /// </summary>
        public const string BUSY_14 = "14";
        public const string BUSY_16 = "16";
        public const string BUSY_17 = "17";

        #endregion

        /// <summary>
        /// T2 codes run from 1 through 19 with no gaps and no repeats. Base kinds take 1 to 7,
        /// unapproved variants take 8 to 10, 15, 16 and 18, cancelled variants take 11 to 14, and
        /// the sub-account forms take 17 to 19.
        /// </summary>
        public const Int16 T2_ACC_DATA = 1;
        public const Int16 T2_ITEM_DATA = 2;
        public const Int16 T2_BS_DATA = 3;
        public const Int16 T2_ITEM_ORDER = 4;
        public const Int16 T2_ACC_DATA_PDC = 5;
        public const Int16 T2_MRP_OP_STOCK = 6;//this T2 type need not be shown in twin voucher accounting.
        public const Int16 T2_ITEM_DATA_INVOICE = 7;
        public const Int16 T2_ACC_DATA_UNAPPROVED = 8;
        public const Int16 T2_ITEM_DATA_UNAPPROVED = 9;
        public const Int16 T2_BS_DATA_UNAPPROVED = 10;
        public const Int16 T2_ACC_DATA_CANCELLED = 11;
        public const Int16 T2_ITEM_DATA_CANCELLED = 12;
        public const Int16 T2_BS_DATA_CANCELLED = 13;
        public const Int16 T2_ITEM_ORDER_CANCELLED = 14;
        public const Int16 T2_ITEM_ORDER_UNAPPROVED = 15;
        public const Int16 T2_ITEM_DATA_INVOICE_UNAPPROVED = 16;
        public const Int16 T2_SUB_ACC_DATA = 17;
        public const Int16 T2_SUB_ACC_DATA_UNAPPROVED = 18;
        public const Int16 T2_SUB_ACC_DATA_PDC = 19;

        /// <summary>
        /// Reference kinds are numbered 1 to 4. Zero is not assigned, so an Int16 left at its
        /// default matches none of them.
        /// </summary>
        public const Int16 ACC_REF = 1;
        public const Int16 ITEM_REF = 2;
        public const Int16 CHALLAN_REF = 3;
        public const Int16 ORDER_REF = 4;

        public const Int16 METHOD_NEWREF = 1;
        public const Int16 METHOD_ADJUSTMENT = 2;
        public const Int16 METHOD_ADDREF = 3;
        public const Int16 METHOD_ON_ACC = 4;
        public const Int16 METHOD_BOTH = 5;
        public const Int16 METHOD_ORPHAN = 6;

        /// <summary>
        /// TYPE_NEW and TYPE_ADJ are Int16 with values 1 and 2, so TYPE_NEW == METHOD_NEWREF and
        /// TYPE_ADJ == METHOD_ADJUSTMENT both evaluate to true.
        /// </summary>
        public const Int16 TYPE_NEW = 1;
        public const Int16 TYPE_ADJ = 2;

        #region TransactionType for ReportNotificationFormat for only Configuation.
        /// <summary>
        /// These format codes are listed out of numeric order, but together they cover 1 through 13
        /// exactly once. For example, PAYMENT_ADVICE takes 12, DELIVERY_NOTE takes 6 and
        /// STOCK_TRANSFER_MEMO takes 13, so the next free value is 14.
        /// </summary>
        public const Byte SALES_INVOICE_NOTIFICATION_FORMAT = 1;
        public const Byte PURCHASE_INVOICE_NOTIFICATION_FORMAT = 2;
        public const Byte PAYMENT_ADVICE_NOTIFICATION_FORMAT = 12;
        public const Byte RECEIPT_NOTIFICATION_FORMAT = 3;//not used
        public const Byte DEBIT_NOTE_NOTIFICATION_FORMAT = 4;
        public const Byte CREDIT_NOTE_NOTIFICATION_FORMAT = 5;
        public const Byte SALES_RETURN_INVOICE_NOTIFICATION_FORMAT = 9;
        public const Byte PURCHASE_RETURN_INVOICE_NOTIFICATION_FORMAT = 10;
        public const Byte SALES_ORDER_NOTIFICATION_FORMAT = 8;
        public const Byte PURCHASE_ORDER_NOTIFICATION_FORMAT = 7;
        public const Byte DELIVERY_NOTE_NOTIFICATION_FORMAT = 6;
        public const Byte GOODS_RECEIPT_NOTE_NOTIFICATION_FORMAT = 11;
        public const Byte STOCK_TRANSFER_MEMO_NOTIFICATION_FORMAT = 13;
        #endregion

        #region '
        /// <summary>
        /// Transaction codes are Byte values from 1 to 24, then 26, 27 and 31. Several equal codes
        /// in other groups, such as PURCHASE = 2 and PURCHASE_INVOICE_NOTIFICATION_FORMAT = 2, so a
        /// value on its own does not show which set it came from.
        /// </summary>
        public const Byte OPENING_BALANCE = 1;
        public const Byte PURCHASE = 2;
        public const Byte SALE_RETURN = 3;
        public const Byte MATERIAL_RECEIPT = 4;
        public const Byte STOCK_TRANSFER = 5;
        public const Byte PRODUCTION = 6;
        public const Byte UNASSEMBLE = 7;
        public const Byte STOCK_JOURNAL = 8;
        public const Byte SALE = 9;
        public const Byte PURCHASE_RETURN = 10;
        public const Byte MATERIAL_ISSUE = 11;
        public const Byte SALE_ORDER = 12;
        public const Byte PURCHASE_ORDER = 13;
        public const Byte RECEIPT = 14;
        public const Byte CONTRA = 15;
        public const Byte JOURNAL = 16;
        public const Byte DEBIT_NOTE = 17;
        public const Byte CREDIT_NOTE = 18;
        public const Byte PAYMENT = 19;
        public const Byte FORMS_RECEIVED_ATHOURITY = 20;
        public const Byte FORMS_RECEIVED = 21;
        public const Byte FORMS_ISSUED = 22;
        public const Byte ADJUST_EXCISE_AMOUNTS = 23;
        public const Byte VAT_JOURNAL = 24;
        public const Byte SALE_QUOTATION = 26;
        public const Byte PURCHASE_QUOTATION = 27;
        public const Byte PURCHASE_INDENT = 31;
        #endregion

        /// <summary>
        /// Zero means not pending, so an Int16 left at its default already equals REFS_NOTPENDING.
        /// </summary>
        public const Int16 REFS_NOTPENDING = 0;
        public const Int16 REFS_PAYABLE = 1;
        public const Int16 REFS_RECEIVABLE = 2;

        #region ' ACCOUNTING GROUPS - AG.. = ACCOUNTING GROUP

        // Default Accounting Groups Codes - All Real  values
        public const Byte AG_CAPITAL = 101;
        /// <summary>
        /// The main group codes 101 to 110 and the sub-group codes 111 to 129 below form one
        /// unbroken run, and all of them stay under Byte's maximum of 255.
        /// </summary>
        public const Byte AG_CURRENT_ASSET = 102;
        public const Byte AG_CURRENT_LIABILITY = 103;
        public const Byte AG_FIXED_ASSET = 104;
        public const Byte AG_INVESTMENTS = 105;
        public const Byte AG_LOAN_LIABILITY = 106;
        public const Byte AG_PRE_OPERATIVE_EXPENSES = 107;
        public const Byte AG_PROFIT_LOSS = 108;
        public const Byte AG_REVENUE = 109;
        public const Byte AG_SUSPENSE = 110;

        // Default Sub Groups Level - 1 =- No Primary Group
        public const Byte AG_CASH_IN_HAND = 111;
        public const Byte AG_BANK_ACCOUNTS = 112;
        public const Byte AG_SECURITIES_DEPOSITS = 113;
        public const Byte AG_LOAN_ADVANCES = 114;
        public const Byte AG_STOCK_IN_HAND = 115;
        public const Byte AG_SUNDRY_DEBTORS = 116;
        public const Byte AG_SUNDRY_CREDITORS = 117;
        public const Byte AG_DUTIES_TAXES = 118;
        public const Byte AG_PROVISIONS = 119;
        public const Byte AG_SECURED_LOANS = 120;
        public const Byte AG_UNSECURED_LOANS = 121;
        public const Byte AG_PURCHASE = 122;
        public const Byte AG_SALE = 123;
        public const Byte AG_EXPENSE_DIRECT = 124;
        public const Byte AG_EXPENSE_INDIRECT = 125;
        public const Byte AG_INCOME_DIRECT = 126;
        public const Byte AG_INCOME_INDIRECT = 127;
        public const Byte AG_BANK_OD = 128;
        public const Byte AG_RESERVE_SURPLUS = 129;

        /// <summary>
        /// Declared as int rather than Byte because 1185 and 1163 exceed Byte's maximum of 255.
        /// </summary>
        public const int I_GST_ItemWise = 1185;
        public const int L_GST_ItemWise = 1163;

        #endregion

        #region ' DEFAULT ACCOUNTS - ACC = ACCOUNT - Keep in Sequence and do not add unless required
        public const Int16 ACC_CASH = 1; // Cash Account - Must
        public const Int16 ACC_PL = 2;   // Profit And Loss A/c - Must
        public const Int16 ACC_STOCK = 3;
        public const Int16 ACC_SALE = 4;
        public const Int16 ACC_PURC = 5;
        /// <summary>
        /// The ACT, ACN, CREDIT and DEBIT codes each restart at 1, so they overlap the default
        /// account codes above and each other: ACT_PERCENT, ACN_ADDITIVE, CREDIT and ACC_CASH all
        /// equal 1.
        /// </summary>
        public const Int16 ACT_PERCENT = 1; // D%
        public const Int16 ACT_ABSOLUTE = 2; // D+
        public const Int16 ACT_TOTALQTY = 3;    // DQ
        public const Int16 ACN_ADDITIVE = 1; // Additive  A/c Nature
        public const Int16 ACN_SUBTRACTIVE = 2; // Subtractive A/c Nature
        public const Int16 CREDIT = 1; // Credit Amount Entry
        public const Int16 DEBIT = 2; // Debit Amount Entry
        public const Int16 PRIMARY_GROUP = 0; // No Primary Group
        /// <summary>
        /// Stored as a double, so the value is the nearest binary approximation of 1e-9 rather than
        /// exactly one billionth.
        /// </summary>
        public const double ZERO_VAL = 0.000000001; // One Billionth
        /// <summary>
        /// The literal 1000000000000 is too large for int, so C# gives it type long and converts it
        /// to double. 1e12 is exactly representable as a double, so MAX_NUM loses no precision.
        /// </summary>
        public const double MAX_NUM = 1000000000000;
        /// <summary>
        /// MC_DEFAULT is 201 while ST_DEFAULT is 0, so a zero-initialised Int16 already equals
        /// ST_DEFAULT but not MC_DEFAULT.
        /// </summary>
        public const Int16 MC_DEFAULT = 201;
        public const Int16 ST_DEFAULT = 0;
        #endregion

        #region ' MASTER CODES <Not Used..> - AGRP = ACCOUNT GROUP, ACC = ACCOUNT, IGRP = ITEM GROUP, ...
        // Keep in Sequence and do not add unless required
        public const Byte AGRP_MAST = 1;
        /// <summary>
        /// Master codes run from 1 to 30 and then jump to 55 and 56. Those two are the same numbers
        /// that H1_COUNTRY_MAST and H1_STATE_MAST use further down.
        /// </summary>
        public const Byte ACC_MAST = 2;
        public const Byte CCGRP_MAST = 3;
        public const Byte CC_MAST = 4;
        public const Byte IGRP_MAST = 5;
        public const Byte ITEM_MAST = 6;
        public const Byte CUR_MAST = 7;
        public const Byte UNIT_MAST = 8;
        public const Byte BS_MAST = 9;
        public const Byte MCGRP_MAST = 10;
        public const Byte MC_MAST = 11;
        public const Byte FORM_MAST = 12;
        public const Byte ST_MAST = 13;
        public const Byte PT_MAST = 14;
        public const Byte BOM_MAST = 15;
        public const Byte UNITCON_MAST = 16;
        public const Byte CURCON_MAST = 17;
        public const Byte SN_MAST = 18;
        public const Byte BROKER_MAST = 19;
        public const Byte AUTHOR_MAST = 20;
        public const Byte SERIES_MAST = 21;
        public const Byte TDS_MAST = 22;
        public const Byte PARTY_MAST = 23;
        public const Byte BRANCH_MAST = 24;
        public const Byte TAX_CATEGORY_MAST = 25;
        public const Byte MAST_SERIES_GRP_MAST = 26;
        public const Byte EMPLOYEE_MAST = 27;
        public const Byte EMP_GRP_MAST = 28;
        public const Byte SALARY_COMPONENT_MAST = 29;
        public const Byte DIS_STRUCTURE_MAST = 30;
        public const Byte COUNTRY_MAST = 55;
        public const Byte STATE_MAST = 56;

        public const Byte MASTER_SUPPORT = 100; // To show fasia Support
        /// <summary>
        /// These two are Int16, unlike the Byte codes above. Their values 1 and 2 coincide with
        /// AGRP_MAST and ACC_MAST, so the number alone cannot tell the two sets apart.
        /// </summary>
        public const Int16 ITEM_GROUP_MAST = 1;
        public const Int16 ACC_GROUP_MAST = 2;

        #endregion

        #region ' VOUCHER NUMBERING METHODS - VCH_NUMBERING
        /// <summary>
        /// Numbering methods start at 1, and VCH_NUMBERING_NA takes 3 rather than 0, so a default
        /// Int16 matches none of them.
        /// </summary>
        public const Int16 VCH_NUMBERING_AUTO = 1;
        public const Int16 VCH_NUMBERING_MANUAL = 2;
        public const Int16 VCH_NUMBERING_NA = 3;
        #endregion

        #region ' SELECTION METHODS - MANUALNUM
        /// <summary>
        /// Listed out of numeric order: WARNING is 0, NOACTION is 1 and NOTALLOWED is 2. An Int16
        /// that is never assigned therefore equals MANUALNUM_WARNING.
        /// </summary>
        public const Int16 MANUALNUM_NOACTION = 1;
        public const Int16 MANUALNUM_WARNING = 0;
        public const Int16 MANUALNUM_NOTALLOWED = 2;
        #endregion

        #region ' VOUCHER RENUMBERING METHODS
        /// <summary>
        /// Renumbering periods rise from daily (1) through monthly (2) to yearly (3), with
        /// CARRYOVER at 4. No period uses 0.
        /// </summary>
        public const Int16 RENUMBER_DAILY = 1;
        public const Int16 RENUMBER_MONTHLY = 2;
        public const Int16 RENUMBER_YEARLY = 3;
        public const Int16 RENUMBER_CARRYOVER = 4;
        #endregion

        #region ' SELECTION HEADERS - H1.. - To be used with the selection box as
        //' keys. Also used in Tally.ENGINE Code to specify generic levels of Report Breakup
        //' Selection Lists
        public const Int16 H1_ACC = 1; // Accounts
        /// <summary>
        /// H1 codes sit in separate bands: 1 to 23, 51 to 60, 101 to 111, 201 to 205 and 251 to
        /// 252. No value repeats across the bands, so each code identifies exactly one list within
        /// this group.
        /// </summary>
        public const Int16 H1_AGRP = 2; // Account Groups
        public const Int16 H1_ITEM = 3; // Items
        public const Int16 H1_IGRP = 4; // Item Groups
        public const Int16 H1_CC = 5; // Cost Centre
        public const Int16 H1_CCGRP = 6; // Cost Centre Groups
        public const Int16 H1_UNIT = 7; // Units
        public const Int16 H1_CUR = 8; // Currencies
        public const Int16 H1_BS = 9; // Bill Styles
        public const Int16 H1_MC = 10; // M_Cenres
        public const Int16 H1_FORM = 11; // Forms
        public const Int16 H1_ST = 12; // ST_Codes
        public const Int16 H1_PT = 13; // PT_Codes
        public const Int16 H1_MCGRP = 14; // M_Cenre Groups
        public const Int16 H1_BROKER = 15; //Broker
        public const Int16 H1_BOM = 16; // BOMs
        public const Int16 H1_AUTHOR = 17; // Authors
        public const Int16 H1_SERIES = 18; // Voucher Series
        public const Int16 H1_TDS = 19; // TDS MASTERS
        public const Int16 H1_PARTYMAST = 20; // PARTY MASTERS - DAILY SALE - SSMs
        public const Int16 H1_EMP_GRP = 21;   // EMPLOYEE GROUPS
        public const Int16 H1_EMPLOYEE = 22;  // EMPLOYEE
        public const Int16 H1_SAL_COMP = 23;  // SALARY COMPONENTS
        public const Int16 H1_VCH_SERIES_GRP = 51;    // Voucher Series Groups
        public const Int16 H1_BILL_REFGRP = 52; // H1_BILL_REFERENCE_GROUPS
        public const Int16 H1_BATCH_REFGRP = 53; // H1_BATCH_REFERENCE_GROUPS
        public const Int16 H1_ORDER_REFGRP = 54; // H1_ORDER_REFERENCE_GROUPS
        public const Int16 H1_COUNTRY_MAST = 55; // Place Master
        public const Int16 H1_STATE_MAST = 56; // State Master
        public const Int16 H1_CITY_MAST = 57; // City Master
        public const Int16 H1_MAST_SERIES_GRP = 58; // MASTER SERIES GROUPS
        public const Int16 H1_BRANCH_MAST = 59; // BRANCH MASTER
        public const Int16 H1_TAX_CATEGORY_MAST = 60; // Tax Category
        /// <summary>
        /// The filtered lists start at 101, well clear of the master-list band that ends at 60,
        /// which leaves room for that band to grow without a clash.
        /// </summary>
        public const Int16 H1_CASHBANK = 101; // Cash or Bank A/c
        public const Int16 H1_NOCASHBANK = 102; // NOT Cash or Bank A/c
        public const Int16 H1_PARTY = 103;    // Party
        public const Int16 H1_PARTYCASHBANK = 104; // Party & Cash/Bank
        public const Int16 H1_SALE = 105; // Sales Account
        public const Int16 H1_PURC = 106; // Purchase Account
        public const Int16 H1_JRNL = 107; // All Journal Accounts
        public const Int16 H1_BANK = 108; // Bank
        public const Int16 H1_DUTIES_TAXES = 109; //Duties and Taxes
        public const Int16 H1_STOCK = 110;    // Stock Groups
        public const Int16 H1_PARTYLOAN = 111; // Employee Payroll
        public const Int16 H1_AG_NOPLRS = 201; // No Group Scrutiny Selection
        public const Int16 H1_AG_NOPLR = 202; // No PL & Revenue   Groups
        public const Int16 H1_AG_PARTY = 203; // Party Group
        public const Int16 H1_AG_PARTYLOAN = 204; // Party & Loan Group
        public const Int16 H1_AG_PARTYCASHBANK = 205; // Party & Cash/Bank Group
        public const Int16 H1_ITEM_STOCK = 251; // Stock Items
        public const Int16 H1_ITEM_NOSTOCK = 252; // Non Stock Items
        #endregion

        #region ' USER LISTS STATUS TYPES'
        /// <summary>
        /// Zero is show-all, so a Byte left at its default equals H1_STATUS_SHOW_ALL.
        /// </summary>
        public const Byte H1_STATUS_SHOW_ALL = 0; // Show ALL irrespective of Status
        public const Byte H1_STATUS_UNAPPROVED = 1; // Unapproved
        public const Byte H1_STATUS_DISABLED = 2; // Disabled
        #endregion

        #region ' Search SELECTION METHOD FOR USER '
        /// <summary>
        /// Alias search is 0 and so matches an unset Byte; name search is 1.
        /// </summary>
        public const Byte H1_SEARCH_ON_ALIAS = 0;
        public const Byte H1_SEARCH_ON_NAME = 1;
        #endregion

        #region ' TALLY CONFIGURATION SETTINGS STUFF'
        // RecordType String Values...
        public const Byte CONFIG_RECTYPE_VOUCHER_IMG = 1;  // IMG.. Fasia file
        /// <summary>
        /// Record-type codes are not sequential: 1, 5, 6, 58, 63 and 111. CONFIG_ITEM_PARAMETER is
        /// declared last even though its value of 58 falls between 6 and 63.
        /// </summary>
        public const Byte CONFIG_RECTYPE_COMPANY_OPT = 5;  // OPT.. Fasia Option
        public const Byte CONFIG_RECTYPE_VOUCHER_NUM = 6;  // NUM.. Fasia Option
        public const Byte CONFIG_RECTYPE_INVENTORY_OPT = 63;  // Inv.. Inventory Section
        public const Byte CONFIG_RECTYPE_INVENTORY_OPT1 = 111;  // Inv.. Inventory Section
        public const Byte CONFIG_ITEM_PARAMETER = 58;       // For Item related Parameters
        #endregion

        #region ' DATABASE RECORD specific CONSTants
        /// <summary>
        /// Held as a Byte, so this limit can never exceed 255; the current value of 25 fits well
        /// inside that range.
        /// </summary>
        public const Byte MAX_VOUCHER_LENGTH = 25;
        #endregion

        #region Const
        /// <summary>
        /// Collection modes start at 1 and have no 0, so a Byte left at its default matches none of
        /// the three.
        /// </summary>
        public const Byte COLLECTION_MODE_CASH = 1;
        public const Byte COLLECTION_MODE_CHEQUE = 2;
        public const Byte COLLECTION_MODE_NEFT = 3;
        #endregion
    }

}
