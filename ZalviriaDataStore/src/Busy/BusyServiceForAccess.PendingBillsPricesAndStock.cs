/*
 * Part of a class that reads from and refreshes an Access database over OLE DB. PendingBills,
 * GetItemPrice, ListPendingParameter and UpdateClosingBalance first point the connection at the
 * current financial year's database. They then build a command from QueryHelperForAccess, run it,
 * and release the command in a finally block. The readers map rows onto entity objects, while
 * UpdateClosingBalance rebuilds three closing-balance tables as delete-then-insert pairs.
 * GetItemStock does no query of its own and combines two closing-stock lookups.
 */
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {

        /// <summary>
        /// Returns one EDSBill per row of the pending-bills query for the account. With no matching
        /// rows it returns an empty list, because the list is created before reading starts.
        /// </summary>
        public IList<EDSBill> PendingBills(long accountCode)
        {
            OleDbCommand cmd = null;
            IList<EDSBill> list = null;

            try
            {
                this.SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = base.CreateCommand(QueryHelperForAccess.PendingBills());
                // The long account code is bound as a 32-bit OleDbType.Integer parameter.
                base.AddInParameter(cmd, "@accountCode", OleDbType.Integer, accountCode);

                using (OleDbDataReader reader = base.ExecuteReader(cmd))
                {
                    list = new List<EDSBill>();
                    while (reader.Read())
                    {
                        EDSBill item = new EDSBill();

                        item.Date = base.GetValue<DateTime>(reader, "Date");
                        item.ReferenceCode = base.GetValue<int>(reader, "RefCode");
                        item.Type = base.GetValue<short>(reader, "Type");
                        // TypeName is derived from the numeric Type just read rather than from a
                        // column.
                        item.TypeName = BusyUtility.GetVoucherName(item.Type, true);
                        item.Number = base.GetValue<string>(reader, "Number");
                        item.TotalAmount = base.GetValue<double>(reader, "TotalAmount");
                        item.PendingAmount = base.GetValue<double>(reader, "PendingAmount");
                        item.DueDate = base.GetValue<DateTime>(reader, "DueDate");
                        item.ReferenceNumber = base.GetValue<string>(reader, "RefNo");
                        item.ContactNumber = base.GetValue<string>(reader, "ContactNumber");
                        list.Add(item);
                    }
                }
            }
            finally
            {
                // This runs even when SetConnectionString or CreateCommand threw, in which case
                // cmd is still null.
                base.DropCommand(cmd, true);
            }

            return list;
        }

        /// <summary>
        /// The party, item and type values go into the query text itself, not into parameters.
        /// Price is stored in D2, MRP in D7, and the row date in Date.
        /// </summary>
        public EDSCompanyOtherConfigurations GetItemPrice(long partyCode, long itemCode, byte type)
        {
            OleDbCommand cmd = null;
            EDSCompanyOtherConfigurations ret = null;

            try
            {
                this.SetConnectionString(GetDatabase(GetFinancialYear()));
                cmd = base.CreateCommand(QueryHelperForAccess.GetLastSalePurcItemPrice(partyCode, itemCode, type));

                using (OleDbDataReader reader = base.ExecuteReader(cmd))
                {
                    // Each row replaces ret, so with several rows only the last one read is
                    // returned. With no rows, ret stays null.
                    while (reader.Read())
                    {
                        ret = new EDSCompanyOtherConfigurations();
                        ret.D2 = base.GetValue<double>(reader, "Price");
                        ret.D7 = base.GetValue<double>(reader, "MRP");
                        ret.Date = GetValue<DateTime>(reader, "Date");
                    }
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }

            return ret;
        }

        /// <summary>
        /// Main-unit closing stock goes into D1 and alternate-unit stock into D2. Each lookup reads
        /// DateTime.Now separately, so the two cut-off times can differ slightly.
        /// </summary>
        public EDSMasterConfigurations GetItemStock(long godownCode, long itemCode)
        {
            EDSMasterConfigurations ret = new EDSMasterConfigurations()
            {
                D1 = GetItemClosingStockMain(godownCode, itemCode, DateTime.Now),
                D2 = GetItemClosingStockAlt(godownCode, itemCode, DateTime.Now)
            };
            return ret;
        }

        /// <summary>
        /// Fills the header fields from Company and master-name lookups before the stock query
        /// runs. The entity therefore carries names and inputs even when the query returns no rows.
        /// </summary>
        public EDSPendingParameter ListPendingParameter(long godownCode, long itemCode, DateTime date, string param1, string param2, string param3)
        {
            EDSPendingParameter entity = null;
            OleDbCommand cmd = null;

            try
            {

                this.SetConnectionString(GetDatabase(GetFinancialYear()));
                
                entity = new EDSPendingParameter();
                entity.CompanyName = this.Company.Name;
                entity.CompanyPrintName = this.Company.Print;
                entity.GodownCode = godownCode;
                entity.GodownName = this.GetMasterName((byte)MasterType.Godown, godownCode, true);
                entity.ItemCode = itemCode;
                entity.ItemName = this.GetMasterName((byte)MasterType.Item, itemCode, true);
                entity.Parameter1 = param1;
                entity.Parameter2 = param2;
                entity.Parameter3 = param3;
                entity.Date = date;

                // The query text varies with param1 to param3, while godown, item and date are
                // bound as parameters.
                cmd = base.CreateCommand(QueryHelperForAccess.ListPendingParameter(param1, param2, param3));
                // OLE DB binds these by position, so the three parameters must be added in the
                // order their placeholders appear in the query text.
                base.AddInParameter(cmd, "@GodownCode", OleDbType.Integer, godownCode);
                base.AddInParameter(cmd, "@ItemCode", OleDbType.Integer, itemCode);
                base.AddInParameter(cmd, "@date", OleDbType.DBDate, date);

                using (OleDbDataReader reader = base.ExecuteReader(cmd))
                {
                    IList<EDSParameterStock> list = new List<EDSParameterStock>();

                    while (reader.Read())
                    {
                        EDSParameterStock item = new EDSParameterStock();
                        item.Parameter1 = base.GetValue<string>(reader, "Parameter1");
                        item.Parameter2 = base.GetValue<string>(reader, "Parameter2");
                        item.Parameter3 = base.GetValue<string>(reader, "Parameter3");
                        item.Quantity = base.GetValue<double>(reader, "Quantity");
                        item.AltQuantity = base.GetValue<double>(reader, "AltQuantity");
                        item.Price = base.GetValue<double>(reader, "Price");
                        item.MRP = base.GetValue<double>(reader, "MRP");
                        list.Add(item);
                    }

                    // Stocks is set after the loop, so it is an empty list when no rows match.
                    entity.Stocks = list;
                }
            }
            finally
            {
                base.DropCommand(cmd, true);
            }


            return entity;
        }


        /// <summary>
        /// Upgrades the database before the tables are touched. It then empties and refills the
        /// account, item and item MC-wise closing-balance tables in that order. An exception stops
        /// the sequence at that step, and tables later in the order keep their previous rows.
        /// </summary>
        public void UpdateClosingBalance()
        {
            OleDbCommand cmd = null;

            try
            {
                short fYear = this.GetFinancialYear();
                this.SetConnectionString(GetDatabase(fYear));
                this.UpgradeDatabase();


                // Each delete runs before its matching insert, so the table ends up holding only
                // the freshly computed rows.
                cmd = base.CreateCommand(QueryHelperForAccess.DeleteFromAccountClosingBalance());
                base.ExecuteQuery(cmd);

                cmd = base.CreateCommand(QueryHelperForAccess.InsertIntoAccountClosingBalance());
                // Each insert stamps its own DateTime.Now, so the three tables' lastUpdationDate
                // values may differ by the time between steps.
                base.AddInParameter(cmd, "@lastUpdationDate", OleDbType.Date, DateTime.Now);
                base.ExecuteQuery(cmd);

                cmd = base.CreateCommand(QueryHelperForAccess.DeleteFromItemClosingBalance());
                base.ExecuteQuery(cmd);

                cmd = base.CreateCommand(QueryHelperForAccess.InsertIntoItemClosingBalance());
                base.AddInParameter(cmd, "@lastUpdationDate", OleDbType.Date, DateTime.Now);
                base.ExecuteQuery(cmd);

                cmd = base.CreateCommand(QueryHelperForAccess.DeleteFromItemClosingBalanceMCWise());
                base.ExecuteQuery(cmd);

                cmd = base.CreateCommand(QueryHelperForAccess.InsertIntoItemClosingBalanceMCWise());
                base.AddInParameter(cmd, "@lastUpdationDate", OleDbType.Date, DateTime.Now);
                base.ExecuteQuery(cmd);
            }
            finally
            {
                base.DropCommand(cmd, false);
            }
        }
    }
}
