/*
 * Writes a purchase order voucher from an incoming sync object into the SQL Server database for
 * its financial year, inside one transaction. The method first picks and validates the financial
 * year, points the connection at that year's database and upgrades it, then returns early if the
 * same synced voucher is already stored. It checks company settings and every referenced master
 * before any write, reserves voucher and reference codes, then inserts the header, optional
 * narration, per-item rows, optional checklist row and a sync-mapping row, in that order. On
 * success it copies the new code, number and names back onto the input object and may send a
 * notification once the transaction has ended.
 */
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml.Serialization;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region Methods

        /// <summary>
        /// Throws on any validation or database failure. The input object is changed in place, so
        /// callers read the assigned Code, Number, CurrencyName and TypeName from it afterwards; on
        /// the already-synced path only Code is set.
        /// </summary>
        public void SavePurchaseOrderVoucher(EDSPurchaseOrderVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            #region Variable Declaration

            // Stays null until BeginTransaction runs, so a failure or the early return before that
            // point reaches EndTransaction with a null transaction.
            SqlTransaction sqlTransactionBusy1 = null;
            // Becomes true only as the last statement of the try block. The finally block and the
            // notification step both depend on it, so any exception or the early return leaves it
            // false.
            Boolean result = false;
            SqlCommand sqlCommand = null;

            #endregion

            try
            {
                #region Getting And Validating Financial Year

                // The year must be read first, because it chooses both the start date used for
                // validation and the database that every later call talks to.
                Int16 financialYear = GetFinancialYear();
                DateTime financialYearStartDate = GetFinancialYearStartDate(financialYear);
                // A voucher dated outside the year that begins at financialYearStartDate is
                // rejected before the connection is switched or anything is written.
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
                {
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));
                }

                #endregion

                #region Setting Database

                // Switches the connection to this financial year's database. Every later query,
                // including the duplicate check and all inserts, runs against it, so this call
                // must come before them.
                SetConnectionString(GetDatabase(financialYear));

                #endregion

                #region Upgrading Database

                // Runs after the switch, so the year database is upgraded before its tables are
                // queried or written.
                UpgradeDatabase();

                #endregion

                #region Peddle Voucher Sync Validation

                // Assigned only on the duplicate path; a new voucher uses nextVoucherCode instead.
                Int64 voucherCode;
                // Makes the sync repeatable: the type, UID, MID and Username identify an earlier
                // sync, which the PeddleVoucher insert at the end of this method records.
                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    voucherCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    // If the mapping exists but its voucher is gone, this check fails and a fresh
                    // voucher is created, which adds another mapping row.
                    if (this.IsVoucherExist(voucherToSync.Type, voucherCode))
                    {
                        voucherToSync.Code = voucherCode;
                        // Returns from inside try, so finally still runs with result false. No
                        // transaction has begun yet, and no notification is sent.
                        return;
                    }
                }

                #endregion

                #region Getting And Validating Configurations

                // B22 gates the whole method. The other flags read below (B9, B78, B47, B117) and
                // C1 come from this same configuration.
                BusyConfiguration companyConfiguration = GetCompanyConfiguration(5);
                if (!companyConfiguration.B22)
                {
                    throw new Exception(string.Format("{0}: Order processing is not enabled.", Company.Code));
                }
                // Every master lookup runs before BeginTransaction, so a missing master throws
                // without writing anything. The exception text of each check names the master it
                // covers.
                if (!this.IsMasterExist(21, voucherToSync.SeriesCode))
                {
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));
                }
                if (!this.IsMasterExist(2, voucherToSync.PartyCode))
                {
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));
                }
                // Purchase type and godown are validated only when their flags are on. When a flag
                // is off, the code is overwritten below instead, so any value the caller sent is
                // ignored.
                if (companyConfiguration.B9 && !this.IsMasterExist(14, voucherToSync.PurchaseTypeCode))
                {
                    throw new Exception(string.Format("{0}: PurchaseType master \"{1}\" does not exists.", Company.Code, voucherToSync.PurchaseTypeCode));
                }
                if (companyConfiguration.B78 && !this.IsMasterExist(11, voucherToSync.GodownCode))
                {
                    throw new Exception(string.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));
                }
                // A null or empty item list is rejected here, which also keeps the Sum calls in
                // the checklist step away from a null list.
                if ((voucherToSync.Items == null) || (voucherToSync.Items.Count <= 0))
                {
                    throw new Exception(string.Format("{0}: There are no items in voucher.", Company.Code));
                }
                // Each item's own code and unit are checked, and a single missing master fails the
                // whole voucher.
                foreach (EDSItem d in voucherToSync.Items)
                {
                    if (!this.IsMasterExist(6, d.Code))
                    {
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, d.Code));
                    }
                    if (!this.IsMasterExist(8, d.Unit))
                    {
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, d.Unit));
                    }
                }
                // These overrides run after validation, so the forced values are never looked up
                // as masters. With B78 off, every Tran1, Tran2, Tran3 and ItemParamDet row gets
                // godown code 201.
                if (!companyConfiguration.B9)
                {
                    voucherToSync.PurchaseTypeCode = 0;
                }
                if (!companyConfiguration.B78)
                {
                    voucherToSync.GodownCode = 201;
                }

                #endregion
                #region Other Variables setting

                // Both settings are read per series. numberingConfiguration is used only for its
                // C23 value in the signature save, and imageingConfiguration decides how the
                // voucher number is formed.
                BusyConfiguration numberingConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);
                BusyConfiguration imageingConfiguration = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                // Both codes are reserved before the transaction begins. nextVoucherCode ties
                // together every row written below, and referenceCode is the starting value for
                // the Tran3 rows.
                Int64 nextVoucherCode = GetNextVoucherCode();
                Int64 referenceCode = GetNextReferenceCode();

                Int32 autoVoucherNumber = 0;
                String voucherNumber = String.Empty;

                // Case 1 builds the number from the series' next auto number, passing I2 along.
                // Case 2 takes the caller's Number and refuses one that already exists for the
                // series and type. Any other I1 leaves voucherNumber empty and autoVoucherNumber
                // at 0, and those values are still written.
                switch (imageingConfiguration.I1)
                {
                    case 1: autoVoucherNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, imageingConfiguration.I2);
                        voucherNumber = BusyUtility.GetVoucherNumber(imageingConfiguration, autoVoucherNumber); break;
                    case 2: voucherNumber = voucherToSync.Number;
                        if (this.IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                        {
                            throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, voucherNumber));
                        }
                        break;
                }

                // The voucher Date is split into a time-only value and a date-only value;
                // creationDate is reused for nearly every date column below.
                DateTime creationTime = GetTimePart(voucherToSync.Date);
                DateTime creationDate = GetDatePart(voucherToSync.Date);

                // Used only as the date of the narration row.
                DateTime minDate = GetMinDate();

                #endregion

                #region DB Operations - Busy Transactions

                #region Creating BusyTransaction

                // Every insert from here through the PeddleVoucher row shares this transaction, so
                // they all end together through EndTransaction.
                sqlTransactionBusy1 = BeginTransaction();

                #endregion

                #region Inserting voucher into Tran1

                // Header row. The same nextVoucherCode and voucherNumber are repeated in every
                // child row so those rows link back to it. Amount is written as both the current
                // and the original voucher amount.
                sqlCommand = CreateCommand(QueryHelperForSqlServer.InsertPurchaseOrderIntoTran1(), sqlTransactionBusy1);
                AddInParameter(sqlCommand, "@vchCode", SqlDbType.Int, nextVoucherCode);
                AddInParameter(sqlCommand, "@vchNo", SqlDbType.VarChar, voucherNumber);
                AddInParameter(sqlCommand, "@autoVchNo", SqlDbType.Int, autoVoucherNumber);
                AddInParameter(sqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(sqlCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                AddInParameter(sqlCommand, "@masterCode1", SqlDbType.Int, voucherToSync.PartyCode);
                AddInParameter(sqlCommand, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                AddInParameter(sqlCommand, "@cm1", SqlDbType.Int, voucherToSync.PurchaseTypeCode);
                AddInParameter(sqlCommand, "@vchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(sqlCommand, "@orgVchAmtBaseCur", SqlDbType.Float, voucherToSync.Amount);
                AddInParameter(sqlCommand, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(sqlCommand, "@status", SqlDbType.SmallInt, 0);
                AddInParameter(sqlCommand, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(sqlCommand, "@creationTime", SqlDbType.DateTime, creationTime);
                AddInParameter(sqlCommand, "@creationDate", SqlDbType.DateTime, creationDate);
                AddInParameter(sqlCommand, "@stockUpdationDate", SqlDbType.DateTime, creationDate);
                ExecuteQuery(sqlCommand);

                #endregion

                // The narration row is written only when text is present; an empty narration
                // writes nothing.
                if (!String.IsNullOrEmpty(voucherToSync.Narration))
                {
                    #region Inserting voucher into OtherInfo

                    sqlCommand = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoOtherInfo(), sqlTransactionBusy1);
                    AddInParameter(sqlCommand, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    AddInParameter(sqlCommand, "@narration", SqlDbType.VarChar, voucherToSync.Narration ?? string.Empty);
                    AddInParameter(sqlCommand, "@date", SqlDbType.DateTime, minDate);
                    ExecuteQuery(sqlCommand);

                    #endregion
                }

                // Needs both a non-blank signature and the B117 flag. The image is saved under the
                // voucher number, so when I1 is neither 1 nor 2 the number passed is empty.
                if (!String.IsNullOrWhiteSpace(voucherToSync.Signature) && companyConfiguration.B117)
                {
                    this.SaveImageToDisk(voucherToSync.Signature, numberingConfiguration.C23, voucherNumber);
                }

                // For each item, rows are written in this order: Tran2, Tran3, ItemDesc, then one
                // ItemParamDet row per parameter. Items keep the order of the input list.
                foreach (EDSItem itemToSync in voucherToSync.Items)
                {
                    #region Inserting voucher into Tran2

                    sqlCommand = CreateCommand(QueryHelperForSqlServer.InsertPurchaseOrderIntoTran2(), sqlTransactionBusy1);
                    AddInParameter(sqlCommand, "@recType", SqlDbType.SmallInt, 4);
                    AddInParameter(sqlCommand, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    AddInParameter(sqlCommand, "@vchNo", SqlDbType.VarChar, voucherNumber);
                    AddInParameter(sqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(sqlCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(sqlCommand, "@masterCode1", SqlDbType.Int, itemToSync.Code);
                    AddInParameter(sqlCommand, "@masterCode2", SqlDbType.Int, voucherToSync.GodownCode);
                    AddInParameter(sqlCommand, "@srNo", SqlDbType.SmallInt, itemToSync.SerialNo);
                    // Quantities are stored negated here and in Tran3 and ItemParamDet. For
                    // example, Quantity 10 and AltQuantity 2 become -10 and -2, while value3 keeps
                    // Amount positive.
                    AddInParameter(sqlCommand, "@value1", SqlDbType.Float, itemToSync.Quantity * -1);
                    AddInParameter(sqlCommand, "@value2", SqlDbType.Float, itemToSync.AltQuantity * -1);
                    AddInParameter(sqlCommand, "@value3", SqlDbType.Float, itemToSync.Amount);
                    // With an alternate unit, d1, d2, d4 and d6 take the alternate quantity and
                    // price, and cm3 takes AltUnit. Otherwise they take the main quantity and
                    // price, d3 carries AltPrice, and both unit columns get Unit.
                    if (itemToSync.IsAltUnitUsed)
                    {
                        AddInParameter(sqlCommand, "@d1", SqlDbType.Float, itemToSync.AltQuantity * -1);
                        AddInParameter(sqlCommand, "@d2", SqlDbType.Float, itemToSync.AltPrice);
                        AddInParameter(sqlCommand, "@d3", SqlDbType.Float, 0);
                        AddInParameter(sqlCommand, "@d4", SqlDbType.Float, itemToSync.AltPrice);
                        AddInParameter(sqlCommand, "@d5", SqlDbType.Float, itemToSync.Amount);
                        AddInParameter(sqlCommand, "@d6", SqlDbType.Float, itemToSync.AltPrice * -1);
                        AddInParameter(sqlCommand, "@d7", SqlDbType.Float, 0d);
                        // A zero conversion factor falls back to 1, so the reciprocal is never
                        // taken of zero.
                        AddInParameter(sqlCommand, "@d8", SqlDbType.Float, itemToSync.ConversionFactor == 0 ? 1 : 1 / itemToSync.ConversionFactor);
                        AddInParameter(sqlCommand, "@cm2", SqlDbType.Int, itemToSync.Unit);
                        AddInParameter(sqlCommand, "@cm3", SqlDbType.Int, itemToSync.AltUnit);
                    }
                    else
                    {
                        AddInParameter(sqlCommand, "@d1", SqlDbType.Float, itemToSync.Quantity * -1);
                        AddInParameter(sqlCommand, "@d2", SqlDbType.Float, itemToSync.Price);
                        AddInParameter(sqlCommand, "@d3", SqlDbType.Float, itemToSync.AltPrice);
                        AddInParameter(sqlCommand, "@d4", SqlDbType.Float, itemToSync.Price);
                        AddInParameter(sqlCommand, "@d5", SqlDbType.Float, itemToSync.Amount);
                        AddInParameter(sqlCommand, "@d6", SqlDbType.Float, itemToSync.Price * -1);
                        AddInParameter(sqlCommand, "@d7", SqlDbType.Float, 0d);
                        AddInParameter(sqlCommand, "@d8", SqlDbType.Float, 1);
                        AddInParameter(sqlCommand, "@cm2", SqlDbType.Int, itemToSync.Unit);
                        AddInParameter(sqlCommand, "@cm3", SqlDbType.Int, itemToSync.Unit);
                    }
                    // These apply to both branches: d26 always carries the main Price, and the
                    // party and purchase type are repeated on each item row.
                    AddInParameter(sqlCommand, "@d26", SqlDbType.Float, itemToSync.Price);
                    AddInParameter(sqlCommand, "@cm1", SqlDbType.Int, voucherToSync.PartyCode);
                    AddInParameter(sqlCommand, "@cm4", SqlDbType.Int, voucherToSync.PurchaseTypeCode);
                    AddInParameter(sqlCommand, "@cfMode", SqlDbType.SmallInt, 1);
                    AddInParameter(sqlCommand, "@creationDate", SqlDbType.DateTime, creationDate);
                    ExecuteQuery(sqlCommand);

                    #endregion

                    #region Inserting voucher into Tran3

                    sqlCommand = CreateCommand(QueryHelperForSqlServer.InsertPurchaseOrderIntoTran3(), sqlTransactionBusy1);

                    // Post-increment: the first item uses the value from GetNextReferenceCode and
                    // each later item the next value. With a start of 500, three items get 500,
                    // 501 and 502.
                    AddInParameter(sqlCommand, "@refCode", SqlDbType.Int, referenceCode++);
                    AddInParameter(sqlCommand, "@recType", SqlDbType.SmallInt, 4);
                    AddInParameter(sqlCommand, "@method", SqlDbType.SmallInt, 1);
                    AddInParameter(sqlCommand, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    AddInParameter(sqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(sqlCommand, "@masterCode1", SqlDbType.Int, itemToSync.Code);
                    AddInParameter(sqlCommand, "@masterCode2", SqlDbType.Int, voucherToSync.PartyCode);
                    AddInParameter(sqlCommand, "@refGrp", SqlDbType.Int, 0);
                    // srNo is fixed at 1, while itemSrNo carries the item's own serial number.
                    AddInParameter(sqlCommand, "@srNo", SqlDbType.SmallInt, 1);
                    AddInParameter(sqlCommand, "@date", SqlDbType.DateTime, creationDate);
                    AddInParameter(sqlCommand, "@dueDate", SqlDbType.DateTime, creationDate);
                    // The reference number is built from the voucher number and the item's serial
                    // number, so it depends on voucherNumber being set above.
                    AddInParameter(sqlCommand, "@No", SqlDbType.VarChar, BusyUtility.GetReferenceNumber(voucherNumber, itemToSync.SerialNo));
                    AddInParameter(sqlCommand, "@status", SqlDbType.SmallInt, 2);
                    AddInParameter(sqlCommand, "@type", SqlDbType.SmallInt, 1);
                    AddInParameter(sqlCommand, "@value1", SqlDbType.Float, itemToSync.Quantity * -1);
                    AddInParameter(sqlCommand, "@value2", SqlDbType.Float, itemToSync.AltQuantity * -1);
                    AddInParameter(sqlCommand, "@value3", SqlDbType.Float, itemToSync.Price);
                    AddInParameter(sqlCommand, "@balance1", SqlDbType.Float, itemToSync.AltPrice);
                    AddInParameter(sqlCommand, "@itemSrNo", SqlDbType.SmallInt, itemToSync.SerialNo);
                    AddInParameter(sqlCommand, "@mfgDate", SqlDbType.DateTime, creationDate);
                    AddInParameter(sqlCommand, "@cm1", SqlDbType.Int, voucherToSync.GodownCode);
                    // Unlike Tran2, the amount here is negated along with the quantities.
                    AddInParameter(sqlCommand, "@newRefAmount", SqlDbType.Float, itemToSync.Amount * -1);
                    ExecuteQuery(sqlCommand);

                    #endregion

                    #region Inserting voucher into ItemDesc

                    sqlCommand = CreateCommand(QueryHelperForSqlServer.InsertPurchaseOrderIntoItemDesc(), sqlTransactionBusy1);
                    AddInParameter(sqlCommand, "@vchCode", SqlDbType.Int, nextVoucherCode);
                    AddInParameter(sqlCommand, "@itemSerialNo", SqlDbType.SmallInt, itemToSync.SerialNo);
                    // Null descriptions are stored as empty strings, and an ItemDesc row is
                    // written for every item even when all three are null.
                    AddInParameter(sqlCommand, "@desc1", SqlDbType.VarChar, itemToSync.Description1 ?? string.Empty);
                    AddInParameter(sqlCommand, "@desc2", SqlDbType.VarChar, itemToSync.Description2 ?? string.Empty);
                    AddInParameter(sqlCommand, "@desc3", SqlDbType.VarChar, itemToSync.Description3 ?? string.Empty);
                    ExecuteQuery(sqlCommand);

                    #endregion
                    #region Inserting voucher into ItemParamDet

                    foreach (EDSItemParameter itemParameterToSync in itemToSync.Parameters)
                    {
                        // The query text depends on Company.Version, and the parameters added
                        // below must match it: versions "16" and "17" also get d7 to d9.
                        sqlCommand = CreateCommand(QueryHelperForSqlServer.InsertPurchaseOrderIntoItemParamDet(Company.Version), sqlTransactionBusy1);
                        AddInParameter(sqlCommand, "@date", SqlDbType.DateTime, creationDate);
                        AddInParameter(sqlCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(sqlCommand, "@vchCode", SqlDbType.Int, nextVoucherCode);
                        AddInParameter(sqlCommand, "@vchNo", SqlDbType.VarChar, voucherNumber);
                        AddInParameter(sqlCommand, "@mcCode", SqlDbType.Int, voucherToSync.GodownCode);
                        AddInParameter(sqlCommand, "@recType", SqlDbType.SmallInt, 2);
                        AddInParameter(sqlCommand, "@itemSerialNo", SqlDbType.SmallInt, itemToSync.SerialNo);
                        AddInParameter(sqlCommand, "@itemCode", SqlDbType.Int, itemToSync.Code);
                        AddInParameter(sqlCommand, "@serialNo", SqlDbType.SmallInt, itemParameterToSync.SerialNo);
                        // Null parameter values and aliases are stored as empty strings.
                        AddInParameter(sqlCommand, "@p1Value", SqlDbType.VarChar, itemParameterToSync.P1Value ?? string.Empty);
                        AddInParameter(sqlCommand, "@p2Value", SqlDbType.VarChar, itemParameterToSync.P2Value ?? string.Empty);
                        AddInParameter(sqlCommand, "@p3Value", SqlDbType.VarChar, itemParameterToSync.P3Value ?? string.Empty);
                        AddInParameter(sqlCommand, "@p1Alias", SqlDbType.VarChar, itemParameterToSync.P1Alias ?? string.Empty);
                        AddInParameter(sqlCommand, "@p2Alias", SqlDbType.VarChar, itemParameterToSync.P2Alias ?? string.Empty);
                        AddInParameter(sqlCommand, "@p3Alias", SqlDbType.VarChar, itemParameterToSync.P3Alias ?? string.Empty);
                        AddInParameter(sqlCommand, "@quantity", SqlDbType.Float, itemParameterToSync.Quantity * -1);
                        AddInParameter(sqlCommand, "@altQuantity", SqlDbType.Float, itemParameterToSync.AltQuantity * -1);
                        AddInParameter(sqlCommand, "@price", SqlDbType.Float, itemParameterToSync.Price);
                        AddInParameter(sqlCommand, "@altPrice", SqlDbType.Float, itemParameterToSync.AltPrice);
                        AddInParameter(sqlCommand, "@amount", SqlDbType.Float, itemParameterToSync.Amount * -1);
                        if (Company.Version == "16" || Company.Version == "17")
                        {
                            // Here d6 is the factor itself, not its reciprocal as in Tran2; a zero
                            // factor again falls back to 1.
                            AddInParameter(sqlCommand, "@d6", SqlDbType.Float, itemParameterToSync.ConversionFactor == 0 ? 1 : itemParameterToSync.ConversionFactor);
                            AddInParameter(sqlCommand, "@d7", SqlDbType.Float, itemParameterToSync.Amount * -1);
                            AddInParameter(sqlCommand, "@d8", SqlDbType.Float, itemParameterToSync.Price);
                            AddInParameter(sqlCommand, "@d9", SqlDbType.Float, itemParameterToSync.AltPrice);
                        }
                        else
                        {
                            AddInParameter(sqlCommand, "@d6", SqlDbType.Float, itemParameterToSync.ConversionFactor == 0 ? 1 : itemParameterToSync.ConversionFactor);
                        }
                        ExecuteQuery(sqlCommand);
                    }

                    #endregion
                }

                // The checklist row is written only when B47 is on. It records totals over all
                // items plus the voucher amount.
                if (companyConfiguration.B47)
                {
                    #region Inserting data into Check List

                    sqlCommand = CreateCommand(QueryHelperForSqlServer.InsertIntoCheckList(), sqlTransactionBusy1);
                    AddInParameter(sqlCommand, "@objectType", SqlDbType.SmallInt, 2);
                    AddInParameter(sqlCommand, "@actionType", SqlDbType.SmallInt, 1);
                    AddInParameter(sqlCommand, "@vchCode", SqlDbType.BigInt, nextVoucherCode);
                    AddInParameter(sqlCommand, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                    // Uses the current clock, not the voucher date.
                    AddInParameter(sqlCommand, "@creationTime", SqlDbType.DateTime, DateTime.Now);
                    // Sums the item quantities without negating them, so these totals stay
                    // positive for positive input. Three items of 4, 5 and 1 give 10.
                    AddInParameter(sqlCommand, "@mainQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.Quantity));
                    AddInParameter(sqlCommand, "@vchAltQty", SqlDbType.Float, voucherToSync.Items.Sum(t => t.AltQuantity));
                    AddInParameter(sqlCommand, "@vchAmt", SqlDbType.Float, voucherToSync.Amount);
                    AddInParameter(sqlCommand, "@approvalNotes", SqlDbType.VarChar, "");
                    AddInParameter(sqlCommand, "@computerName", SqlDbType.VarChar, voucherToSync.Device);
                    ExecuteQuery(sqlCommand);

                    #endregion
                }

                #region Inserting voucher into PeddleVoucher

                // Records the mapping from UID, MID, type and user to nextVoucherCode that the
                // duplicate check at the start looks up. It is written in the same transaction as
                // the voucher rows.
                sqlCommand = CreateCommand(QueryHelperForSqlServer.InsertVoucherIntoPeddleVoucher(), sqlTransactionBusy1);
                AddInParameter(sqlCommand, "@createdOn", SqlDbType.DateTime, DateTime.Now);
                AddInParameter(sqlCommand, "@createdBy", SqlDbType.VarChar, voucherToSync.Username);
                AddInParameter(sqlCommand, "@uId", SqlDbType.VarChar, voucherToSync.UID);
                AddInParameter(sqlCommand, "@mId", SqlDbType.Int, voucherToSync.MID);
                AddInParameter(sqlCommand, "@sId", SqlDbType.Int, nextVoucherCode);
                AddInParameter(sqlCommand, "@type", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(sqlCommand, "@latitude", SqlDbType.Float, voucherToSync.Latitude);
                AddInParameter(sqlCommand, "@longitude", SqlDbType.Float, voucherToSync.Longitude);
                AddInParameter(sqlCommand, "@location", SqlDbType.VarChar, voucherToSync.Location ?? string.Empty);
                ExecuteQuery(sqlCommand);

                #endregion

                #endregion

                #region Updating EDS Data

                // Set only after every insert has succeeded, so a failed save leaves Code and
                // Number as the caller sent them. PurchaseTypeCode and GodownCode may already have
                // been overridden, though.
                voucherToSync.Code = nextVoucherCode;
                voucherToSync.Number = voucherNumber;
                voucherToSync.CurrencyName = companyConfiguration.C1;
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type);

                #endregion

                // Last statement of the try; reaching it means every step ran without throwing.
                result = true;
            }
            finally
            {
                // Runs on success, on failure and on the early return. sqlCommand holds whichever
                // command was created last, or null if none was created.
                DropCommand(sqlCommand);
                // result tells EndTransaction whether the work completed, so a thrown exception
                // passes false.
                EndTransaction(sqlTransactionBusy1, result);
            }

            #region Sending Notification

            // A null configuration skips notification. Notices go out only after the voucher
            // has been committed.
            if (result && notificationConfiguration != null)
            {
                // Runs outside the finally block, after the transaction has ended. It receives the
                // voucher already filled in with its new Code and Number.
                SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
            }

            #endregion
        }

        #endregion
    }
}
