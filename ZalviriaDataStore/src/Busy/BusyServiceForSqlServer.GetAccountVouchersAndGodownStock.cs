/*
 * Reads accounting vouchers and godown-wise item stock from a Busy company database on SQL Server
 * and maps them into entity objects. Every public method first points the connection at the
 * database for the current financial year. It then creates one command, reads its rows and
 * releases the command in a finally block. The five voucher readers share one header query keyed
 * by voucher code and check that the voucher exists before running it. They pass the voucher type
 * read from the header to ListTransaction, ListCostCentres and ListAccountReferences to fill the
 * detail lists. The two stock readers build their query text from the item, unit type and quantity
 * option, bind the dates as parameters and total the closing stock over the godown rows returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region Voucher Members

        /// <summary>
        /// Gets the payment voucher.
        /// </summary>
        /// <param name="voucherCode">The voucher code.</param>
        /// <returns>The voucher</returns>
        public EDSPaymentVoucher GetPaymentVoucher(long voucherCode)
        {
            // cmd is declared outside the try so the finally block can reach it; it is still null
            // when the existence check throws.
            SqlCommand cmd = null;
            EDSPaymentVoucher entity = null;
            // Holds the voucher type from the header row for the three detail lookups; if the
            // header query returns no rows it stays 0 and the detail lists are requested with type
            // 0.
            byte type = 0;

            try
            {
                // Below code should be run before every call of the function that reads data from Busy Database
                this.SetConnectionString(GetDatabase(GetFinancialYear()));

                // Check the existence
                if (!IsVoucherExist(voucherCode))
                {
                    // A missing voucher ends the call with a plain Exception whose message starts
                    // with the company code, so voucher 1234 in company C01 gives C01: Voucher
                    // with code "1234" does not exists.; the finally block still runs.
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                // The entity is created only after the existence check passes, so no partial
                // voucher escapes a failed lookup.
                entity = new EDSPaymentVoucher();
                // The same accounting header query serves all five voucher readers; they differ in
                // which header columns they read and which property takes the transaction lines.
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetAccountingVoucher());

                // Input parameters
                base.AddInParameter(cmd, "@voucherCode", SqlDbType.Int, voucherCode);

                // Execute
                using (SqlDataReader rdr = base.ExecuteReader(cmd))
                {
                    // Each row overwrites every header field, so if the query returns several rows
                    // the last one wins; with none, the entity keeps its default values.
                    while (rdr.Read())
                    {
                        // Get
                        entity.CompanyName = Company.Name;
                        entity.CompanyPrintName = Company.Print;
                        entity.Date = base.GetValue<DateTime>(rdr, "Date");
                        // The Type column is read as Int16 and narrowed to byte, the form that
                        // BusyUtility.GetVoucherName and the detail lookups take.
                        entity.Type = (byte)base.GetValue<Int16>(rdr, "Type");
                        entity.TypeName = BusyUtility.GetVoucherName(entity.Type, true);
                        entity.PartyCode = base.GetValue<int>(rdr, "PartyCode");
                        entity.PartyName = base.GetValue<string>(rdr, "PartyName");
                        entity.PartyPrintName = base.GetValue<string>(rdr, "PartyPrintName");
                        entity.SeriesCode = base.GetValue<int>(rdr, "VchSeriesCode");
                        // Substring(2) drops the first two characters of the series name, so
                        // 01Cash becomes Cash; a name shorter than two characters makes Substring
                        // throw.
                        entity.SeriesName = base.GetValue<string>(rdr, "SeriesName").Substring(2);
                        entity.Number = base.GetValue<string>(rdr, "Number");
                        // Only the payment reader takes TranType, converted to DSChequeType by
                        // GetValue, and PDCDate as the cheque date.
                        entity.ChequeType = base.GetValue<DSChequeType>(rdr, "TranType");
                        entity.ChequeDate = base.GetValue<DateTime>(rdr, "PDCDate");
                        entity.Amount = base.GetValue<double>(rdr, "Amount");
                        entity.Narration = base.GetValue<string>(rdr, "Narration");

                        // Copied out of the loop so the detail queries below use the type stored
                        // on the voucher rather than anything from the caller.
                        type = entity.Type;
                    }
                }

                // Account Details
                entity.Payments = ListTransaction(voucherCode, type);

                // Cost Centre
                entity.CostCentre = ListCostCentres(voucherCode, type);

                // References
                entity.AccountReferences = ListAccountReferences(voucherCode, type);

                // More than one entry
                if (entity.Payments != null && entity.Payments.Count > 1)
                {
                    // When a payment has more than one account line, the party from the header is
                    // replaced by the first payment line's code, account name and print name; with
                    // zero or one line the header party stands.
                    entity.PartyCode = entity.Payments[0].Code;
                    entity.PartyName = entity.Payments[0].AccountName;
                    entity.PartyPrintName = entity.Payments[0].AccountPrintName;
                }
            }
            finally
            {
                // Runs on success and on exceptions alike, including when cmd is still null
                // because the existence check threw.
                base.DropCommand(cmd, true);
            }

            // Reached only when nothing threw, so callers get the filled entity or an exception,
            // never the initial null.
            return entity;
        }

        /// <summary>
        /// Gets the journal voucher.
        /// </summary>
        /// <param name="voucherCode">The voucher code.</param>
        /// <returns>The voucher</returns>
        public EDSJournalVoucher GetJournalVoucher(long voucherCode)
        {
            // Same layout as the payment reader: cmd stays reachable from finally, and type stays
            // 0 if no header row is read.
            SqlCommand cmd = null;
            EDSJournalVoucher entity = null;
            byte type = 0;

            try
            {
                // Below code should be run before every call of the function that reads data from Busy Database
                this.SetConnectionString(GetDatabase(GetFinancialYear()));

                // Check the existence
                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                // Unlike the payment reader, the journal keeps the header party even when it has
                // several journal lines.
                entity = new EDSJournalVoucher();
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetAccountingVoucher());

                // Input parameters
                base.AddInParameter(cmd, "@voucherCode", SqlDbType.Int, voucherCode);

                // Execute
                using (SqlDataReader rdr = base.ExecuteReader(cmd))
                {
                    // Last row wins here too; no rows leaves the header fields at their defaults
                    // and type at 0.
                    while (rdr.Read())
                    {
                        // Get
                        entity.CompanyName = Company.Name;
                        entity.CompanyPrintName = Company.Print;
                        entity.Date = base.GetValue<DateTime>(rdr, "Date");
                        entity.Type = (byte)base.GetValue<Int16>(rdr, "Type");
                        entity.TypeName = BusyUtility.GetVoucherName(entity.Type, true);
                        entity.PartyCode = base.GetValue<int>(rdr, "PartyCode");
                        // The journal, debit note, credit note and contra readers do not read
                        // PartyPrintName, TranType or PDCDate from the header.
                        entity.PartyName = base.GetValue<string>(rdr, "PartyName");
                        entity.SeriesCode = base.GetValue<int>(rdr, "VchSeriesCode");
                        // The first two characters are stripped as in the payment reader, with the
                        // same two-character minimum.
                        entity.SeriesName = base.GetValue<string>(rdr, "SeriesName").Substring(2);
                        entity.Number = base.GetValue<string>(rdr, "Number");
                        entity.Amount = base.GetValue<double>(rdr, "Amount");
                        entity.Narration = base.GetValue<string>(rdr, "Narration");

                        // This type drives the transaction, cost centre and reference lookups that
                        // follow.
                        type = entity.Type;
                    }
                }

                // Account Details
                entity.Journals = ListTransaction(voucherCode, type);

                // Cost Centre
                entity.CostCentre = ListCostCentres(voucherCode, type);

                // References
                entity.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                // Runs whether or not the existence check or the reads threw.
                base.DropCommand(cmd, true);
            }

            return entity;
        }

        /// <summary>
        /// Gets the debit note voucher.
        /// </summary>
        /// <param name="voucherCode">The voucher code.</param>
        /// <returns>The voucher</returns>
        public EDSDebitNoteVoucher GetDebitNoteVoucher(long voucherCode)
        {
            // Follows the journal reader step for step; only the property that receives the
            // transaction lines differs.
            SqlCommand cmd = null;
            EDSDebitNoteVoucher entity = null;
            byte type = 0;

            try
            {
                // Below code should be run before every call of the function that reads data from Busy Database
                this.SetConnectionString(GetDatabase(GetFinancialYear()));

                // Check the existence
                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                // Built only after the existence check; ListTransaction's lines are stored in
                // DebitNotes.
                entity = new EDSDebitNoteVoucher();
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetAccountingVoucher());

                // Input parameters
                base.AddInParameter(cmd, "@voucherCode", SqlDbType.Int, voucherCode);

                // Execute
                using (SqlDataReader rdr = base.ExecuteReader(cmd))
                {
                    // Last row wins; with no rows the later lookups get type 0.
                    while (rdr.Read())
                    {
                        // Get
                        entity.CompanyName = Company.Name;
                        entity.CompanyPrintName = Company.Print;
                        entity.Date = base.GetValue<DateTime>(rdr, "Date");
                        entity.Type = (byte)base.GetValue<Int16>(rdr, "Type");
                        entity.TypeName = BusyUtility.GetVoucherName(entity.Type, true);
                        entity.PartyCode = base.GetValue<int>(rdr, "PartyCode");
                        entity.PartyName = base.GetValue<string>(rdr, "PartyName");
                        entity.SeriesCode = base.GetValue<int>(rdr, "VchSeriesCode");
                        // Strips two leading characters; a shorter series name makes Substring
                        // throw.
                        entity.SeriesName = base.GetValue<string>(rdr, "SeriesName").Substring(2);
                        entity.Number = base.GetValue<string>(rdr, "Number");
                        entity.Amount = base.GetValue<double>(rdr, "Amount");
                        entity.Narration = base.GetValue<string>(rdr, "Narration");

                        type = entity.Type;
                    }
                }

                // Account Details
                entity.DebitNotes = ListTransaction(voucherCode, type);

                // Cost Centre
                entity.CostCentre = ListCostCentres(voucherCode, type);

                // References
                entity.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                // Runs whether or not the existence check or the reads threw.
                base.DropCommand(cmd, true);
            }

            return entity;
        }

        /// <summary>
        /// Gets the credit note voucher.
        /// </summary>
        /// <param name="voucherCode">The voucher code.</param>
        /// <returns>The voucher</returns>
        public EDSCreditNoteVoucher GetCreditNoteVoucher(long voucherCode)
        {
            // Same steps as the debit note reader; the transaction lines go into CreditNotes.
            SqlCommand cmd = null;
            EDSCreditNoteVoucher entity = null;
            byte type = 0;

            try
            {
                // Below code should be run before every call of the function that reads data from Busy Database
                this.SetConnectionString(GetDatabase(GetFinancialYear()));

                // Check the existence
                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                // Built only after the existence check passes.
                entity = new EDSCreditNoteVoucher();
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetAccountingVoucher());

                // Input parameters
                base.AddInParameter(cmd, "@voucherCode", SqlDbType.Int, voucherCode);

                // Execute
                using (SqlDataReader rdr = base.ExecuteReader(cmd))
                {
                    // Last row wins; with no rows the later lookups get type 0.
                    while (rdr.Read())
                    {
                        // Get
                        entity.CompanyName = Company.Name;
                        entity.CompanyPrintName = Company.Print;
                        entity.Date = base.GetValue<DateTime>(rdr, "Date");
                        entity.Type = (byte)base.GetValue<Int16>(rdr, "Type");
                        entity.TypeName = BusyUtility.GetVoucherName(entity.Type, true);
                        entity.PartyCode = base.GetValue<int>(rdr, "PartyCode");
                        entity.PartyName = base.GetValue<string>(rdr, "PartyName");
                        entity.SeriesCode = base.GetValue<int>(rdr, "VchSeriesCode");
                        // Strips two leading characters; a shorter series name makes Substring
                        // throw.
                        entity.SeriesName = base.GetValue<string>(rdr, "SeriesName").Substring(2);
                        entity.Number = base.GetValue<string>(rdr, "Number");
                        entity.Amount = base.GetValue<double>(rdr, "Amount");
                        entity.Narration = base.GetValue<string>(rdr, "Narration");

                        type = entity.Type;
                    }
                }

                // Account Details
                entity.CreditNotes = ListTransaction(voucherCode, type);

                // Cost Centre
                entity.CostCentre = ListCostCentres(voucherCode, type);

                // References
                entity.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                // Runs whether or not the existence check or the reads threw.
                base.DropCommand(cmd, true);
            }

            return entity;
        }

        /// <summary>
        /// Gets the contra voucher.
        /// </summary>
        /// <param name="voucherCode">The voucher code.</param>
        /// <returns>The voucher</returns>
        public EDSContraVoucher GetContraVoucher(long voucherCode)
        {
            // Same steps as the other voucher readers; the transaction lines go into Amounts.
            SqlCommand cmd = null;
            EDSContraVoucher entity = null;
            byte type = 0;

            try
            {
                // Below code should be run before every call of the function that reads data from Busy Database
                this.SetConnectionString(GetDatabase(GetFinancialYear()));

                // Check the existence
                if (!IsVoucherExist(voucherCode))
                {
                    throw new Exception(string.Format("{0}: Voucher with code \"{1}\" does not exists.", Company.Code, voucherCode));
                }

                // Built only after the existence check passes.
                entity = new EDSContraVoucher();
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetAccountingVoucher());

                // Input parameters
                base.AddInParameter(cmd, "@voucherCode", SqlDbType.Int, voucherCode);

                // Execute
                using (SqlDataReader rdr = base.ExecuteReader(cmd))
                {
                    // Last row wins; with no rows the later lookups get type 0.
                    while (rdr.Read())
                    {
                        // Get
                        entity.CompanyName = Company.Name;
                        entity.CompanyPrintName = Company.Print;
                        entity.Date = base.GetValue<DateTime>(rdr, "Date");
                        entity.Type = (byte)base.GetValue<Int16>(rdr, "Type");
                        entity.TypeName = BusyUtility.GetVoucherName(entity.Type, true);
                        entity.PartyCode = base.GetValue<int>(rdr, "PartyCode");
                        entity.PartyName = base.GetValue<string>(rdr, "PartyName");
                        entity.SeriesCode = base.GetValue<int>(rdr, "VchSeriesCode");
                        // Strips two leading characters; a shorter series name makes Substring
                        // throw.
                        entity.SeriesName = base.GetValue<string>(rdr, "SeriesName").Substring(2);
                        entity.Number = base.GetValue<string>(rdr, "Number");
                        entity.Amount = base.GetValue<double>(rdr, "Amount");
                        entity.Narration = base.GetValue<string>(rdr, "Narration");

                        type = entity.Type;
                    }
                }

                // Account Details
                entity.Amounts = ListTransaction(voucherCode, type);

                // Cost Centre
                entity.CostCentre = ListCostCentres(voucherCode, type);

                // References
                entity.AccountReferences = ListAccountReferences(voucherCode, type);
            }
            finally
            {
                // Runs whether or not the existence check or the reads threw.
                base.DropCommand(cmd, true);
            }

            return entity;
        }

        #endregion

        #region Status Members

        /// <summary>
        /// Gets the godown wise stock status.
        /// </summary>
        /// <param name="itemCode">The item code.</param>
        /// <param name="unitType">The unit type.</param>
        /// <param name="stockQuantity">The stock quantity.</param>
        /// <param name="statusDate">The status date.</param>
        /// <returns>The status</returns>
        public EDSGodownStockStatus GetGodownStockStatus(long itemCode, DSUnitType unitType, DSStockQuantity stockQuantity, DateTime statusDate)
        {
            // No existence check is made for the item; an unknown item code yields whatever the
            // name lookup and the stock query return.
            SqlCommand cmd = null;
            EDSGodownStockStatus entity = null;

            try
            {
                // Below code should be run before every call of the function that reads data from Busy Database
                this.SetConnectionString(GetDatabase(GetFinancialYear()));

                entity = new EDSGodownStockStatus();

                // Get
                entity.CompanyName = Company.Name;
                entity.CompanyPrintName = Company.Print;
                // The header covers all godowns, so its name is the fixed text All; the breakdown
                // by godown is in Stocks.
                entity.GodownName = "All";
                entity.ItemCode = itemCode;
                // The item name is looked up with the Item master type cast to byte, before the
                // stock query runs.
                entity.ItemName = GetMasterName((byte)MasterType.Item, itemCode);
                entity.UnitType = unitType;
                entity.StockQuantity = stockQuantity;
                entity.StatusDate = statusDate;
                // Item code, unit type and quantity option shape the query text itself, while the
                // status date is bound as a SqlDbType.Date parameter, which carries only the date
                // part of statusDate.
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetGodownStockStatus(itemCode, unitType, stockQuantity));

                // Input parameters
                base.AddInParameter(cmd, "@statusDate", SqlDbType.Date, statusDate);

                // Execute
                using (SqlDataReader rdr = base.ExecuteReader(cmd))
                {
                    // The list is assigned even when the reader returns no rows, so Stocks is then
                    // empty rather than null.
                    List<EDSGodownStock> stocks = new List<EDSGodownStock>();

                    while (rdr.Read())
                    {
                        // One entry per returned row, holding that godown's code, name and closing
                        // stock at the status date.
                        EDSGodownStock stock = new EDSGodownStock();
                        stock.GodownCode = base.GetValue<string>(rdr, "Code");
                        stock.GodownName = base.GetValue<string>(rdr, "GodownName");
                        stock.ClosingStock = base.GetValue<double>(rdr, "ClosingStock");

                        stocks.Add(stock);
                    }

                    entity.Stocks = stocks;
                    entity.ItemCount = stocks.Count;
                    // Sums ClosingStock over all godown rows, so closings 10 and 5.5 give 15.5;
                    // ItemCount is the number of godown rows, and with no rows both values are 0.
                    entity.TotalQuantity = stocks.Sum(t => t.ClosingStock);
                }
            }
            finally
            {
                // Runs whether or not the name lookup, query or reads threw.
                base.DropCommand(cmd, true);
            }

            return entity;
        }

        /// <summary>
        /// Gets the godown wise stock analysis.
        /// </summary>
        /// <param name="itemCode">The item code.</param>
        /// <param name="unitType">The unit type.</param>
        /// <param name="stockQuantity">The stock quantity.</param>
        /// <param name="startDate">The start date.</param>
        /// <param name="endDate">The end date.</param>
        /// <returns>The status</returns>
        public EDSGodownStockAnalysis GetGodownStockAnalysis(long itemCode, DSUnitType unitType, DSStockQuantity stockQuantity, DateTime startDate, DateTime endDate)
        {
            // Mirrors the status reader but over a date range; cmd is reachable from finally.
            SqlCommand cmd = null;
            EDSGodownStockAnalysis entity = null;

            try
            {
                // Below code should be run before every call of the function that reads data from Busy Database
                this.SetConnectionString(GetDatabase(GetFinancialYear()));

                entity = new EDSGodownStockAnalysis();

                // Get
                entity.CompanyName = Company.Name;
                entity.CompanyPrintName = Company.Print;
                // The header covers all godowns, so its name is the fixed text All.
                entity.GodownName = "All";
                entity.ItemCode = itemCode;
                entity.ItemName = GetMasterName((byte)MasterType.Item, itemCode);
                entity.UnitType = unitType;
                entity.StockQuantity = stockQuantity;
                entity.FromDate = startDate;
                entity.ToDate = endDate;
                // Item code, unit type and quantity option shape the query text, while the start
                // and end dates are bound below.
                cmd = base.CreateCommand(QueryHelperForSqlServer.GetGodownStockAnalysis(itemCode, unitType, stockQuantity));

                // Input parameters
                base.AddInParameter(cmd, "@startDate", SqlDbType.Date, startDate);
                // Both dates use SqlDbType.Date, so any time of day on startDate or endDate is not
                // sent.
                base.AddInParameter(cmd, "@endDate", SqlDbType.Date, endDate);

                // Execute
                using (SqlDataReader rdr = base.ExecuteReader(cmd))
                {
                    // Assigned even when the reader returns no rows, leaving an empty list, a
                    // count of 0 and a total of 0.
                    List<EDSGodownStock1> stocks = new List<EDSGodownStock1>();

                    while (rdr.Read())
                    {
                        EDSGodownStock1 stock = new EDSGodownStock1();
                        stock.GodownCode = base.GetValue<string>(rdr, "Code");
                        stock.GodownName = base.GetValue<string>(rdr, "GodownName");
                        // Opening, incoming, outgoing and closing quantities are taken as the
                        // query reports them; this code does not derive closing from the other
                        // three.
                        stock.OpeningStock = base.GetValue<double>(rdr, "OpeningStock");
                        stock.IncomingStock = base.GetValue<double>(rdr, "IncomingStock");
                        stock.OutgoingStock = base.GetValue<double>(rdr, "OutgoingStock");
                        stock.ClosingStock = base.GetValue<double>(rdr, "ClosingStock");

                        stocks.Add(stock);
                    }

                    entity.Stocks = stocks;
                    entity.ItemCount = stocks.Count;
                    // Only closing stock is totalled, so godowns closing at 8 and 12 give 20;
                    // opening, incoming and outgoing amounts stay per godown.
                    entity.TotalQuantity = stocks.Sum(t => t.ClosingStock);
                }
            }
            finally
            {
                // Runs whether or not the name lookup, query or reads threw.
                base.DropCommand(cmd, true);
            }

            // Returned only when nothing threw.
            return entity;
        }

        #endregion
    }
}
