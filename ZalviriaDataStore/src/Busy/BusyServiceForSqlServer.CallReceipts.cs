/*
 * Writes call receipt vouchers into a company's SQL Server database for one financial year, and
 * reads call receipts and call allocations back out of it. SyncCallReceiptVoucher sets the company
 * and picks the year database. It checks the voucher against master records, then inserts a header
 * row, one row per item and a call-detail row, plus two allocation rows when asked, all in one
 * transaction. The three list methods pick the same year database, run one query filtered by
 * executive and date range, and map each row into an entity. The allocation lists call
 * GetReceiptCallInfo for every row, which runs three more queries keyed by call number and date.
 * Each method starts by overwriting Company.Code and the connection string, which are shared state
 * on this instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zalviria.Data.Access;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Tally;



namespace Zalviria.Data.Store.Busy
{
    partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        /// <summary>
        /// Validates and stores one call receipt voucher. Order matters: company and year database
        /// first, then a duplicate check, then all master checks, then code and number allocation,
        /// and only then the transaction and inserts. Any failed check throws before a transaction
        /// exists. On success nothing is returned; on the duplicate path the existing code is
        /// written back into voucherToSync.Code.
        /// </summary>
        public void SyncCallReceiptVoucher(string companyCode, EDSCallReceiptVoucher voucherToSync)
        {
            // Declared outside the try so the finally block can end the transaction and drop the
            // command whether the method returns, throws or exits early.
            SqlTransaction tran = null;
            // Becomes true only after the last insert succeeds; EndTransaction gets this flag, so
            // any throw part way through leaves it false.
            bool committed = false;
            SqlCommand dataCommand = null;
            try
            {

                // Company.Code is instance state read by the calls that follow; it must be set
                // before the financial year lookup.
                Company.Code = companyCode;

                //Get financial year
                short financialYear = GetFinancialYear();
                // The start date drives both the date check below and the year suffix built later
                // for the voucher number.
                DateTime financialYearStartDate = GetFinancialYearStartDate(financialYear);

                //validate finanacial year
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
                {
                    // Thrown when BusyUtility.ValidateFinancialYear rejects the voucher date
                    // against the year start; the message shows the voucher date, not the year.
                    throw new Exception(string.Format(
                                                        "{0}: Financial year \"{1}\" is not valid.",
                                                        companyCode, voucherToSync.Date));
                }

                //set database on connection which is to be processed
                SetConnectionString(GetDatabase(companyCode, financialYear));

                //Upgrading database as on required version for queries to be processed
                UpgradeDatabase();


                // Duplicate guard: a voucher already synced with the same type, UID, MID and user
                // name is not inserted again.
                if (IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    // Looks up the voucher code stored for that earlier sync.
                    long peddleCode = GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

                    // Returns early only if the voucher with that code still exists. If it was
                    // removed, the method carries on and inserts a new voucher.
                    if (IsVoucherExist(voucherToSync.Type, peddleCode))
                    {
                        // Hands the existing code back to the caller so the caller sees the same
                        // result as a fresh insert.
                        voucherToSync.Code = peddleCode;
                        // The transaction has not begun here, so tran is still null and committed
                        // false when the finally block runs.
                        return;
                    }
                }

                //Validating serial master
                if (!IsMasterExist((byte)MasterType.SeriesVchCr, voucherToSync.SeriesCode))
                {
                    // The series code must exist as a SeriesVchCr master; it is also the series
                    // used for numbering and for every inserted row.
                    throw new Exception(string.Format(
                                                        "{0}: Series master \"{1}\" does not exists.",
                                                        companyCode, voucherToSync.SeriesCode));
                }

                // Both branches check PartyCode against the Contact master, so the party must
                // exist whatever the Trantype.
                if (voucherToSync.Trantype == (int)eTrantype.Call)
                {
                    //Validating contact name
                    if (!IsMasterExist((byte)MasterType.Contact, voucherToSync.PartyCode))
                    {
                        throw new Exception(string.Format(
                                                            "{0}: Party master \"{1}\" does not exists.",
                                                            companyCode, voucherToSync.PartyCode));
                    }
                }
                else
                {
                    //validating party
                    if (!IsMasterExist((byte)MasterType.Contact, voucherToSync.PartyCode))
                    {
                        throw new Exception(string.Format(
                                                            "{0}: Party master \"{1}\" does not exists.",
                                                            companyCode, voucherToSync.PartyCode));
                    }
                }

                //Validating executive
                if (!IsMasterExist((byte)MasterType.Executive, voucherToSync.ExecutiveCode))
                {
                    throw new Exception(string.Format(
                                                        "{0}: Executive master \"{1}\" does not exists.",
                                                        companyCode, voucherToSync.ExecutiveCode));
                }

                //Validating items existance
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                {
                    // Rejects a null or empty item list; the header row and call-detail row are
                    // never written without at least one item row.
                    throw new Exception(string.Format(
                                                        "{0}: There are no items in voucher.",
                                                        companyCode));
                }





                // Every item's code and unit must exist as masters before anything is inserted, so
                // one bad item stops the whole voucher.
                foreach (EDSItem vItem in voucherToSync.Items)
                {
                    EDSItem item = vItem;

                    //Validating item name
                    if (!IsMasterExist((byte)MasterType.Item, item.Code))
                    {
                        throw new Exception(string.Format(
                                                            "{0}: Item master \"{1}\" does not exists.",
                                                            companyCode, item.Code));
                    }

                    //Validating unit update
                    if (!IsMasterExist((byte)MasterType.Unit, item.Unit))
                    {
                        throw new Exception(string.Format(
                                                            "{0}: Unit master \"{1}\" does not exists.",
                                                            companyCode, item.Unit));
                    }
                }

                // Open calls need a valid next action and an open sub status. Any other status
                // needs a closed sub status. This split matches which columns the call-detail
                // insert fills below.
                if (voucherToSync.CallStatus == DSCallStatus.Open)
                {

                    // The next action is checked only for open calls; for other statuses it is
                    // written as 0.
                    if (!IsMasterExist((byte)MasterType.Action, voucherToSync.CallNextAction))
                    {
                        throw new Exception(string.Format(
                                                            "{0}: Call Action master \"{1}\" does not exists.",
                                                            companyCode, voucherToSync.CallNextAction));
                    }

                    // An open call's sub status must exist among the OpenCallSubStatus masters.
                    if (!IsMasterExist((byte)MasterType.OpenCallSubStatus, voucherToSync.CallSubStatus))
                    {
                        throw new Exception(string.Format(
                                                            "{0}: Call Action master \"{1}\" does not exists.",
                                                            companyCode, voucherToSync.CallNextAction));
                    }


                }
                else
                {
                    //check for closedcallsubstatus
                    if (!IsMasterExist((byte)MasterType.ClosedCallSubStatus, voucherToSync.CallSubStatus))
                    {
                        // A non-open call's sub status must exist among the ClosedCallSubStatus
                        // masters.
                        throw new Exception(string.Format(
                                                            "{0}: Call Action master \"{1}\" does not exists.",
                                                            companyCode, voucherToSync.CallNextAction));
                    }
                }



                //Validating Source type
                if (!IsMasterExist((byte)MasterType.CallsStype, voucherToSync.SourceType))
                {
                    // The source type must exist as a CallsStype master; it is later stored in cm2
                    // of the call-detail row.
                    throw new Exception(string.Format(
                                                        "{0}: Source master \"{1}\" does not exists.",
                                                        companyCode, voucherToSync.CallNextAction));
                }



                
                //Get series configuration
                BusyConfiguration seriesConfig = GetSeriesConfiguration(voucherToSync.SeriesCode, 6);

                //Getting next voucher code
                long vCode = GetNextVoucherCode();
                // The voucher code here is used for the header, item and call-detail rows; the
                // allocation rows use the next code up.
                long refCode = GetNextReferenceCode();

                // vNumber stays 0 when the series uses manual numbering, and 0 is then written as
                // @autoVchNo.
                Int32 vNumber = 0;
                string vNoAsText = string.Empty;
                // When the series config has I1 set to Yes, the number is generated from the
                // series, the action date and config I2, then formatted for the financial year.
                // Otherwise the caller's Number is used as is.
                if (seriesConfig.I1 == (int)Yesno.Yes)
                {
                    // Note that the auto number is keyed by ActionDate, while the rows are dated
                    // from Date.
                    vNumber = GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.ActionDate, seriesConfig.I2);
                    vNoAsText = BusyUtility.GetVoucherNumber(seriesConfig, vNumber, financialYear);
                }
                else
                {
                    // With manual numbering the caller's text is used unchanged and must not
                    // already exist for this series and voucher type.
                    vNoAsText = voucherToSync.Number;

                    // Only manual numbers are checked for duplicates here; generated numbers come
                    // from GetNextVoucherAutoNumber.
                    if (IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, vNoAsText))
                    {
                        throw new Exception(string.Format(
                                                            "{0}: Voucher number \"{1}\" already exists.",
                                                            companyCode, vNoAsText));
                    }
                }
                // Builds the year label from the start year and the next year's last two digits.
                // For example, a start of 2023 gives "2023-24", and a start of 2099 gives
                // "2099-00" because 2100 % 100 is 0.
                string fYear = string.Format("{0}-{1:00}", financialYearStartDate.Year, (financialYearStartDate.Year + 1) % 100);
                // The stored number carries the year label, so a manual number such as "CR/15"
                // becomes "CR/15/2023-24".
                string vNoUniqu = vNoAsText + "/" + fYear;
                // Over 25 characters, keeps only the last 25 characters of the number and suffix.
                // For example, a 31-character vNoUniqu loses its first 6 characters. The same value
                // is written as the voucher number and copied into c1 on every row of this
                // voucher.
                if (vNoUniqu.Length > 25)
                    vNoUniqu = vNoUniqu.Remove(0, (vNoUniqu.Length - 25));


                // Date and time parts of the voucher date are split into separate values, stored
                // in the creation date and creation time columns.
                DateTime vTime = GetTimePart(voucherToSync.Date);
                DateTime vDate = GetDatePart(voucherToSync.Date);

                // The action date is split the same way for the action date and time columns of
                // the call-detail rows.
                DateTime aTime = GetTimePart(voucherToSync.ActionDate);
                DateTime aDate = GetDatePart(voucherToSync.ActionDate);
                

                //Begs transaction
                tran = BeginTransaction();

                //1.TRANS
                dataCommand = CreateCommand(QueryHelperForSqlServer.InsertContactmasterIntoTran1(), tran);

                // The header row gets the unique number in both @vchNo and @c1, and the auto
                // number separately (0 for manual series).
                AddInParameter(dataCommand, "@vchCode", SqlDbType.Int, vCode);
                AddInParameter(dataCommand, "@vchNo", SqlDbType.VarChar, vNoUniqu);
                AddInParameter(dataCommand, "@autoVchNo", SqlDbType.Int, vNumber);
                AddInParameter(dataCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                AddInParameter(dataCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                AddInParameter(dataCommand, "@masterCode1", SqlDbType.Int, voucherToSync.PartyCode);
                AddInParameter(dataCommand, "@trantype", SqlDbType.SmallInt, voucherToSync.Trantype);

                // The header's cm3 holds the next action only for open calls, and 0 for any other
                // status.
                if (voucherToSync.CallStatus == DSCallStatus.Open)
                {
                    AddInParameter(dataCommand, "@cm3", SqlDbType.Int, voucherToSync.CallNextAction);
                }
                else {
                    AddInParameter(dataCommand, "@cm3", SqlDbType.Int, 0);
                }

                // Fixed values: stamp 1, status 0 and an empty creator name on every header
                // written here.
                AddInParameter(dataCommand, "@stamp", SqlDbType.SmallInt, 1);
                AddInParameter(dataCommand, "@status", SqlDbType.SmallInt, 0);
                AddInParameter(dataCommand, "@createdBy", SqlDbType.VarChar, string.Empty);
                AddInParameter(dataCommand, "@creationTime", SqlDbType.DateTime, vTime);
                AddInParameter(dataCommand, "@creationDate", SqlDbType.Date, vDate);
                AddInParameter(dataCommand, "@c1", SqlDbType.VarChar, vNoUniqu);
                AddInParameter(dataCommand, "@stockUpdationDate", SqlDbType.Date, vTime);

 
                // Executed inside the transaction; if this or any later insert throws, committed
                // stays false.
                ExecuteQuery(dataCommand);


                //2.TRANSITEM
                foreach (EDSItem vItem in voucherToSync.Items)
                {
                    // One item row per item, in list order, each tied to the same voucher code and
                    // unique number. SerialNo comes from the item, not from the loop position.
                    EDSItem item = vItem;

                    //Inserting into transactionitem table
                    dataCommand = CreateCommand(QueryHelperForSqlServer.InsertContactmasterIntoTran2(), tran);

                    AddInParameter(dataCommand, "@recType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(dataCommand, "@vchCode", SqlDbType.Int, vCode);
                    AddInParameter(dataCommand, "@vchNo", SqlDbType.VarChar, vNoUniqu);
                    AddInParameter(dataCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(dataCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
                    AddInParameter(dataCommand, "@masterCode1", SqlDbType.Int, item.Code);

                    AddInParameter(dataCommand, "@shortnarration", SqlDbType.VarChar, voucherToSync.ShortNaration);


                    AddInParameter(dataCommand, "@srNo", SqlDbType.SmallInt, item.SerialNo);
                    AddInParameter(dataCommand, "@trantype", SqlDbType.SmallInt, voucherToSync.Trantype);

                    // For an Alt unit type the alternate quantity is stored, with cm2 the main
                    // unit and cm3 the alternate unit. Otherwise the main quantity is stored and
                    // both cm2 and cm3 hold the main unit.
                    if (item.UnitType == DSUnitType.Alt)
                    {
                        AddInParameter(dataCommand, "@d1", SqlDbType.Float, item.AltQuantity);
                        AddInParameter(dataCommand, "@cm2", SqlDbType.Int, item.Unit);
                        AddInParameter(dataCommand, "@cm3", SqlDbType.Int, item.AltUnit);
                    }
                    else
                    {
                        AddInParameter(dataCommand, "@d1", SqlDbType.Float, item.Quantity);
                        AddInParameter(dataCommand, "@cm2", SqlDbType.Int, item.Unit);
                        AddInParameter(dataCommand, "@cm3", SqlDbType.Int, item.Unit);

                    }


                    AddInParameter(dataCommand, "@creationDate", SqlDbType.Date, vDate);

                    // Each item uses a new command, built on the same transaction.
                    ExecuteQuery(dataCommand);



                }

                {
                    //insert into tran11

                    dataCommand = CreateCommand(QueryHelperForSqlServer.InsertContactmasterIntoTran11(), tran);

                    // The call-detail row is written with record type AcceptCall, always with
                    // serial number 1, and with the call status in i1.
                    AddInParameter(dataCommand, "@recType", SqlDbType.SmallInt, (byte)TransactionEntryType.AcceptCall);
                    AddInParameter(dataCommand, "@vchCode", SqlDbType.Int, vCode);
                    AddInParameter(dataCommand, "@vchType", SqlDbType.SmallInt, voucherToSync.Type);
                    AddInParameter(dataCommand, "@masterCode1", SqlDbType.Int, voucherToSync.PartyCode);
                    AddInParameter(dataCommand, "@trantype", SqlDbType.SmallInt, voucherToSync.Trantype);
                    AddInParameter(dataCommand, "@no", SqlDbType.VarChar, vNoUniqu);
                    AddInParameter(dataCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);
				    AddInParameter(dataCommand, "@creationDate", SqlDbType.Date, vDate);
				    AddInParameter(dataCommand, "@creationTime", SqlDbType.DateTime, vTime);
                    AddInParameter(dataCommand, "@actionDate", SqlDbType.Date, aDate);
                    AddInParameter(dataCommand, "@actionTime", SqlDbType.DateTime, aTime);
				    AddInParameter(dataCommand, "@srNo", SqlDbType.SmallInt, 1);
				    AddInParameter(dataCommand, "@i1", SqlDbType.SmallInt, voucherToSync.CallStatus);

                    // Open calls store the sub status in cm4 and the next action in masterCode2,
                    // with an empty c2. Other statuses store the sub status in cm1 and the closure
                    // remark in c2. ListOfCallReceipts reads them back from cm4, CM1 and C2.
                    if (voucherToSync.CallStatus == DSCallStatus.Open)
                    {
                        AddInParameter(dataCommand, "@cm1", SqlDbType.Int, 0);
                        AddInParameter(dataCommand, "@cm4", SqlDbType.Int, voucherToSync.CallSubStatus);
                        AddInParameter(dataCommand, "@masterCode2", SqlDbType.Int, voucherToSync.CallNextAction);
                        AddInParameter(dataCommand, "@c2", SqlDbType.VarChar, string.Empty);
                    }
                    else
                    {
                        AddInParameter(dataCommand, "@cm1", SqlDbType.Int, voucherToSync.CallSubStatus);
                        AddInParameter(dataCommand, "@cm4", SqlDbType.Int, 0);
                        AddInParameter(dataCommand, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(dataCommand, "@c2", SqlDbType.VarChar, voucherToSync.ClosureRemark);
                    }
					
                    
                    // Source type, executive and category go into cm2, cm3 and cm5. The two
                    // remarks go into m1 and m2, which ListOfCallReceipts reads back as M1 and M2.
                    AddInParameter(dataCommand, "@cm2", SqlDbType.Int, voucherToSync.SourceType);
				    AddInParameter(dataCommand, "@cm3", SqlDbType.Int, voucherToSync.ExecutiveCode);
				    AddInParameter(dataCommand, "@cm5", SqlDbType.Int, voucherToSync.CategoryType);
				    AddInParameter(dataCommand, "@c1", SqlDbType.VarChar, vNoUniqu);
				    AddInParameter(dataCommand, "@m1", SqlDbType.VarChar, voucherToSync.CallReciptRemark);
				    AddInParameter(dataCommand, "@m2", SqlDbType.VarChar, voucherToSync.SuggestReciptRemark);

                    // Once this runs, the receipt itself is complete; the allocation block below
                    // is optional.
                    ExecuteQuery(dataCommand);

                    
                }
                


                //insert call allocation
                if (voucherToSync.CallAllocation == "Allocation")
                {
                    // Allocation rows are written only when CallAllocation is exactly
                    // "Allocation". The comparison is case-sensitive, and null or any other text
                    // skips them.
                    long refVchCode=0;
                    // The allocation header uses the code right after the receipt's code: a
                    // receipt with vCode 500 gets allocation rows under 501.
                    refVchCode= vCode + 1;

                    //Inserting call allocation into transaction
                    dataCommand = CreateCommand(QueryHelperForSqlServer.InsertContactAllcationIntoTran1(), tran);

                    // The allocation header has an empty voucher number, auto number 0 and type
                    // AcceptCall, with the executive in masterCode2.
                    AddInParameter(dataCommand, "@vchCode", SqlDbType.Int, refVchCode);
                    AddInParameter(dataCommand, "@vchNo", SqlDbType.VarChar, string.Empty);
                    AddInParameter(dataCommand, "@autoVchNo", SqlDbType.Int, 0);
                    AddInParameter(dataCommand, "@vchType", SqlDbType.SmallInt, (byte)TransactionEntryType.AcceptCall);
                    AddInParameter(dataCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);

                    AddInParameter(dataCommand, "@masterCode1", SqlDbType.Int, 0);
                    // The executive code stored here is the receipt's executive, already checked
                    // against the Executive master above.
                    AddInParameter(dataCommand, "@masterCode2", SqlDbType.Int, voucherToSync.ExecutiveCode);

                    AddInParameter(dataCommand, "@c1", SqlDbType.VarChar, string.Empty);
                    AddInParameter(dataCommand, "@trantype", SqlDbType.SmallInt, voucherToSync.Trantype);

                    AddInParameter(dataCommand, "@cm3", SqlDbType.Int, 0);
                    AddInParameter(dataCommand, "@cm2", SqlDbType.Int, 0);
                    AddInParameter(dataCommand, "@cm4", SqlDbType.Int, 0);
                    AddInParameter(dataCommand, "@cm1", SqlDbType.Int, 0);

                    AddInParameter(dataCommand, "@stamp", SqlDbType.SmallInt, 1);

                    AddInParameter(dataCommand, "@status", SqlDbType.SmallInt, 0);
                    AddInParameter(dataCommand, "@creationTime", SqlDbType.DateTime, vTime);
                    AddInParameter(dataCommand, "@creationDate", SqlDbType.Date, vDate);
                    AddInParameter(dataCommand, "@stockUpdationDate", SqlDbType.Date, vTime);

                    // This second header runs in the same transaction, so the receipt and its
                    // allocation are committed or abandoned together.
                    ExecuteQuery(dataCommand);

                    //Inserting into transactionitem table
                    dataCommand = CreateCommand(QueryHelperForSqlServer.InsertContactAllcationIntoTran11(), tran);

                    // The allocation's call-detail row has the party in masterCode1 and an empty
                    // @no. It uses the same open/closed column split as the receipt's call-detail
                    // row.
                    AddInParameter(dataCommand, "@recType", SqlDbType.SmallInt, (byte)TransactionEntryType.AcceptCall);
                    AddInParameter(dataCommand, "@vchCode", SqlDbType.Int, refVchCode);
                    AddInParameter(dataCommand, "@vchType", SqlDbType.SmallInt, (byte)TransactionEntryType.AcceptCall);
                    AddInParameter(dataCommand, "@masterCode1", SqlDbType.Int, voucherToSync.PartyCode);

                    AddInParameter(dataCommand, "@trantype", SqlDbType.SmallInt, voucherToSync.Trantype);

                    AddInParameter(dataCommand, "@no", SqlDbType.VarChar, string.Empty);
                    AddInParameter(dataCommand, "@vchSeriesCode", SqlDbType.Int, voucherToSync.SeriesCode);

                    AddInParameter(dataCommand, "@creationTime", SqlDbType.DateTime, vTime);
                    AddInParameter(dataCommand, "@creationDate", SqlDbType.Date, vDate);
                    AddInParameter(dataCommand, "@actionDate", SqlDbType.Date, aDate);
                    AddInParameter(dataCommand, "@actionTime", SqlDbType.DateTime, aTime);

                    AddInParameter(dataCommand, "@shortnarration", SqlDbType.VarChar, string.Empty);

                    AddInParameter(dataCommand, "@srNo", SqlDbType.SmallInt, 1);
                    AddInParameter(dataCommand, "@i1", SqlDbType.SmallInt, voucherToSync.CallStatus);

                    // Same rule as the receipt's call-detail row: sub status in cm4 for open
                    // calls, or in cm1 with the closure remark for any other status.
                    if (voucherToSync.CallStatus == DSCallStatus.Open)
                    {
                        AddInParameter(dataCommand, "@cm1", SqlDbType.Int, 0);
                        AddInParameter(dataCommand, "@cm4", SqlDbType.Int, voucherToSync.CallSubStatus);
                        AddInParameter(dataCommand, "@masterCode2", SqlDbType.Int, voucherToSync.CallNextAction);
                        AddInParameter(dataCommand, "@c2", SqlDbType.VarChar, string.Empty);
                    }
                    else
                    {
                        AddInParameter(dataCommand, "@cm1", SqlDbType.Int, voucherToSync.CallSubStatus);
                        AddInParameter(dataCommand, "@cm4", SqlDbType.Int, 0);
                        AddInParameter(dataCommand, "@masterCode2", SqlDbType.Int, 0);
                        AddInParameter(dataCommand, "@c2", SqlDbType.VarChar, voucherToSync.ClosureRemark);
                    }


                    // Source type and category are zeroed here; only the executive is kept, in
                    // cm3.
                    AddInParameter(dataCommand, "@cm2", SqlDbType.Int, 0);
                    AddInParameter(dataCommand, "@cm3", SqlDbType.Int, voucherToSync.ExecutiveCode);
                    AddInParameter(dataCommand, "@cm5", SqlDbType.Int, 0);
                    // c1 carries the receipt's unique number, which links this allocation row back
                    // to the receipt.
                    AddInParameter(dataCommand, "@c1", SqlDbType.VarChar, vNoUniqu);
                    AddInParameter(dataCommand, "@m1", SqlDbType.VarChar, string.Empty);
                    AddInParameter(dataCommand, "@m2", SqlDbType.VarChar, string.Empty);

                    // Last insert; reaching the next line means every statement for this voucher
                    // ran without throwing.
                    ExecuteQuery(dataCommand);

                }
                
                // Only now is the work marked for commit; the finally block passes this flag to
                // EndTransaction.
                committed = true;
            }
            finally
            {
                //Dispose data command
                DropCommand(dataCommand, false);

                //End transaction
                EndTransaction(tran, committed, true);
            }

        }

        /// <summary>
        /// Returns the call receipts for one executive between startDate and endDate, wrapped in an
        /// EDSCall. Note the parameter order (executive before dates) differs from the two
        /// allocation list methods.
        /// </summary>
        public EDSCall ListOfCallReceipts(string companyCode, long executiveCode, DateTime startDate, DateTime endDate)
        {
            // Declared outside the try so the finally block can drop the command even if the query
            // throws.
            SqlCommand dataCommand = null;
            EDSCall voucherToSync = null;

            try
            {
                // Created before any query, so when no rows match, the caller gets an EDSCall with
                // an empty ReceiptsList.
                voucherToSync = new EDSCall();

                //Set company code
                Company.Code = companyCode;

                //Get financial year
                short financialYear = GetFinancialYear();
                DateTime financialYearStartDate = GetFinancialYearStartDate(financialYear);

                //set database on connection which is to be processed
                SetConnectionString(GetDatabase(companyCode, financialYear));
                //Create DataCommand
                dataCommand = CreateCommand(QueryHelperForSqlServer.ListOfCallReceipts());

                // The parameters are named, so the order in which they are added does not have to
                // match their order in the query text.
                AddInParameter(dataCommand, "@endDate", System.Data.SqlDbType.DateTime, endDate);
                AddInParameter(dataCommand, "@startDate", System.Data.SqlDbType.DateTime, startDate);
                AddInParameter(dataCommand, "@executive", System.Data.SqlDbType.Int, executiveCode);

                // The reader is disposed when the block ends; the command is dropped separately in
                // the finally block.
                using (SqlDataReader dataReader = ExecuteReader(dataCommand))
                {
                    // A new list is built on each call and assigned to the result only after every
                    // row has been read.
                    IList<EDSCallReceipts> observationList = new List<EDSCallReceipts>();
                    while (dataReader.Read())
                    {
                        EDSCallReceipts voucher = new EDSCallReceipts();
                        voucher.VoucherNumber = GetValue<string>(dataReader, "VoucherNo");
                        voucher.Trantype = GetValue<Int16>(dataReader, "TranType");

                        voucher.ContactOrPartyCode = GetValue<Int32>(dataReader, "ContactOrPartyCode");
                        voucher.ContactOrPartyName = GetValue<string>(dataReader, "ContactOrPartyName");
                        voucher.Date = GetValue<DateTime>(dataReader, "DATE");
                        voucher.Time = GetValue<DateTime>(dataReader, "Date1");

                        voucher.ItemCode = GetValue<Int32>(dataReader, "itemCode");
                        // The item name is not in the result set; it is fetched with a separate
                        // master lookup for every row.
                        voucher.ItemName = GetMasterName((byte)MasterType.Item, voucher.ItemCode);
                        voucher.ExecutiveCode = GetValue<int>(dataReader, "ExecutiveCode");
                        voucher.ExecutiveName = GetValue<string>(dataReader, "ExecutiveName");
                        // The I1 column is read as the call status, the same value the sync method
                        // writes into @i1.
                        voucher.CallStatus = GetValue<DSCallStatus>(dataReader, "I1");
                        voucher.OpenCallSubStatus = GetValue<Int32>(dataReader, "cm4");
                        // Sub status names are resolved with the call status, because open and
                        // closed sub statuses come from different masters.
                        voucher.OpenCallSubStatusName = GetSubStatusMasterName(voucher.OpenCallSubStatus, voucher.CallStatus);
                        voucher.ClosedCallSubStatus = GetValue<Int32>(dataReader, "CM1");
                        // Both the open (cm4) and closed (CM1) sub status are read and named for
                        // every row; the sync method fills only one of them per row and sets the
                        // other to 0.
                        voucher.ClosedCallSubStatusName = GetSubStatusMasterName(voucher.ClosedCallSubStatus, voucher.CallStatus); 
                        voucher.CallNextActionCode = GetValue<Int32>(dataReader, "NextActionCode");
                        voucher.CallNextAction = GetValue<string>(dataReader, "NextActionName");

                        // DATE2 and DATE3 hold the action date and time; DATE and Date1 above hold
                        // the voucher date and time.
                        voucher.ActionDate = GetValue<DateTime>(dataReader, "DATE2");
                        voucher.ActionTime = GetValue<DateTime>(dataReader, "DATE3");
                        voucher.CallReciptRemark = GetValue<string>(dataReader, "M1");
                        voucher.SuggestReciptRemark = GetValue<string>(dataReader, "M2");
                        voucher.ClosureRemark = GetValue<string>(dataReader, "C2");
                        // The voucher type and code identify the stored voucher, for example for a
                        // later lookup.
                        voucher.VchType = GetValue<Int16>(dataReader, "VCHTYPE");
                        voucher.VoucherCode = GetValue<Int32>(dataReader, "VCHCODE");

                        observationList.Add(voucher);
                    }

                    // Set only after the loop; if reading fails part way, the exception propagates
                    // and no partial list is returned.
                    voucherToSync.ReceiptsList = observationList;
                }

            }
            finally
            {
                // Only the command is dropped here; no transaction is used for these reads.
                DropCommand(dataCommand, false);
            }
            // Returned after the finally block has run.
            return voucherToSync;
        }

        /// <summary>
        /// Returns call allocations for one executive between startDate and endDate. Each row is
        /// filled in further with GetReceiptCallInfo, so one call runs one query plus three per
        /// allocation.
        /// </summary>
        public IList<EDSCallAllocations> ListOfCallAllocations(string companyCode, DateTime startDate, DateTime endDate, long executiveCode)
        {
            SqlCommand dataCommand = null;
            IList<EDSCallAllocations> vouchersToSync = null;

            try
            {
                // This empty list is what the method returns if the reader produces no rows.
                vouchersToSync = new List<EDSCallAllocations>();

                //Set company code
                Company.Code = companyCode;


                //Get financial year
                short financialYear = GetFinancialYear();
                DateTime financialYearStartDate = GetFinancialYearStartDate(financialYear);

                //set database on connection which is to be processed
                SetConnectionString(GetDatabase(companyCode, financialYear));

                //Create DataCommand
                dataCommand = CreateCommand(QueryHelperForSqlServer.ListOfCallAllocations());

                // These are the same named parameters as the receipt list, but they feed the
                // ListOfCallAllocations query.
                AddInParameter(dataCommand, "@endDate", SqlDbType.DateTime, endDate);
                AddInParameter(dataCommand, "@startDate", SqlDbType.DateTime, startDate);
                AddInParameter(dataCommand, "@executive", SqlDbType.Int, executiveCode);



                // The rows are collected in a separate list, which replaces the empty result list
                // once reading ends.
                IList<EDSCallAllocations> list = null;
                using (SqlDataReader dataReader = ExecuteReader(dataCommand))
                {

                    // A fresh list is created inside the reader block, so an exception leaves no
                    // half-filled result behind.
                    list = new List<EDSCallAllocations>();
                    while (dataReader.Read())
                    {
                        EDSCallAllocations voucher = new EDSCallAllocations();


                        voucher.VoucherNumber       = GetValue<String>(dataReader, "VoucherNo");
                        voucher.Trantype            = GetValue<Int16>(dataReader, "TranType");

                        voucher.ContactOrPartyName  = GetValue<String>(dataReader, "ContactOrPartyName");
                        voucher.CallNo              = GetValue<String>(dataReader, "CallNo");
                        voucher.VoucherCode         = GetValue<Int32>(dataReader, "VoucherCode");

                        voucher.CallSubStatusCode   = GetValue<Int32>(dataReader, "SubstatusCode");
                        voucher.CallSubStatusName   = GetValue<String>(dataReader, "SubstatusName");

                        voucher.CallNextActionCode  = GetValue<Int32>(dataReader, "NextActionCode");
                        voucher.CallNextActionName  = GetValue<String>(dataReader, "NextActionName");


                        voucher.Date                = GetValue<DateTime>(dataReader, "DATE");
                        voucher.Time                = GetValue<DateTime>(dataReader, "DATE1");
                        voucher.ActionDate          = GetValue<DateTime>(dataReader, "DATE2");
                        voucher.ActionTime          = GetValue<DateTime>(dataReader, "DATE3");
                        
                       

                        voucher.ExecutiveCode       = GetValue<Int32>(dataReader, "ExecutiveCode");
                        voucher.ExecutiveName       = GetValue<String>(dataReader, "ExecutiveName");

                        // Fetches creation, next action and allocation details for this call
                        // number and date. It runs while this reader is still open, and it opens
                        // three readers of its own.
                        voucher.CallDetail          = GetReceiptCallInfo(voucher.CallNo, voucher.Date);

                       




                        list.Add(voucher);
                    }
                    // The collected rows replace the initial empty list.
                    vouchersToSync = list;
                }

            }
            finally
            {
                DropCommand(dataCommand, false);
            }
            // Returns either the empty list or the full list; an exception propagates after the
            // command is dropped.
            return vouchersToSync;
        }

        /// <summary>
        /// Same row mapping and per-row detail lookup as ListOfCallAllocations, but it uses the
        /// ListOfPendingCallAllocations query.
        /// </summary>
        public IList<EDSCallAllocations> ListOfPendingCallAllocations(string companyCode, DateTime startDate, DateTime endDate, long executiveCode)
        {
            SqlCommand dataCommand = null;
            IList<EDSCallAllocations> vouchersToSync = null;

            try
            {
                // Rows are added directly to this list, which stays empty when nothing matches.
                vouchersToSync = new List<EDSCallAllocations>();

                //Set company code
                Company.Code = companyCode;


                //Get financial year
                short financialYear = GetFinancialYear();
                DateTime financialYearStartDate = GetFinancialYearStartDate(financialYear);

                //set database on connection which is to be processed
                SetConnectionString(GetDatabase(companyCode, financialYear));

                //Create DataCommand
                dataCommand = CreateCommand(QueryHelperForSqlServer.ListOfPendingCallAllocations());


                // Date range and executive are bound by name, as in the other list methods.
                AddInParameter(dataCommand, "@endDate", SqlDbType.DateTime, endDate);
                AddInParameter(dataCommand, "@startDate", SqlDbType.DateTime, startDate);
                AddInParameter(dataCommand, "@executive", SqlDbType.Int, executiveCode);

                //CALLALLOCATIONS
                using (SqlDataReader dataReader = ExecuteReader(dataCommand))
                {

                    // One EDSCallAllocations is created per row; columns and their mapping are the
                    // same as in ListOfCallAllocations.
                    while (dataReader.Read())
                    {
                        EDSCallAllocations voucher = new EDSCallAllocations();

                        voucher.VoucherNumber = GetValue<String>(dataReader, "VoucherNo");
                        voucher.Trantype = GetValue<Int16>(dataReader, "TranType");

                        voucher.ContactOrPartyName = GetValue<String>(dataReader, "ContactOrPartyName");
                        voucher.CallNo = GetValue<String>(dataReader, "CallNo");
                        voucher.VoucherCode = GetValue<Int32>(dataReader, "VoucherCode");

                        voucher.CallSubStatusCode = GetValue<Int32>(dataReader, "SubstatusCode");
                        voucher.CallSubStatusName = GetValue<String>(dataReader, "SubstatusName");

                        voucher.CallNextActionCode = GetValue<Int32>(dataReader, "NextActionCode");
                        voucher.CallNextActionName = GetValue<String>(dataReader, "NextActionName");


                        voucher.Date = GetValue<DateTime>(dataReader, "DATE");
                        voucher.Time = GetValue<DateTime>(dataReader, "DATE1");
                        voucher.ActionDate = GetValue<DateTime>(dataReader, "DATE2");
                        voucher.ActionTime = GetValue<DateTime>(dataReader, "DATE3");

                        voucher.ExecutiveCode = GetValue<Int32>(dataReader, "ExecutiveCode");
                        voucher.ExecutiveName = GetValue<String>(dataReader, "ExecutiveName");

                        // Adds three more queries for every pending allocation returned.
                        voucher.CallDetail = GetReceiptCallInfo(voucher.CallNo, voucher.Date);

                        vouchersToSync.Add(voucher);
                    }
                }

            }
            finally
            {
                DropCommand(dataCommand, false);
            }
            // Returned after the finally block has dropped the command.
            return vouchersToSync;
        }

        /// <summary>
        /// Collects details for one call from three queries: creation data, next action data and
        /// allocation data. All three are keyed by the normalised call number and the given date.
        /// The results are merged into one EDSCallInfo, and the normalised number is returned as
        /// its CallNo.
        /// </summary>
        public EDSCallInfo GetReceiptCallInfo(string CallNo, DateTime date)
        {
            SqlCommand dataCommand = null;


            // Created up front, so fields whose query returns no rows keep their default values.
            EDSCallInfo receiptDetail = null;
            try
            {
                receiptDetail = new EDSCallInfo();
                // The call number is brought to 25 characters before it is used as a query
                // parameter.
                if (CallNo.Length > 25)
                {
                    CallNo = CallNo.Substring(1, 25);
                }
                else
                {
                    // Shorter numbers are padded on the left with spaces up to 25 characters. For
                    // example, a 13-character number such as "CR/15/2023-24" gets 12 leading
                    // spaces.
                    CallNo = CallNo.PadLeft(25, ' ');
                }
                // The caller gets back the padded form that was used in the queries, not the
                // CallNo it passed in.
                receiptDetail.CallNo = CallNo;


                // First query: creation date and time, remarks, series and party of the call.
                dataCommand = CreateCommand(QueryHelperForSqlServer.GetCreationCallInfo());

                AddInParameter(dataCommand, "@CallNo", SqlDbType.VarChar, CallNo);
                AddInParameter(dataCommand, "@date", SqlDbType.DateTime, date);

                using (SqlDataReader dataReader = ExecuteReader(dataCommand))
                {
                    // If several rows come back, each row overwrites the fields, so the last row
                    // read wins.
                    while (dataReader.Read())
                    {
                        receiptDetail.CreationDate             = GetValue<DateTime>(dataReader, "CreationDate");
                        receiptDetail.CreationTime             = GetValue<DateTime>(dataReader, "CreationTime");
                        receiptDetail.ReceiptRemark            = GetValue<string>(dataReader, "ReceiptRemark");
                        receiptDetail.ActionRemark             = GetValue<string>(dataReader, "ActionRemark");
                        receiptDetail.SeriesCode               = GetValue<int>(dataReader, "SeriesCode");

                        // A null series name would throw on the next line, as would a name shorter
                        // than two characters.
                        string name                            = GetValue<string>(dataReader, "SeriesName");
                        // Drops the first two characters of the series name, so "XYMain" becomes
                        // "Main".
                        receiptDetail.SeriesName               = name.Substring(2, name.Length - 2).ToString();
                        receiptDetail.ContactOrPartyCode       = GetValue<Int32>(dataReader, "ContactOrPartyCode");
                        receiptDetail.ContactOrPartyName       = GetValue<String>(dataReader, "ContactOrPartyName");



                    }
                }

                // Second query: next action code, name, date and time, using the same call number
                // and date parameters.
                dataCommand = CreateCommand(QueryHelperForSqlServer.GetNextActionCallInfo());

                AddInParameter(dataCommand, "@CallNo", SqlDbType.VarChar, CallNo);
                AddInParameter(dataCommand, "@date", SqlDbType.DateTime, date);

                // As with the first reader, the last row read sets the next action fields.
                using (SqlDataReader dataReader = ExecuteReader(dataCommand))
                {
                    while (dataReader.Read())
                    {
                        receiptDetail.NextActionCode           = GetValue<Int32>(dataReader, "NextActionCode");
                        receiptDetail.NextActionName           = GetValue<string>(dataReader, "NextActionName");
                        receiptDetail.NextActionDate           = GetValue<DateTime>(dataReader, "NextActionDate");
                        receiptDetail.NextActionTime           = GetValue<DateTime>(dataReader, "NextActionTime");
                      

                        
                    }
                }


                // Third query: allocation date and time and the allocated executive.
                dataCommand = CreateCommand(QueryHelperForSqlServer.GetAllocatedCallInfo());

                AddInParameter(dataCommand, "@CallNo", SqlDbType.VarChar, CallNo);
                AddInParameter(dataCommand, "@date", SqlDbType.DateTime, date);

                using (SqlDataReader dataReader = ExecuteReader(dataCommand))
                {
                    // The last row read sets the allocation fields; if there are no rows, those
                    // fields stay at their defaults.
                    while (dataReader.Read())
                    {
                        receiptDetail.Allocationdate            = GetValue<DateTime>(dataReader, "Allocationdate");
                        receiptDetail.ExecutiveCode             = GetValue<Int32>(dataReader, "ExecutiveCode");
                        receiptDetail.ExecutiveName             = GetValue<string>(dataReader, "ExecutiveName");
                        receiptDetail.AllocationTime            = GetValue<DateTime>(dataReader, "AllocationTime");
                       
                    }
                }


            }
            finally
            {
                // Drops the command held in dataCommand when the method ends, which is the last
                // one created.
                DropCommand(dataCommand, false);
            }

            // Returns the merged details from whichever of the three queries produced rows.
            return receiptDetail;
        }
    }
}
