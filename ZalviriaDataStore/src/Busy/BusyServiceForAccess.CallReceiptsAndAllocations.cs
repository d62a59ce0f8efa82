/*
 * Records call-receipt vouchers in a company's Access database for one financial year and reads
 * call receipts and call allocations back from it. SyncCallReceiptVoucher picks the year's
 * database and upgrades it. It returns early if the voucher was already synced, then checks every
 * master code the voucher refers to and assigns a voucher number. Inside one transaction it then
 * inserts a header row, two rows per item and, on request, a pair of allocation rows. The three
 * list methods share one setup path: set Company.Code, derive the financial year, switch the
 * connection string, then run a query filtered by date range and executive and map each row to an
 * entity. Company.Code and the connection string are instance state that every public method here
 * overwrites, so later work on the same instance uses the company and year set by the last call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Resources;
using Zalviria.Data.Tally;
using Zalviria.Win.Core;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// Validates the voucher, then writes it with all rows in one transaction; a failed check
        /// throws before the transaction opens, so nothing is written. If the voucher was synced
        /// before, it only copies the stored voucher code into voucherToSync.Code and returns. The
        /// method's only output is that Code assignment on the early-return path; a newly created
        /// voucher code is not copied back.
        /// </summary>
        public void SyncCallReceiptVoucher(string companyCode, EDSCallReceiptVoucher voucherToSync)
        {
            // Declared outside the try so the finally block can reach them; they are still null if
            // an exception or the early return happens before the transaction and first command
            // are created.
            OleDbTransaction tran = null;
            // Passed to EndTransaction in finally; it turns true only after every insert has run,
            // so any exception leaves it false.
            bool isSuccessfull = false;

            OleDbCommand command = null;

            try
            {
                //Validations
                #region Business Rules

                //Get Company Detail
                this.Company.Code = companyCode;
                //Determine the financial year
                short financialYear = this.GetFinancialYear();
                // The start date of the resolved year is used twice: once to check the voucher
                // date and once to build the "YYYY-YY" suffix of the voucher number.
                DateTime financialYearStartDate = this.GetFinancialYearStartDate(financialYear);
                // The voucher's own Date, not its ActionDate, decides whether it belongs to the
                // current financial year.
                if (!BusyUtility.ValidateFinancialYear(financialYearStartDate, voucherToSync.Date))
                {
                    // The message embeds the voucher date rather than the year number.
                    throw new Exception(string.Format("{0}: Financial year \"{1}\" is not valid.", companyCode, voucherToSync.Date));
                }
                //Set database connection for selected financial year
                this.SetConnectionString(this.GetDatabase(companyCode, financialYear));

                //Upgrade database
                this.UpgradeDatabase();

                //Check peddle voucher
                long voucherCode;
                // Duplicate-sync guard keyed on type, UID, MID and username; the return below runs
                // inside the try, so finally still runs with tran null and isSuccessfull false.
                if (this.IsPeddleVoucherExist(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username))
                {
                    voucherCode = this.GetPeddleVoucherID(voucherToSync.Type, voucherToSync.UID, voucherToSync.MID, voucherToSync.Username);

                    // A matching record whose voucher no longer exists does not stop the sync; the
                    // code falls through and creates the voucher again under a new code.
                    if (this.IsVoucherExist(voucherToSync.Type, voucherCode))
                    {
                        voucherToSync.Code = voucherCode;
                        return;
                    }
                }

                //Check Series Code [MASTER COUNTER]
                if (!this.IsMasterExist((byte)MasterType.SeriesSetup, voucherToSync.SeriesCode))
                {
                    // This and the checks below all run before BeginTransaction, so the first
                    // missing master aborts the sync with no rows written.
                    throw new Exception(string.Format("{0}: Series master \"{1}\" does not exists.", companyCode, voucherToSync.SeriesCode));
                }

                //Check Party Code [Contact ID/Number]
                if(voucherToSync.Trantype==1)
                {
                if (!this.IsMasterExist((byte)MasterType.OverSeasSupplier, voucherToSync.PartyCode))
                {
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", companyCode, voucherToSync.PartyCode));
                }
                }else
                {
                if (!this.IsMasterExist((byte)MasterType.FollowupPersonOfParty, voucherToSync.PartyCode))
                {
                    throw new Exception(string.Format("{0}: Party master \"{1}\" does not exists.", companyCode, voucherToSync.PartyCode));
                    }
                }
                //Check Executive Code
                if (!this.IsMasterExist((byte)MasterType.AssignTo, voucherToSync.ExecutiveCode))
                {
                    // The executive code is checked once here, and later reused in the receipt
                    // detail row and both allocation rows.
                    throw new Exception(string.Format("{0}: Executive master \"{1}\" does not exists.", companyCode, voucherToSync.ExecutiveCode));
                }

                //Check Voucher Details
                if (voucherToSync.Items == null || voucherToSync.Items.Count <= 0)
                {
                    // Null and empty item lists are both rejected, so the per-item insert loop
                    // later always runs at least once.
                    throw new Exception(string.Format("{0}: There are no items in voucher.", companyCode));
                }

                //Check Item Code [Item ID/Number & Unit]
                foreach (EDSItem item in voucherToSync.Items)
                {
                    EDSItem voucherItem = item;
                    // Each item's Code must exist as a CallReason master and its Unit as a
                    // ComplaintCategory master; AltUnit is not checked even though alternate-unit
                    // items write it.
                    if (!this.IsMasterExist((byte)MasterType.CallReason, voucherItem.Code))
                    {
                        throw new Exception(string.Format("{0}: Item master \"{1}\" does not exists.", companyCode, voucherItem.Code));
                    }
                    if (!this.IsMasterExist((byte)MasterType.ComplaintCategory, voucherItem.Unit))
                    {
                        throw new Exception(string.Format("{0}: Unit master \"{1}\" does not exists.", companyCode, voucherItem.Unit));
                    }
                }

                //Check CallStatus [Call Action] Code
                if (voucherToSync.CallStatus == DSCallStatus.Open)
                {
                    // An open call must have both a next action and an open sub-status; any status
                    // other than Open is treated as closed and needs only a ClosedCall sub-status.
                    if (!this.IsMasterExist((byte)MasterType.NextAction, voucherToSync.CallNextAction))
                    {
                        throw new Exception(string.Format("{0}: Call Action master \"{1}\" does not exists.", companyCode, voucherToSync.CallNextAction));
                    }
                        if (!this.IsMasterExist((byte)MasterType.OpenCallsubStatus, voucherToSync.CallSubStatus))
                        {
                            throw new Exception(string.Format("{0}: Call Action master \"{1}\" does not exists.", companyCode, voucherToSync.CallSubStatus));
                        }
                }
                else
                {
                    if (!this.IsMasterExist((byte)MasterType.ClosedCall, voucherToSync.CallSubStatus))
                    {
                        throw new Exception(string.Format("{0}: Call Action master \"{1}\" does not exists.", companyCode, voucherToSync.CallSubStatus));
                    }
                }

                //Check callSource code
                if (!this.IsMasterExist((byte)MasterType.CallSource, voucherToSync.SourceType))
                {
                    // SourceType is checked against the CallSource master and later written to
                    // @cm2 of each receipt detail row.
                    throw new Exception(string.Format("{0}: Source master \"{1}\" does not exists.", companyCode, voucherToSync.SourceType));
                }


                //Check Series Details
                BusyConfiguration seriesConfiguration = this.GetSeriesConfiguration(voucherToSync.SeriesCode, (byte)MasterType.CallReason);

                //Set Voucher code, Reference code, Voucher Number etc.
                long voucheCode = this.GetNextVoucherCode();
                long referenceCode = this.GetNextReferenceCode();

                // Stays 0 for manually numbered series, and that 0 is what the header row stores
                // as @autoVchNo.
                int voucherAutoNumber = 0;
                string voucherNumber = string.Empty;
                #region Auto / Manual [checking in series details]

                // I1 == 1 means the series numbers vouchers itself: the next auto number is taken
                // for the series and ActionDate with I2 passed along, then formatted with the
                // financial year, and voucherToSync.Number is ignored.
                if (seriesConfiguration.I1 == 1)
                {
                    //Auto numbering

                    //Get Current Voucher Auto Number from series master
                    voucherAutoNumber = this.GetNextVoucherAutoNumber(voucherToSync.SeriesCode, voucherToSync.ActionDate, seriesConfiguration.I2);

                    //Override values of auto and manual input
                    voucherNumber = BusyUtility.GetVoucherNumber(seriesConfiguration, voucherAutoNumber, financialYear);
                }
                else
                {
                    //Manual numbering
                    voucherNumber = voucherToSync.Number;
                    // Manual numbers come straight from the caller and must be unique within the
                    // series and voucher type, otherwise the sync throws before any write.
                    if (this.IsVoucherNumberExist(voucherToSync.SeriesCode, voucherToSync.Type, voucherNumber))
                    {
                        throw new Exception(string.Format("{0}: Voucher number \"{1}\" already exists.", companyCode, voucherNumber));
                    }
                }
                #endregion

                //vchno  RefAndFinyr
                string orderReferenceNumber = string.Format("{0}-{1:00}", financialYearStartDate.Year, (financialYearStartDate.Year + 1) % 100);

                #endregion

                // The combined text is the stored voucher number, capped at 25 characters by
                // dropping characters from the front. Example: a 20-character number gives 20 + 1
                // + 7 = 28 characters, so Remove(0, 3) keeps the last 25 and the year suffix
                // always survives.
                string refNoAndFinYr = voucherNumber + "/" + orderReferenceNumber;
                if (refNoAndFinYr.Length > 25)
                {
                    refNoAndFinYr = refNoAndFinYr.Remove(0, refNoAndFinYr.Length - 25);
                }

                // Date and ActionDate are each split into a date part and a time part because the
                // rows below store them in separate columns.
                DateTime creationTime = this.GetTimePart(voucherToSync.Date);
                DateTime creationDate = this.GetDatePart(voucherToSync.Date);
                DateTime actionTime = this.GetTimePart(voucherToSync.ActionDate);
                DateTime actionDate = this.GetDatePart(voucherToSync.ActionDate);
                //Create Transaction
                tran = this.BeginTransaction();

                #region Save Contact Details

                //Create Master1
                command = this.CreateCommand(QueryHelperForAccess.InsertContactmasterIntoTran1(), tran);
                this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucheCode);
                this.AddInParameter(command,"@vchNo", OleDbType.VarChar, refNoAndFinYr);
                this.AddInParameter(command,"@autoVchNo", OleDbType.Integer, voucherAutoNumber);
                this.AddInParameter(command,"@vchType", OleDbType.SmallInt, voucherToSync.Type);
                this.AddInParameter(command,"@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                this.AddInParameter(command,"@masterCode1", OleDbType.Integer, voucherToSync.PartyCode);
                this.AddInParameter(command, "@trantype", OleDbType.SmallInt, voucherToSync.Trantype);

                // The header records the next-action code only for open calls; any other status
                // stores 0.
                if (voucherToSync.CallStatus == DSCallStatus.Open)
                {
                    this.AddInParameter(command, "@cm3", OleDbType.Integer, voucherToSync.CallNextAction);
                }
                else
                {
                    this.AddInParameter(command, "@cm3", OleDbType.Integer, 0);
                }

                // Stamp and status are written as constants 1 and 0; the allocation header row
                // uses the same pair.
                this.AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                this.AddInParameter(command, "@status", OleDbType.SmallInt, 0);

                // The creator field is always written as an empty string.
                this.AddInParameter(command,"@createdBy",OleDbType.VarChar, string.Empty);
                this.AddInParameter(command,"@creationTime", OleDbType.Date, creationTime);
                this.AddInParameter(command,"@creationDate",OleDbType.Date, creationDate);
                this.AddInParameter(command,"@c1", OleDbType.VarChar, refNoAndFinYr);
                // The stock-updation column receives the time-part value, the same as the
                // allocation header row below.
                this.AddInParameter(command,"@stockUpdationDate", OleDbType.Date, creationTime);

                this.ExecuteQuery(command);

                // Items
                foreach (EDSItem item in voucherToSync.Items)
                {
                    var voucherItem = item;

                    //Create Master2
                    command = this.CreateCommand(QueryHelperForAccess.InsertContactmasterIntoTran2(), tran);
                    this.AddInParameter(command, "@recType", OleDbType.SmallInt, voucherToSync.Type);
                    this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucheCode);
                    this.AddInParameter(command, "@vchNo", OleDbType.VarChar, refNoAndFinYr);
                    this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);
                    this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    this.AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherItem.Code);
                    this.AddInParameter(command, "@shortnarration", OleDbType.VarChar, voucherToSync.ShortNaration);
                    // The item's own SerialNo is stored here, while the receipt-detail row below
                    // always uses serial 1.
                    this.AddInParameter(command, "@srNo", OleDbType.SmallInt, voucherItem.SerialNo);
                    this.AddInParameter(command, "@trantype", OleDbType.SmallInt, voucherToSync.Trantype);

                    #region Unit - Quantity
                    // For alternate-unit items the quantity is AltQuantity with the main Unit in
                    // @cm2 and AltUnit in @cm3; otherwise it is Quantity with Unit in both
                    // columns.
                    if (voucherItem.UnitType == DSUnitType.Alt)
                    {
                        this.AddInParameter(command, "@d1", OleDbType.Double, voucherItem.AltQuantity);
                        this.AddInParameter(command, "@cm2", OleDbType.Integer, voucherItem.Unit);
                        this.AddInParameter(command, "@cm3", OleDbType.Integer, voucherItem.AltUnit);
                    }
                    else
                    {
                        this.AddInParameter(command, "@d1", OleDbType.Double, voucherItem.Quantity);
                        this.AddInParameter(command, "@cm2", OleDbType.Integer, voucherItem.Unit);
                        this.AddInParameter(command, "@cm3", OleDbType.Integer, voucherItem.Unit);
                    }
                    #endregion

                    this.AddInParameter(command, "@creationDate", OleDbType.Date, creationDate);

                    this.ExecuteQuery(command);

                    #region Save Details of Receipts

                    // None of this row's values come from the item and its serial is fixed at 1,
                    // so a voucher with three items writes three receipt-detail rows with
                    // identical values.
                    command = this.CreateCommand(QueryHelperForAccess.InsertContactmasterIntoTran11(), tran);

                    // The record type is written as the constant 30; the voucher type comes from
                    // the voucher itself.
                    this.AddInParameter(command, "@recType", OleDbType.SmallInt, (byte)30);               //Note
                    this.AddInParameter(command, "@vchCode", OleDbType.Integer, voucheCode);               
                    this.AddInParameter(command, "@vchType", OleDbType.SmallInt, voucherToSync.Type);               
                    this.AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherToSync.PartyCode);       //Party Code     
                    this.AddInParameter(command, "@trantype", OleDbType.SmallInt, voucherToSync.Trantype);        
                    this.AddInParameter(command, "@no", OleDbType.VarChar,refNoAndFinYr); 
                    this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    this.AddInParameter(command, "@creationDate", OleDbType.Date, creationDate);
                    this.AddInParameter(command, "@creationTime", OleDbType.Date, creationTime);                     
                    this.AddInParameter(command, "@actionDate", OleDbType.Date, actionDate);                         //Date-ActionDate
                    this.AddInParameter(command, "@actionTime", OleDbType.Date, actionTime);                         //Date-ActionTIME
                    this.AddInParameter(command, "@srNo", OleDbType.SmallInt, 1);                                           //Note
                    // The call status enum is stored as a small integer in i1; ListOfCallReceipts
                    // reads it back from column I1.
                    this.AddInParameter(command, "@i1", OleDbType.SmallInt, voucherToSync.CallStatus);           //Callstatus (Post/Open/Close)
                    // The sub-status code is stored in a column chosen by status: @cm4 for open
                    // calls and @cm1 otherwise. ListOfCallReceipts reads these back as
                    // OpenCallSubStatus (cm4) and ClosedCallSubStatus (CM1). The next action and
                    // the closure remark are likewise filled only on their matching branch.
                    if (voucherToSync.CallStatus == DSCallStatus.Open)
                    {
                        this.AddInParameter(command, "@cm1", OleDbType.Integer, 0);
                        this.AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.CallSubStatus);  //Call subStatus Code
                        this.AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.CallNextAction);            //Call NextAction Code
                        this.AddInParameter(command, "@c2", OleDbType.VarChar, string.Empty);                  //ClousreRemark
                    }
                    else
                    {
                        this.AddInParameter(command,"@cm1", OleDbType.Integer, voucherToSync.CallSubStatus);   //Closed Substatus code
                        this.AddInParameter(command, "@cm4", OleDbType.Integer, 0);
                        this.AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        this.AddInParameter(command, "@c2", OleDbType.VarChar, voucherToSync.ClosureRemark);    //ClosureRemark
                    }
                    // Source, executive and category codes go to @cm2, @cm3 and @cm5 in this
                    // detail row.
                    this.AddInParameter(command, "@cm2", OleDbType.Integer, voucherToSync.SourceType);                  //Source Code
                    this.AddInParameter(command,"@cm3", OleDbType.Integer, voucherToSync.ExecutiveCode);                //Executive code
                    this.AddInParameter(command, "@cm5", OleDbType.Integer, voucherToSync.CategoryType);              //Category Type
                    this.AddInParameter(command, "@c1", OleDbType.VarChar, refNoAndFinYr);                            
                    this.AddInParameter(command, "@m1", OleDbType.VarChar, voucherToSync.CallReciptRemark);             //Notes 
                    this.AddInParameter(command, "@m2", OleDbType.VarChar, voucherToSync.SuggestReciptRemark);          //Receipt Remark 

                   this.ExecuteQuery(command);
                     #endregion

                }

            // Allocation rows are written only when CallAllocation is exactly "Allocation",
            // compared case-sensitively; null or any other text skips this block, and it runs once
            // per voucher, not per item.
            if (voucherToSync.CallAllocation=="Allocation")
                {
                long filterVoucherCode=0;
                // The allocation voucher code is derived rather than fetched, for example a
                // receipt code of 1500 gives 1501.
                filterVoucherCode = voucheCode + 1;

                // Allocation header row: the voucher number and auto number are blank or 0, the
                // voucher type is fixed at 30, and the executive goes into masterCode2 rather than
                // masterCode1.
                command = this.CreateCommand(QueryHelperForAccess.InsertContactAllcationIntoTran1(), tran);
                this.AddInParameter(command, "@vchCode", OleDbType.Integer, filterVoucherCode);
                this.AddInParameter(command, "@vchNo", OleDbType.VarChar, string.Empty);
                this.AddInParameter(command, "@autoVchNo", OleDbType.Integer, 0);
                this.AddInParameter(command, "@vchType", OleDbType.SmallInt, (byte)30);
                this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                this.AddInParameter(command, "@masterCode1", OleDbType.Integer, 0);
                this.AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.ExecutiveCode);
                this.AddInParameter(command, "@c1", OleDbType.VarChar, string.Empty);
                    this.AddInParameter(command, "@trantype", OleDbType.SmallInt, voucherToSync.Trantype);
                    this.AddInParameter(command, "@cm3", OleDbType.Integer, 0);
                this.AddInParameter(command, "@cm2", OleDbType.Integer, 0);
                this.AddInParameter(command, "@cm4", OleDbType.Integer, 0);
                this.AddInParameter(command, "@cm1", OleDbType.Integer, 0);
                this.AddInParameter(command, "@stamp", OleDbType.SmallInt, 1);
                this.AddInParameter(command, "@status", OleDbType.SmallInt, 0);
                this.AddInParameter(command, "@creationTime", OleDbType.Date, creationTime);
                this.AddInParameter(command, "@creationDate", OleDbType.Date, creationDate);
                this.AddInParameter(command, "@stockUpdationDate", OleDbType.Date, creationTime);

                this.ExecuteQuery(command);

                
                    // Allocation detail row under the same derived code; the executive is stored
                    // in both masterCode1 and cm3, and the receipt's refNoAndFinYr is kept in c1
                    // while @no is left empty.
                    command = this.CreateCommand(QueryHelperForAccess.InsertContactAllcationIntoTran11(), tran);

                    this.AddInParameter(command, "@recType", OleDbType.SmallInt, (byte)30);               
                    this.AddInParameter(command, "@vchCode", OleDbType.Integer, filterVoucherCode);
                    this.AddInParameter(command, "@vchType", OleDbType.SmallInt, (byte)30);
                    this.AddInParameter(command, "@masterCode1", OleDbType.Integer, voucherToSync.ExecutiveCode);
                    this.AddInParameter(command, "@trantype", OleDbType.SmallInt, voucherToSync.Trantype);
                    this.AddInParameter(command, "@no", OleDbType.VarChar, string.Empty);
                    this.AddInParameter(command, "@vchSeriesCode", OleDbType.Integer, voucherToSync.SeriesCode);
                    this.AddInParameter(command, "@creationDate", OleDbType.Date, creationDate);
                    this.AddInParameter(command, "@creationTime", OleDbType.Date, creationTime);
                    this.AddInParameter(command, "@actionDate", OleDbType.Date, actionDate);
                    this.AddInParameter(command, "@actionTime", OleDbType.Date, actionTime);
                    this.AddInParameter(command, "@shortnarration", OleDbType.VarChar, string.Empty);
                    this.AddInParameter(command, "@srNo", OleDbType.SmallInt, 1);
                    this.AddInParameter(command, "@i1", OleDbType.SmallInt, voucherToSync.CallStatus);
                    // Same open/closed column split as the receipt detail rows, so sub-status,
                    // next action and closure remark sit in the same columns for both kinds of
                    // row.
                    if (voucherToSync.CallStatus == DSCallStatus.Open)
                    {
                        this.AddInParameter(command, "@cm1", OleDbType.Integer, 0);
                        this.AddInParameter(command, "@cm4", OleDbType.Integer, voucherToSync.CallSubStatus);
                        this.AddInParameter(command, "@masterCode2", OleDbType.Integer, voucherToSync.CallNextAction);
                        this.AddInParameter(command, "@c2", OleDbType.VarChar, string.Empty);
                    }
                    else
                    {
                        this.AddInParameter(command, "@cm1", OleDbType.Integer, voucherToSync.CallSubStatus);
                        this.AddInParameter(command, "@cm4", OleDbType.Integer, 0);
                        this.AddInParameter(command, "@masterCode2", OleDbType.Integer, 0);
                        this.AddInParameter(command, "@c2", OleDbType.VarChar, voucherToSync.ClosureRemark);
                    }
                    this.AddInParameter(command, "@cm2", OleDbType.Integer, 0);
                    this.AddInParameter(command, "@cm3", OleDbType.Integer, voucherToSync.ExecutiveCode);
                    this.AddInParameter(command, "@cm5", OleDbType.Integer, 0);
                    this.AddInParameter(command, "@c1", OleDbType.VarChar,refNoAndFinYr);
                    this.AddInParameter(command, "@m1", OleDbType.VarChar, string.Empty);
                    this.AddInParameter(command, "@m2", OleDbType.VarChar, string.Empty);
                    this.ExecuteQuery(command);
                }
                
                // Reached only when every insert has run, including the optional allocation rows.
                isSuccessfull = true;
                #endregion
            }
            finally
            {
                // Runs on success, on any exception and on the early duplicate return; the command
                // is dropped before the transaction is ended with the success flag.
                this.DropCommand(command, false);
                this.EndTransaction(tran, isSuccessfull, true);
            }
        }

        #region Call-Receipts
        /// <summary>
        /// Returns an EDSCall whose ReceiptsList holds one entry per row of the call-receipts query
        /// for the given executive and date range; with no rows the list is empty. Unlike the sync
        /// method it neither upgrades the database nor checks the dates against the financial year.
        /// </summary>
        public EDSCall ListOfCallReceipts(string companyCode, long executiveCode, DateTime startDate, DateTime endDate)
        {
            OleDbCommand command = null;
            EDSCall eDSCall = null;
            try
            {
                // Created before the setup calls, but it is returned only if everything completes,
                // because any exception leaves the method before the return.
                eDSCall = new EDSCall();
                //Get Company Detail
                this.Company.Code = companyCode;
                //Determine the financial year
                short financialYear = this.GetFinancialYear();
                DateTime financialYearStartDate = this.GetFinancialYearStartDate(financialYear);
                //Set database connection for selected financial year
                this.SetConnectionString(this.GetDatabase(companyCode, financialYear));

                // The command is created without a transaction and runs on the connection string
                // set just above.
                command = this.CreateCommand(QueryHelperForAccess.ListOfCallReceipts());

                // OleDb parameters are matched by position, not by name, so the order endDate,
                // startDate, executive must match the placeholders in the query text.
                this.AddInParameter(command, "@endDate", OleDbType.DBDate, endDate);
                this.AddInParameter(command, "@startDate", OleDbType.DBDate, startDate);
                this.AddInParameter(command, "@executive", OleDbType.Integer, executiveCode);

                using (OleDbDataReader sqlDataReader = this.ExecuteReader(command))
                {
                    IList<EDSCallReceipts> callReceiptList = new List<EDSCallReceipts>();
                    while (sqlDataReader.Read())
                    {
                        EDSCallReceipts receipt = new EDSCallReceipts();

                        receipt.VoucherNumber = this.GetValue<string>(sqlDataReader, "VoucherNo");
                        receipt.Trantype = this.GetValue<short>(sqlDataReader, "TranType");
                        receipt.ContactOrPartyCode = this.GetValue<int>(sqlDataReader, "ContactOrPartyCode");
                        receipt.ContactOrPartyName = this.GetValue<string>(sqlDataReader, "ContactOrPartyName");
                        receipt.Date = this.GetValue<DateTime>(sqlDataReader, "DATE");
                        receipt.Time = this.GetValue<DateTime>(sqlDataReader, "date1");
                        receipt.ExecutiveCode = this.GetValue<int>(sqlDataReader, "ExecutiveCode");
                        receipt.ItemCode = this.GetValue<int>(sqlDataReader, "itemCode");
                        // The item name is not a query column: it is looked up per row from the
                        // CallReason master, so each row costs an extra lookup.
                        receipt.ItemName = this.GetMasterName((byte)MasterType.CallReason, receipt.ItemCode);
                        receipt.ExecutiveName = this.GetValue<string>(sqlDataReader, "ExecutiveName");
                        // The stored small integer is read back as the DSCallStatus enum.
                        receipt.CallStatus = this.GetValue<DSCallStatus>(sqlDataReader, "I1");
                        receipt.OpenCallSubStatus = this.GetValue<int>(sqlDataReader, "cm4");
                        // The same row status is passed when resolving both the open and the
                        // closed sub-status names; each code is read from its own column, cm4 or
                        // CM1.
                        receipt.OpenCallSubStatusName = this.GetSubStatusMasterName(receipt.OpenCallSubStatus, receipt.CallStatus);
                        receipt.ClosedCallSubStatus = this.GetValue<int>(sqlDataReader, "CM1");
                        receipt.ClosedCallSubStatusName = this.GetSubStatusMasterName(receipt.ClosedCallSubStatus, receipt.CallStatus);
                        receipt.CallNextActionCode = this.GetValue<int>(sqlDataReader, "NextActionCode");
                        receipt.CallNextAction = this.GetValue<string>(sqlDataReader, "NextAction");
                        // Action date and time come back as two separate columns, matching the
                        // split made when the receipt was written.
                        receipt.ActionDate = this.GetValue<DateTime>(sqlDataReader, "DATE2");
                        receipt.ActionTime = this.GetValue<DateTime>(sqlDataReader, "DATE3");
                        receipt.CallReciptRemark = this.GetValue<string>(sqlDataReader, "M1");
                        receipt.SuggestReciptRemark = this.GetValue<string>(sqlDataReader, "M2");
                        receipt.ClosureRemark = this.GetValue<string>(sqlDataReader, "C2");
                        receipt.VchType = this.GetValue<short>(sqlDataReader, "VCHTYPE");
                        receipt.VoucherCode = this.GetValue<int>(sqlDataReader, "VCHCODE");
                        callReceiptList.Add(receipt);
                    }
                    // The list is attached only after the reader has been fully read.
                    eDSCall.ReceiptsList = callReceiptList;
                }

            }
            finally
            {
                this.DropCommand(command, false);
            }
            return eDSCall;
        }
        #endregion

        #region Call-Allocations
        /// <summary>
        /// Maps each row of the call-allocations query to an EDSCallAllocations and returns them;
        /// with no rows the list is empty. The parameter order here is start, end, executive, while
        /// ListOfCallReceipts takes executive first.
        /// </summary>
        public IList<EDSCallAllocations> ListOfCallAllocations(string companyCode, DateTime startDate, DateTime endDate, long executiveCode)
        {
            OleDbCommand command = null;
            IList<EDSCallAllocations> callAllocations = null;
            try
            {
                // The list is created before setup, but an exception in setup or the query leaves
                // the method without returning it.
                callAllocations = new List<EDSCallAllocations>();
                //Get Company Detail
                this.Company.Code = companyCode;
                //Determine the financial year
                short financialYear = this.GetFinancialYear();
                DateTime financialYearStartDate = this.GetFinancialYearStartDate(financialYear);
                //Set database connection for selected financial year
                this.SetConnectionString(this.GetDatabase(companyCode, financialYear));

                command = this.CreateCommand(QueryHelperForAccess.ListOfCallAllocations());

                // Same positional parameter order as the receipts query: end date, start date,
                // then executive.
                this.AddInParameter(command, "@endDate", OleDbType.DBDate, endDate);
                this.AddInParameter(command, "@startDate", OleDbType.DBDate, startDate);
                this.AddInParameter(command, "@executive", OleDbType.Integer, executiveCode);

                using (OleDbDataReader sqlDataReader = this.ExecuteReader(command))
                {
                    IList<EDSCallAllocations> callAllocationList = new List<EDSCallAllocations>();
                    while (sqlDataReader.Read())
                    {
                        EDSCallAllocations allocation = new EDSCallAllocations();

                        allocation.VoucherNumber = this.GetValue<string>(sqlDataReader, "VoucherNo");
                        allocation.Trantype = this.GetValue<short>(sqlDataReader, "TranType");
                        allocation.ContactOrPartyName = this.GetValue<string>(sqlDataReader, "ContactOrPartyName");
                        allocation.CallNo = this.GetValue<string>(sqlDataReader, "CallNo");
                        allocation.VoucherCode = this.GetValue<int>(sqlDataReader, "VoucherCode");
                        allocation.CallSubStatusCode = this.GetValue<int>(sqlDataReader, "SubstatusCode");
                        allocation.CallSubStatusName = this.GetValue<string>(sqlDataReader, "SubstatusName");
                        allocation.CallNextActionCode = this.GetValue<int>(sqlDataReader, "NextActionCode");
                        allocation.CallNextActionName = this.GetValue<string>(sqlDataReader, "NextActionName");
                        allocation.Date = this.GetValue<DateTime>(sqlDataReader, "DATE");
                        allocation.Time = this.GetValue<DateTime>(sqlDataReader, "DATE1");
                        allocation.ActionDate = this.GetValue<DateTime>(sqlDataReader, "DATE2");
                        allocation.ActionTime = this.GetValue<DateTime>(sqlDataReader, "DATE3");
                        allocation.ExecutiveCode = this.GetValue<int>(sqlDataReader, "ExecutiveCode");
                        allocation.ExecutiveName = this.GetValue<string>(sqlDataReader, "ExecutiveName");
                        // Each row triggers a separate lookup of receipt details by its call
                        // number and date while the reader is still open, so the cost grows with
                        // the number of rows.
                        allocation.CallDetail = this.GetReceiptCallInfo(allocation.CallNo, allocation.Date);
                        callAllocations.Add(allocation);

                    }
                }
            }
            finally
            {
                this.DropCommand(command, false);
            }
            return callAllocations;
        }
        #endregion

        #region Call - Pendilist
        /// <summary>
        /// Same setup, parameters and row mapping as ListOfCallAllocations, but it runs the
        /// pending-allocations query; the two methods' mappings must be kept in step.
        /// </summary>
        public IList<EDSCallAllocations> ListOfPendingCallAllocations(string companyCode, DateTime startDate, DateTime endDate, long executiveCode)
        {
            OleDbCommand command = null;
            IList<EDSCallAllocations> callAllocations = null;
            try
            {
                callAllocations = new List<EDSCallAllocations>();
                //Get Company Detail
                this.Company.Code = companyCode;
                //Determine the financial year
                short financialYear = this.GetFinancialYear();
                DateTime financialYearStartDate = this.GetFinancialYearStartDate(financialYear);
                //Set database connection for selected financial year
                this.SetConnectionString(this.GetDatabase(companyCode, financialYear));

                command = this.CreateCommand(QueryHelperForAccess.ListOfPendingCallAllocations());

                // Parameters are again positional, in the order end date, start date, executive.
                this.AddInParameter(command, "@endDate", OleDbType.DBDate, endDate);
                this.AddInParameter(command, "@startDate", OleDbType.DBDate, startDate);
                this.AddInParameter(command, "@executive", OleDbType.Integer, executiveCode);

                using (OleDbDataReader sqlDataReader = this.ExecuteReader(command))
                {
                    IList<EDSCallAllocations> callAllocationList = new List<EDSCallAllocations>();
                    while (sqlDataReader.Read())
                    {
                        EDSCallAllocations allocation = new EDSCallAllocations();

                        allocation.VoucherNumber = this.GetValue<string>(sqlDataReader, "VoucherNo");
                        allocation.Trantype = this.GetValue<short>(sqlDataReader, "TranType");
                        allocation.ContactOrPartyName = this.GetValue<string>(sqlDataReader, "ContactOrPartyName");
                        allocation.CallNo = this.GetValue<string>(sqlDataReader, "CallNo");
                        allocation.VoucherCode = this.GetValue<int>(sqlDataReader, "VoucherCode");
                        allocation.CallSubStatusCode = this.GetValue<int>(sqlDataReader, "SubstatusCode");
                        allocation.CallSubStatusName = this.GetValue<string>(sqlDataReader, "SubstatusName");
                        allocation.CallNextActionCode = this.GetValue<int>(sqlDataReader, "NextActionCode");
                        allocation.CallNextActionName = this.GetValue<string>(sqlDataReader, "NextActionName");
                        allocation.Date = this.GetValue<DateTime>(sqlDataReader, "DATE");
                        allocation.Time = this.GetValue<DateTime>(sqlDataReader, "DATE1");
                        allocation.ActionDate = this.GetValue<DateTime>(sqlDataReader, "DATE2");
                        allocation.ActionTime = this.GetValue<DateTime>(sqlDataReader, "DATE3");
                        allocation.ExecutiveCode = this.GetValue<int>(sqlDataReader, "ExecutiveCode");
                        allocation.ExecutiveName = this.GetValue<string>(sqlDataReader, "ExecutiveName");
                        // The receipt details are fetched per row by call number and date, exactly
                        // as in ListOfCallAllocations.
                        allocation.CallDetail = this.GetReceiptCallInfo(allocation.CallNo, allocation.Date);

                        callAllocations.Add(allocation);
                    }
                }
            }
            finally
            {
                this.DropCommand(command, false);
            }
            return callAllocations;
        }
        #endregion
    }
}
