/*
 * Sends every data store query to one of three engines through the private Call method. Each
 * public method passes Call one lambda per engine, or null where that engine has no such query,
 * and Call picks the engine by ApplicationType first and DatabaseType second. The chosen engine is
 * built from DatabaseStore and CompanyCode on first use and reused by later calls until Dispose
 * releases it. A null lambda for the engine in use, or a DatabaseType other than Access or
 * SqlServer under a non-Tally application, ends in NotSupportedException. Set the four properties
 * before the first query, because later changes don't reach an engine that is already built.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Busy;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Peddle.Data.Store.Tally;

namespace Zalviria.Data.Store
{
    /// <summary>
    /// Entry point of the data store for other parts. Each call goes to the engine of the set
    /// ApplicationType and DatabaseType: Tally to TallyServiceForFile (DatabaseStore is its URL and
    /// CompanyCode the company name), Busy to BusyServiceForAccess or BusyServiceForSqlServer
    /// (DatabaseStore is the data folder or "server;user;password"). An engine is made on its first
    /// call and kept until Dispose.
    /// </summary>
    public class DataStoreManager : IDisposable
    {
        #region Variable Declaration

        /// <summary>
        /// Each engine field stays null until Call first needs that engine, so Dispose releases
        /// only the engines that were actually used.
        /// </summary>
        private TallyServiceForFile tallyService = null;
        private BusyServiceForAccess accessService = null;
        private BusyServiceForSqlServer sqlServerService = null;
        private bool disposed = false;

        #endregion

        #region Properties

        /// <summary>
        /// Only the value Tally is tested, and any other value sends calls to a Busy engine chosen
        /// by DatabaseType.
        /// </summary>
        public DSApplicationType ApplicationType { get; set; }

        /// <summary>
        /// Read only when ApplicationType is not Tally; Access or SqlServer picks the Busy engine,
        /// and any other value makes every call throw.
        /// </summary>
        public DSDatabaseType DatabaseType { get; set; }

        /// <summary>
        /// Passed to an engine's constructor only when that engine is first built, so a later
        /// change has no effect on an engine already made.
        /// </summary>
        public string DatabaseStore { get; set; }

        public string CompanyCode { get; set; }

        #endregion

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            // Dispose(true) has already released the engines, so no finalizer needs to run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposing is true when called from Dispose, which releases the engines; false skips them
        /// and only sets the disposed flag, and a second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Each engine is checked on its own, so a Tally engine and a Busy engine both
                    // built after ApplicationType was switched are both released.
                    if (this.tallyService != null) this.tallyService.Dispose();
                    if (this.accessService != null) this.accessService.Dispose();
                    if (this.sqlServerService != null) this.sqlServerService.Dispose();
                }

                this.disposed = true;
            }
        }

        #endregion

        #region Company

        public IList<EDSCompanyLite> ListCompanies()
        {
            return Call(t => t.ListCompanies(), a => a.ListCompanies(), s => s.ListCompanies());
        }

        public bool TestDatabaseConnection()
        {
            // Tally has no connection test, so under Tally this throws NotSupportedException
            // rather than returning false.
            return Call(null, a => a.TestDatabaseConnection(), s => s.TestDatabaseConnection());
        }

        public IList<EDSMaterialCenter> ListMaterialCenter()
        {
            return Call(t => t.ListMaterialCenter(), a => a.ListMaterialCenter(), s => s.ListMaterialCenter());
        }

        #endregion

        #region Account

        public IList<EDSAccountLite1> ListAccount()
        {
            return Call(t => t.ListAccount(), a => a.ListAccount(), s => s.ListAccount());
        }

        public IList<EDSAccountLite1> ListAccount(bool byGroup, string codes)
        {
            return Call(t => t.ListAccount(byGroup, codes), a => a.ListAccount(byGroup, codes), s => s.ListAccount(byGroup, codes));
        }

        /// <summary>
        /// Busy-only overload keyed by numeric account codes with field filters; under Tally it
        /// throws NotSupportedException.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount(List<long> codes, string filterQueryOnField, string relationOperator, string filterQueryOnOptionalField)
        {
            return Call(null,
                a => a.ListAccount(codes, filterQueryOnField, relationOperator, filterQueryOnOptionalField),
                s => s.ListAccount(codes, filterQueryOnField, relationOperator, filterQueryOnOptionalField));
        }

        public IList<EDSAccountLite1> ListAccount(List<string> names, string filter, bool isOptionalField)
        {
            // Tally-only counterpart keyed by account names; under Busy, Call finds both Busy
            // lambdas null and throws NotSupportedException.
            return Call(t => t.ListAccount(names, filter, isOptionalField), null, null);
        }

        /// <summary>
        /// Tally keeps no filter of its own here, so its plain account list by group or name is used.
        /// </summary>
        public IList<EDSAccountLite1> ListFilterdAccount(bool byGroup, string codes)
        {
            return Call(t => t.ListAccount(byGroup, codes), a => a.ListFilterdAccount(byGroup, codes), s => s.ListFilterdAccount(byGroup, codes));
        }

        public IList<EDSAccountGroup> ListAccountGroup()
        {
            return Call(t => t.ListAccountGroup(), a => a.ListAccountGroup(), s => s.ListAccountGroup());
        }

        public IList<EDSAccountGroup> ListAccountGroup(long code)
        {
            // Busy looks groups up by numeric code and Tally by name in the next overload; each
            // overload throws under the other application.
            return Call(null, a => a.ListAccountGroup(code), s => s.ListAccountGroup(code));
        }

        public IList<EDSAccountGroup> ListAccountGroup(string groupName)
        {
            return Call(t => t.ListAccountGroup(groupName), null, null);
        }

        public bool IsAccountMailExist(bool byGroup, string codes)
        {
            // Like ListAccount(bool, string), this check is available on all three engines with
            // the same arguments.
            return Call(t => t.IsAccountMailExist(byGroup, codes), a => a.IsAccountMailExist(byGroup, codes), s => s.IsAccountMailExist(byGroup, codes));
        }

        public IList<EDSContact> ListContact(List<long> codes)
        {
            // Busy contacts are read by code and Tally contacts by name in the next overload.
            return Call(null, a => a.ListContact(codes), s => s.ListContact(codes));
        }

        public IList<EDSContact> ListContact(List<string> names)
        {
            return Call(t => t.ListContact(names), null, null);
        }

        #endregion

        #region Item

        public IList<EDSItemLite1> ListItem()
        {
            return Call(t => t.ListItem(), a => a.ListItem(), s => s.ListItem());
        }

        public IList<EDSItemGroup> ListItemGroup()
        {
            return Call(t => t.ListItemGroup(), a => a.ListItemGroup(), s => s.ListItemGroup());
        }

        #endregion

        #region Reports

        /// <summary>
        /// Both overloads take a string first, so the type of the material centre argument picks
        /// the engine: a long such as 3 selects this Busy overload, and a string selects the Tally
        /// one.
        /// </summary>
        public EDSStockStatus StockStatusReport(string codes, long materialCenterCode, byte stockQuantity, double? limit, bool isGroup)
        {
            return Call(null,
                a => a.StockStatusReport(codes, materialCenterCode, stockQuantity, limit, isGroup),
                s => s.StockStatusReport(codes, materialCenterCode, stockQuantity, limit, isGroup));
        }

        public EDSStockStatus StockStatusReport(string names, string materialCenterName, byte stockQuantity, double? limit, bool isGroup)
        {
            return Call(t => t.StockStatusReport(names, materialCenterName, stockQuantity, limit, isGroup), null, null);
        }

        public EDSSalesAnalysis SaleAnalysisReport(List<long> codes, long itemGroupCode, long materialCenterCode, DSSalesAnalysis saleAnalysisType, DSAnalysisRange analysisRange, int noOfDaysToAnalysis, bool isGroup)
        {
            // Calls the engines' SalesAnalysis method and works only on Busy engines.
            return Call(null,
                a => a.SalesAnalysis(codes, itemGroupCode, materialCenterCode, saleAnalysisType, analysisRange, noOfDaysToAnalysis, isGroup),
                s => s.SalesAnalysis(codes, itemGroupCode, materialCenterCode, saleAnalysisType, analysisRange, noOfDaysToAnalysis, isGroup));
        }

        public EDSPendingSaleOrders PendingSaleOrdersReport(double? limit)
        {
            // Busy only, like PendingPurchaseOrdersReport below; under Tally both throw
            // NotSupportedException.
            return Call(null, a => a.PendingSaleOrdersReport(limit), s => s.PendingSaleOrdersReport(limit));
        }

        public EDSPendingPurchaseOrders PendingPurchaseOrdersReport(double? limit)
        {
            return Call(null, a => a.PendingPurchaseOrdersReport(limit), s => s.PendingPurchaseOrdersReport(limit));
        }

        public EDSAccountLedger AccountLedgerReport(long accountCode, double? limit, bool includePreviousFinancialYear)
        {
            // Busy ledger by account code, with the option to include the previous financial year;
            // the Tally overload below takes the ledger name and has no such option.
            return Call(null,
                a => a.AccountLedgerReport(accountCode, limit, includePreviousFinancialYear),
                s => s.AccountLedgerReport(accountCode, limit, includePreviousFinancialYear));
        }

        public EDSAccountLedger AccountLedgerReport(string ledgerName, double? limit)
        {
            return Call(t => t.AccountLedgerReport(ledgerName, limit), null, null);
        }

        public EDSBillsReceivable1 BillsReceivableReport(long accountCode, double? limit, int dayAfter, int dayInterval, bool includePreviousFinancialYear)
        {
            // Busy receivables by account code; the Tally overload below takes a ledger name and
            // has no previous-year flag.
            return Call(null,
                a => a.BillsReceivableReport(accountCode, limit, dayAfter, dayInterval, includePreviousFinancialYear),
                s => s.BillsReceivableReport(accountCode, limit, dayAfter, dayInterval, includePreviousFinancialYear));
        }

        public EDSBillsReceivable1 BillsReceivableReport(string ledgerName, double? limit, int dayAfter, int dayInterval)
        {
            return Call(t => t.BillsReceivableReport(ledgerName, limit, dayAfter, dayInterval), null, null);
        }

        public EDSBillsReceivable1 BillsReceivableReportGroupWise(long groupCode, double? limit, int dayAfter, int dayInterval, bool includePreviousFinancialYear, bool summaryOnly)
        {
            // The group-wise receivables report, with its summaryOnly switch, exists only for
            // Busy.
            return Call(null,
                a => a.BillsReceivableReportGroupWise(groupCode, limit, dayAfter, dayInterval, includePreviousFinancialYear, summaryOnly),
                s => s.BillsReceivableReportGroupWise(groupCode, limit, dayAfter, dayInterval, includePreviousFinancialYear, summaryOnly));
        }

        public IList<EDSPDC> PDCReport(long accountCode, double? limit, int dayBefore)
        {
            // Busy PDC report by account code; the Tally overload below takes a ledger name and
            // the group-wise form is Busy only.
            return Call(null, a => a.PDCReport(accountCode, limit, dayBefore), s => s.PDCReport(accountCode, limit, dayBefore));
        }

        public IList<EDSPDC> PDCReport(string ledgerName, double? limit, int dayBefore)
        {
            return Call(t => t.PDCReport(ledgerName, limit, dayBefore), null, null);
        }

        public IList<EDSPDC> PDCReportGroupWise(long groupCode, double? limit, int dayBefore)
        {
            return Call(null, a => a.PDCReportGroupWise(groupCode, limit, dayBefore), s => s.PDCReportGroupWise(groupCode, limit, dayBefore));
        }

        public double? GetPartyAmount(long accountCode, double? limit)
        {
            // Busy only; the nullable amount from the engine is returned unchanged.
            return Call(null, a => a.GetPartyAmount(accountCode, limit), s => s.GetPartyAmount(accountCode, limit));
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Runs the call of the engine that ApplicationType and DatabaseType name. A null call means
        /// that engine has no such query.
        /// </summary>
        private T Call<T>(Func<TallyServiceForFile, T> tally, Func<BusyServiceForAccess, T> access, Func<BusyServiceForSqlServer, T> sqlServer)
        {
            // The Tally branch ignores DatabaseType and never falls through to a Busy engine, even
            // when the tally lambda is null.
            if (this.ApplicationType == DSApplicationType.Tally)
            {
                if (tally == null)
                    throw NotSupported();

                // Built once with the current DatabaseStore and CompanyCode, then reused by every
                // later Tally call.
                if (this.tallyService == null)
                    this.tallyService = new TallyServiceForFile(this.DatabaseStore, this.CompanyCode);

                return tally(this.tallyService);
            }

            // With DatabaseType Access but a null access lambda, control moves on to the SqlServer
            // test, which fails, so the call ends at the final throw.
            if (this.DatabaseType == DSDatabaseType.Access && access != null)
            {
                // The Access engine is built on first use, like the Tally engine, and kept for
                // later calls.
                if (this.accessService == null)
                    this.accessService = new BusyServiceForAccess(this.DatabaseStore, this.CompanyCode);

                return access(this.accessService);
            }

            if (this.DatabaseType == DSDatabaseType.SqlServer && sqlServer != null)
            {
                // The SqlServer engine is built on first use and kept for later calls.
                if (this.sqlServerService == null)
                    this.sqlServerService = new BusyServiceForSqlServer(this.DatabaseStore, this.CompanyCode);

                return sqlServer(this.sqlServerService);
            }

            // Reached when DatabaseType is neither Access nor SqlServer, or when the lambda for
            // the selected Busy engine is null.
            throw NotSupported();
        }

        private NotSupportedException NotSupported()
        {
            // Both enum values are always put in the message; for example, TestDatabaseConnection
            // under Tally names Tally along with the current DatabaseType.
            return new NotSupportedException(string.Format("This query is not available for {0} on {1}.", this.ApplicationType, this.DatabaseType));
        }

        #endregion
    }
}
