/*
 * Builds self-contained HTML pages from report entities. Each public method picks a title, heading
 * lines, column names and row arrays, then passes them to Page, which writes the markup. Every
 * cell is HTML-encoded, and a cell wrapped in Numeric is written right-aligned from text formatted
 * beforehand. Each public method does its work inside Render, and because the row sequences are
 * lazy, even errors raised while reading entity fields happen inside that guard. Null row
 * collections are read as empty, and blank heading lines are left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Zalviria.Alert.Services.Common.Entites;
using Zalviria.Alert.Services.Common.Utilities;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Services.BAL
{
    /// <summary>
    /// Renders the report the sender attaches to an alert as a small HTML page, one static method
    /// per report: a heading with the company, the report name and its date, a table of the
    /// report's rows and a totals row. Amounts go through Utility.ConvertoDebitCredit, quantities
    /// through Utility.RoundOff2Decimal and dates through Utility.DateFormat, the forms the
    /// message placeholders use. Every failure is logged and rethrown as BusinessException 354.
    /// </summary>
    public class HTMLFormat
    {
        #region Page

        /// <summary>
        /// Convert.ToString turns a null object into an empty string, so null fields give empty
        /// cells; HtmlEncode then escapes characters such as &lt; and &amp; so report text cannot
        /// alter the markup.
        /// </summary>
        private static string Encode(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }

        private static string Date(DateTime date)
        {
            return date.ToString(Utility.DateFormat);
        }

        /// <summary>
        /// Writes the page: heading lines, then a table with the header row, the rows and, when
        /// given, a totals row.
        /// </summary>
        private static string Page(string title, IEnumerable<string> headings, string[] columns, IEnumerable<object[]> rows, object[] totals)
        {
            // The page is inline from doctype to closing tag, with its styles embedded, so it
            // needs no other file.
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\" />");
            sb.AppendFormat("<title>{0}</title>", Encode(title));
            sb.Append("<style>body{font-family:Arial,sans-serif;font-size:12px}table{border-collapse:collapse}th,td{border:1px solid #999;padding:3px 6px}th{background:#ddd}td.n{text-align:right}tr.t td{font-weight:bold}</style>");
            sb.Append("</head><body>");
            sb.AppendFormat("<h2>{0}</h2>", Encode(title));
            // Null or whitespace headings are skipped, so a missing account or item name leaves no
            // empty paragraph.
            foreach (string heading in headings.Where(t => !string.IsNullOrWhiteSpace(t)))
            {
                sb.AppendFormat("<p>{0}</p>", Encode(heading));
            }

            sb.Append("<table><tr>");
            // Nothing here checks row widths against the column count; every caller builds rows
            // exactly as wide as its column list.
            foreach (string column in columns)
            {
                sb.AppendFormat("<th>{0}</th>", Encode(column));
            }
            sb.Append("</tr>");

            // rows is often a lazy LINQ query; it is enumerated only here, which is still inside
            // Render's try.
            foreach (object[] row in rows)
            {
                AppendRow(sb, row, string.Empty);
            }

            // A null totals array means no totals row, as in AmountReceiable and in StatusCopy
            // when no recipient carries a value.
            if (totals != null)
            {
                AppendRow(sb, totals, " class=\"t\"");
            }

            sb.Append("</table></body></html>");
            return sb.ToString();
        }

        private static void AppendRow(StringBuilder sb, object[] row, string rowClass)
        {
            // rowClass is written unencoded; callers pass either an empty string or the fixed
            // totals class.
            sb.AppendFormat("<tr{0}>", rowClass);
            foreach (object cell in row)
            {
                // Numbers are already formatted as text; a Numeric cell only aligns them right.
                Numeric number = cell as Numeric;
                if (number != null)
                    sb.AppendFormat("<td class=\"n\">{0}</td>", Encode(number.Text));
                else
                    sb.AppendFormat("<td>{0}</td>", Encode(cell));
            }
            sb.Append("</tr>");
        }

        /// <summary>
        /// Marks a cell as numeric for right alignment only; its text is already formatted and is
        /// merely encoded on output.
        /// </summary>
        private sealed class Numeric
        {
            public Numeric(string text)
            {
                this.Text = text;
            }

            public string Text { get; private set; }
        }

        private static Numeric Amount(double value)
        {
            return new Numeric(Utility.ConvertoDebitCredit(value));
        }

        private static Numeric Quantity(double value)
        {
            return new Numeric(Utility.RoundOff2Decimal(value));
        }

        /// <summary>
        /// Takes a delegate rather than a finished string, so that reading the entity and building
        /// rows happen inside the try. A null entity or list then surfaces as code 354 and not as a
        /// raw NullReferenceException.
        /// </summary>
        private static string Render(Func<string> render)
        {
            try
            {
                return render();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(354, "Error while generating report file.");
            }
        }

        #endregion Page

        #region Reports

        public static string StockStatus(EDSStockStatus stockStatus)
        {
            // A StatusDate of DateTime.MinValue, the default of an unset date, is shown as the
            // current date instead.
            return Render(() => Page("Stock Status",
                new[] { stockStatus.CompanyName, "Material center: " + stockStatus.GodownName, "Status as on " + Date(stockStatus.StatusDate == DateTime.MinValue ? DateTime.Now : stockStatus.StatusDate) },
                new[] { "Item", "Group", "Unit", "Closing stock" },
                (stockStatus.Stocks ?? new List<EDSStock>()).Select(t => new object[] { t.ItemName, t.GroupName, t.UnitName, Quantity(t.ClosingStock) }),
                new object[] { "Total", string.Empty, string.Empty, Quantity(stockStatus.TotalQuantity) }));
        }

        /// <summary>
        /// Item-wise or party-wise sales; without showAmount the amount column is left out.
        /// </summary>
        public static string SalesAnalysis(List<long> accountCodes, EDSSalesAnalysis salesAnalysis, DSSalesAnalysis salesAnalysisType, bool showAmount, bool isAccountGroup)
        {
            return Render(() =>
            {
                // Any type other than Itemwise is labelled as party-wise.
                string nameColumn = salesAnalysisType == DSSalesAnalysis.Itemwise ? "Item" : "Party";
                IEnumerable<EDSSale> sales = salesAnalysis.Sales ?? new List<EDSSale>();
                // The amount column, each row's amount cell and the totals' amount cell are
                // dropped together, keeping every row at five cells.
                string[] columns = showAmount
                    ? new[] { "Date", "Bill number", nameColumn, "Unit", "Quantity", "Amount" }
                    : new[] { "Date", "Bill number", nameColumn, "Unit", "Quantity" };

                // MasterName or ItemName may be empty, and Page then omits those heading lines.
                return Page("Sales Analysis",
                    new[] { salesAnalysis.CompanyName, salesAnalysis.MasterName, salesAnalysis.ItemName, string.Format("From {0} to {1}", Date(salesAnalysis.FromDate), Date(salesAnalysis.ToDate)) },
                    columns,
                    sales.Select(t => showAmount
                        ? new object[] { Date(t.Date), t.BillNumber, t.Name, t.Unit, Quantity(t.Quantity), Amount(t.Amount) }
                        : new object[] { Date(t.Date), t.BillNumber, t.Name, t.Unit, Quantity(t.Quantity) }),
                    showAmount
                        ? new object[] { "Total", string.Empty, string.Empty, string.Empty, Quantity(salesAnalysis.TotalQuantity), Amount(salesAnalysis.TotalAmount) }
                        : new object[] { "Total", string.Empty, string.Empty, string.Empty, Quantity(salesAnalysis.TotalQuantity) });
            });
        }

        public static string PendingSaleOrder(EDSPendingSaleOrders pendingOrders)
        {
            // Sale and purchase orders share one layout through Orders; only the title differs.
            return Render(() => Orders("Pending Sale Orders", pendingOrders.CompanyName, pendingOrders.AccountName, pendingOrders.ToDate,
                pendingOrders.Orders, pendingOrders.TotalPendingQuantity, pendingOrders.TotalPendingAmount));
        }

        public static string PendingPurchaseOrder(EDSPendingPurchaseOrders pendingOrders)
        {
            return Render(() => Orders("Pending Purchase Orders", pendingOrders.CompanyName, pendingOrders.AccountName, pendingOrders.ToDate,
                pendingOrders.Orders, pendingOrders.TotalPendingQuantity, pendingOrders.TotalPendingAmount));
        }

        private static string Orders(string title, string company, string account, DateTime statusDate, IList<EDSOrder> orders, double totalQuantity, double totalAmount)
        {
            // Null orders give a page with headings, the header row and the entity's totals only.
            return Page(title,
                new[] { company, account, "Status as on " + Date(statusDate) },
                new[] { "Order number", "Due date", "Item", "Unit", "Pending quantity", "Pending amount" },
                (orders ?? new List<EDSOrder>()).Select(t => new object[] { t.ReferenceNumber, Date(t.DueDate), t.ItemName, t.UnitName, Quantity(t.PendingQuantity), Amount(t.PendingAmount) }),
                new object[] { "Total", string.Empty, string.Empty, string.Empty, Quantity(totalQuantity), Amount(totalAmount) });
        }

        public static string AccountLedger(EDSAccountLedger accountLedger)
        {
            return Render(() =>
            {
                // The opening balance comes first, dated at FromDate, with its amount in the
                // Balance column.
                List<object[]> rows = new List<object[]>();
                rows.Add(new object[] { Date(accountLedger.FromDate), string.Empty, "Opening balance", string.Empty, string.Empty, Amount(accountLedger.OpeningBalance) });
                // A negative amount fills Debit and a zero or positive one fills Credit. For
                // example, -500 puts Amount(-500) under Debit and leaves Credit empty, while 0
                // goes under Credit.
                rows.AddRange((accountLedger.Transactions ?? new List<EDSTransaction>()).Select(t => new object[]
                {
                    Date(t.Date), t.TypeName + " " + t.Number, t.AccountName, t.Amount < 0 ? Amount(t.Amount) : (object)string.Empty,
                    t.Amount >= 0 ? Amount(t.Amount) : (object)string.Empty, Amount(t.Balance)
                }));

                // Falls back to AccountPrintName when AccountName is null or empty.
                return Page("Account Ledger",
                    new[] { accountLedger.CompanyName, string.IsNullOrEmpty(accountLedger.AccountName) ? accountLedger.AccountPrintName : accountLedger.AccountName,
                        string.Format("From {0} to {1}", Date(accountLedger.FromDate), Date(accountLedger.ToDate)) },
                    new[] { "Date", "Voucher", "Account", "Debit", "Credit", "Balance" },
                    rows,
                    new object[] { "Total", string.Empty, string.Empty, Amount(accountLedger.TotalDebit), Amount(accountLedger.TotalCredit), Amount(accountLedger.ClosingBalance) });
            });
        }

        public static string PaymentReminder(EDSBillsReceivable1 billsReceivable)
        {
            return Render(() => Bills(billsReceivable, false));
        }

        /// <summary>
        /// With summaryOnly one row per party (its bills added up) instead of one per bill.
        /// </summary>
        public static string PaymentReminderGroupWise(EDSBillsReceivable1 billsReceivable, bool summaryOnly)
        {
            return Render(() => Bills(billsReceivable, summaryOnly));
        }

        private static string Bills(EDSBillsReceivable1 billsReceivable, bool summaryOnly)
        {
            IList<EDSBill> bills = billsReceivable.Bills ?? new List<EDSBill>();
            // Uses the same name fallback as the ledger.
            string party = string.IsNullOrEmpty(billsReceivable.AccountName) ? billsReceivable.AccountPrintName : billsReceivable.AccountName;
            string[] headings = new[] { billsReceivable.CompanyName, party, "Status as on " + Date(billsReceivable.ToDate) };
            // Both layouts take their totals from the entity, not from adding up the rows shown.
            object[] totals = new object[] { "Total", string.Empty, string.Empty, string.Empty, Amount(billsReceivable.TotalAmount), Amount(billsReceivable.PendingAmount) };

            if (summaryOnly)
            {
                // Bills are grouped by Account in order of first appearance. Three bills of one
                // party with pending 100, 200 and 300 become one row showing 3 bills and 600
                // pending.
                return Page("Bills Receivable", headings,
                    new[] { "Party", string.Empty, string.Empty, "Bills", "Bill amount", "Pending amount" },
                    bills.GroupBy(t => t.Account).Select(g => new object[] { g.Key, string.Empty, string.Empty, new Numeric(g.Count().ToString()), Amount(g.Sum(t => t.TotalAmount)), Amount(g.Sum(t => t.PendingAmount)) }),
                    totals);
            }

            return Page("Bills Receivable", headings,
                new[] { "Party", "Bill number", "Due date", "Days over", "Bill amount", "Pending amount" },
                bills.Select(t => new object[] { t.Account, t.ReferenceNumber, Date(t.DueDate), new Numeric(t.ExceededDays.ToString()), Amount(t.TotalAmount), Amount(t.PendingAmount) }),
                totals);
        }

        public static string PDCReminder(IList<EDSPDC> cheques, EDSAccountLite1 account)
        {
            // Company and party headings come from the account, not from the cheques.
            return Render(() => Cheques(cheques, account.CompanyName, account.Name));
        }

        public static string PDCReminderGroupWise(IList<EDSPDC> cheques)
        {
            // Headings come from the first cheque; with an empty list both are empty and Page
            // drops them, leaving a table whose total is Amount(0).
            return Render(() => Cheques(cheques, cheques.Count > 0 ? cheques[0].Company : string.Empty, cheques.Count > 0 ? cheques[0].GroupName : string.Empty));
        }

        private static string Cheques(IList<EDSPDC> cheques, string company, string party)
        {
            // Unlike the other reports, the total here is summed from the cheques themselves.
            return Page("Post Dated Cheques",
                new[] { company, party },
                new[] { "Date", "Party", "Narration", "Amount" },
                cheques.Select(t => new object[] { Date(t.Date), t.AccountName, t.Narration, Amount(t.Amount) }),
                new object[] { "Total", string.Empty, string.Empty, Amount(cheques.Sum(t => t.Amount)) });
        }

        public static string AmountReceiable(EDSAccountLite1 account, double? amount)
        {
            return Render(() => Page("Amount Receivable",
                new[] { account.CompanyName, "Status as on " + Date(DateTime.Now) },
                new[] { "Party", "Amount" },
                new[] { new object[] { account.Name, Amount(Convert.ToDouble(amount)) } },
                null));
        }

        /// <summary>
        /// The status copy sent to the Cc list: who received the alert of the queue detail and,
        /// for the reports that carry one, the amount each was told.
        /// </summary>
        public static string StatusCopy(List<ERecipient> recipients, long queueDetailID)
        {
            return Render(() =>
            {
                // The Amount column appears only if at least one recipient has a non-zero Value;
                // when all are zero, the column and the totals row are both left out.
                bool withValue = recipients.Any(t => t.Value != 0);
                // The description heading is taken from the first recipient; an empty list gives a
                // page with no rows and no totals.
                string description = recipients.Count > 0 ? recipients[0].Description : string.Empty;

                // The send date shown is the time of rendering, not a date stored with the queue.
                return Page("Recipients",
                    new[] { description, string.Format("Queue {0}, sent on {1}", queueDetailID, Date(DateTime.Now)) },
                    withValue ? new[] { "Name", "Email", "Amount" } : new[] { "Name", "Email" },
                    recipients.Select(t => withValue ? new object[] { t.Name, t.Email, Amount(t.Value) } : new object[] { t.Name, t.Email }),
                    withValue ? new object[] { "Total", string.Empty, Amount(recipients.Sum(t => t.Value)) } : null);
            });
        }

        #endregion Reports
    }
}
