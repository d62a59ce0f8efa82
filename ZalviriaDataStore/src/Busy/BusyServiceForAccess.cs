/*
 * Reads figures and settings from a Busy accounting Access database and writes supporting rows for
 * new masters, using the command helpers inherited from AccessBase. Most read methods follow one
 * pattern: build a command from a QueryHelperForAccess statement, bind parameters in the order the
 * statement expects, scan the reader, and release the command with DropCommand in a finally block.
 * AddMasterToHelp1, AddMasterToAddressInfo, AddSaleIntoFolio1, IsReferenceNumberExist and
 * GetParentGroup build their command on the caller's transaction and do not drop it.
 * GetWarningAlarmConfiguration and GetAccountClosingBalance reset the connection string to the
 * current financial year's database, and later calls on this object use it.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

using Zalviria.Data;

using Zalviria.Data.Access;

using Zalviria.Data.Tally;

using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

#endregion

namespace Zalviria.Data.Store.Busy
{
    /// <summary>
    /// Provides methods for writing data from and to Busy Accounting Software 2.0 and above.
    /// This is made for internal use only.
    /// This is a stateful class. This object holds state. So always dispose of this when done to avoid leak of resources.
    /// </summary>
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// Gets the item's closing stock value.
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="trans"></param>
        /// <param name="godownCode">godown id. 0 for amount value only.</param>
        /// <param name="code"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        private double GetItemClosingStockMain(OleDbCommand cmd, OleDbTransaction trans, long godownCode, long code, DateTime date)
        {
            // Starts at zero so an empty result set yields a closing stock of 0 rather than an
            // error.
            double closingStock = 0;
            // The incoming cmd argument is replaced here, and the statement text itself depends on
            // godownCode, so the query helper and the parameter list below must agree on whether a
            // godown placeholder exists.
            cmd = CreateCommand(QueryHelperForAccess.GetItemClosingStockMain(godownCode));

            // OleDb binds parameters by position, so the godown value has to be added before code
            // and date; for a godownCode of 0 or less it is left out entirely and the statement
            // built for that code must not expect it.
            if (godownCode > 0)
                AddInParameter(cmd, "@godownCode", OleDbType.Integer, godownCode);
            AddInParameter(cmd, "@code", OleDbType.Integer, code);
            // DBDate carries only the date, so any time of day in the argument does not take part
            // in the comparison.
            AddInParameter(cmd, "@date", OleDbType.DBDate, date);

            using (OleDbDataReader reader = ExecuteReader(cmd))
            {
                // Every returned row is added up rather than taking a single value, e.g. rows of
                // 12.5 and -2 give 10.5.
                while (reader.Read())
                {
                    closingStock += (GetValue<double>(reader, "ClosingStock"));
                }
            }

            return closingStock;
        }

        /// <summary>
        /// Gets the item's closing stock value.
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="trans"></param>
        /// <param name="godownCode">godown id. 0 for amount value only.</param>
        /// <param name="code"></param>
        /// <param name="date"></param>
        /// <returns></returns>
        private double GetItemClosingStockAlt(OleDbCommand cmd, OleDbTransaction trans, long godownCode, long code, DateTime date)
        {
            // Same accumulation as GetItemClosingStockMain, but over the statement from
            // GetItemClosingStockAlt; an empty result gives 0.
            double closingStock = 0;
            cmd = CreateCommand(QueryHelperForAccess.GetItemClosingStockAlt(godownCode));

            // Positional binding again: the godown value must come first when present, then code,
            // then date.
            if (godownCode > 0)
                AddInParameter(cmd, "@godownCode", OleDbType.Integer, godownCode);
            AddInParameter(cmd, "@code", OleDbType.Integer, code);
            AddInParameter(cmd, "@date", OleDbType.DBDate, date);

            using (OleDbDataReader reader = ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    // Sums all rows, so a query returning one row per batch or per godown still
                    // yields a single total.
                    closingStock += (GetValue<double>(reader, "ClosingStock"));
                }
            }

            return closingStock;
        }

        /// <summary>
        /// Gets the accounts's closing balance
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private double GetAccountClosingBalanceMain(long code, DateTime date)
        {
            // Declared before the try block so the finally clause can reach it and release the
            // command even when execution fails.
            OleDbCommand cmd = null;
            double balance = 0;

            try
            {
                // The statement takes the account code and a cut-off date, in that order, matching
                // the two parameters added next.
                cmd = CreateCommand(QueryHelperForAccess.GetAccountClosingBalanceMain());

                AddInParameter(cmd, "@code", OleDbType.Integer, code);
                AddInParameter(cmd, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    // Every row's ClosingBalance is summed; with no rows the balance stays 0.
                    // GetAccountClosingBalance calls this with the day before the year start to
                    // get an opening figure.
                    while (reader.Read())
                    {
                        balance += (GetValue<double>(reader, "ClosingBalance"));
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return balance;
        }

        /// <summary>
        /// Gets the accounts's closing balance
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        private double GetAccountClosingBalanceAlt(long code, DateTime date)
        {
            // Mirrors GetAccountClosingBalanceMain, differing only in the statement taken from
            // GetAccountClosingBalanceAlt.
            OleDbCommand cmd = null;
            double balance = 0;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetAccountClosingBalanceAlt());

                AddInParameter(cmd, "@code", OleDbType.Integer, code);
                AddInParameter(cmd, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // Rows are accumulated, e.g. 500 and -120 give 380; the sign is kept as
                        // stored.
                        balance += (GetValue<double>(reader, "ClosingBalance"));
                    }        
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return balance;
        }

        /// <summary>
        /// Get a row from VchTypeConVal table.
        /// </summary>
        /// <param name="rectype"></param>
        /// <returns></returns>
        private BusyConfiguration GetCompanyConfiguration(int rectype = 5)
        {
            // rectype defaults to 5; the value is sent as a SmallInt to select which configuration
            // row is read.
            OleDbCommand cmd = null;
            BusyConfiguration config = null;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetCompanyConfiguration());
                AddInParameter(cmd, "@recType", OleDbType.SmallInt, rectype);
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    // The object is created as soon as the reader opens, so a query with no rows
                    // returns a BusyConfiguration holding only default values rather than null.
                    config = new BusyConfiguration();
                    // If more than one row comes back, each row overwrites the previous one and
                    // the last row's values are returned.
                    while (reader.Read())
                    {
                        config.B3 = this.GetValue<bool>(reader, "B3");
                        config.B8 = this.GetValue<bool>(reader, "B8");
                        config.B9 = this.GetValue<bool>(reader, "B9");
                        config.B10 = this.GetValue<bool>(reader, "B10");
                        config.B11 = this.GetValue<bool>(reader, "B11");
                        config.B14 = this.GetValue<bool>(reader, "B14");
                        config.B15 = this.GetValue<bool>(reader, "B15");
                        config.B22 = this.GetValue<bool>(reader, "B22");
                        config.B32 = this.GetValue<bool>(reader, "B32");
                        config.B26 = this.GetValue<bool>(reader, "B26");
                        config.B41 = this.GetValue<bool>(reader, "B41");
                        config.B47 = this.GetValue<bool>(reader, "B47");
                        config.B48 = this.GetValue<bool>(reader, "B48");
                        config.B49 = this.GetValue<bool>(reader, "B49");
                        config.B54 = this.GetValue<bool>(reader, "B54");
                        config.B55 = this.GetValue<bool>(reader, "B55");
                        config.B68 = this.GetValue<bool>(reader, "B68");
                        config.B69 = this.GetValue<bool>(reader, "B69");
                        config.B75 = this.GetValue<bool>(reader, "B75");
                        // Unlike every other flag here, B78 is stored negated: a true column value
                        // becomes false on the configuration object.
                        config.B78 = !this.GetValue<bool>(reader, "B78");
                        config.B80 = this.GetValue<bool>(reader, "B80");
                        config.B81 = this.GetValue<bool>(reader, "B81");
                        config.B86 = this.GetValue<bool>(reader, "B86");
                        config.B94 = this.GetValue<bool>(reader, "B94");
                        config.B109 = this.GetValue<bool>(reader, "B109");
                        config.B110 = this.GetValue<bool>(reader, "B110");
                        config.B112 = this.GetValue<bool>(reader, "B112");
                        config.B116 = this.GetValue<bool>(reader, "B116");
                        config.B117 = this.GetValue<bool>(reader, "B117");
                        config.B118 = this.GetValue<bool>(reader, "B118");
                        config.B119 = this.GetValue<bool>(reader, "B119");
                        config.B120 = this.GetValue<bool>(reader, "B120");
                        config.B121 = this.GetValue<bool>(reader, "B121");
                        config.B125 = this.GetValue<bool>(reader, "B125");
                        config.B126 = this.GetValue<bool>(reader, "B126");
                        config.B131 = this.GetValue<bool>(reader, "B131");
                        config.B132 = this.GetValue<bool>(reader, "B132");
                        config.B136 = this.GetValue<bool>(reader, "B136");
                        config.C1 = this.GetValue<string>(reader, "C1");
                        config.C2 = this.GetValue<string>(reader, "C2");
                        config.C3 = this.GetValue<string>(reader, "C3");
                        config.C7 = this.GetValue<string>(reader, "C7");
                        config.C8 = this.GetValue<string>(reader, "C8");
                        config.C9 = this.GetValue<string>(reader, "C9");
                        config.C10 = this.GetValue<string>(reader, "C10");
                        config.C11 = this.GetValue<string>(reader, "C11");
                        config.C12 = this.GetValue<string>(reader, "C12");
                        config.C13 = this.GetValue<string>(reader, "C13");
                        config.C14 = this.GetValue<string>(reader, "C14");
                        config.C15 = this.GetValue<string>(reader, "C15");
                        config.C16 = this.GetValue<string>(reader, "C16");
                        config.C17 = this.GetValue<string>(reader, "C17");
                        config.C18 = this.GetValue<string>(reader, "C18");
                        config.C21 = this.GetValue<string>(reader, "C21");
                        config.I1 = this.GetValue<int>(reader, "I1");
                        config.I3 = this.GetValue<int>(reader, "I3");
                        config.I8 = this.GetValue<int>(reader, "I8");
                        config.I9 = this.GetValue<int>(reader, "I9");
                        config.I13 = this.GetValue<int>(reader, "I13");
                        config.I14 = this.GetValue<int>(reader, "I14");
                        config.I15 = this.GetValue<int>(reader, "I15");
                        config.I16 = this.GetValue<int>(reader, "I16");
                        config.I21 = this.GetValue<int>(reader, "I21");
                        config.I22 = this.GetValue<int>(reader, "I22");
                        config.I23 = this.GetValue<int>(reader, "I23");
                        config.I24 = this.GetValue<int>(reader, "I24");
                        // The two pricing-mode columns are read as plain integers and stored
                        // without any mapping.
                        config.PricingMode = this.GetValue<int>(reader, "PricingMode");
                        config.PricingModeForPurc = this.GetValue<int>(reader, "PricingModeForPurc");
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            // A normal return always carries a non-null object, because config is assigned before
            // the first Read call.
            return config;
        }

        /// <summary>
        /// Gets all the configuration of a series.
        /// </summary>
        /// <param name="seriesCode"></param>
        /// <param name="recType"></param>
        /// <returns></returns>
        private BusyConfiguration GetSeriesConfiguration(long seriesCode, byte recType)
        {
            // Fills a BusyConfiguration with the series-level columns only; properties not read
            // here keep their defaults.
            OleDbCommand cmd = null;
            BusyConfiguration config = null;
            
            try
            {
                // Parameters go in series-code then record-type order to match the statement's
                // placeholders.
                cmd = CreateCommand(QueryHelperForAccess.GetSeriesConfiguration());
                AddInParameter(cmd, "@seriesCode", OleDbType.Integer, seriesCode);
                AddInParameter(cmd, "@recType", OleDbType.SmallInt, recType);
                // As with the company configuration, no rows gives a default-filled object and
                // several rows leave the last one's values.
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    config = new BusyConfiguration();

                    while (reader.Read())
                    {
                        config.B1 = GetValue<bool>(reader, "B1");
                        config.B2 = GetValue<bool>(reader, "B2");
                        config.B3 = GetValue<bool>(reader, "B3");
                        config.C1 = GetValue<string>(reader, "C1");
                        config.C2 = GetValue<string>(reader, "C2");
                        config.C3 = GetValue<string>(reader, "C3");
                        config.C4 = GetValue<string>(reader, "C4");
                        config.C21 = GetValue<string>(reader, "C21");
                        config.C23 = GetValue<string>(reader, "C23");
                        config.I1 = GetValue<int>(reader, "I1");
                        config.I2 = GetValue<int>(reader, "I2");
                        config.I3 = GetValue<int>(reader, "I3");
                        config.I4 = GetValue<int>(reader, "I4");
                        config.I5 = GetValue<int>(reader, "I5");
                        config.I6 = GetValue<int>(reader, "I6");
                        config.I7 = GetValue<int>(reader, "I7");
                        config.L2 = GetValue<long>(reader, "L2");
                        config.L3 = GetValue<long>(reader, "L3");
                        config.L4 = GetValue<long>(reader, "L4");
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
        /// Gets all series voucher approval configuration.
        /// </summary>
        /// <param name="seriesCode"></param>
        /// <param name="recType"></param>
        /// <param name="voucherType"></param>
        /// <returns></returns>
        private BusyConfiguration GetSeriesVoucherApprovalConfiguration(long seriesCode, byte recType, byte voucherType)
        {
            // B10 is used here as a marker of whether an approval row was found, not as a column
            // value.
            OleDbCommand cmd = null;
            BusyConfiguration config = null;
            
            try
            {
                // Three positional parameters: series code, record type and voucher type, in that
                // order.
                cmd = CreateCommand(QueryHelperForAccess.GetSeriesVoucherApprovalConfiguration());
                AddInParameter(cmd, "@seriesCode", OleDbType.Integer, seriesCode);
                AddInParameter(cmd, "@recType", OleDbType.SmallInt, recType);
                AddInParameter(cmd, "@vchType", OleDbType.SmallInt, voucherType);
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    config = new BusyConfiguration();
                    
                    // We're not allowing series level approval
                    //
                    if (!reader.HasRows)
                    {
                        // With no matching row the result says no row was found (B10 false) and
                        // sets B2 to true.
                        config.B10 = false;
                        config.B2 = true;
                    }

                    while (reader.Read())
                    {
                        // Any row found sets B10 to true before the column values are copied.
                        config.B10 = true;
                        config.B1 = GetValue<bool>(reader, "B1");
                        config.B2 = GetValue<bool>(reader, "B2");
                        // B3 on the result is filled from column B4, not from a column named B3.
                        config.B3 = GetValue<bool>(reader, "B4");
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
        /// Gets warning and alarm configuration
        /// </summary>
        /// <returns></returns>
        private EDSVoucherConfiguration GetWarningAlarmConfiguration()
        {
            // Unlike the other configuration readers, config stays null when the query returns no
            // rows, so callers must check for null.
            OleDbCommand cmd = null;
            EDSVoucherConfiguration config = null;
            
            try
            {
                // Switches the connection string to the database for the current financial year
                // before querying; every later call on this object then runs against that database
                // too.
                SetConnectionString(GetDatabase(this.GetFinancialYear()));

                cmd = CreateCommand(QueryHelperForAccess.GetWarningAlarmConfiguration());
                // No parameters are bound; the statement is expected to select the configuration
                // row on its own.
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // A new object is created for each row, so with several rows only the last
                        // row's values survive.
                        config = new EDSVoucherConfiguration();
                        config.B4 = GetValue<bool>(reader, "B4");
                        config.D1 = GetValue<double>(reader, "D1");
                        config.D2 = GetValue<double>(reader, "D2");
                        config.I1 = GetValue<int>(reader, "I1");
                        config.I2 = GetValue<int>(reader, "I2");
                        config.I3 = GetValue<int>(reader, "I3");
                        config.I4 = GetValue<int>(reader, "I4");
                        config.I5 = GetValue<int>(reader, "I5");
                        config.I6 = GetValue<int>(reader, "I6");
                        config.I7 = GetValue<int>(reader, "I7");
                        config.I8 = GetValue<int>(reader, "I8");
                        config.I11 = GetValue<int>(reader, "I11");
                        config.I13 = GetValue<int>(reader, "I13");
                        config.I16 = GetValue<int>(reader, "I16");
                        config.I17 = GetValue<int>(reader, "I17");
                        config.I18 = GetValue<int>(reader, "I18");
                        config.I19 = GetValue<int>(reader, "I19");
                        config.I20 = GetValue<int>(reader, "I20");
                        config.I21 = GetValue<int>(reader, "I21");
                        config.I22 = GetValue<int>(reader, "I22");
                        config.I23 = GetValue<int>(reader, "I23");
                        config.I24 = GetValue<int>(reader, "I24");
                        config.I25 = GetValue<int>(reader, "I25");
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
        /// Checks the number is already present in Busy database's VoucherMain table.
        /// </summary>
        /// <param name="seriesCode"></param>
        /// <param name="type"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        private bool IsVoucherNumberExist(long seriesCode, byte type, string number)
        {
            // Only reports whether a row matches; the row contents are never read.
            OleDbCommand cmd = null;
            bool isExist = false;
            
            try
            {
                // Series code, voucher type and number are bound in that order; the number is
                // passed as text.
                cmd = CreateCommand(QueryHelperForAccess.IsVoucherNumberExist());
                AddInParameter(cmd, "@seriesCode", OleDbType.Integer, seriesCode);
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@number", OleDbType.VarChar, number);
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    // HasRows is read before any Read call, so the result depends only on whether
                    // the query matched at least one row.
                    isExist = reader.HasRows;
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return isExist;
        }
        
        /// <summary>
        /// Gets next user voucher number for the specified custom series.
        /// Note: First voucher signifies 0 and next should be 1, then 2 and so on.
        /// </summary>
        /// <param name="seriesCode"></param>
        /// <param name="date"></param>
        /// <param name="renumberFrequency">
        /// 1 - Daily
        /// 2 - Monthly
        /// 3 - Never
        /// 4 - Yearly
        /// </param>
        /// <returns></returns>
        private int GetNextVoucherAutoNumber(long seriesCode, DateTime date, int renumberFrequency)
        {
            // number starts at 0 so a series with no earlier vouchers yields 1.
            OleDbCommand cmd = null;
            int number = 0;
            
            try
            {
                // A frequency of 3 uses the statement variant that takes only the series code;
                // every other value, including ones outside 1 to 4, also binds the voucher date.
                if (renumberFrequency == 3)
                {
                    cmd = CreateCommand(QueryHelperForAccess.GetLastVoucherAutoNumber(true));
                    AddInParameter(cmd, "@seriesCode", OleDbType.Integer, seriesCode);
                }
                else
                {
                    cmd = CreateCommand(QueryHelperForAccess.GetLastVoucherAutoNumber(false));
                    AddInParameter(cmd, "@seriesCode", OleDbType.Integer, seriesCode);
                    // The date lets the statement limit the search to the period the series
                    // renumbers by.
                    AddInParameter(cmd, "@voucherDate", OleDbType.DBDate, date);
                }

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // Each row overwrites the previous value, so the last row read is the one
                        // used.
                        number = GetValue<int>(reader, "AutoVchNo");
                    }    
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            
            // Example: a last AutoVchNo of 41 returns 42; no rows returns 1.
            return number + 1;
        }

        /// <summary>
        /// Gets the latest plus one voucher code to be used when inserting a row into VoucherMain table.
        /// </summary>
        /// <returns></returns>
        private long GetNextVoucherCode()
        {
            // Reads the last stored VchCode and adds one, e.g. 1207 gives 1208 and an empty table
            // gives 1.
            OleDbCommand cmd = null;
            int id = 0;
            
            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetLastVoucherCode());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // The value is read as int, so the result is widened to long only after
                        // the addition.
                        id = GetValue<int>(reader, "VchCode");
                    }    
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            // The number is derived at read time, and nothing here reserves it for the later
            // insert.
            return id + 1;
        }

        /// <summary>
        /// Gets the latest plus one reference code to be used when inserting a row into VchRefDetails table.
        /// </summary>
        /// <returns></returns>
        private long GetNextReferenceCode()
        {
            // Same max-plus-one scheme as GetNextVoucherCode, applied to RefCode: a last code of
            // 88 returns 89, no rows returns 1.
            OleDbCommand cmd = null;
            int id = 0;
            
            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetLastReferenceCode());
                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // The last row read wins, so the statement's ordering decides which code
                        // is taken.
                        id = GetValue<int>(reader, "RefCode");
                    }    
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return id + 1;
        }

        /// <summary>
        /// Checks duplicate reference numbers in VchRefDetails.
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="trans"></param>
        /// <param name="accountCode"></param>
        /// <param name="refNumber"></param>
        /// <returns></returns>
        private bool IsReferenceNumberExist(OleDbCommand cmd, OleDbTransaction trans, long accountCode, string refNumber)
        {
            // The incoming cmd argument is discarded and replaced with a command bound to trans.
            bool isRefNumberExist = false;
            // Account code and reference number are placed into the statement text by the query
            // helper rather than bound as parameters.
            cmd = CreateCommand(QueryHelperForAccess.IsReferenceNumberExist(accountCode, refNumber), trans);

            using (OleDbDataReader reader = ExecuteReader(cmd))
            {
                // Only the presence of a row matters; no column values are read.
                if (reader.HasRows)
                {
                    isRefNumberExist = true;
                }
            }

            return isRefNumberExist;
        }

        /// <summary>
        /// Checks existence of a voucher in bill-wise vouchers only
        /// </summary>
        /// <param name="type"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        private bool IsVoucherExist(byte type, long code)
        {
            // Checks by voucher type and voucher code only, bound in that order.
            OleDbCommand cmd = null;
            bool isExist = false;
            
            try
            {
                cmd = CreateCommand(QueryHelperForAccess.IsVoucherExist());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@code", OleDbType.Integer, code);

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    // True when at least one row matches; the rows themselves are not read.
                    isExist = reader.HasRows;
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return isExist;
        }
        
        /// <summary>
        /// Gets whether the row is present in database or not
        /// </summary>
        /// <param name="type"></param>
        /// <param name="uId"></param>
        /// <param name="mId"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        private bool IsPeddleVoucherExist(byte type, string uId, long mId, string username)
        {
            // A match needs all four values together: type, uId, mId and the creating user name.
            OleDbCommand cmd = null;
            bool isExist = false;
            
            try
            {
                // The four parameters are positional, so their order must stay type, uId, mId,
                // createdBy.
                cmd = CreateCommand(QueryHelperForAccess.IsPeddleVoucherExist());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@uId", OleDbType.VarChar, uId);
                AddInParameter(cmd, "@mId", OleDbType.Integer, mId);
                AddInParameter(cmd, "@createdBy", OleDbType.VarChar, username);

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    isExist = reader.HasRows;    
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return isExist;
        }
        
        /// <summary>
        /// Gets the VNo from PeddleVouchers table.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="uId"></param>
        /// <param name="mId"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        private long GetPeddleVoucherID(byte type, string uId, long mId, string username)
        {
            // Returns the scalar from the statement; the int result is widened to long.
            OleDbCommand cmd = null;
            long lastInsertID = 0;
            
            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetPeddleVoucherID());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@uId", OleDbType.VarChar, uId);
                AddInParameter(cmd, "@mId", OleDbType.Integer, mId);
                AddInParameter(cmd, "@createdBy", OleDbType.VarChar, username);
                
                // ExecuteScalar takes the first column of the first row, so only one value comes
                // back even when several rows match.
                lastInsertID = ExecuteScalar<int>(cmd);
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return lastInsertID;
        }
        
        /// <summary>
        /// Checks existence of a voucher.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="uId"></param>
        /// <param name="mId"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        private bool IsPeddleMasterExist(byte type, string uId, long mId, string username)
        {
            // Same four-value match as IsPeddleVoucherExist, run against the master statement
            // instead of the voucher one.
            OleDbCommand cmd = null;
            bool isExist = false;
            
            try
            {
                cmd = CreateCommand(QueryHelperForAccess.IsPeddleMasterExist());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@uId", OleDbType.VarChar, uId);
                AddInParameter(cmd, "@mId", OleDbType.Integer, mId);
                AddInParameter(cmd, "@createdBy", OleDbType.VarChar, username);

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    // HasRows is enough, since only existence is reported.
                    isExist = reader.HasRows;    
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return isExist;
        }

        /// <summary>
        /// Gets the MId from PeddleMaster table.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="uId"></param>
        /// <param name="mId"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        private long GetPeddleMasterID(byte type, string uId, long mId, string username)
        {
            // Looks up by the same four values as IsPeddleMasterExist and returns the scalar as a
            // long.
            OleDbCommand cmd = null;
            long lastInsertID = 0;
            
            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetPeddleMasterID());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@uId", OleDbType.VarChar, uId);
                AddInParameter(cmd, "@mId", OleDbType.Integer, mId);
                AddInParameter(cmd, "@createdBy", OleDbType.VarChar, username);
                
                // The value is read as int and then stored into a long.
                lastInsertID = ExecuteScalar<int>(cmd);
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return lastInsertID;
        }

        /// <summary>
        /// Add master to Help1 linked table.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="recType"></param>
        /// <param name="masterCode"></param>
        /// <param name="master"></param>
        private void AddMasterToHelp1(OleDbTransaction trans, byte recType, long masterCode, EDSPartyMaster master)
        {
            // Runs inside the caller's transaction, so the row is kept or discarded together with
            // the master insert that produced masterCode.
            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.InsertMasterIntoHelp1(), trans);

            AddInParameter(cmd, "@recType", OleDbType.SmallInt, recType);
            AddInParameter(cmd, "@masterType", OleDbType.SmallInt, master.Type);
            AddInParameter(cmd, "@masterCode", OleDbType.Integer, masterCode);
            AddInParameter(cmd, "@masterName", OleDbType.VarChar, master.Name);
            // Search is fixed to 1, and series, MCCode and status are fixed to 0 for every
            // inserted master.
            AddInParameter(cmd, "@masterSearch", OleDbType.SmallInt, (byte)1);
            AddInParameter(cmd, "@masterGroup", OleDbType.Integer, master.GroupCode);
            AddInParameter(cmd, "@masterSeries", OleDbType.Integer, 0);
            AddInParameter(cmd, "@masterMCCode", OleDbType.Integer, 0);
            AddInParameter(cmd, "@masterStatus", OleDbType.SmallInt, 0);

            // The command is not dropped here; it stays tied to the transaction the caller
            // manages.
            ExecuteQuery(cmd);
        }

        /// <summary>
        /// Add master to Help1 linked table.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="recType"></param>
        /// <param name="masterCode"></param>
        /// <param name="master"></param>
        private void AddMasterToHelp1(OleDbTransaction trans, byte recType, long masterCode, EDSAccountMaster master)
        {
            // Identical to the party overload apart from the master type; both build the same nine
            // positional parameters in the same order.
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
        /// Add master to AddressInfo linked table.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="masterCode"></param>
        /// <param name="master"></param>
        private void AddMasterToAddressInfo(OleDbTransaction trans, long masterCode, EDSPartyMaster master)
        {
            // Nothing is written when mobile, email and first address line are all blank; any one
            // of them present causes a full row to be inserted.
            if (String.IsNullOrWhiteSpace(master.Mobile)
                && String.IsNullOrWhiteSpace(master.Email)
                && String.IsNullOrWhiteSpace(master.AddressLine1))
            {
                return;
            }

            // Enlisted in the caller's transaction, like the Help1 insert.
            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.InsertMasterIntoAddressInfo(), trans);

            AddInParameter(cmd, "@masterCode", OleDbType.Integer, masterCode);
            AddInParameter(cmd, "@masterCountry", OleDbType.SmallInt, master.CountryCode);
            AddInParameter(cmd, "@masterState", OleDbType.SmallInt, master.StateCode);
            // Null text fields are sent as empty strings, so the row receives "" rather than
            // DBNull; e.g. a master with only Email set gets a row with empty address and pincode
            // columns.
            AddInParameter(cmd, "@masterAddress1", OleDbType.VarChar, master.AddressLine1 ?? String.Empty);
            AddInParameter(cmd, "@masterAddress2", OleDbType.VarChar, master.AddressLine2 ?? String.Empty);
            AddInParameter(cmd, "@masterAddress3", OleDbType.VarChar, master.AddressLine3 ?? String.Empty);
            AddInParameter(cmd, "@masterPincode", OleDbType.VarChar, master.Pincode ?? String.Empty);
            AddInParameter(cmd, "@masterEmail", OleDbType.VarChar, master.Email ?? String.Empty);
            AddInParameter(cmd, "@masterMobile", OleDbType.VarChar, master.Mobile ?? String.Empty);

            ExecuteQuery(cmd);
        }

        /// <summary>
        /// Add master to AddressInfo linked table.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="masterCode"></param>
        /// <param name="master"></param>
        private void AddMasterToAddressInfo(OleDbTransaction trans, long masterCode, EDSAccountMaster master)
        {
            if (String.IsNullOrWhiteSpace(master.Mobile)
                && String.IsNullOrWhiteSpace(master.Email)
                && String.IsNullOrWhiteSpace(master.AddressLine1))
            {
                return;
            }

            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.InsertMasterIntoAddressInfo(), trans);

            // Parameter order must match the statement: code, country, state, three address lines,
            // pincode, email, mobile.
            AddInParameter(cmd, "@masterCode", OleDbType.Integer, masterCode);
            AddInParameter(cmd, "@masterCountry", OleDbType.SmallInt, master.CountryCode);
            AddInParameter(cmd, "@masterState", OleDbType.SmallInt, master.StateCode);
            AddInParameter(cmd, "@masterAddress1", OleDbType.VarChar, master.AddressLine1 ?? String.Empty);
            AddInParameter(cmd, "@masterAddress2", OleDbType.VarChar, master.AddressLine2 ?? String.Empty);
            AddInParameter(cmd, "@masterAddress3", OleDbType.VarChar, master.AddressLine3 ?? String.Empty);
            AddInParameter(cmd, "@masterPincode", OleDbType.VarChar, master.Pincode ?? String.Empty);
            AddInParameter(cmd, "@masterEmail", OleDbType.VarChar, master.Email ?? String.Empty);
            AddInParameter(cmd, "@masterMobile", OleDbType.VarChar, master.Mobile ?? String.Empty);

            ExecuteQuery(cmd);
        }

        /// <summary>
        /// Saves the sale amount into Folio1 table.
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="columnNo"></param>
        /// <param name="value"></param>
        /// <param name="masterCodes"></param>
        private void AddSaleIntoFolio1(OleDbTransaction trans, int columnNo, double value, List<long> masterCodes)
        {
            // The column number and the code list are formatted into the statement text, while the
            // amount is bound as a parameter; e.g. column 3 and codes 12 and 15 fill the
            // placeholders with 3 and "12,15". An empty list gives an empty string there.
            OleDbCommand cmd = CreateCommand(String.Format(QueryHelperForAccess.UpdateAmountIntoFolio(),
                                                            columnNo,
                                                            String.Join(",", masterCodes)), trans);
            AddInParameter(cmd, "@value", OleDbType.Double, value);
            // Runs in the caller's transaction and the command is not dropped here.
            ExecuteQuery(cmd);
        }

        /// <summary>
        /// Accepts a folder path and saves image to that folder. If image with same name already exist,
        /// then that file is replaced.
        /// </summary>
        /// <param name="base64Image"></param>
        /// <param name="voucherImagePath"></param>
        /// <param name="voucherNumber"></param>
        private void SaveImageToDisk(string base64Image, string voucherImagePath, string voucherNumber)
        {
            // A blank folder means no image is stored and nothing is thrown.
            if (String.IsNullOrWhiteSpace(voucherImagePath))
                return;

            // Makes sure the folder ends with a backslash so the formatted name lands inside the
            // folder.
            if (!voucherImagePath.EndsWith(@"\"))
                voucherImagePath += @"\";

            // Formatting image name
            //
            string file = String.Format(VOUCHER_IMAGE_NAME, voucherImagePath.Trim(), voucherNumber.Trim());

            SaveImageToDisk(base64Image, file);
        }

        /// <summary>
        /// Saves image to disk.
        /// </summary>
        /// <param name="base64Image"></param>
        /// <param name="file"></param>
        private void SaveImageToDisk(string base64Image, string file)
        {
            // A blank target path silently skips the save.
            if (String.IsNullOrWhiteSpace(file))
                return;

            // Throws FormatException when the text is not valid Base64.
            byte[] bytes = Convert.FromBase64String(base64Image);
            // The output is always 300 by 246 pixels, whatever the source aspect ratio, so images
            // are stretched or squashed to fit.
            int width = 300;
            int height = 246;

            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(bytes, 0, bytes.Length);

                // The image must be used while the stream is still open, because GDI+ needs the
                // source stream for the lifetime of an Image created from it; the nested usings
                // keep that order.
                using (Image image = Image.FromStream(stream, true))
                {
                    using (Bitmap downsizedImage = new Bitmap(width, height))
                    {
                        // Copies the source DPI so the resized image keeps the same resolution
                        // metadata.
                        downsizedImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);

                        using (Graphics graphics = Graphics.FromImage(downsizedImage))
                        {
                            // Fills white first, so any transparent areas of the source end up
                            // white in the JPEG.
                            graphics.Clear(Color.White);
                            graphics.DrawImage(image, 0, 0, width, height);
                        }

                        // Saves as JPEG to the given path, replacing an existing file of the same
                        // name.
                        downsizedImage.Save(file, ImageFormat.Jpeg);
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether cheque date is valid or not
        /// </summary>
        /// <param name="chequeType"></param>
        /// <param name="chequeDate"></param>
        /// <param name="voucherDate"></param>
        /// <returns></returns>
        private bool IsChequeValid(DSChequeType chequeType, DateTime chequeDate, DateTime voucherDate)
        {
            // Only post-dated cheques are checked; every other cheque type is treated as valid.
            if (chequeType == DSChequeType.PostDated)
            {
                // Strictly later is required and the time of day counts, so a cheque dated the
                // same instant as the voucher fails.
                return (chequeDate > voucherDate);
            }
            
            return true;
        }

        /// <summary>
        /// Gets the ACCODE of the parent group of the immediate group.
        /// </summary>
        /// <param name="code">ACCODE</param>
        /// <returns></returns>
        private long GetRootParentGroup(long code)
        {
            // Walks up the group chain one level per call until a group whose parent is 0 or 102
            // is reached, and returns that group's code.
            long parentRoot = 0;

            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.GetRootParentGroup());
            AddInParameter(cmd, "@code", OleDbType.Integer, code);

            // Stays 0 when no row is found, which makes the given code count as the top of the
            // chain.
            long parent = 0;

            using (OleDbDataReader reader = ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    parent = GetValue<int>(reader, "Parent");
                }

                // Example: code 500 with parent 300, and 300 with parent 102, returns 300; a code
                // whose parent is 0 returns itself.
                if (parent == 0 || parent == 102)
                {
                    parentRoot = code;
                }
                else
                {
                    // The recursive call is made while this reader is still open, so one open
                    // reader exists per level of the chain.
                    parentRoot = GetRootParentGroup(parent);
                }
            }

            return parentRoot;
        }

        /// <summary>
        /// Drops the time of day, keeping midnight of the same date.
        /// </summary>
        private DateTime GetDatePart(DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
        }

        /// <summary>
        /// Places the time on 30 December 1899, the zero day of OLE Automation dates that Access
        /// uses, so the value stores as a pure time; milliseconds are dropped.
        /// </summary>
        private DateTime GetTimePart(DateTime date)
        {
            return new DateTime(1899, 12, 30, date.Hour, date.Minute, date.Second);
        }

        /// <summary>
        /// The OLE Automation zero date with no time, i.e. the value that stores as 0 in an Access
        /// date column.
        /// </summary>
        private DateTime GetMinDate()
        {
            return new DateTime(1899, 12, 30, 0, 0, 0);
        }

        /// <summary>
        /// Gets the specified account's closing balance. Positive means Debit; 
        /// Negative means Credit.
        /// </summary>
        /// <param name="accCode"></param>
        /// <returns></returns>
        private double GetAccountClosingBalance(long accCode)
        {
            // Closing balance is the balance as of the day before the financial year starts, plus
            // the sum of the Amount rows from the AmountOnly statement.
            OleDbCommand cmd = null;
            double totalFromAmount = 0;
            double totalToAmount = 0;
            double closing = 0;

            try
            {
                // The year start date is read first, then the connection string is switched to
                // that year's database, and every later call on this object uses it.
                DateTime date = GetFinancialYearStartDate(GetFinancialYear());
                SetConnectionString(GetDatabase(GetFinancialYear()));

                // Uses the day before the year start so that only earlier movements make up the
                // opening figure.
                totalToAmount = GetAccountClosingBalanceMain(accCode, date.AddDays(-1));
                cmd = CreateCommand(QueryHelperForAccess.AmountOnly(accCode));

                using (OleDbDataReader firstReader = ExecuteReader(cmd))
                {
                    while (firstReader.Read())
                    {
                        // Example: an opening of 1000 and amounts 250 and -400 give 850, a debit
                        // balance under the sign rule above.
                        totalFromAmount += (GetValue<double>(firstReader, "Amount"));
                    }

                    closing = totalToAmount + totalFromAmount;
                }
            }
            finally
            {
                // Only the AmountOnly command is dropped here; GetAccountClosingBalanceMain
                // releases its own.
                DropCommand(cmd, true);
            }

            return closing;
        }

        /// <summary>
        /// Gets the ACCODE of the parent group of the immediate group.
        /// </summary>
        /// <param name="code">ACCODE</param>
        /// <param name="trans"></param>
        /// <returns></returns>
        private long GetParentGroup(long code, OleDbTransaction trans)
        {
            // Returns only the immediate parent, unlike GetRootParentGroup, and runs on the
            // caller's transaction so groups inserted earlier in it can be found.
            long parentRoot = 0;

            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.GetRootParentGroup(), trans);
            AddInParameter(cmd, "@code", OleDbType.Integer, code);

            using (OleDbDataReader reader = ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    // The last row read wins, and with no rows the result stays 0.
                    parentRoot = GetValue<int>(reader, "Parent");
                }
            }
            return parentRoot;
        }
    }
}
