using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using TallyStandIn;
using Xunit;
using Zalviria.Data.Store;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Tests
{
    public class DataStoreManagerTests : IDisposable
    {
        private readonly TallyServer tally;
        private readonly string tallyUrl;

        public DataStoreManagerTests()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            tally = new TallyServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TallyData.xml"), port);
            tally.Start();
            tallyUrl = string.Format("http://127.0.0.1:{0}/", port);
        }

        public void Dispose()
        {
            tally.Dispose();
        }

        private DataStoreManager Tally(string company)
        {
            return new DataStoreManager
            {
                ApplicationType = DSApplicationType.Tally,
                DatabaseType = DSDatabaseType.FileSystem,
                DatabaseStore = tallyUrl,
                CompanyCode = company
            };
        }

        [Fact]
        public void TallyListsCompaniesAndAccountsOfAGroup()
        {
            using (DataStoreManager dsm = Tally("Demo Traders"))
            {
                Assert.Equal(new[] { "Demo Traders" }, dsm.ListCompanies().Select(c => c.Name));

                IList<EDSAccountLite1> debtors = dsm.ListAccount(true, "Sundry Debtors");
                // Only the two accounts of the Sundry Debtors group are expected, in this order;
                // the first has an email address.
                Assert.Equal(new[] { "Alpha Stores", "Beta Mart" }, debtors.Select(a => a.Name));
                Assert.Equal("alpha@example.com", debtors[0].Email);
                Assert.False(dsm.IsAccountMailExist(true, "Sundry Debtors"));
            }
        }

        [Fact]
        public void TallyAccountLedgerReportRunsFromTheOpeningBalance()
        {
            using (DataStoreManager dsm = Tally("Demo Traders"))
            {
                EDSAccountLedger ledger = dsm.AccountLedgerReport("Alpha Stores", null);

                // Worked figures: opening -1000 plus the first entry of -2500 gives the running
                // balance -3500; total debit -2500 and credit 1500 give a closing balance of -1000
                // - 2500 + 1500 = -2000.
                Assert.Equal(-1000, ledger.OpeningBalance);
                Assert.Equal(2, ledger.TransactionCount);
                Assert.Equal("Sales", ledger.Transactions[0].AccountName);
                // Trimmed because the voucher number may come back padded.
                Assert.Equal("1", ledger.Transactions[0].Number.Trim());
                Assert.Equal(-3500, ledger.Transactions[0].Balance);
                Assert.Equal(-2500, ledger.TotalDebit);
                Assert.Equal(1500, ledger.TotalCredit);
                Assert.Equal(-2000, ledger.ClosingBalance);

                // Under the limit the report is dropped.
                Assert.Null(dsm.AccountLedgerReport("Alpha Stores", 5000));
            }
        }

        [Fact]
        public void TallyStockStatusReadsOneGodownOrAll()
        {
            using (DataStoreManager dsm = Tally("Demo Traders"))
            {
                // Group "Grains" in godown "Shop" holds only Rice, with a quantity of 5.
                EDSStockStatus shop = dsm.StockStatusReport("Grains", "Shop", 0, null, true);
                Assert.Equal(new[] { "Rice" }, shop.Stocks.Select(s => s.ItemName));
                Assert.Equal(5, shop.TotalQuantity);

                // "0" and "All" stand for every group and godown; with the arguments 2, 20 and
                // false only Wheat is listed, with its unit.
                EDSStockStatus all = dsm.StockStatusReport("0", "All", 2, 20, false);
                Assert.Equal(new[] { "Wheat" }, all.Stocks.Select(s => s.ItemName));
                Assert.Equal("Kg", all.Stocks[0].UnitName);
            }
        }

        [Fact]
        public void BusyCallsGoToTheEngineOfTheDatabaseType()
        {
            // A folder of its own with a company folder COMP0001 inside, which is what the Access
            // connection test accepts; it is deleted in finally.
            string folder = Path.Combine(Path.GetTempPath(), "busy-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "COMP0001"));
            try
            {
                // Access: the data folder holds a company folder.
                using (DataStoreManager dsm = new DataStoreManager { ApplicationType = DSApplicationType.Busy, DatabaseType = DSDatabaseType.Access, DatabaseStore = folder })
                    Assert.True(dsm.TestDatabaseConnection());
            }
            finally
            {
                Directory.Delete(folder, true);
            }

            // SQL Server: SqlClient's connection attempt fails on a port that answers but is no server.
            TcpListener notAServer = new TcpListener(IPAddress.Loopback, 0);
            notAServer.Start();
            // One connection is accepted and closed at once, so the TCP connect succeeds but no
            // server answers. OnlyOnRanToCompletion skips the continuation when Stop ends the
            // pending accept, where Result would throw.
            notAServer.AcceptTcpClientAsync().ContinueWith(t => t.Result.Close(), TaskContinuationOptions.OnlyOnRanToCompletion);
            try
            {
                // Store string: loopback address and port joined by a comma, then two more fields
                // separated by semicolons.
                string store = string.Format("127.0.0.1,{0};sa;none", ((IPEndPoint)notAServer.LocalEndpoint).Port);
                using (DataStoreManager dsm = new DataStoreManager { ApplicationType = DSApplicationType.Busy, DatabaseType = DSDatabaseType.SqlServer, DatabaseStore = store })
                    Assert.ThrowsAny<SqlException>(() => dsm.TestDatabaseConnection());
            }
            finally
            {
                // Stopping the listener also ends an accept that was never used.
                notAServer.Stop();
            }

            // A query one engine lacks.
            using (DataStoreManager dsm = Tally("Demo Traders"))
                Assert.Throws<NotSupportedException>(() => dsm.GetPartyAmount(1, null));
            // The store is only the temp folder; the call must throw NotSupportedException instead
            // of reading ledger data.
            using (DataStoreManager dsm = new DataStoreManager { ApplicationType = DSApplicationType.Busy, DatabaseType = DSDatabaseType.Access, DatabaseStore = Path.GetTempPath() })
                Assert.Throws<NotSupportedException>(() => dsm.AccountLedgerReport("Alpha Stores", null));
        }
    }
}
