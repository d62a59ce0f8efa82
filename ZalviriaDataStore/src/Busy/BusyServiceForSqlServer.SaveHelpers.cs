/*
 * Reads stock, balances, configuration and next-number values from a SQL Server company database,
 * and writes master, address and folio rows, as helpers for saving vouchers and masters. Most
 * readers follow one pattern: build a command from a QueryHelperForSqlServer query, bind
 * parameters, read every row with a data reader, and drop the command in a finally block so it is
 * released even when the query throws. Overloads that take a SqlTransaction bind their command to
 * it instead, so their reads and writes share the caller's pending changes and commit or roll back
 * with them. Next-code readers add one to the value from the last row read. The remaining helpers
 * resize and save a base64 image as a JPEG and split or fix DateTime values.
 */
namespace Zalviria.Data.Store.Busy
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Zalviria.Data.SqlServer;
    using Zalviria.Data.Store.Entities;
    using Zalviria.Data.Store.Enumerations;
    using System.Data.SqlClient;

    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region "Methods"

        #region "Get Closing Stock"

        /// <summary>
        /// Sums the ClosingStock column over every row the query returns for the godown, item code
        /// and date, so several rows add up: rows of 4 and 6 give 10. With no rows the result stays
        /// 0. This overload runs outside any transaction and owns its command, dropping it in the
        /// finally block.
        /// </summary>
        private double GetItemClosingStockAlt(Int64 godownCode, Int64 code, DateTime date)
        {
            SqlCommand cmd = null;
            double closingStock = 0;

            try
            {
                // The godown code is used twice: once to build the query text and once as the
                // @godownCode parameter. The godown can therefore change which SQL runs, not only
                // the value it filters on.
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetItemClosingStockAlt(godownCode));
                this.AddInParameter(cmd, "@godownCode", SqlDbType.Int, godownCode);
                this.AddInParameter(cmd, "@code", SqlDbType.Int, code);
                this.AddInParameter(cmd, "@date", SqlDbType.DateTime, date);

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // Adds instead of assigning, so every row counts: rows of 4.5 and -1.5
                        // give 3.0.
                        closingStock += this.GetValue<double>(reader, "ClosingStock");
                    }
                }
            }
            finally
            {
                // Runs whether the reader succeeded or threw, so the command is released on every
                // path out of the method.
                this.DropCommand(cmd);
            }

            return closingStock;
        }

        /// <summary>
        /// Uses the main-unit query only for DSUnitType.Main. Any other unit type goes to the
        /// alternate-unit query. Both readers bind to the caller's transaction, so rows written
        /// earlier in that same transaction are visible to the stock query.
        /// </summary>
        private double GetItemClosingStock(SqlCommand cmd, SqlTransaction trans, Int64 godownCode, Int64 code, DateTime date, DSUnitType unitType)
        {
            return (unitType == DSUnitType.Main) ? this.GetItemClosingStockMain(cmd, trans, godownCode, code, date) : this.GetItemClosingStockAlt(cmd, trans, godownCode, code, date);
        }

        /// <summary>
        /// Works like the non-transactional alternate reader: it sums ClosingStock over all rows
        /// and returns 0 when there are none. The difference is that the command is created on
        /// trans, which keeps the read inside the caller's open transaction.
        /// </summary>
        private double GetItemClosingStockMain(SqlCommand cmd, SqlTransaction trans, Int64 godownCode, Int64 code, DateTime date)
        {
            double closingStock = 0;
            cmd = this.CreateCommand(QueryHelperForSqlServer.GetItemClosingStockMain(godownCode), trans);
            this.AddInParameter(cmd, "@godownCode", SqlDbType.Int, godownCode);
            this.AddInParameter(cmd, "@code", SqlDbType.Int, code);
            this.AddInParameter(cmd, "@date", SqlDbType.DateTime, date);

            using (SqlDataReader reader = this.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    closingStock += this.GetValue<double>(reader, "ClosingStock");
                }
            }

            return closingStock;
        }

        /// <summary>
        /// Alternate-unit counterpart of GetItemClosingStockMain. The only difference is the query
        /// text, which is again built from the godown code. Rows are summed the same way, and the
        /// result is 0 when nothing matches.
        /// </summary>
        private double GetItemClosingStockAlt(SqlCommand cmd, SqlTransaction trans, Int64 godownCode, Int64 code, DateTime date)
        {
            double closingStock = 0;
            cmd = this.CreateCommand(QueryHelperForSqlServer.GetItemClosingStockAlt(godownCode), trans);
            this.AddInParameter(cmd, "@godownCode", SqlDbType.Int, godownCode);
            this.AddInParameter(cmd, "@code", SqlDbType.Int, code);
            this.AddInParameter(cmd, "@date", SqlDbType.DateTime, date);

            using (SqlDataReader reader = this.ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    closingStock += this.GetValue<double>(reader, "ClosingStock");
                }
            }

            return closingStock;
        }

        #endregion

        #region "Get Account Balance"

        /// <summary>
        /// Sums ClosingBalance over every row for the account code and date, giving 0 when nothing
        /// matches. This reader and GetAccountClosingBalanceAlt differ only in the query they run.
        /// Both own their command and drop it in finally.
        /// </summary>
        private double GetAccountClosingBalanceMain(Int64 code, DateTime date)
        {
            SqlCommand cmd = null;
            double closingBalance = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetAccountClosingBalanceMain());
                this.AddInParameter(cmd, "@code", SqlDbType.Int, code);
                this.AddInParameter(cmd, "@date", SqlDbType.DateTime, date);

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        closingBalance += this.GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return closingBalance;
        }

        /// <summary>
        /// Alternate counterpart of GetAccountClosingBalanceMain. It has the same parameters and
        /// the same summing: rows of 100 and -40 give 60.
        /// </summary>
        private double GetAccountClosingBalanceAlt(Int64 code, DateTime date)
        {
            SqlCommand cmd = null;
            double closingBalance = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetAccountClosingBalanceAlt());
                this.AddInParameter(cmd, "@code", SqlDbType.Int, code);
                this.AddInParameter(cmd, "@date", SqlDbType.DateTime, date);

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        closingBalance += this.GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return closingBalance;
        }

        #endregion

        #region "Get Configuration"

        private BusyConfiguration GetCompanyConfiguration(int recType = 5)
        {
            SqlCommand cmd = null;
            BusyConfiguration cfgItem = null;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetCompanyConfiguration());
                // recType is held as an int but bound as SmallInt.
                this.AddInParameter(cmd, "@recType", SqlDbType.SmallInt, recType);

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    cfgItem = new BusyConfiguration();

                    while (reader.Read())
                    {
                        cfgItem.B3 = this.GetValue<Boolean>(reader, "B3");
                        cfgItem.B8 = this.GetValue<Boolean>(reader, "B8");
                        cfgItem.B9 = this.GetValue<Boolean>(reader, "B9");
                        cfgItem.B10 = this.GetValue<Boolean>(reader, "B10");
                        cfgItem.B11 = this.GetValue<Boolean>(reader, "B11");
                        cfgItem.B14 = this.GetValue<Boolean>(reader, "B14");
                        cfgItem.B15 = this.GetValue<Boolean>(reader, "B15");
                        cfgItem.B22 = this.GetValue<Boolean>(reader, "B22");
                        cfgItem.B32 = this.GetValue<Boolean>(reader, "B32");
                        cfgItem.B26 = this.GetValue<Boolean>(reader, "B26");
                        cfgItem.B41 = this.GetValue<Boolean>(reader, "B41");
                        cfgItem.B47 = this.GetValue<Boolean>(reader, "B47");
                        cfgItem.B48 = this.GetValue<Boolean>(reader, "B48");
                        cfgItem.B49 = this.GetValue<Boolean>(reader, "B49");
                        cfgItem.B54 = this.GetValue<Boolean>(reader, "B54");
                        cfgItem.B55 = this.GetValue<Boolean>(reader, "B55");
                        cfgItem.B68 = this.GetValue<Boolean>(reader, "B68");
                        cfgItem.B69 = this.GetValue<Boolean>(reader, "B69");
                        cfgItem.B75 = this.GetValue<Boolean>(reader, "B75");
                        // B78 is the one flag in this reader stored negated, so the property holds
                        // the inverse of the column: a stored true becomes false.
                        cfgItem.B78 = !this.GetValue<Boolean>(reader, "B78");
                        cfgItem.B80 = this.GetValue<Boolean>(reader, "B80");
                        cfgItem.B81 = this.GetValue<Boolean>(reader, "B81");
                        cfgItem.B86 = this.GetValue<Boolean>(reader, "B86");
                        cfgItem.B94 = this.GetValue<Boolean>(reader, "B94");
                        cfgItem.B109 = this.GetValue<Boolean>(reader, "B109");
                        cfgItem.B110 = this.GetValue<Boolean>(reader, "B110");
                        cfgItem.B112 = this.GetValue<Boolean>(reader, "B112");
                        cfgItem.B116 = this.GetValue<Boolean>(reader, "B116");
                        cfgItem.B117 = this.GetValue<Boolean>(reader, "B117");
                        cfgItem.B118 = this.GetValue<Boolean>(reader, "B118");
                        cfgItem.B119 = this.GetValue<Boolean>(reader, "B119");
                        cfgItem.B120 = this.GetValue<Boolean>(reader, "B120");
                        cfgItem.B121 = this.GetValue<Boolean>(reader, "B121");
                        cfgItem.B125 = this.GetValue<Boolean>(reader, "B125");
                        cfgItem.B126 = this.GetValue<Boolean>(reader, "B126");
                        cfgItem.B131 = this.GetValue<Boolean>(reader, "B131");
                        cfgItem.B132 = this.GetValue<Boolean>(reader, "B132");
                        cfgItem.B136 = this.GetValue<Boolean>(reader, "B136");

                        cfgItem.C1 = this.GetValue<string>(reader, "C1");
                        cfgItem.C2 = this.GetValue<string>(reader, "C2");
                        cfgItem.C3 = this.GetValue<string>(reader, "C3");
                        cfgItem.C7 = this.GetValue<string>(reader, "C7");
                        cfgItem.C8 = this.GetValue<string>(reader, "C8");
                        cfgItem.C9 = this.GetValue<string>(reader, "C9");
                        cfgItem.C10 = this.GetValue<string>(reader, "C10");
                        cfgItem.C11 = this.GetValue<string>(reader, "C11");
                        cfgItem.C12 = this.GetValue<string>(reader, "C12");
                        cfgItem.C13 = this.GetValue<string>(reader, "C13");
                        cfgItem.C14 = this.GetValue<string>(reader, "C14");
                        cfgItem.C15 = this.GetValue<string>(reader, "C15");
                        cfgItem.C16 = this.GetValue<string>(reader, "C16");
                        cfgItem.C17 = this.GetValue<string>(reader, "C17");
                        cfgItem.C18 = this.GetValue<string>(reader, "C18");
                        cfgItem.C21 = this.GetValue<string>(reader, "C21");

                        cfgItem.I1 = this.GetValue<Int32>(reader, "I1");
                        cfgItem.I3 = this.GetValue<Int32>(reader, "I3");
                        cfgItem.I4 = this.GetValue<Int32>(reader, "I4");
                        cfgItem.I8 = this.GetValue<Int32>(reader, "I8");
                        cfgItem.I9 = this.GetValue<Int32>(reader, "I9");
                        cfgItem.I13 = this.GetValue<Int32>(reader, "I13");
                        cfgItem.I14 = this.GetValue<Int32>(reader, "I14");
                        cfgItem.I15 = this.GetValue<Int32>(reader, "I15");
                        cfgItem.I16 = this.GetValue<Int32>(reader, "I16");
                        cfgItem.I21 = this.GetValue<Int32>(reader, "I21");
                        cfgItem.I22 = this.GetValue<Int32>(reader, "I22");
                        cfgItem.I23 = this.GetValue<Int32>(reader, "I23");
                        cfgItem.I24 = this.GetValue<Int32>(reader, "I24");

                        cfgItem.PricingMode = this.GetValue<Int32>(reader, "PricingMode");
                        cfgItem.PricingModeForPurc = this.GetValue<Int32>(reader, "PricingModeForPurc");
                    }
                }

            }
            finally
            {
                this.DropCommand(cmd);
            }

            return cfgItem;
        }

        /// <summary>
        /// Reads series-level configuration for a series code and record type into the same
        /// BusyConfiguration class. It fills a different subset of fields than the company reader,
        /// so callers should read only the fields set here; the rest keep their defaults. The null
        /// and multi-row rules match the company reader: a non-null default object when nothing
        /// matches, otherwise the last row wins.
        /// </summary>
        private BusyConfiguration GetSeriesConfiguration(Int64 seriesCode, byte recType)
        {
            SqlCommand cmd = null;
            BusyConfiguration cfgItem = null;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetSeriesConfiguration());
                this.AddInParameter(cmd, "@seriesCode", SqlDbType.Int, seriesCode);
                this.AddInParameter(cmd, "@recType", SqlDbType.SmallInt, recType);

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    cfgItem = new BusyConfiguration();

                    while (reader.Read())
                    {
                        cfgItem.B1 = this.GetValue<Boolean>(reader, "B1");
                        cfgItem.B2 = this.GetValue<Boolean>(reader, "B2");
                        cfgItem.B3 = this.GetValue<Boolean>(reader, "B3");

                        cfgItem.C1 = this.GetValue<string>(reader, "C1");
                        cfgItem.C2 = this.GetValue<string>(reader, "C2");
                        cfgItem.C3 = this.GetValue<string>(reader, "C3");
                        cfgItem.C4 = this.GetValue<string>(reader, "C4");
                        cfgItem.C21 = this.GetValue<string>(reader, "C21");
                        cfgItem.C23 = this.GetValue<string>(reader, "C23");

                        cfgItem.I1 = this.GetValue<Int32>(reader, "I1");
                        cfgItem.I2 = this.GetValue<Int32>(reader, "I2");
                        cfgItem.I3 = this.GetValue<Int32>(reader, "I3");
                        cfgItem.I4 = this.GetValue<Int32>(reader, "I4");
                        cfgItem.I5 = this.GetValue<Int32>(reader, "I5");
                        cfgItem.I6 = this.GetValue<Int32>(reader, "I6");
                        cfgItem.I7 = this.GetValue<Int32>(reader, "I7");

                        cfgItem.L2 = this.GetValue<Int64>(reader, "L2");
                        cfgItem.L3 = this.GetValue<Int64>(reader, "L3");
                        cfgItem.L4 = this.GetValue<Int64>(reader, "L4");

                    }
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return cfgItem;
        }

        /// <summary>
        /// Reads the approval settings for a series, record type and voucher type. Unlike the other
        /// configuration readers, it records whether a row was found: B10 is false with no rows and
        /// becomes true as soon as one row is read.
        /// </summary>
        private BusyConfiguration GetSeriesVoucherApprovalConfiguration(Int64 seriesCode, byte recType, byte voucherType)
        {
            SqlCommand cmd = null;
            BusyConfiguration cfgItem = null;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetSeriesVoucherApprovalConfiguration());
                this.AddInParameter(cmd, "@seriesCode", SqlDbType.Int, seriesCode);
                this.AddInParameter(cmd, "@recType", SqlDbType.SmallInt, recType);
                this.AddInParameter(cmd, "@vchType", SqlDbType.SmallInt, voucherType);

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    cfgItem = new BusyConfiguration();

                    // The no-row defaults are B10 false and B2 true, so a caller that tests B2
                    // gets true when nothing is configured for this voucher type.
                    if (!reader.HasRows)
                    {
                        cfgItem.B10 = false;
                        cfgItem.B2 = true;
                    }


                    // Each row sets B10 to true and overwrites B1 and B2, so with several rows the
                    // last row's values are returned.
                    while (reader.Read())
                    {
                        cfgItem.B10 = true;
                        cfgItem.B1 = this.GetValue<Boolean>(reader, "B1");
                        cfgItem.B2 = this.GetValue<Boolean>(reader, "B2");
                        cfgItem.B3 = this.GetValue<Boolean>(reader, "B4");
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return cfgItem;
        }

        /// <summary>
        /// Points this instance's connection at the database for the current financial year, then
        /// reads the warning and alarm settings. It returns null when no row exists, because the
        /// object is only created inside the loop. With several rows, a fresh object is built for
        /// each row and the last one is kept, so no values mix between rows.
        /// </summary>
        private EDSVoucherConfiguration GetWarningAlarmConfiguration()
        {
            SqlCommand cmd = null;
            EDSVoucherConfiguration cfgItem = null;

            try
            {
                // Runs before CreateCommand, so the command is created against the financial-year
                // database rather than whichever database was set before.
                this.SetConnectionString(this.GetDatabase(this.GetFinancialYear()));

                cmd = this.CreateCommand(QueryHelperForSqlServer.GetWarningAlarmConfiguration());

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        cfgItem = new EDSVoucherConfiguration();
                        cfgItem.B4 = this.GetValue<Boolean>(reader, "B4");
                        cfgItem.D1 = this.GetValue<double>(reader, "D1");
                        cfgItem.D2 = this.GetValue<double>(reader, "D2");
                        cfgItem.I1 = this.GetValue<Int32>(reader, "I1");
                        cfgItem.I2 = this.GetValue<Int32>(reader, "I2");
                        cfgItem.I3 = this.GetValue<Int32>(reader, "I3");
                        cfgItem.I4 = this.GetValue<Int32>(reader, "I4");
                        cfgItem.I5 = this.GetValue<Int32>(reader, "I5");
                        cfgItem.I6 = this.GetValue<Int32>(reader, "I6");
                        cfgItem.I7 = this.GetValue<Int32>(reader, "I7");
                        cfgItem.I8 = this.GetValue<Int32>(reader, "I8");
                        cfgItem.I11 = this.GetValue<Int32>(reader, "I11");
                        cfgItem.I13 = this.GetValue<Int32>(reader, "I13");
                        cfgItem.I16 = this.GetValue<Int32>(reader, "I16");
                        cfgItem.I17 = this.GetValue<Int32>(reader, "I17");
                        cfgItem.I18 = this.GetValue<Int32>(reader, "I18");
                        cfgItem.I19 = this.GetValue<Int32>(reader, "I19");
                        cfgItem.I20 = this.GetValue<Int32>(reader, "I20");
                        cfgItem.I21 = this.GetValue<Int32>(reader, "I21");
                        cfgItem.I22 = this.GetValue<Int32>(reader, "I22");
                        cfgItem.I23 = this.GetValue<Int32>(reader, "I23");
                        cfgItem.I24 = this.GetValue<Int32>(reader, "I24");
                        cfgItem.I25 = this.GetValue<Int32>(reader, "I25");

                    }
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return cfgItem;
        }

        #endregion

        #region "Get More"

        /// <summary>
        /// Returns true when the query for the series code, voucher type and number returns any
        /// row. HasRows is checked without reading, so the row's content is never used.
        /// </summary>
        private bool IsVoucherNumberExist(Int64 seriesCode, byte type, string number)
        {
            SqlCommand cmd = null;
            bool isExist = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.IsVoucherNumberExist());
                this.AddInParameter(cmd, "@seriesCode", SqlDbType.Int, seriesCode);
                this.AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                this.AddInParameter(cmd, "@number", SqlDbType.VarChar, number);

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    isExist = reader.HasRows;
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return isExist;
        }

        /// <summary>
        /// Returns one more than the AutoVchNo of the last row read, or 1 when there are no rows.
        /// For example, a last AutoVchNo of 41 gives 42.
        /// </summary>
        private int GetNextVoucherAutoNumber(Int64 seriesCode, DateTime date, int renumberFrequency)
        {
            SqlCommand cmd = null;
            int result = 0;

            try
            {
                // A renumberFrequency of 3 selects the query variant that takes only the series
                // code. Any other value selects the variant that also binds the voucher date, so
                // that query filters on the date as well.
                if (renumberFrequency == 3)
                {
                    cmd = this.CreateCommand(QueryHelperForSqlServer.GetLastVoucherAutoNumber(true));
                    this.AddInParameter(cmd, "@seriesCode", SqlDbType.Int, seriesCode);
                }
                else
                {
                    cmd = this.CreateCommand(QueryHelperForSqlServer.GetLastVoucherAutoNumber(false));
                    this.AddInParameter(cmd, "@seriesCode", SqlDbType.Int, seriesCode);
                    this.AddInParameter(cmd, "@voucherDate", SqlDbType.DateTime, date);
                }

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // Assigns rather than sums, so only the last row's value survives the
                        // loop.
                        result = this.GetValue<Int32>(reader, "AutoVchNo");
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            // When no row was read, result is still 0, so the first number handed out is 1.
            return result + 1;
        }

        /// <summary>
        /// Returns the last VchCode plus one: 1207 gives 1208, and no rows gives 1. The column is
        /// read as Int32 and widened to Int64 on assignment.
        /// </summary>
        private Int64 GetNextVoucherCode()
        {
            SqlCommand cmd = null;
            Int64 result = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetLastVoucherCode());

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        result = this.GetValue<Int32>(reader, "VchCode");
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return result + 1;
        }

        /// <summary>
        /// Same scheme for reference codes. result is an Int32 here, and it is widened to Int64
        /// only when returned after the increment, so RefCode 55 gives 56.
        /// </summary>
        private Int64 GetNextReferenceCode()
        {
            SqlCommand cmd = null;
            Int32 result = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetLastReferenceCode());

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        result = this.GetValue<Int32>(reader, "RefCode");
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return result + 1;
        }

        /// <summary>
        /// Checks whether a reference number already exists for an account. It runs on the caller's
        /// transaction, so a reference inserted earlier in the same transaction is visible to the
        /// query. Both values are built into the query text by the helper, so no parameters are
        /// bound here.
        /// </summary>
        private bool IsReferenceNumberExist(SqlCommand cmd, SqlTransaction trans, Int64 accountCode, string refNumber)
        {
            bool isExist = false;

            cmd = this.CreateCommand(QueryHelperForSqlServer.IsReferenceNumberExist(accountCode, refNumber), trans);

            using (SqlDataReader reader = this.ExecuteReader(cmd))
            {
                if (reader.HasRows)
                {
                    isExist = true;
                }
            }

            return isExist;
        }

        /// <summary>
        /// Returns true when any row matches the voucher type and code. Like the other existence
        /// checks, it looks only at HasRows and reads no column.
        /// </summary>
        private bool IsVoucherExist(byte type, Int64 code)
        {
            SqlCommand cmd = null;
            bool isExist = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.IsVoucherExist());
                this.AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                this.AddInParameter(cmd, "@code", SqlDbType.Int, code);

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    isExist = ( reader.HasRows);
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return isExist;
        }
        
        #endregion

        #region "Peddle"

        /// <summary>
        /// Matches on type, uId, mId and the creating username, and returns true when any row
        /// matches. It pairs with GetPeddleVoucherID, which binds the same four parameters to fetch
        /// the stored ID.
        /// </summary>
        private bool IsPeddleVoucherExist(byte type, string uId, Int64 mId, string username)
        {
            SqlCommand cmd = null;
            bool isExist = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.IsPeddleVoucherExist());
                this.AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                this.AddInParameter(cmd, "@uId", SqlDbType.VarChar, uId);
                this.AddInParameter(cmd, "@mId", SqlDbType.Int, mId);
                this.AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, username);

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    isExist = reader.HasRows;
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return isExist;
        }

        /// <summary>
        /// Returns the scalar from the ID query for the same four keys, read as int and widened to
        /// Int64 when assigned.
        /// </summary>
        private Int64 GetPeddleVoucherID(byte type, string uId, Int64 mId, string username)
        {
            SqlCommand cmd = null;
            Int64 ID = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetPeddleVoucherID());
                this.AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                this.AddInParameter(cmd, "@uId", SqlDbType.VarChar, uId);
                this.AddInParameter(cmd, "@mId", SqlDbType.Int, mId);
                this.AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, username);

                ID = this.ExecuteScalar<int>(cmd);
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return ID;
        }

        /// <summary>
        /// Master-record counterpart of IsPeddleVoucherExist. It binds the same four parameters and
        /// decides only from HasRows.
        /// </summary>
        private bool IsPeddleMasterExist(byte type, string uId, Int64 mId, string username)
        {
            SqlCommand cmd = null;
            bool isExist = false;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.IsPeddleMasterExist());
                this.AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                this.AddInParameter(cmd, "@uId", SqlDbType.VarChar, uId);
                this.AddInParameter(cmd, "@mId", SqlDbType.Int, mId);
                this.AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, username);

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    isExist = reader.HasRows;
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return isExist;
        }

        /// <summary>
        /// Master-record counterpart of GetPeddleVoucherID. It runs the scalar ID query for the
        /// same four keys and widens the int result to Int64.
        /// </summary>
        private Int64 GetPeddleMasterID(byte type, string uId, Int64 mId, string username)
        {
            SqlCommand cmd = null;
            Int64 ID = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetPeddleMasterID());
                this.AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                this.AddInParameter(cmd, "@uId", SqlDbType.VarChar, uId);
                this.AddInParameter(cmd, "@mId", SqlDbType.Int, mId);
                this.AddInParameter(cmd, "@createdBy", SqlDbType.VarChar, username);

                ID = this.ExecuteScalar<int>(cmd);
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return ID;
        }

        #endregion

        #region "Party / Account Master"

        /// <summary>
        /// Inserts one Help1 row for a party master inside the caller's transaction. Type, name and
        /// group come from the master, and the code is passed in separately, so the caller chooses
        /// it. Search is always 1 and series, MC code and status always 0. The EDSAccountMaster
        /// overload binds identical values, so the two must be changed together.
        /// </summary>
        private void AddMasterToHelp1(SqlTransaction trans, byte recType, Int64 masterCode, EDSPartyMaster master)
        {
            SqlCommand cmd = this.CreateCommand(QueryHelperForSqlServer.InsertMasterIntoHelp1(), trans);
            this.AddInParameter(cmd, "@recType", SqlDbType.SmallInt, recType);
            this.AddInParameter(cmd, "@masterType", SqlDbType.SmallInt, master.Type);
            this.AddInParameter(cmd, "@masterCode", SqlDbType.Int, masterCode);
            this.AddInParameter(cmd, "@masterName", SqlDbType.VarChar, master.Name);
            this.AddInParameter(cmd, "@masterSearch", SqlDbType.SmallInt, (byte)1);
            this.AddInParameter(cmd, "@masterGroup", SqlDbType.Int, master.GroupCode);
            this.AddInParameter(cmd, "@masterSeries", SqlDbType.Int, 0);
            this.AddInParameter(cmd, "@masterMCCode", SqlDbType.Int, 0);
            this.AddInParameter(cmd, "@masterStatus", SqlDbType.SmallInt, 0);

            this.ExecuteQuery(cmd);
        }

        /// <summary>
        /// Account-master overload of the Help1 insert. Its parameters, fixed values and
        /// transaction binding mirror the party-master version exactly.
        /// </summary>
        private void AddMasterToHelp1(SqlTransaction trans, byte recType, Int64 masterCode, EDSAccountMaster master)
        {
            SqlCommand cmd = this.CreateCommand(QueryHelperForSqlServer.InsertMasterIntoHelp1(), trans);
            this.AddInParameter(cmd, "@recType", SqlDbType.SmallInt, recType);
            this.AddInParameter(cmd, "@masterType", SqlDbType.SmallInt, master.Type);
            this.AddInParameter(cmd, "@masterCode", SqlDbType.Int, masterCode);
            this.AddInParameter(cmd, "@masterName", SqlDbType.VarChar, master.Name);
            this.AddInParameter(cmd, "@masterSearch", SqlDbType.SmallInt, (byte)1);
            this.AddInParameter(cmd, "@masterGroup", SqlDbType.Int, master.GroupCode);
            this.AddInParameter(cmd, "@masterSeries", SqlDbType.Int, 0);
            this.AddInParameter(cmd, "@masterMCCode", SqlDbType.Int, 0);
            this.AddInParameter(cmd, "@masterStatus", SqlDbType.SmallInt, 0);

            this.ExecuteQuery(cmd);
        }

        /// <summary>
        /// Skips the insert when mobile, email and first address line are all null, empty or
        /// whitespace. If any one of them has text, a full row is written: a party with only an
        /// email still gets a row, with blank address lines and mobile.
        /// </summary>
        private void AddMasterToAddressInfo(SqlTransaction trans, Int64 masterCode, EDSPartyMaster master)
        {
            if (string.IsNullOrWhiteSpace(master.Mobile) && string.IsNullOrWhiteSpace(master.Email) && string.IsNullOrWhiteSpace(master.AddressLine1)) return;

            SqlCommand cmd = this.CreateCommand(QueryHelperForSqlServer.InsertMasterIntoAddressInfo(), trans);
            this.AddInParameter(cmd, "@masterCode", SqlDbType.Int, masterCode);
            this.AddInParameter(cmd, "@masterCountry", SqlDbType.SmallInt, master.CountryCode);
            this.AddInParameter(cmd, "@masterState", SqlDbType.SmallInt, master.StateCode);
            // Null text fields are replaced with empty strings, so the insert always receives a
            // string value rather than a null for these columns.
            this.AddInParameter(cmd, "@masterAddress1", SqlDbType.VarChar, master.AddressLine1 ?? string.Empty);
            this.AddInParameter(cmd, "@masterAddress2", SqlDbType.VarChar, master.AddressLine2 ?? string.Empty);
            this.AddInParameter(cmd, "@masterAddress3", SqlDbType.VarChar, master.AddressLine3 ?? string.Empty);
            this.AddInParameter(cmd, "@masterPincode", SqlDbType.VarChar, master.Pincode ?? string.Empty);
            this.AddInParameter(cmd, "@masterEmail", SqlDbType.VarChar, master.Email ?? string.Empty);
            this.AddInParameter(cmd, "@masterMobile", SqlDbType.VarChar, master.Mobile ?? string.Empty);

            this.ExecuteQuery(cmd);
        }

        /// <summary>
        /// Account-master overload with the same skip rule and the same null-to-empty replacement.
        /// It also writes inside the caller's transaction.
        /// </summary>
        private void AddMasterToAddressInfo(SqlTransaction trans, Int64 masterCode, EDSAccountMaster master)
        {
            if (string.IsNullOrWhiteSpace(master.Mobile) && string.IsNullOrWhiteSpace(master.Email) && string.IsNullOrWhiteSpace(master.AddressLine1)) return;

            SqlCommand cmd = this.CreateCommand(QueryHelperForSqlServer.InsertMasterIntoAddressInfo(), trans);
            this.AddInParameter(cmd, "@masterCode", SqlDbType.Int, masterCode);
            this.AddInParameter(cmd, "@masterCountry", SqlDbType.SmallInt, master.CountryCode);
            this.AddInParameter(cmd, "@masterState", SqlDbType.SmallInt, master.StateCode);
            this.AddInParameter(cmd, "@masterAddress1", SqlDbType.VarChar, master.AddressLine1 ?? string.Empty);
            this.AddInParameter(cmd, "@masterAddress2", SqlDbType.VarChar, master.AddressLine2 ?? string.Empty);
            this.AddInParameter(cmd, "@masterAddress3", SqlDbType.VarChar, master.AddressLine3 ?? string.Empty);
            this.AddInParameter(cmd, "@masterPincode", SqlDbType.VarChar, master.Pincode ?? string.Empty);
            this.AddInParameter(cmd, "@masterEmail", SqlDbType.VarChar, master.Email ?? string.Empty);
            this.AddInParameter(cmd, "@masterMobile", SqlDbType.VarChar, master.Mobile ?? string.Empty);

            this.ExecuteQuery(cmd);
        }

        #endregion

        #region "Sale"

        /// <summary>
        /// Writes one value into a folio amount column for a set of masters in a single statement
        /// on the caller's transaction. The column number and the comma-joined master codes are
        /// formatted into the query text as {0} and {1}; only the value is bound, as Float. For
        /// example, columnNo 3 with codes 10 and 12 formats 3 and "10,12" into the query.
        /// </summary>
        private void AddSaleIntoFolio1(SqlTransaction trans, int columnNo, double value, List<Int64> masterCodes)
        {
            SqlCommand cmd = this.CreateCommand(string.Format(QueryHelperForSqlServer.UpdateAmountIntoFolio(), columnNo, string.Join(",", masterCodes)), trans);
            this.AddInParameter(cmd, "@value", SqlDbType.Float, value);

            this.ExecuteQuery(cmd);
        }

        #endregion

        #region "Group"

        /// <summary>
        /// Returns the Parent column of the last row for the group code, or 0 when there is none.
        /// It runs the same query as GetRootParentGroup but stops after one level instead of
        /// walking further up.
        /// </summary>
        private Int64 GetParentGroup(Int64 code)
        {
            SqlCommand cmd = null;
            Int64 result = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetRootParentGroup());
                this.AddInParameter(cmd, "@code", SqlDbType.Int, code);

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        result = this.GetValue<Int32>(reader, "Parent");
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return result;
        }

        /// <summary>
        /// Walks up the group tree by recursion until it reaches a group whose parent is 0 or 102,
        /// then returns that group's own code, not the parent's. Example: the call for group 7
        /// reads parent 5 and recurses; the call for group 5 reads parent 0 and returns 5. A code
        /// with no row reads parent 0 and returns itself.
        /// </summary>
        private Int64 GetRootParentGroup(Int64 code)
        {
            SqlCommand cmd = null;
            Int64 result = 0;

            try
            {
                cmd = this.CreateCommand(QueryHelperForSqlServer.GetRootParentGroup());
                this.AddInParameter(cmd, "@code", SqlDbType.Int, code);

                Int64 parent = 0;

                using (SqlDataReader reader = this.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        parent = this.GetValue<Int32>(reader, "Parent");
                    }

                    // Either stop value ends the walk at the current code. Any other parent value
                    // leads to another query one level higher.
                    if (parent == 0 || parent == 102)
                    {
                        result = code;
                    }
                    else
                    {
                        result = GetRootParentGroup(parent);
                    }
                }
            }
            finally
            {
                this.DropCommand(cmd);
            }

            return result;
        }

        #endregion

        #region "Miscellaneous"

        /// <summary>
        /// Does nothing when the folder is blank. Otherwise it makes sure the folder ends with a
        /// backslash, builds the file name from the folder and the trimmed voucher number, and
        /// hands off to the file-path overload.
        /// </summary>
        private void SaveImageToDisk(string base64Image, string voucherImagePath, string voucherNumber)
        {
            if (string.IsNullOrWhiteSpace(voucherImagePath)) return;
            
            if (!voucherImagePath.EndsWith(@"\")) voucherImagePath += @"\";

            // VOUCHER_IMAGE_NAME is a format string that receives the trimmed folder as {0} and
            // the trimmed voucher number as {1}.
            string file = string.Format(this.VOUCHER_IMAGE_NAME, voucherImagePath.Trim(), voucherNumber.Trim());

            this.SaveImageToDisk(base64Image, file);
        }

        /// <summary>
        /// Decodes the base64 text and redraws the image onto a fixed 300 by 246 canvas, then saves
        /// it as JPEG at the given path. Convert.FromBase64String throws FormatException on invalid
        /// base64, and Image.FromStream throws ArgumentException when the bytes are not an image. A
        /// blank path returns before any decoding.
        /// </summary>
        private void SaveImageToDisk(string base64Image, string file)
        {
            if (string.IsNullOrWhiteSpace(file)) return;

            byte[] bin = Convert.FromBase64String(base64Image);
            // Every image gets these dimensions regardless of its shape, so aspect ratio is not
            // kept: a 600 by 600 source is squeezed to 300 by 246.
            int width = 300;
            int height = 246;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                memoryStream.Write(bin, 0, bin.Length);
                // Rewinds after writing, because Image.FromStream reads from the current position
                // and would otherwise start at the end.
                memoryStream.Position = 0;
                // The stream stays open until the image is disposed, which GDI+ requires for
                // images loaded from a stream.
                using (Image image = Image.FromStream(memoryStream, true))
                {
                    using (Bitmap bitmap = new Bitmap(width, height))
                    {
                        // Copies the source's DPI, so the saved JPEG carries the same resolution
                        // metadata as the upload.
                        bitmap.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                        using (Graphics g = Graphics.FromImage(bitmap))
                        {
                            // Fills the canvas with white first, because JPEG has no transparency
                            // and transparent source areas would otherwise save as black.
                            g.Clear(System.Drawing.Color.White);
                            g.DrawImage(image, 0, 0, width, height);
                        }
                                              
                        bitmap.Save(file, ImageFormat.Jpeg);
                    }
                }
            }
        }

        /// <summary>
        /// Checks only post-dated cheques: the cheque date must be strictly later than the voucher
        /// date. Equal values count as invalid, and the comparison includes time of day. Every
        /// other cheque type is accepted.
        /// </summary>
        private bool IsChequeValid(DSChequeType chequeType, DateTime chequeDate, DateTime voucherDate)
        {
            if (chequeType == DSChequeType.PostDated)
            {
                return (chequeDate > voucherDate);
            }

            return true;
        }

        /// <summary>
        /// Keeps year, month and day and drops the rest: 14:35:20.750 on any day becomes midnight
        /// of that day. The result's Kind is Unspecified.
        /// </summary>
        private DateTime GetDatePart(DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
        }

        /// <summary>
        /// Keeps hour, minute and second on the fixed day 1 January 1900, dropping milliseconds:
        /// 14:35:20.750 becomes 14:35:20 on that day. Two times compare correctly this way because
        /// they share one date.
        /// </summary>
        private DateTime GetTimePart(DateTime date)
        {
            return new DateTime(1900, 1, 1, date.Hour, date.Minute, date.Second);
        }

        /// <summary>
        /// Returns midnight of the same fixed day that GetTimePart uses, so it equals GetTimePart
        /// of any midnight value.
        /// </summary>
        private DateTime GetMinDate()
        {
            return new DateTime(1900, 1, 1, 0, 0, 0);
        }

        #endregion

        #endregion
    }
}
