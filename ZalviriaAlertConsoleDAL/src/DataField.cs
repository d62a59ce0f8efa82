/*
 * Gives one property per alert subtype, each mapping a label shown to the user to a placeholder
 * token. Every token is the label with its spaces removed, wrapped in <$ and >, e.g. Status As On
 * becomes <$StatusAsOn>. Each getter builds a new dictionary on every read, so a caller can change
 * the result without affecting later reads or other callers. Many lists share tokens such as
 * <$Header>, <$Company>, <$StatusAsOn> and <$Note>, written the same way wherever they appear.
 */
using System;
using System.Collections.Generic;

namespace Zalviria.Alert.Console.DAL
{
    /// <summary>
    /// Mail-merge fields offered per alert subtype: display name to the placeholder token that the
    /// alert service replaces when it builds each message (see the service's MessageFormat).
    /// </summary>
    public class DataField : DALBase, IDisposable
    {
        /// <summary>
        /// Unlike every other list here it has no Header entry; it carries contact details and the
        /// current date instead.
        /// </summary>
        public Dictionary<string, string> RegularFields
        {
            get
            {
                // The collection initializer calls Add for each pair, so a label repeated within
                // one list would throw ArgumentException on every read; tokens may repeat across
                // lists.
                return new Dictionary<string, string>
                {
                    { "Company", "<$Company>" },
                    { "Contact Name", "<$ContactName>" },
                    { "Current Date", "<$CurrentDate>" },
                    { "Mobile Number", "<$MobileNumber>" }
                };
            }
        }

        /// <summary>
        /// Stock lists are about quantity and location: material center and total quantity, with no
        /// party.
        /// </summary>
        public Dictionary<string, string> StockStatusFields
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Header", "<$Header>" },
                    { "Company", "<$Company>" },
                    { "Material Center", "<$MaterialCenter>" },
                    { "Status As On", "<$StatusAsOn>" },
                    { "Total Quantity", "<$TotalQuantity>" }
                };
            }
        }

        /// <summary>
        /// With nine entries it is the largest list, together with AccountLedgerFields; its four
        /// amount fields cover pending, due, on-account and ledger balance.
        /// </summary>
        public Dictionary<string, string> PaymentReminderFields
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Header", "<$Header>" },
                    { "Company", "<$Company>" },
                    { "Party", "<$Party>" },
                    { "Pending Amount", "<$PendingAmount>" },
                    { "Due Amount", "<$DueAmount>" },
                    { "On Account", "<$OnAccount>" },
                    { "Ledger Balance", "<$LedgerBalance>" },
                    { "Status As On", "<$StatusAsOn>" },
                    { "Note", "<$Note>" }
                };
            }
        }

        /// <summary>
        /// Gives the ledger's running figures: opening balance, total debit, total credit and
        /// closing balance, plus the party and note.
        /// </summary>
        public Dictionary<string, string> AccountLedgerFields
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Header", "<$Header>" },
                    { "Company", "<$Company>" },
                    { "Party", "<$Party>" },
                    { "Opening Balance", "<$OpeningBalance>" },
                    { "Total Debit", "<$TotalDebit>" },
                    { "Total Credit", "<$TotalCredit>" },
                    { "Closing Balance", "<$ClosingBalance>" },
                    { "Status As On", "<$StatusAsOn>" },
                    { "Note", "<$Note>" }
                };
            }
        }

        /// <summary>
        /// Holds the same five entries as PendingPurchaseOrderFields: header, company, pending
        /// quantity, pending amount and status date.
        /// </summary>
        public Dictionary<string, string> PendingSaleOrderFields
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Header", "<$Header>" },
                    { "Company", "<$Company>" },
                    { "Pending Quantity", "<$PendingQuantity>" },
                    { "Pending Amount", "<$PendingAmount>" },
                    { "Status As On", "<$StatusAsOn>" }
                };
            }
        }

        /// <summary>
        /// Identical in content to PendingSaleOrderFields; the two are separate dictionaries, so
        /// changing one never affects the other.
        /// </summary>
        public Dictionary<string, string> PendingPurchaseOrderFields
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Header", "<$Header>" },
                    { "Company", "<$Company>" },
                    { "Pending Quantity", "<$PendingQuantity>" },
                    { "Pending Amount", "<$PendingAmount>" },
                    { "Status As On", "<$StatusAsOn>" }
                };
            }
        }

        /// <summary>
        /// Describes one cheque for a party: its number, date and amount; it has no Status As On
        /// entry.
        /// </summary>
        public Dictionary<string, string> PDCFields
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Header", "<$Header>" },
                    { "Company", "<$Company>" },
                    { "Party", "<$Party>" },
                    { "Cheque No", "<$ChequeNo>" },
                    { "Date", "<$Date>" },
                    { "Amount", "<$Amount>" },
                    { "Note", "<$Note>" }
                };
            }
        }

        /// <summary>
        /// Gives totals only: total quantity and total amount with the status date, and no party.
        /// </summary>
        public Dictionary<string, string> SalesAnalysisFields
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Header", "<$Header>" },
                    { "Company", "<$Company>" },
                    { "Total Quantity", "<$TotalQuantity>" },
                    { "Total Amount", "<$TotalAmount>" },
                    { "Status As On", "<$StatusAsOn>" }
                };
            }
        }

        /// <summary>
        /// Has a single entry, so a template for this subtype can only insert &lt;$Note&gt;.
        /// </summary>
        public Dictionary<string, string> ServiceReminderFields
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Note", "<$Note>" }
                };
            }
        }

        /// <summary>
        /// Per-party list with one Amount token, the status date and a note.
        /// </summary>
        public Dictionary<string, string> AmountReceivableFields
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Header", "<$Header>" },
                    { "Company", "<$Company>" },
                    { "Party", "<$Party>" },
                    { "Amount", "<$Amount>" },
                    { "Status As On", "<$StatusAsOn>" },
                    { "Note", "<$Note>" }
                };
            }
        }

        /// <summary>
        /// Grouped by party group rather than by party, so the amounts are the group's total
        /// pending and total due.
        /// </summary>
        public Dictionary<string, string> PaymentReminderGroupWiseFields
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Header", "<$Header>" },
                    { "Company", "<$Company>" },
                    { "Group", "<$Group>" },
                    { "Total Pending Amount", "<$TotalPendingAmount>" },
                    { "Total Due Amount", "<$TotalDueAmount>" },
                    { "Status As On", "<$StatusAsOn>" },
                    { "Note", "<$Note>" }
                };
            }
        }

        /// <summary>
        /// The label Total PDCAmount has one space, which gives the token &lt;$TotalPDCAmount&gt;;
        /// the list has no Status As On or Note entry.
        /// </summary>
        public Dictionary<string, string> PDCReminderGroupWiseFields
        {
            get
            {
                return new Dictionary<string, string>
                {
                    { "Header", "<$Header>" },
                    { "Company", "<$Company>" },
                    { "Group", "<$Group>" },
                    { "Total PDCAmount", "<$TotalPDCAmount>" }
                };
            }
        }
    }
}
