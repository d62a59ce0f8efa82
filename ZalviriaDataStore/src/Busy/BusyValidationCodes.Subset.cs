/*
 * Holds message templates for validation failures, each a composite format string meant for
 * string.Format. Every template starts with a {0} placeholder. Templates that name a master or
 * value add {1}, which the message shows in quotes. Three of the templates take only {0}.
 */
using System.Resources;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyValidationCodes
    {
        public const string FINANCIAL_YEAR_IS_NOT_VALID = "{0}: Financial year \"{1}\" is not valid.";
        public const string GROUP_MASTER_DOES_NOT_EXISTS = "{0}: Group master \"{1}\" does not exists.";
        /// <summary>
        /// This template and the two that report missing items or accounts take only the {0}
        /// argument.
        /// </summary>
        public const string ORDER_PROCESSING_IS_NOT_ENABLED = "{0}: Order processing is not enabled.";
        public const string SERIES_MASTER_DOES_NOT_EXISTS = "{0}: Series master \"{1}\" does not exists.";
        public const string PARTY_MASTER_DOES_NOT_EXISTS = "{0}: Party master \"{1}\" does not exists.";
        /// <summary>
        /// {1} is the cheque date, which the message says must fall after the voucher date.
        /// </summary>
        public const string PDC_DATE_IS_NOT_VALID = "{0}: Cheque date \"{1}\" must be after voucher date in case of PDC.";
        public const string SALE_TYPE_MASTER_DOES_NOT_EXISTS = "{0}: SaleType master \"{1}\" does not exists.";
        public const string PURCHASE_TYPE_MASTER_DOES_NOT_EXISTS = "{0}: PurchaseType master \"{1}\" does not exists.";
        public const string GODOWN_MASTER_DOES_NOT_EXISTS = "{0}: Godown master \"{1}\" does not exists.";
        public const string ITEMS_DO_NOT_EXIST = "{0}: There are no items in voucher.";
        public const string ITEM_MASTER_DOES_NOT_EXISTS = "{0}: Item master \"{1}\" does not exists.";
        public const string UNIT_MASTER_DOES_NOT_EXISTS = "{0}: Unit master \"{1}\" does not exists.";
        public const string ACCOUNTS_DO_NOT_EXIST = "{0}: There are no accounts (cash or cheque) in voucher.";
        public const string ACCOUNT_MASTER_DOES_NOT_EXISTS = "{0}: Account master \"{1}\" does not exists.";
        public const string VOUCHER_NUMBER_ALREADY_EXISTS = "{0}: Voucher number \"{1}\" already exists.";
        public const string REFERENCE_NUMBER_ALREADY_EXISTS = "{0}: Reference number \"{1}\" already exists.";
        public const string REFERENCE_NUMBER_DOES_NOT_EXISTS = "{0}: Reference number \"{1}\" does not exists.";
    }
}
