/*
 * Provides private helpers that the Access (OLE DB) save path uses to read series settings, check
 * whether vouchers, numbers and peddle records already exist, work out the next codes, insert
 * master rows, walk group parents, total account balances and write voucher images. Lookups that
 * take no transaction build their own command from a QueryHelperForAccess query, bind typed
 * parameters, read the result and release the command in a finally block through DropCommand.
 * Insert and group helpers that take an OleDbTransaction enlist their command in the caller's
 * transaction, so commit or rollback stays with the caller. GetParentGrouplist shares the
 * tempParentCodes field across its recursive calls, and GetAccountClosingBalance changes the
 * connection string before it queries.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Busy
{
    #region Access

    internal partial class BusyServiceForAccess : Zalviria.Data.Access.AccessBase, IDisposable
    {
        #region Motor

        /// <summary>
        /// Loads one series' settings for a record type into a new BusyConfiguration. The object is
        /// created as soon as the reader opens, so with no matching row it comes back with default
        /// field values rather than null; if several rows match, the last row read wins.
        /// </summary>
        private BusyConfiguration GetSeriesConfiguration(long seriesCode, byte recType)
        {
            OleDbCommand cmd = null;
            BusyConfiguration config = null;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetSeriesConfiguration());
                AddInParameter(cmd, "@seriesCode", OleDbType.Integer, seriesCode);
                AddInParameter(cmd, "@recType", OleDbType.SmallInt, recType);
                using (OleDbDataReader read = ExecuteReader(cmd))
                {
                    config = new BusyConfiguration();
                    while (read.Read())
                    {
                        config.B1 = GetValue<bool>(read, "B1");
                        config.B2 = GetValue<bool>(read, "B2");
                        config.B3 = GetValue<bool>(read, "B3");
                        config.C1 = GetValue<string>(read, "C1");
                        config.C2 = GetValue<string>(read, "C2");
                        config.C3 = GetValue<string>(read, "C3");
                        config.C21 = GetValue<string>(read, "C21");
                        config.C23 = GetValue<string>(read, "C23");
                        config.I1 = GetValue<short>(read, "I1");
                        config.I2 = GetValue<short>(read, "I2");
                        config.I3 = GetValue<short>(read, "I3");
                        config.I4 = GetValue<short>(read, "I4");
                        config.I5 = GetValue<short>(read, "I5");
                        config.I6 = GetValue<short>(read, "I6");
                        config.L2 = GetValue<int>(read, "L2");
                        config.L3 = GetValue<int>(read, "L3");
                        config.L4 = GetValue<int>(read, "L4");
                    }
                }
            }
            finally
            {
                // Runs whether or not the query throws, so the command is released on every path
                // out of the try block.
                DropCommand(cmd, true);
            }

            return config;
        }

        /// <summary>
        /// Loads the voucher approval flags for a series and record type. When the series has no
        /// approval row, B2 is set to true and B1 and B3 stay false, so callers always get a usable
        /// object.
        /// </summary>
        private BusyConfiguration GetSeriesVoucherApprovalConfiguration(long seriesCode, byte recType)
        {
            OleDbCommand cmd = null;
            BusyConfiguration config = null;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetSeriesVoucherApprovalConfiguration());
                AddInParameter(cmd, "@seriesCode", OleDbType.Integer, seriesCode);
                AddInParameter(cmd, "@recType", OleDbType.SmallInt, recType);
                using (OleDbDataReader read = ExecuteReader(cmd))
                {
                    config = new BusyConfiguration();

                    if (!read.HasRows)
                    {
                        config.B2 = true;
                    }

                    while (read.Read())
                    {
                        config.B1 = GetValue<bool>(read, "B1");
                        config.B2 = GetValue<bool>(read, "B2");
                        // B3 is filled from the column named B4, not B3.
                        config.B3 = GetValue<bool>(read, "B4");
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return config;
        }

        /// <summary>
        /// Returns true when at least one voucher already matches the series, type and number; only
        /// the presence of rows is checked, not their content.
        /// </summary>
        private bool IsVoucherNumberExist(long seriesCode, byte type, string number)
        {
            OleDbCommand cmd = null;
            bool result = false;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.IsVoucherNumberExist());
                AddInParameter(cmd, "@seriesCode", OleDbType.Integer, seriesCode);
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@number", OleDbType.VarChar, number);
                using (OleDbDataReader read = ExecuteReader(cmd))
                {
                    result = read.HasRows;
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return result;
        }

        /// <summary>
        /// Returns the next auto voucher number for a series as the last stored AutoVchNo plus one,
        /// so an empty result gives 1.
        /// </summary>
        private int GetNextVoucherAutoNumber(long seriesCode, DateTime date, int renumberFrequency)
        {
            OleDbCommand cmd = null;
            int lastversion = 0;

            try
            {
                // ForEachScreen numbering queries the series alone; any other frequency also binds
                // the voucher date, so the last number is looked up within the date range that
                // query uses.
                if (renumberFrequency == (int)DSSeriesRenumberFrequency.ForEachScreen)
                {
                    cmd = CreateCommand(QueryHelperForAccess.GetLastVoucherAutoNumber(true));
                    AddInParameter(cmd, "@seriesCode", OleDbType.Integer, seriesCode);
                }
                else
                {
                    cmd = CreateCommand(QueryHelperForAccess.GetLastVoucherAutoNumber(false));
                    AddInParameter(cmd, "@seriesCode", OleDbType.Integer, seriesCode);
                    AddInParameter(cmd, "@voucherDate", OleDbType.DBDate, date);
                }

                using (OleDbDataReader read = ExecuteReader(cmd))
                {
                    // Each row overwrites lastversion, so the value used is that of the final row
                    // the query returns.
                    while (read.Read())
                    {
                        lastversion = GetValue<int>(read, "AutoVchNo");
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return lastversion + 1;
        }

        /// <summary>
        /// Returns the last VchCode plus one, or 1 when there are no vouchers; the value is read as
        /// int and widened to long.
        /// </summary>
        private long GetNextVoucherCode()
        {
            OleDbCommand cmd = null;
            int lastversion = 0;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetLastVoucherCode());
                using (OleDbDataReader read = ExecuteReader(cmd))
                {
                    while (read.Read())
                    {
                        lastversion = GetValue<int>(read, "VchCode");
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return lastversion + 1;
        }

        /// <summary>
        /// Same scheme as GetNextVoucherCode for reference codes: last RefCode plus one, or 1 when
        /// the query returns no rows.
        /// </summary>
        private long GetNextReferenceCode()
        {
            OleDbCommand cmd = null;
            int lastversion = 0;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetLastReferenceCode());
                using (OleDbDataReader read = ExecuteReader(cmd))
                {
                    while (read.Read())
                    {
                        lastversion = GetValue<int>(read, "RefCode");
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return lastversion + 1;
        }

        /// <summary>
        /// Runs inside the caller's transaction, so the check sees rows that transaction has
        /// already written but not yet committed.
        /// </summary>
        private bool IsReferenceNumberExist(OleDbCommand cmd, OleDbTransaction trans, long accountCode, string refNumber)
        {
            bool result = false;

            // The query text is built by QueryHelperForAccess from the account code and reference
            // number instead of being bound as parameters.
            cmd = CreateCommand(QueryHelperForAccess.IsReferenceNumberExist(accountCode, refNumber), trans);
            using (OleDbDataReader read = ExecuteReader(cmd))
            {
                if (read.HasRows)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns true when a voucher of the given type and code is present in the database.
        /// </summary>
        private bool IsVoucherExist(byte type, long code)
        {
            OleDbCommand cmd = null;
            bool result = false;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.IsVoucherExist());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@code", OleDbType.Integer, code);
                using (OleDbDataReader read = ExecuteReader(cmd))
                {
                    result = read.HasRows;
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return result;
        }

        /// <summary>
        /// Matches a peddle voucher on type, uId, mId and the creating user together; all four must
        /// match for a row to count.
        /// </summary>
        private bool IsPeddleVoucherExist(byte type, string uId, long mId, string username)
        {
            OleDbCommand cmd = null;
            bool result = false;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.IsPeddleVoucherExist());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@uId", OleDbType.VarChar, uId);
                AddInParameter(cmd, "@mId", OleDbType.Integer, mId);
                AddInParameter(cmd, "@createdBy", OleDbType.VarChar, username);
                using (OleDbDataReader read = ExecuteReader(cmd))
                {
                    result = read.HasRows;
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return result;
        }

        /// <summary>
        /// Looks up the stored ID of the peddle voucher matched on the same four values as
        /// IsPeddleVoucherExist; the scalar is read as int and widened to long.
        /// </summary>
        private long GetPeddleVoucherID(byte type, string uId, long mId, string username)
        {
            OleDbCommand cmd = null;
            long result = 0;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetPeddleVoucherID());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@uId", OleDbType.VarChar, uId);
                AddInParameter(cmd, "@mId", OleDbType.Integer, mId);
                AddInParameter(cmd, "@createdBy", OleDbType.VarChar, username);
                result = ExecuteScalar<int>(cmd);
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return result;
        }

        /// <summary>
        /// Same four-value match as IsPeddleVoucherExist, but against the peddle master query.
        /// </summary>
        private bool IsPeddleMasterExist(byte type, string uId, long mId, string username)
        {
            OleDbCommand cmd = null;
            bool result = false;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.IsPeddleMasterExist());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@uId", OleDbType.VarChar, uId);
                AddInParameter(cmd, "@mId", OleDbType.Integer, mId);
                AddInParameter(cmd, "@createdBy", OleDbType.VarChar, username);
                using (OleDbDataReader read = ExecuteReader(cmd))
                {
                    result = read.HasRows;
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return result;
        }

        /// <summary>
        /// Returns the stored master ID for the four-value peddle match, read as int and widened to
        /// long.
        /// </summary>
        private long GetPeddleMasterID(byte type, string uId, long mId, string username)
        {
            OleDbCommand cmd = null;
            long result = 0;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetPeddleMasterID());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@uId", OleDbType.VarChar, uId);
                AddInParameter(cmd, "@mId", OleDbType.Integer, mId);
                AddInParameter(cmd, "@createdBy", OleDbType.VarChar, username);
                result = ExecuteScalar<int>(cmd);
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return result;
        }

        #endregion

        #region Insert

        /// <summary>
        /// Writes a help row for a new party master within the caller's transaction; search is
        /// always 1, while series, MCCode and status are always 0.
        /// </summary>
        private void AddMasterToHelp1(OleDbTransaction trans, byte recType, long masterCode, EDSPartyMaster master)
        {
            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.InsertMasterIntoHelp1(), trans);
            AddInParameter(cmd, "@recType", OleDbType.SmallInt, recType);
            AddInParameter(cmd, "@masterType", OleDbType.SmallInt, master.Type);
            AddInParameter(cmd, "@masterCode", OleDbType.Integer, masterCode);
            AddInParameter(cmd, "@masterName", OleDbType.VarChar, master.Name);
            AddInParameter(cmd, "@masterSearch", OleDbType.SmallInt, (byte)1);
            AddInParameter(cmd, "@masterGroup", OleDbType.Integer, master.GroupCode);
            AddInParameter(cmd, "@masterSeries", OleDbType.Integer, 0);
            AddInParameter(cmd, "@masterMCCode", OleDbType.Integer, 0);
            AddInParameter(cmd, "@masterStatus", OleDbType.SmallInt, 0);
            ExecuteQuery(cmd);
        }

        /// <summary>
        /// Account-master overload of AddMasterToHelp1; it binds the same columns and constants,
        /// with type, name and group taken from the account master.
        /// </summary>
        private void AddMasterToHelp1(OleDbTransaction trans, byte recType, long masterCode, EDSAccountMaster master)
        {
            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.InsertMasterIntoHelp1(), trans);
            AddInParameter(cmd, "@recType", OleDbType.SmallInt, recType);
            AddInParameter(cmd, "@masterType", OleDbType.SmallInt, master.Type);
            AddInParameter(cmd, "@masterCode", OleDbType.Integer, masterCode);
            AddInParameter(cmd, "@masterName", OleDbType.VarChar, master.Name);
            AddInParameter(cmd, "@masterSearch", OleDbType.SmallInt, (byte)1);
            AddInParameter(cmd, "@masterGroup", OleDbType.Integer, master.GroupCode);
            AddInParameter(cmd, "@masterSeries", OleDbType.Integer, 0);
            AddInParameter(cmd, "@masterMCCode", OleDbType.Integer, 0);
            AddInParameter(cmd, "@masterStatus", OleDbType.SmallInt, 0);
            ExecuteQuery(cmd);
        }

        /// <summary>
        /// Climbs the group tree from code and returns the top group reached: recursion stops when
        /// the parent read is 0 or 102, and the current code is returned. For example, with 50
        /// under 30 and 30's parent 0, the call for 50 reads 30, recurses, reads 0 and returns 30.
        /// </summary>
        private long GetRootParentGroup(long code)
        {
            long parent = 0;
            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.GetRootParentGroup());
            AddInParameter(cmd, "@code", OleDbType.Integer, code);
            long local = 0;
            using (OleDbDataReader read = ExecuteReader(cmd))
            {
                while (read.Read())
                {
                    local = GetValue<int>(read, "Parent");
                }

                // A code with no row also reads a parent of 0, so an unknown code is returned as
                // its own root.
                if ((local == 0) || (local == 102))
                {
                    parent = code;
                }
                else
                {
                    // The recursive call runs while this level's reader is still open, so one
                    // reader stays open for each level of the tree.
                    parent = GetRootParentGroup(local);
                }
            }

            return parent;
        }

        #endregion

        #region Other

        /// <summary>
        /// Only post-dated cheques are checked, and their date must be strictly later than the
        /// voucher date, time included; a post-dated cheque dated the same day and time as the
        /// voucher fails, and every other cheque type passes.
        /// </summary>
        private bool IsChequeValid(DSChequeType chequeType, DateTime chequeDate, DateTime voucherDate)
        {
            bool condition = true;

            if (chequeType == DSChequeType.PostDated)
            {
                condition = chequeDate > voucherDate;
            }

            return condition;

        }

        /// <summary>
        /// Keeps year, month and day and sets the time to midnight.
        /// </summary>
        private DateTime GetDatePart(DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
        }

        /// <summary>
        /// Puts the hour, minute and second on 30 December 1899, the OLE Automation zero date that
        /// Access uses for time-only values; milliseconds are dropped.
        /// </summary>
        private DateTime GetTimePart(DateTime date)
        {
            return new DateTime(1899, 12, 30, date.Hour, date.Minute, date.Second);
        }

        /// <summary>
        /// The OLE Automation zero date with no time, matching the date part that GetTimePart uses.
        /// </summary>
        private DateTime GetMinDate()
        {
            return new DateTime(1899, 12, 30, 0, 0, 0);
        }

        /// <summary>
        /// Computes an account's balance as its closing balance on the day before the financial
        /// year starts plus every Amount row the AmountOnly query returns. For example, an opening
        /// of 1000 and rows of 200 and -50 give 1150.
        /// </summary>
        private double GetAccountClosingBalance(long accCode)
        {
            OleDbCommand cmd = null;
            double amount = 0;
            double opening = 0;
            double closing = 0;

            try
            {
                DateTime financialStart = GetFinancialYearStartDate(GetFinancialYear());
                // Points the shared connection at the current financial year's database before
                // querying, so the opening-balance call and the amount query both read that
                // database, as does any later call on this instance.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                opening = GetAccountClosingBalanceMain(accCode, financialStart.AddDays(-1));
                cmd = CreateCommand(QueryHelperForAccess.AmountOnly(accCode));
                using (OleDbDataReader read = ExecuteReader(cmd))
                {
                    while (read.Read())
                    {
                        amount = amount + GetValue<double>(read, "Amount");
                    }

                    closing = opening + amount;
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return closing;
        }

        /// <summary>
        /// Returns the immediate parent of a group within the caller's transaction, or 0 when the
        /// query returns no row; unlike GetRootParentGroup it does not recurse.
        /// </summary>
        private long GetParentGroup(long code, OleDbTransaction trans)
        {
            long parent = 0;
            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.GetRootParentGroup(), trans);
            AddInParameter(cmd, "@code", OleDbType.Integer, code);
            using (OleDbDataReader read = ExecuteReader(cmd))
            {
                while (read.Read())
                {
                    parent = GetValue<int>(read, "Parent");
                }
            }

            return parent;
        }

        /// <summary>
        /// Collects every ancestor of a group, nearest first, into the shared tempParentCodes field
        /// and returns that list. The first call must pass count 0, which starts a new list;
        /// recursive calls pass a count raised by the rows read, so they append to the same list.
        /// For example, with 50 under 30, 30 under 10 and 10 with parent 0, a call for 50 gives
        /// [30, 10].
        /// </summary>
        private List<long> GetParentGrouplist(long code, int count, OleDbTransaction trans)
        {
            List<long> parentCodes = null;
            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.GetRootParentGroup(), trans);
            AddInParameter(cmd, "@code", OleDbType.Integer, code);
            if (count == 0)
            {
                tempParentCodes = new List<long>();
            }
            long parent = 0;
            using (OleDbDataReader read = ExecuteReader(cmd))
            {
                while (read.Read())
                {
                    parent = GetValue<int>(read, "Parent");
                    count++;
                }
                // A parent of 0 ends the walk; unlike GetRootParentGroup, 102 does not stop it.
                if (parent != 0)
                {
                    tempParentCodes.Add(parent);
                    GetParentGrouplist(parent, count, trans);
                }
                else
                {
                    parentCodes = tempParentCodes;
                }
            }

            return tempParentCodes;
        }

        /// <summary>
        /// Transaction-bound copy of GetRootParentGroup with the same stop rule for parents 0 and
        /// 102, so it sees group rows the caller's transaction has not yet committed.
        /// </summary>
        private long GetRootParentGroup(long code, OleDbTransaction trans)
        {
            long parent = 0;
            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.GetRootParentGroup(), trans);
            AddInParameter(cmd, "@code", OleDbType.Integer, code);
            long local = 0;
            using (OleDbDataReader read = ExecuteReader(cmd))
            {
                while (read.Read())
                {
                    local = GetValue<int>(read, "Parent");
                }

                if ((local == 0) || (local == 102))
                {
                    parent = code;
                }
                else
                {
                    parent = GetRootParentGroup(local, trans);
                }
            }

            return parent;
        }

        /// <summary>
        /// Reads the deactivated flag for a master of the given type and code as a single scalar
        /// value.
        /// </summary>
        private bool IsMasterDeActivated(byte type, long code)
        {
            OleDbCommand cmd = null;
            bool result = false;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.IsMasterDeActivated());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@code", OleDbType.Integer, code);
                result = ExecuteScalar<bool>(cmd);
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return result;
        }

        /// <summary>
        /// Returns the print name that the scalar query gives for the master's type and code.
        /// </summary>
        private string GetMasterPrintName(byte type, long code)
        {
            OleDbCommand cmd = null;
            string printName = string.Empty;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetMasterPrintName());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@code", OleDbType.Integer, code);
                printName = ExecuteScalar<string>(cmd);
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return printName;
        }
        #endregion

        #region Insert

        /// <summary>
        /// Skips the insert when mobile, email and the first address line are all blank, so a party
        /// master with no contact data gets no address row.
        /// </summary>
        private void AddMasterToAddressInfo(OleDbTransaction trans, long masterCode, EDSPartyMaster master)
        {
            if (string.IsNullOrWhiteSpace(master.Mobile) && string.IsNullOrWhiteSpace(master.Email) && string.IsNullOrWhiteSpace(master.AddressLine1))
            {
                return;
            }

            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.InsertMasterIntoAddressInfo(), trans);
            AddInParameter(cmd, "@masterCode", OleDbType.Integer, masterCode);
            AddInParameter(cmd, "@masterCountry", OleDbType.SmallInt, master.CountryCode);
            AddInParameter(cmd, "@masterState", OleDbType.SmallInt, master.StateCode);
            // Null text fields are sent as empty strings, so the address row never holds nulls in
            // these columns.
            AddInParameter(cmd, "@masterAddress1", OleDbType.VarChar, master.AddressLine1 ?? string.Empty);
            AddInParameter(cmd, "@masterAddress2", OleDbType.VarChar, master.AddressLine2 ?? string.Empty);
            AddInParameter(cmd, "@masterAddress3", OleDbType.VarChar, master.AddressLine3 ?? string.Empty);
            AddInParameter(cmd, "@masterPincode", OleDbType.VarChar, master.Pincode ?? string.Empty);
            AddInParameter(cmd, "@masterEmail", OleDbType.VarChar, master.Email ?? string.Empty);
            AddInParameter(cmd, "@masterMobile", OleDbType.VarChar, master.Mobile ?? string.Empty);
            ExecuteQuery(cmd);
        }

        /// <summary>
        /// Account-master overload with the same skip rule and the same null-to-empty handling.
        /// </summary>
        private void AddMasterToAddressInfo(OleDbTransaction trans, long masterCode, EDSAccountMaster master)
        {
            if (string.IsNullOrWhiteSpace(master.Mobile) && string.IsNullOrWhiteSpace(master.Email) && string.IsNullOrWhiteSpace(master.AddressLine1))
            {
                return;
            }

            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.InsertMasterIntoAddressInfo(), trans);
            AddInParameter(cmd, "@masterCode", OleDbType.Integer, masterCode);
            AddInParameter(cmd, "@masterCountry", OleDbType.SmallInt, master.CountryCode);
            AddInParameter(cmd, "@masterState", OleDbType.SmallInt, master.StateCode);
            AddInParameter(cmd, "@masterAddress1", OleDbType.VarChar, master.AddressLine1 ?? string.Empty);
            AddInParameter(cmd, "@masterAddress2", OleDbType.VarChar, master.AddressLine2 ?? string.Empty);
            AddInParameter(cmd, "@masterAddress3", OleDbType.VarChar, master.AddressLine3 ?? string.Empty);
            AddInParameter(cmd, "@masterPincode", OleDbType.VarChar, master.Pincode ?? string.Empty);
            AddInParameter(cmd, "@masterEmail", OleDbType.VarChar, master.Email ?? string.Empty);
            AddInParameter(cmd, "@masterMobile", OleDbType.VarChar, master.Mobile ?? string.Empty);
            ExecuteQuery(cmd);
        }


        #endregion

        #region Folio

        /// <summary>
        /// Updates a folio amount for several masters in one statement. The column number and the
        /// comma-joined codes are put into the query text; codes [5, 12] become "5,12". Only the
        /// amount is bound as a parameter.
        /// </summary>
        private void AddSaleIntoFolio1(OleDbTransaction trans, int columnNo, double value, List<long> masterCodes)
        {
            OleDbCommand cmd = CreateCommand(string.Format(QueryHelperForAccess.UpdateAmountIntoFolio(), columnNo, string.Join(",", masterCodes)), trans);
            AddInParameter(cmd, "@value", OleDbType.Double, value);
            ExecuteQuery(cmd);
        }

        #endregion

        #region Image

        /// <summary>
        /// Builds the image file name from the folder and the trimmed voucher number, then writes
        /// the file; a blank folder means nothing is saved.
        /// </summary>
        private void SaveImageToDisk(string base64Image, string voucherImagePath, string voucherNumber)
        {
            if (string.IsNullOrWhiteSpace(voucherImagePath)) return;

            // Adds a trailing backslash so the folder and the file name do not run together when
            // VOUCHER_IMAGE_NAME joins them.
            if (!voucherImagePath.EndsWith("\\")) voucherImagePath += '\\';
            string file = string.Format(VOUCHER_IMAGE_NAME, voucherImagePath.Trim(), voucherNumber.Trim());

            SaveImageToDisk(base64Image, file);
        }

        /// <summary>
        /// Decodes a base64 image and saves it as a JPEG of exactly 300 by 246 pixels; a blank file
        /// path means nothing is written.
        /// </summary>
        private void SaveImageToDisk(string base64Image, string file)
        {
            if (string.IsNullOrWhiteSpace(file)) return;

            // Convert.FromBase64String throws FormatException on input that is not valid base64,
            // and the exception reaches the caller.
            byte[] bytes = Convert.FromBase64String(base64Image);
            int width = 300, height = 246;
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Write(bytes, 0, bytes.Length);
                // The stream must stay open while the image is in use, which the nested using
                // blocks ensure.
                using (Image image = Image.FromStream(ms, true))
                {
                    using (Bitmap bm = new Bitmap(width, height))
                    {
                        // Copies the source DPI onto the new bitmap so the saved file keeps the
                        // original resolution.
                        bm.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                        using (Graphics gr = Graphics.FromImage(bm))
                        {
                            // The white fill shows through any transparent areas of the source,
                            // since JPEG has no alpha channel.
                            gr.Clear(Color.White);
                            // Stretches the image to fill the whole bitmap, so the source's aspect
                            // ratio is not kept.
                            gr.DrawImage(image, 0, 0, width, height);
                        }
                        bm.Save(file, ImageFormat.Jpeg);
                    }
                }
            }
        }

        #endregion
    }

    #endregion
}
