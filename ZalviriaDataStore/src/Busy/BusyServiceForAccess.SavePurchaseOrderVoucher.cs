/*
 * Writes one purchase order voucher into the database of the financial year its date falls in, as
 * a header row, per-item rows and a tracking row. The steps run in a fixed order: pick and upgrade
 * the year database, return early if the voucher was already saved, check every referenced master
 * and setting, and reserve the voucher code, reference codes and number. Only then does it write
 * all rows in one transaction and copy the results back onto the passed voucher. An optional SMS
 * or email is sent after the commit. Any failed check or insert surfaces as an exception, and the
 * finally block ends any transaction still open.
 */
#region Using Directives

using System;
using System.Data;
using System.Linq;
using System.Data.OleDb;
using Zalviria.Data.Access;
using Zalviria.Data.Tally;
using Zalviria.Data.Store.Entities;

#endregion

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase
    {
        #region Public Methods

        /// <summary>
        /// Saves one field-captured purchase order and fills Code, Number, CurrencyName and
        /// TypeName on the passed voucher. A repeat of an already saved voucher returns early with
        /// only Code set. Throws on any failed check. Every row is written in one transaction that
        /// commits after the last insert, before the optional notification.
        /// </summary>
        public void SavePurchaseOrderVoucher(EDSPurchaseOrderVoucher voucherToSync, EDSNotificationConfiguration notificationConfiguration)
        {
            // Stays null through the checks, so an exception thrown before BeginTransaction
            // reaches the finally block with no transaction to end.
            OleDbTransaction transaction = null;

            // Passed as the commit flag in the finally block. The success path commits through its
            // own EndTransaction call rather than by setting this.
            bool commit = false;

            // Reused for every insert, so the finally block can drop whichever command was created
            // last when an exception interrupts the sequence.
            OleDbCommand command = null;

            try
            {
                // The year is read before the connection string is switched, so it comes from the
                // connection in use on entry.
                short financialYear = GetFinancialYear();

                DateTime financialYearStartDate = GetFinancialYearStartDate(financialYear);

                // The date check runs before any database is selected, so a voucher outside the
                // year touches no year database.
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date)) throw new Exception(String.Format("{0}: Financial year \"{1}\" is not valid.", Company.Code, voucherToSync.Date));

                // Every later read and insert goes to the database chosen for this year.
                SetConnectionString(GetDatabase(financialYear));

                // Runs before the duplicate check and the master lookups, which all read the year
                // database.
                UpgradeDatabase();

                long code;

                // A repeat send is recognised by the same type, UID, MID and username that the
                // tracking row written at the end of this method records.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    code = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);
                    // If the tracking row exists but the voucher with its code does not, the
                    // method does not return here. It saves a new voucher and writes a further
                    // tracking row.
                    if (IsVoucherExist(voucherToSync.Type, code))
                    {
                        voucherToSync.Code = code;
                        return;
                    }
                }

                // B22, B9, B78, B117, B47 and C1 of this configuration decide which checks run,
                // which rows are written and the currency name returned.
                BusyConfiguration configuration = GetCompanyConfiguration(5);

                if (!configuration.B22) throw new Exception(String.Format("{0}: Order processing is not enabled.", Company.Code));

                if (!IsMasterExist(21, voucherToSync.SeriesCode)) throw new Exception(String.Format("{0}: Series master \"{1}\" does not exists.", Company.Code, voucherToSync.SeriesCode));

                if (!IsMasterExist(2, voucherToSync.PartyCode)) throw new Exception(String.Format("{0}: Party master \"{1}\" does not exists.", Company.Code, voucherToSync.PartyCode));

                // The purchase type is checked only when B9 is set, and the godown only when B78
                // is set. Otherwise the value is replaced just below.
                if (configuration.B9 && !IsMasterExist(14, voucherToSync.PurchaseTypeCode)) throw new Exception(String.Format("{0}: PurchaseType master \"{1}\" does not exists.", Company.Code, voucherToSync.PurchaseTypeCode));

                if (configuration.B78 && !IsMasterExist(11, voucherToSync.GodownCode)) throw new Exception(String.Format("{0}: Godown master \"{1}\" does not exists.", Company.Code, voucherToSync.GodownCode));

                // Rejected before anything is reserved or written. A null list and an empty list
                // give the same message.
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0) throw new Exception(String.Format("{0}: There are no items in voucher.", Company.Code));

                // All items are checked before the transaction starts, so one unknown item code or
                // unit rejects the whole voucher with no rows written.
                foreach (EDSItem item in voucherToSync.Items)
                {
                    if (!IsMasterExist(6, item.Code)) throw new Exception(String.Format("{0}: Item master \"{1}\" does not exists.", Company.Code, item.Code));

                    if (!IsMasterExist(8, item.Unit)) throw new Exception(String.Format("{0}: Unit master \"{1}\" does not exists.", Company.Code, item.Unit));
                }

                // These assignments change the caller's voucher itself. They stay in place even if
                // a later step throws and nothing is saved.
                if (!configuration.B9) voucherToSync.PurchaseTypeCode = 0;
                if (!configuration.B78) voucherToSync.GodownCode = 201;

                // The series settings are read with two different numbers. The one read with 1
                // supplies C23 for the signature, and the one read with 6 supplies I1 and I2 for
                // numbering.
                BusyConfiguration series1Configuration = GetSeriesConfiguration(voucherToSync.SeriesCode, 1);

                BusyConfiguration series6Configuration = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                // The voucher code and first reference code are reserved before the transaction
                // begins. One code serves every row of this voucher.
                code = GetNextVoucherCode();

                long reference = GetNextReferenceCode();

                int autoNumber = 0;

                string number = String.Empty;

                // I1 selects the numbering. With 1 the number is generated from the next auto
                // number for the series and date. With 2 the caller's Number is used and must be
                // new in the series and type. Any other value leaves number empty and autoNumber
                // 0.
                switch (series6Configuration.I1)
                {
                    case 1:

                        autoNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.Date, series6Configuration.I2);

                        number = BusyUtility.GetVoucherNumber(series6Configuration, autoNumber);

                        break;

                    case 2:

                        number = voucherToSync.Number;
                        if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, number)) throw new Exception(String.Format("{0}: Voucher number \"{1}\" already exists.", Company.Code, number));

                        break;
                }

                // The voucher date is split into time and date parts, and the rows take creation
                // time and date from it rather than from the clock.
                DateTime timePart = GetTimePart(voucherToSync.Date);

                DateTime datePart = GetDatePart(voucherToSync.Date);

                // Used only as the date of the narration row.
                DateTime minDate = GetMinDate();

                // Every insert from here on is enlisted in this transaction. It is committed after
                // the last insert; the finally block rolls back one left open by an exception.
                transaction = BeginTransaction();

                // Header row. The same Amount fills the base currency amount and the original
                // amount, and stamp and status are written as 1 and 0.
                command = CreateCommand(QueryHelperForAccess.InsertPurchaseOrderIntoTran1(), transaction);
                {
                    AddInParameter(command, "@vchCode", OleDbType.Integer, code);
                    AddInParameter(command, "@vchNo", OleDbType.VarChar, number);
                    AddInParameter(command, "@autoVchNo", OleDbType.Integer, autoNumber);
                    AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherToSync.PartyCode);                    
                    AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                    AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.PurchaseTypeCode);
                    AddInParameter(command, "@vchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                    AddInParameter(command, "@orgVchAmtBaseCur", OleDbType.Double, voucherToSync.Amount);
                    AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                    AddInParameter(command, "@status", OleDbType.SmallInt, 0);
                    AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    AddInParameter(command, "@creationTime", OleDbType.Date, timePart);                    
                    AddInParameter(command, "@creationDate", OleDbType.Date, datePart);
                    AddInParameter(command, "@stockUpdationDate", OleDbType.Date, datePart);
                }
                ExecuteQuery(command);
                                
                // The narration row is written only when there is text, so a null or empty
                // narration adds no row.
                if (!String.IsNullOrEmpty(voucherToSync.Narration))
                {
                    command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoOtherInfo(), transaction);
                    {
                        AddInParameter(command, "@vchCode", OleDbType.Integer, code);
                        AddInParameter(command, "@narration", OleDbType.VarChar, voucherToSync.Narration ?? String.Empty);
                        AddInParameter(command, "@date", OleDbType.Date, minDate);
                    }
                    ExecuteQuery(command);
                }

                // Saved only when the signature has non-blank text and B117 is set. This call is
                // given no transaction, and it is named by the series value C23 and the voucher
                // number.
                if (!String.IsNullOrWhiteSpace(voucherToSync.Signature) && configuration.B117)
                {
                    SaveImageToDisk(voucherToSync.Signature, series1Configuration.C23, number);
                }

                // Each item adds a line row, a reference row and a description row, plus one row
                // per item parameter. Quantities and amounts written to these rows are negated, so
                // a quantity of 5 is stored as -5.
                foreach (EDSItem item in voucherToSync.Items)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertPurchaseOrderIntoTran2(), transaction);
                    {
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)RecType.Item);                        
                        AddInParameter(command, "@vchCode", OleDbType.Integer, code);
                        AddInParameter(command, "@vchNo", OleDbType.VarChar, number);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.GodownCode);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@value1", OleDbType.Double, item.Quantity * -1);
                        AddInParameter(command, "@value2", OleDbType.Double, item.AltQuantity * -1);
                        AddInParameter(command, "@value3", OleDbType.Double, item.Amount);

                        // With an alternate unit the alternate quantity and price fill the d
                        // fields and the second unit code is AltUnit. Without one the main
                        // quantity and price are used, the unit code is written twice and d8 is 1.
                        if (item.IsAltUnitUsed)
                        {
                            AddInParameter(command, "@d1", OleDbType.Double, item.AltQuantity * -1);
                            AddInParameter(command, "@d2", OleDbType.Double, item.AltPrice);
                            AddInParameter(command, "@d3", OleDbType.Double, 0);
                            AddInParameter(command, "@d4", OleDbType.Double, item.AltPrice);
                            AddInParameter(command, "@d5", OleDbType.Double, item.Amount);
                            AddInParameter(command, "@d6", OleDbType.Double, item.AltPrice * -1);
                            AddInParameter(command, "@d7", OleDbType.Double, 0d);
                            // d8 is the reciprocal of the conversion factor. A factor of 0 yields
                            // 1 instead of dividing by zero.
                            AddInParameter(command, "@d8", OleDbType.Double, item.ConversionFactor == 0 ? 1 : 1 / item.ConversionFactor);
                            AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, item.AltUnit);
                        }
                        else
                        {
                            AddInParameter(command, "@d1", OleDbType.Double, item.Quantity * -1);
                            AddInParameter(command, "@d2", OleDbType.Double, item.Price);
                            AddInParameter(command, "@d3", OleDbType.Double, item.AltPrice);
                            AddInParameter(command, "@d4", OleDbType.Double, item.Price);
                            AddInParameter(command, "@d5", OleDbType.Double, item.Amount);
                            AddInParameter(command, "@d6", OleDbType.Double, item.Price * -1);
                            AddInParameter(command, "@d7", OleDbType.Double, 0d);
                            AddInParameter(command, "@d8", OleDbType.Double, 1);
                            AddInParameter(command, "@cm2", OleDbType.Integer, item.Unit);
                            AddInParameter(command, "@cm3", OleDbType.Integer, item.Unit);
                        }

                        AddInParameter(command, "@d26", OleDbType.Double, item.Price);
                        AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.PartyCode);
                        AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.PurchaseTypeCode);
                        AddInParameter(command, "@cfMode", OleDbType.SmallInt, 1);
                        AddInParameter(command, "@creationDate", OleDbType.Date, datePart);
                    }
                    ExecuteQuery(command);

                    command = CreateCommand(QueryHelperForAccess.InsertPurchaseOrderIntoTran3(), transaction);
                    {
                        // Post-increment gives each item its own reference code. If the reserved
                        // code is 100, three items get 100, 101 and 102 in list order.
                        AddInParameter(command, "@refCode", OleDbType.Integer, reference++);
                        AddInParameter(command, "@recType", OleDbType.SmallInt, (short)RecType.Item);
                        AddInParameter(command, "@method", OleDbType.SmallInt, (short)ReferenceType.New);
                        AddInParameter(command, "@vchCode", OleDbType.Integer, code);
                        AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                        AddInParameter(command, "@masterCode1", OleDbType.Integer, item.Code);
                        AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.PartyCode);
                        AddInParameter(command, "@refGrp", OleDbType.Integer, 0);
                        AddInParameter(command, "@srNo", OleDbType.SmallInt, 1);
                        AddInParameter(command, "@date", OleDbType.Date, datePart);
                        AddInParameter(command, "@dueDate", OleDbType.Date, datePart);
                        // The reference number combines the voucher number with the item serial,
                        // so two items sharing a serial number would share a reference number.
                        AddInParameter(command, "@no", OleDbType.VarChar, BusyUtility.GetReferenceNumber(number, item.SerialNo));
                        AddInParameter(command, "@status", OleDbType.SmallInt, 2);
                        AddInParameter(command, "@type", OleDbType.SmallInt, 1);
                        AddInParameter(command, "@value1", OleDbType.Double, item.Quantity * -1);
                        AddInParameter(command, "@value2", OleDbType.Double, item.AltQuantity * -1);
                        AddInParameter(command, "@value3", OleDbType.Double, item.Price);
                        AddInParameter(command, "@balance1", OleDbType.Double, item.AltPrice);
                        AddInParameter(command, "@itemSrNo", OleDbType.SmallInt, item.SerialNo);                        
                        AddInParameter(command, "@mfgDate", OleDbType.Date, datePart);                        
                        AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.GodownCode);
                        // Unlike the price and balance fields above, the amount is negated here.
                        AddInParameter(command, "@newRefAmount", OleDbType.Double, item.Amount * -1);                        
                    }
                    ExecuteQuery(command);

                    command = CreateCommand(QueryHelperForAccess.InsertPurchaseOrderIntoItemDesc(), transaction);
                    {
                        AddInParameter(command, "@vchCode", OleDbType.Integer, code);
                        AddInParameter(command, "@itemSerialNo", OleDbType.SmallInt, item.SerialNo);
                        AddInParameter(command, "@desc1", OleDbType.VarChar, item.Description1 ?? String.Empty);
                        AddInParameter(command, "@desc2", OleDbType.VarChar, item.Description2 ?? String.Empty);
                        AddInParameter(command, "@desc3", OleDbType.VarChar, item.Description3 ?? String.Empty);
                    }
                    ExecuteQuery(command);

                    // An empty parameter list writes no parameter rows for that item.
                    foreach (EDSItemParameter parameter in item.Parameters)
                    {
                        // The insert text depends on Company.Version, and the parameters added
                        // below must match it.
                        command = CreateCommand(QueryHelperForAccess.InsertPurchaseOrderIntoItemParamDet(Company.Version), transaction);
                        {
                            AddInParameter(command, "@date", OleDbType.Date, datePart);
                            AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                            AddInParameter(command, "@vchCode", OleDbType.Integer, code);
                            AddInParameter(command, "@vchNo", OleDbType.VarChar, number);
                            AddInParameter(command, "@mcCode", OleDbType.Integer, voucherToSync.GodownCode);
                            AddInParameter(command, "@recType", OleDbType.SmallInt, (short)StatementType.Item);
                            AddInParameter(command, "@itemSerialNo", OleDbType.SmallInt, item.SerialNo);
                            AddInParameter(command, "@itemCode", OleDbType.Integer, item.Code);
                            AddInParameter(command, "@serialNo", OleDbType.SmallInt, parameter.SerialNo);
                            AddInParameter(command, "@p1Value", OleDbType.VarChar, parameter.P1Value ?? String.Empty);
                            AddInParameter(command, "@p2Value", OleDbType.VarChar, parameter.P2Value ?? String.Empty);
                            AddInParameter(command, "@p3Value", OleDbType.VarChar, parameter.P3Value ?? String.Empty);
                            AddInParameter(command, "@p1Alias", OleDbType.VarChar, parameter.P1Alias ?? String.Empty);
                            AddInParameter(command, "@p2Alias", OleDbType.VarChar, parameter.P2Alias ?? String.Empty);
                            AddInParameter(command, "@p3Alias", OleDbType.VarChar, parameter.P3Alias ?? String.Empty);
                            AddInParameter(command, "@quantity", OleDbType.Double, parameter.Quantity * -1);
                            AddInParameter(command, "@altQuantity", OleDbType.Double, parameter.AltQuantity * -1);
                            AddInParameter(command, "@price", OleDbType.Double, parameter.Price);
                            AddInParameter(command, "@altPrice", OleDbType.Double, parameter.AltPrice);
                            AddInParameter(command, "@amount", OleDbType.Double, parameter.Amount * -1);

                            // Versions "16" and "17" take three more values: the negated amount,
                            // the price and the alternate price. Here d6 is the conversion factor
                            // itself, not its reciprocal as in d8 of the line row. In both
                            // branches a factor of 0 becomes 1.
                            if (Company.Version == "16" || Company.Version == "17")
                            {
                                AddInParameter(command, "@d6", OleDbType.Double, (parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor));
                                AddInParameter(command, "@d7", OleDbType.Double, parameter.Amount * -1);
                                AddInParameter(command, "@d8", OleDbType.Double, parameter.Price);
                                AddInParameter(command, "@d9", OleDbType.Double, parameter.AltPrice);
                            }
                            else
                            {                                
                                AddInParameter(command, "@d6", OleDbType.Double, (parameter.ConversionFactor == 0 ? 1 : parameter.ConversionFactor));
                            }
                        }
                        ExecuteQuery(command);
                    }
                }

                // The checklist row is written only when B47 is set. Its quantities are plain sums
                // without negation, so items of 2 and 3 give a main quantity of 5.
                if (configuration.B47)
                {
                    command = CreateCommand(QueryHelperForAccess.InsertIntoCheckList(), transaction);
                    {
                        AddInParameter(command, "@objectType", OleDbType.SmallInt, (short)ObjectType.Voucher);
                        AddInParameter(command, "@actionType", OleDbType.SmallInt, (short)ActionType.Saved);
                        AddInParameter(command, "@vchCode", OleDbType.BigInt, code);
                        AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                        // The creation time here comes from the clock, not from the voucher date
                        // as in the header row.
                        AddInParameter(command, "@creationTime", OleDbType.Date, DateTime.Now);                    
                        AddInParameter(command, "@mainQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.Quantity));
                        AddInParameter(command, "@vchAltQty", OleDbType.Double, voucherToSync.Items.Sum(t => t.AltQuantity));
                        AddInParameter(command, "@vchAmt", OleDbType.Double, voucherToSync.Amount);
                        AddInParameter(command, "@approvalNotes", OleDbType.VarChar, "");
                        AddInParameter(command, "@computerName", OleDbType.VarChar, voucherToSync.Device);
                    }
                    ExecuteQuery(command);
                }

                // The tracking row stores the new code as sId alongside UID, MID, type and
                // username. It is written last inside the transaction, so it commits together with
                // the voucher rows and a failed save leaves no tracking row behind.
                command = CreateCommand(QueryHelperForAccess.InsertVoucherIntoPeddleVoucher(), transaction);
                {
                    AddInParameter(command, "@createdOn", OleDbType.Date, DateTime.Now);
                    AddInParameter(command, "@createdBy", OleDbType.VarChar, voucherToSync.Username);
                    AddInParameter(command, "@uId", OleDbType.VarChar, voucherToSync.UID);
                    AddInParameter(command, "@mId", OleDbType.Integer, voucherToSync.MID);
                    AddInParameter(command, "@sId", OleDbType.Integer, code);
                    AddInParameter(command, "@type", OleDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(command, "@latitude", OleDbType.Double, voucherToSync.Latitude);
                    AddInParameter(command, "@longitude", OleDbType.Double, voucherToSync.Longitude);
                    AddInParameter(command, "@location", OleDbType.VarChar, voucherToSync.Location ?? String.Empty);
                }
                ExecuteQuery(command);

                // The rows are committed before the notification, so a failed notification cannot
                // roll them back.
                DropCommand(command, false);
                // Cleared so the finally block does not drop the same command a second time.
                command = null;
                EndTransaction(transaction, true, true);
                // Cleared so the finally block's EndTransaction call is not given the transaction
                // that was just committed.
                transaction = null;

                // The results are copied to the voucher only after the commit. A save that throws
                // before the commit sets none of these four values.
                voucherToSync.Code = code;

                voucherToSync.Number = number;

                // The currency name comes from the company configuration, not from the voucher.
                voucherToSync.CurrencyName = configuration.C1;

                // The second argument to GetVoucherName is false.
                voucherToSync.TypeName = BusyUtility.GetVoucherName(voucherToSync.Type, false);

                // The notification is sent after the commit. If it throws, the rows stay saved.
                if (notificationConfiguration != null)
                {
                    // An exception here reaches the caller even though the rows are saved and
                    // Code, Number, CurrencyName and TypeName are already set.
                    SendSmsOrEmail(notificationConfiguration, voucherToSync.PartyCode, voucherToSync.SeriesCode, voucherToSync.Username, voucherToSync, voucherToSync.Type);
                }
            }
            finally
            {
                // The finally block runs on every path, including the early return for a
                // duplicate. commit stays false; after the commit above, and on that early
                // return, the transaction is null.
                DropCommand(command, false);

                // On an exception before the commit, this is the only call that ends the open
                // transaction, and it passes false as the commit flag.
                EndTransaction(transaction, commit, true);
            }
        }
        #endregion
    }
}
