/*
 * Holds composite format strings for validation failure messages, usable with string.Format. Every
 * template begins with a "{0}: " prefix, and most add a quoted "{1}" for the value that failed the
 * check. Formatting one with fewer arguments than its highest placeholder needs throws a
 * FormatException.
 */
using System;

namespace Zalviria.Data.Store.Busy
{
    partial class BusyValidationCodes
    {

        public const string FINANCIAL_YEAR_IS_NOT_VALID = "{0}: Financial year \"{1}\" is not valid.";

        /// <summary>
        /// For example, string.Format with arguments "Sale 3" and "Debtors" gives: Sale 3: Group
        /// master "Debtors" does not exists.
        /// </summary>
        public const string GROUP_MASTER_DOES_NOT_EXISTS = "{0}: Group master \"{1}\" does not exists.";

        /// <summary>
        /// Takes only {0}; string.Format ignores any extra arguments passed to it.
        /// </summary>
        public const string ORDER_PROCESSING_IS_NOT_ENABLED = "{0}: Order processing is not enabled.";

        public const string SERIES_MASTER_DOES_NOT_EXISTS = "{0}: Series master \"{1}\" does not exists.";

        public const string PARTY_MASTER_DOES_NOT_EXISTS = "{0}: Party master \"{1}\" does not exists.";

        /// <summary>
        /// {1} is the cheque date, which must be later than the voucher date when the cheque is
        /// post-dated.
        /// </summary>
        public const string PDC_DATE_IS_NOT_VALID = "{0}: Cheque date \"{1}\" must be after voucher date in case of PDC.";

        public const string SALE_TYPE_MASTER_DOES_NOT_EXISTS = "{0}: SaleType master \"{1}\" does not exists.";

        public const string PURCHASE_TYPE_MASTER_DOES_NOT_EXISTS = "{0}: PurchaseType master \"{1}\" does not exists.";

        public const string GODOWN_MASTER_DOES_NOT_EXISTS = "{0}: Godown master \"{1}\" does not exists.";

        /// <summary>
        /// Like the accounts message below, this takes no {1}, since it reports an empty list
        /// rather than a single bad value.
        /// </summary>
        public const string ITEMS_DO_NOT_EXIST = "{0}: There are no items in voucher.";

        public const string ITEM_MASTER_DOES_NOT_EXISTS = "{0}: Item master \"{1}\" does not exists.";

        public const string UNIT_MASTER_DOES_NOT_EXISTS = "{0}: Unit master \"{1}\" does not exists.";

        public const string ACCOUNTS_DO_NOT_EXIST = "{0}: There are no accounts (cash or cheque) in voucher.";

        public const string ACCOUNT_MASTER_DOES_NOT_EXISTS = "{0}: Account master \"{1}\" does not exists.";

        public const string VOUCHER_NUMBER_ALREADY_EXISTS = "{0}: Voucher number \"{1}\" already exists.";

        public const string VOUCHER_DOES_NOT_EXISTS = "{0}: Voucher with code \"{1}\" does not exists.";

        public const string REFERENCE_NUMBER_ALREADY_EXISTS = "{0}: Reference number \"{1}\" already exists.";

        public const string REFERENCE_NUMBER_DOES_NOT_EXISTS = "{0}: Reference number \"{1}\" does not exists.";


        /// <summary>
        /// {1} names the item whose stock would fall below zero.
        /// </summary>
        public const string ITEM_STOCK_IS_GOING_NEGATIVE = "{0}: Stock of item \"{1}\" is going negative.";

        public const string APP_VERSION_DOES_NOT_MATCH = "{0}: Version greater or equal to\"{1}\".";

        public const string EXECUTIVE_MASTER_DOES_NOT_EXISTS = "{0}: Executive master \"{1}\" does not exists.";

        public const string CONTACT_SOURCE_MAST_DOES_NOT_EXISTS = "{0}: Source master \"{1}\" does not exists.";

        public const string CALL_ACTION_MAST_DOES_NOT_EXISTS = "{0}: Call Action master \"{1}\" does not exists.";
    }
}
