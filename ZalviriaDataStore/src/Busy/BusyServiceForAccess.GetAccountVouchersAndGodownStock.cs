/*
 * Reads single accounting vouchers (receipt, payment, journal, debit note, credit note, contra)
 * and godown-wise stock reports for one item from a Busy company database over OleDb, and fills
 * entity objects for the caller. Every method first points the connection string at the database
 * for the current financial year, then builds a command from QueryHelperForAccess, binds its
 * parameters, reads rows into the entity and drops the command in a finally block. Voucher methods
 * check that the voucher exists and read one header row. They then load lines, cost centres and
 * account references by passing the voucher type from that header to ListTransaction,
 * ListCostCentres and ListAccountReferences. Stock methods collect one row per godown, then count
 * the rows and total the closing stock. All methods read the shared Company object for names, so
 * it must be set before they are called.
 */
using System;
using System.Data.OleDb;
using System.Linq;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using System.Collections.Generic;

namespace Zalviria.Data.Store.Busy
{
    /// <summary>
    /// This class provides and helps in data retreival from Busy software.
    /// </summary>
    partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        #region Accounting

        /// <summary>
        /// Loads a receipt voucher by its code: header fields from the accounting voucher query,
        /// then receipt lines, cost centres and account references. Exceptions are not caught here;
        /// they reach the caller after the command is dropped.
        /// </summary>
        public EDSReceiptVoucher GetReceiptVoucher(long voucherCode)
        {
            OleDbCommand cmdCompany = null;
            EDSReceiptVoucher voucher = null;
            // Starts at 0 and keeps that value if the header query returns no rows; whatever it
            // holds is passed to the three list loaders below.
            byte type = 0;

            try
            {
                // Selects the current financial year's database before the existence check and the
                // header query run.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // A missing voucher raises a plain Exception whose message names the company code
                // and the voucher code; for example, company "C01" and code 45 give: C01: Voucher
                // with code "45" does not exists.
                if (!IsVoucherExist(voucherCode))
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                voucher = new EDSReceiptVoucher();
                // All six voucher methods share this header query and differ only in which entity
                // and line collection they fill.
                cmdCompany = CreateCommand(QueryHelperForAccess.GetAccountingVoucher());
                AddInParameter(cmdCompany, "@voucherCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader objReader = ExecuteReader(cmdCompany))
                {
                    // Every row overwrites the same fields, so if the query returns several rows
                    // the last one wins; with no rows the voucher keeps its default values.
                    while (objReader.Read())
                    {
                        voucher.CompanyName = Company.Name;
                        voucher.CompanyPrintName = Company.Print;
                        voucher.Date = GetValue<DateTime>(objReader, "Date");
                        // The Type column is read as a 16-bit integer and narrowed to byte, the
                        // form BusyUtility.GetVoucherName and the list loaders take.
                        voucher.Type = (byte)GetValue<Int16>(objReader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.PartyCode = GetValue<int>(objReader, "PartyCode");
                        voucher.PartyName = GetValue<string>(objReader, "PartyName");
                        voucher.PartyPrintName = GetValue<string>(objReader, "PartyPrintName");
                        voucher.SeriesCode = GetValue<int>(objReader, "VchSeriesCode");
                        // Substring(2) drops the first two characters of the series name, so
                        // "XYSales" becomes "Sales"; a name shorter than two characters makes
                        // Substring throw.
                        voucher.SeriesName = GetValue<string>(objReader, "SeriesName").Substring(2);
                        voucher.Number = GetValue<string>(objReader, "Number");
                        // TranType is converted to the DSChequeType enumeration through the
                        // generic GetValue.
                        voucher.ChequeType = GetValue<DSChequeType>(objReader, "TranType");
                        voucher.ChequeDate = GetValue<DateTime>(objReader, "PDCDate");
                        voucher.Amount = GetValue<double>(objReader, "Amount");
                        voucher.Narration = GetValue<string>(objReader, "Narration");
                        // Copied out so the type is still at hand for the list calls after the
                        // reader has been disposed.
                        type = voucher.Type;
                    }
                }
                // Runs after the reader is closed, so these loaders can issue their own queries.
                voucher.Receipts = ListTransaction(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
                // With more than one receipt line, the party shown is taken from the first line
                // rather than from the header; for example, with three lines the party becomes
                // Receipts[0]. With one line, or a null list, the header party stays.
                if (voucher.Receipts != null && voucher.Receipts.Count > 1)
                {
                    voucher.PartyCode = voucher.Receipts[0].Code;
                    voucher.PartyName = voucher.Receipts[0].AccountName;
                    voucher.PartyPrintName = voucher.Receipts[0].AccountPrintName;
                }
            }
            finally
            {
                // Runs on success and failure alike; if the existence check throws, cmdCompany is
                // still null when passed here.
                DropCommand(cmdCompany, true);
            }
            return voucher;
        }

        /// <summary>
        /// Loads a payment voucher by code in the same steps as GetReceiptVoucher, with the lines
        /// placed in Payments.
        /// </summary>
        public EDSPaymentVoucher GetPaymentVoucher(long voucherCode)
        {
            OleDbCommand cmdCompany = null;
            EDSPaymentVoucher voucher = null;
            byte type = 0;

            try
            {
                // Selects the current financial year's database before the existence check and the
                // header query run.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                if (!IsVoucherExist(voucherCode))
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                voucher = new EDSPaymentVoucher();
                cmdCompany = CreateCommand(QueryHelperForAccess.GetAccountingVoucher());
                AddInParameter(cmdCompany, "@voucherCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader objReader = ExecuteReader(cmdCompany))
                {
                    // Last row wins if several are returned; with none, fields stay at their
                    // defaults and type stays 0.
                    while (objReader.Read())
                    {
                        voucher.CompanyName = Company.Name;
                        voucher.CompanyPrintName = Company.Print;
                        voucher.Date = GetValue<DateTime>(objReader, "Date");
                        voucher.Type = (byte)GetValue<Int16>(objReader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.PartyCode = GetValue<int>(objReader, "PartyCode");
                        voucher.PartyName = GetValue<string>(objReader, "PartyName");
                        voucher.PartyPrintName = GetValue<string>(objReader, "PartyPrintName");
                        voucher.SeriesCode = GetValue<int>(objReader, "VchSeriesCode");
                        // The first two characters of the series name are removed; a shorter name
                        // makes Substring throw.
                        voucher.SeriesName = GetValue<string>(objReader, "SeriesName").Substring(2);
                        voucher.Number = GetValue<string>(objReader, "Number");
                        voucher.ChequeType = GetValue<DSChequeType>(objReader, "TranType");
                        voucher.ChequeDate = GetValue<DateTime>(objReader, "PDCDate");
                        voucher.Amount = GetValue<double>(objReader, "Amount");
                        voucher.Narration = GetValue<string>(objReader, "Narration");
                        // Kept for the list loaders, which run after the reader is closed.
                        type = voucher.Type;
                    }
                }
                voucher.Payments = ListTransaction(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
                // With two or more payment lines, the party fields are replaced by the first
                // line's account; a single line keeps the header party.
                if (voucher.Payments != null && voucher.Payments.Count > 1)
                {
                    voucher.PartyCode = voucher.Payments[0].Code;
                    voucher.PartyName = voucher.Payments[0].AccountName;
                    voucher.PartyPrintName = voucher.Payments[0].AccountPrintName;
                }
            }
            finally
            {
                // Drops the command even when an exception is thrown; cmdCompany is null if the
                // failure came before CreateCommand.
                DropCommand(cmdCompany, true);
            }
            return voucher;
        }

        /// <summary>
        /// Loads a journal voucher by code. Unlike receipt and payment, it reads no party print
        /// name or cheque fields and never replaces the party from the lines.
        /// </summary>
        public EDSJournalVoucher GetJournalVoucher(long voucherCode)
        {
            OleDbCommand cmdCompany = null;
            EDSJournalVoucher voucher = null;
            byte type = 0;

            try
            {
                // The year's database must be selected before IsVoucherExist and the header query.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                if (!IsVoucherExist(voucherCode))
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                voucher = new EDSJournalVoucher();
                cmdCompany = CreateCommand(QueryHelperForAccess.GetAccountingVoucher());
                AddInParameter(cmdCompany, "@voucherCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader objReader = ExecuteReader(cmdCompany))
                {
                    // If several header rows come back, the last one's values remain.
                    while (objReader.Read())
                    {
                        voucher.CompanyName = Company.Name;
                        voucher.CompanyPrintName = Company.Print;
                        voucher.Date = GetValue<DateTime>(objReader, "Date");
                        voucher.Type = (byte)GetValue<Int16>(objReader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.PartyCode = GetValue<int>(objReader, "PartyCode");
                        voucher.PartyName = GetValue<string>(objReader, "PartyName");
                        voucher.SeriesCode = GetValue<int>(objReader, "VchSeriesCode");
                        // Drops the first two characters of the series name, as in the other
                        // voucher methods.
                        voucher.SeriesName = GetValue<string>(objReader, "SeriesName").Substring(2);
                        voucher.Number = GetValue<string>(objReader, "Number");
                        voucher.Amount = GetValue<double>(objReader, "Amount");
                        voucher.Narration = GetValue<string>(objReader, "Narration");
                        type = voucher.Type;
                    }
                }
                // The voucher type read above decides what these three loaders return; it is 0 if
                // no header row was read.
                voucher.Journals = ListTransaction(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                // Drops the command in every case, with null if it was never created.
                DropCommand(cmdCompany, true);
            }
            return voucher;
        }

        /// <summary>
        /// Loads a debit note voucher by code in the journal voucher's shape, with its lines placed
        /// in DebitNotes.
        /// </summary>
        public EDSDebitNoteVoucher GetDebitNoteVoucher(long voucherCode)
        {
            OleDbCommand cmdCompany = null;
            EDSDebitNoteVoucher voucher = null;
            byte type = 0;

            try
            {
                // The year's database must be selected before the existence check and the header
                // query.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                if (!IsVoucherExist(voucherCode))
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                voucher = new EDSDebitNoteVoucher();
                cmdCompany = CreateCommand(QueryHelperForAccess.GetAccountingVoucher());
                AddInParameter(cmdCompany, "@voucherCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader objReader = ExecuteReader(cmdCompany))
                {
                    // If several header rows come back, the last one's values remain.
                    while (objReader.Read())
                    {
                        voucher.CompanyName = Company.Name;
                        voucher.CompanyPrintName = Company.Print;
                        voucher.Date = GetValue<DateTime>(objReader, "Date");
                        voucher.Type = (byte)GetValue<Int16>(objReader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.PartyCode = GetValue<int>(objReader, "PartyCode");
                        voucher.PartyName = GetValue<string>(objReader, "PartyName");
                        voucher.SeriesCode = GetValue<int>(objReader, "VchSeriesCode");
                        voucher.SeriesName = GetValue<string>(objReader, "SeriesName").Substring(2);
                        voucher.Number = GetValue<string>(objReader, "Number");
                        voucher.Amount = GetValue<double>(objReader, "Amount");
                        voucher.Narration = GetValue<string>(objReader, "Narration");
                        type = voucher.Type;
                    }
                }
                // Lines, cost centres and references are loaded after the reader is closed, using
                // the type read from the header.
                voucher.DebitNotes = ListTransaction(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                // Drops the command in every case, with null if it was never created.
                DropCommand(cmdCompany, true);
            }
            return voucher;
        }

        /// <summary>
        /// Loads a credit note voucher by code in the journal voucher's shape, with its lines
        /// placed in CreditNotes.
        /// </summary>
        public EDSCreditNoteVoucher GetCreditNoteVoucher(long voucherCode)
        {
            OleDbCommand cmdCompany = null;
            EDSCreditNoteVoucher voucher = null;
            byte type = 0;

            try
            {
                // The year's database must be selected before the existence check and the header
                // query.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                if (!IsVoucherExist(voucherCode))
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                voucher = new EDSCreditNoteVoucher();
                cmdCompany = CreateCommand(QueryHelperForAccess.GetAccountingVoucher());
                AddInParameter(cmdCompany, "@voucherCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader objReader = ExecuteReader(cmdCompany))
                {
                    // If several header rows come back, the last one's values remain.
                    while (objReader.Read())
                    {
                        voucher.CompanyName = Company.Name;
                        voucher.CompanyPrintName = Company.Print;
                        voucher.Date = GetValue<DateTime>(objReader, "Date");
                        voucher.Type = (byte)GetValue<Int16>(objReader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.PartyCode = GetValue<int>(objReader, "PartyCode");
                        voucher.PartyName = GetValue<string>(objReader, "PartyName");
                        voucher.SeriesCode = GetValue<int>(objReader, "VchSeriesCode");
                        voucher.SeriesName = GetValue<string>(objReader, "SeriesName").Substring(2);
                        voucher.Number = GetValue<string>(objReader, "Number");
                        voucher.Amount = GetValue<double>(objReader, "Amount");
                        voucher.Narration = GetValue<string>(objReader, "Narration");
                        type = voucher.Type;
                    }
                }
                // Lines, cost centres and references are loaded after the reader is closed, using
                // the type read from the header.
                voucher.CreditNotes = ListTransaction(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                // Drops the command in every case, with null if it was never created.
                DropCommand(cmdCompany, true);
            }
            return voucher;
        }

        /// <summary>
        /// Loads a contra voucher by code in the journal voucher's shape, with its lines placed in
        /// Amounts.
        /// </summary>
        public EDSContraVoucher GeContraVoucher(long voucherCode)
        {
            OleDbCommand cmdCompany = null;
            EDSContraVoucher voucher = null;
            byte type = 0;

            try
            {
                // The year's database must be selected before the existence check and the header
                // query.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                if (!IsVoucherExist(voucherCode))
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                voucher = new EDSContraVoucher();
                cmdCompany = CreateCommand(QueryHelperForAccess.GetAccountingVoucher());
                AddInParameter(cmdCompany, "@voucherCode", OleDbType.Integer, voucherCode);
                using (OleDbDataReader objReader = ExecuteReader(cmdCompany))
                {
                    // If several header rows come back, the last one's values remain.
                    while (objReader.Read())
                    {
                        voucher.CompanyName = Company.Name;
                        voucher.CompanyPrintName = Company.Print;
                        voucher.Date = GetValue<DateTime>(objReader, "Date");
                        voucher.Type = (byte)GetValue<Int16>(objReader, "Type");
                        voucher.TypeName = BusyUtility.GetVoucherName(voucher.Type, true);
                        voucher.PartyCode = GetValue<int>(objReader, "PartyCode");
                        voucher.PartyName = GetValue<string>(objReader, "PartyName");
                        voucher.SeriesCode = GetValue<int>(objReader, "VchSeriesCode");
                        voucher.SeriesName = GetValue<string>(objReader, "SeriesName").Substring(2);
                        voucher.Number = GetValue<string>(objReader, "Number");
                        voucher.Amount = GetValue<double>(objReader, "Amount");
                        voucher.Narration = GetValue<string>(objReader, "Narration");
                        type = voucher.Type;
                    }
                }
                // Lines, cost centres and references are loaded after the reader is closed, using
                // the type read from the header.
                voucher.Amounts = ListTransaction(voucherCode, type);
                voucher.CostCentre = ListCostCentres(voucherCode, type);
                voucher.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                // Drops the command in every case, with null if it was never created.
                DropCommand(cmdCompany, true);
            }
            return voucher;
        }

        #endregion

        #region Inventory

        /// <summary>
        /// Builds a closing-stock report for one item as at statusDate, with one entry per godown
        /// row returned. There is no existence check here, so an unknown item yields whatever the
        /// query returns.
        /// </summary>
        public EDSGodownStockStatus GetGodownStockStatus(long itemCode, DSUnitType unitType, DSStockQuantity stockQuantity, DateTime statusDate)
        {
            OleDbCommand cmdCompany = null;
            EDSGodownStockStatus report = null;
            IList<EDSGodownStock> stock;
            EDSGodownStock itemStock;

            try
            {
                // The year's database is selected before the item name lookup and the stock query.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                report = new EDSGodownStockStatus();
                report.CompanyName = Company.Name;
                report.CompanyPrintName = Company.Print;
                // Set to "All" because the report covers every godown row the query returns rather
                // than a single godown.
                report.GodownName = "All";
                report.UnitType = unitType;
                report.StockQuantity = stockQuantity;
                report.ItemCode = itemCode;
                report.ItemName = GetMasterName(6, itemCode);
                report.StatusDate = statusDate;
                // The item code, unit type and quantity option shape the query text itself; only
                // the date is bound as a parameter.
                cmdCompany = CreateCommand(QueryHelperForAccess.GetGodownStockStatus(itemCode, unitType, stockQuantity));
                AddInParameter(cmdCompany, "@statusDate", OleDbType.DBDate, statusDate);
                using (OleDbDataReader objReader = ExecuteReader(cmdCompany))
                {
                    // Created inside the reader block, so a query with no rows still leaves an
                    // empty list rather than null.
                    stock = new List<EDSGodownStock>();
                    while (objReader.Read())
                    {
                        itemStock = new EDSGodownStock();
                        itemStock.GodownCode = GetValue<string>(objReader, "Code");
                        itemStock.GodownName = GetValue<string>(objReader, "GodownName");
                        itemStock.ClosingStock = GetValue<double>(objReader, "ClosingStock");
                        stock.Add(itemStock);
                    }
                    report.Stocks = stock;
                    // For an empty result, ItemCount is 0 and Sum returns 0.
                    report.ItemCount = stock.Count;
                    // Totals closing stock across godowns; for example, rows of 10 and 5.5 give
                    // 15.5.
                    report.TotalQuantity = stock.Sum(t => t.ClosingStock);
                }
            }
            finally
            {
                // Drops the command in every case, with null if the failure came before
                // CreateCommand.
                DropCommand(cmdCompany, true);
            }
            return report;
        }

        /// <summary>
        /// Builds a per-godown movement report for one item between startDate and endDate: opening,
        /// incoming, outgoing and closing quantities.
        /// </summary>
        public EDSGodownStockAnalysis GetGodownStockAnalysis(long itemCode, DSUnitType unitType, DSStockQuantity stockQuantity, DateTime startDate, DateTime endDate)
        {
            OleDbCommand cmdCompany = null;
            EDSGodownStockAnalysis report = null;
            IList<EDSGodownStock1> stock;
            EDSGodownStock1 itemStock;

            try
            {
                // The year's database is selected before the item name lookup and the stock query.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                report = new EDSGodownStockAnalysis();
                report.CompanyName = Company.Name;
                report.CompanyPrintName = Company.Print;
                // Set to "All" because every godown row returned is listed.
                report.GodownName = "All";
                report.ItemCode = itemCode;
                report.ItemName = GetMasterName(6, itemCode);
                report.UnitType = unitType;
                report.StockQuantity = stockQuantity;
                report.FromDate = startDate;
                report.ToDate = endDate;
                // The item code, unit type and quantity option shape the query text; only the two
                // dates are bound.
                cmdCompany = CreateCommand(QueryHelperForAccess.GetGodownStockAnalysis(itemCode, unitType, stockQuantity));
                // OleDb matches parameters by position rather than by name, so startDate must stay
                // added before endDate to line up with the query.
                AddInParameter(cmdCompany, "@startDate", OleDbType.DBDate, startDate);
                AddInParameter(cmdCompany, "@endDate", OleDbType.DBDate, endDate);
                using (OleDbDataReader objReader = ExecuteReader(cmdCompany))
                {
                    // Created before reading, so a query with no rows gives an empty list, an
                    // ItemCount of 0 and a total of 0.
                    stock = new List<EDSGodownStock1>();
                    while (objReader.Read())
                    {
                        itemStock = new EDSGodownStock1();
                        itemStock.GodownCode = GetValue<string>(objReader, "Code");
                        itemStock.GodownName = GetValue<string>(objReader, "GodownName");
                        itemStock.OpeningStock = GetValue<double>(objReader, "OpeningStock");
                        itemStock.IncomingStock = GetValue<double>(objReader, "IncomingStock");
                        itemStock.OutgoingStock = GetValue<double>(objReader, "OutgoingStock");
                        itemStock.ClosingStock = GetValue<double>(objReader, "ClosingStock");
                        stock.Add(itemStock);
                    }
                    report.Stocks = stock;
                    report.ItemCount = stock.Count;
                    // Only closing stock is totalled; opening, incoming and outgoing quantities
                    // are left unsummed. For example, closings of 8 and 2 give 10.
                    report.TotalQuantity = stock.Sum(t => t.ClosingStock);
                }
            }
            finally
            {
                // Drops the command in every case, with null if the failure came before
                // CreateCommand.
                DropCommand(cmdCompany, true);
            }
            return report;
        }

        #endregion
    }
}
