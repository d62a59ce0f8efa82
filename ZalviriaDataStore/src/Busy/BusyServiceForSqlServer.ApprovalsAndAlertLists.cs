/*
 * Approves and rejects masters and vouchers, walks account and item group trees, builds
 * service-reminder account lists and reads accounts, account groups and material centers from a
 * SQL Server company database. Most public methods first point the connection string at the
 * database for the current financial year, and the small private readers rely on a caller having
 * done so. The approval methods run several statements on one transaction, add a checklist row
 * last, and end the transaction according to whether every step completed. Group expansion is
 * recursive and keeps its running row list in the instance fields tempAccountCodes and
 * tempItemCodes. ListFilterdAccount and ListAccountToRemind combine item cycles with sales history
 * and hand the due account codes to ListAccount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForSqlServer : SqlServerBase, IDisposable
    {
        #region RejectMaster( EDSApprovalInfo approvalInfo )

        /// <summary>
        /// Updates the master row and then inserts a checklist row, both on the same transaction,
        /// which EndTransaction closes using the completed flag.
        /// </summary>
        public void RejectMaster( EDSApprovalInfo approvalInfo )
        {
            // Becomes true only after the last statement returns; the finally block passes it to
            // EndTransaction, so an exception at any step leaves it false.
            var completed = false;

            SqlCommand command = null;
            SqlTransaction transaction = null;

            try
            {
                // Selects the database of the current financial year before any command is
                // created; the transaction below is opened against this connection string.
                this.SetConnectionString( this.GetDatabase( this.GetFinancialYear( ) ) );

                transaction = base.BeginTransaction( );

                command = base.CreateCommand( QueryHelperForSqlServer.UpdateRejectMasterIntoMater1( ), transaction );

                base.AddInParameter( command, "@rejectionStatus", SqlDbType.VarChar, 1 );
                base.AddInParameter( command, "@masterCode", SqlDbType.Int, approvalInfo.Code );
                base.AddInParameter( command, "@masterType", SqlDbType.TinyInt, approvalInfo.Type );
                base.ExecuteQuery( command );

                command = base.CreateCommand( QueryHelperForSqlServer.InsertApprovalInfoIntoCheckList( ), transaction );

                // Checklist rows take a record kind in @Type (1 in RejectMaster, 2 in both voucher
                // methods) and an action code (11 in both reject methods, 3 in ApproveVoucher),
                // plus user, time, device and remarks from approvalInfo.
                base.AddInParameter( command, "@Type", SqlDbType.SmallInt, 1 );
                base.AddInParameter( command, "@code", SqlDbType.Int, approvalInfo.Code );
                base.AddInParameter( command, "@action", SqlDbType.SmallInt, 11 );
                base.AddInParameter( command, "@userName", SqlDbType.VarChar, approvalInfo.Username );
                base.AddInParameter( command, "@actionTime", SqlDbType.DateTime, approvalInfo.ActionTime );
                base.AddInParameter( command, "@device", SqlDbType.VarChar, approvalInfo.Device );
                base.AddInParameter( command, "@notes", SqlDbType.VarChar, approvalInfo.Remarks );

                base.ExecuteQuery( command );

                completed = true;
            }
            finally
            {
                // Dropped before the transaction is ended; the transactional methods pass false
                // here, while the read methods pass true.
                base.DropCommand( command, false );

                // The outcome of the transaction is decided from completed, so it reflects whether
                // both statements ran.
                base.EndTransaction( transaction, completed, true );
            }
        }

        #endregion

        #region ApproveVoucher( EDSApprovalInfo approvalInfo )

        /// <summary>
        /// Approves a voucher in three stages on one transaction: the Tran1 update, a voucher-type
        /// dependent set of Tran2 updates, and a checklist row.
        /// </summary>
        public void ApproveVoucher( EDSApprovalInfo approvalInfo )
        {
            var completed = false;

            SqlCommand command = null;
            SqlTransaction transaction = null;

            try
            {
                this.SetConnectionString( this.GetDatabase( this.GetFinancialYear( ) ) );

                transaction = base.BeginTransaction( );

                command = base.CreateCommand( QueryHelperForSqlServer.UpdateApproveVoucherIntoTran1( ), transaction );

                base.AddInParameter( command, "@approvalStatus", SqlDbType.VarChar, 1 );
                base.AddInParameter( command, "@voucherType", SqlDbType.TinyInt, approvalInfo.Type );
                base.AddInParameter( command, "@voucherCode", SqlDbType.Int, approvalInfo.Code );

                base.ExecuteQuery( command );
                // Every Tran2 update is the same query with a different pair of record types in
                // @recTypeApproved and @recTypeUnApproved; the voucher type decides which pairs
                // are sent. Types not listed below skip Tran2 and go straight to the checklist
                // insert.
                switch (approvalInfo.Type)
                {
                    // Types 12 and 13 send two pairs, (4, 15) and then (3, 10).
                    case 12:
                    case 13:
                        command = base.CreateCommand( QueryHelperForSqlServer.UpdateApproveVoucherIntoTran2( ), transaction );

                        base.AddInParameter( command, "@recTypeApproved", SqlDbType.Int, 4 );
                        base.AddInParameter( command, "@recTypeUnApproved", SqlDbType.Int, 15 );                   
                        base.AddInParameter( command, "@voucherCode", SqlDbType.Int, approvalInfo.Code );
                        base.AddInParameter( command, "@voucherType", SqlDbType.TinyInt, approvalInfo.Type );

                        base.ExecuteQuery( command );

                        command = base.CreateCommand( QueryHelperForSqlServer.UpdateApproveVoucherIntoTran2( ), transaction );

                        base.AddInParameter( command, "@recTypeApproved", SqlDbType.Int, 3 );
                        base.AddInParameter( command, "@recTypeUnApproved", SqlDbType.Int, 10 );
                        base.AddInParameter( command, "@voucherCode", SqlDbType.Int, approvalInfo.Code );
                        base.AddInParameter( command, "@voucherType", SqlDbType.TinyInt, approvalInfo.Type );

                        base.ExecuteQuery( command );

                        break;
                    // Types 2, 3, 5, 9 and 10 send three pairs, (2, 9), (3, 10) and (1, 8); a type
                    // 5 voucher, for example, runs the Tran2 query three times.
                    case 2:
                    case 3:
                    case 5:
                    case 9:
                    case 10:

                        command = base.CreateCommand( QueryHelperForSqlServer.UpdateApproveVoucherIntoTran2( ), transaction );

                        base.AddInParameter( command, "@recTypeApproved", SqlDbType.Int, 2 );
                        base.AddInParameter( command, "@recTypeUnApproved", SqlDbType.Int, 9 );
                        base.AddInParameter( command, "@voucherCode", SqlDbType.Int, approvalInfo.Code );
                        base.AddInParameter( command, "@voucherType", SqlDbType.TinyInt, approvalInfo.Type );

                        base.ExecuteQuery( command );

                        command = base.CreateCommand( QueryHelperForSqlServer.UpdateApproveVoucherIntoTran2( ), transaction );

                        base.AddInParameter( command, "@recTypeApproved", SqlDbType.Int, 3 );
                        base.AddInParameter( command, "@recTypeUnApproved", SqlDbType.Int, 10 );
                        base.AddInParameter( command, "@voucherCode", SqlDbType.Int, approvalInfo.Code );
                        base.AddInParameter( command, "@voucherType", SqlDbType.TinyInt, approvalInfo.Type );

                        base.ExecuteQuery( command );

                        command = base.CreateCommand( QueryHelperForSqlServer.UpdateApproveVoucherIntoTran2( ), transaction );

                        base.AddInParameter( command, "@recTypeApproved", SqlDbType.Int, 1 );
                        base.AddInParameter( command, "@recTypeUnApproved", SqlDbType.Int, 8 );
                        base.AddInParameter( command, "@voucherCode", SqlDbType.Int, approvalInfo.Code );
                        base.AddInParameter( command, "@voucherType", SqlDbType.TinyInt, approvalInfo.Type );

                        base.ExecuteQuery( command );

                        break;

                    // Types 14 through 19 send only the (1, 8) pair.
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 18:
                    case 19:

                        command = base.CreateCommand( QueryHelperForSqlServer.UpdateApproveVoucherIntoTran2( ), transaction );

                        base.AddInParameter( command, "@recTypeApproved", SqlDbType.Int, 1 );
                        base.AddInParameter( command, "@recTypeUnApproved", SqlDbType.Int, 8 );
                        base.AddInParameter( command, "@voucherCode", SqlDbType.Int, approvalInfo.Code );
                        base.AddInParameter( command, "@voucherType", SqlDbType.TinyInt, approvalInfo.Type );

                        base.ExecuteQuery( command );

                        break;

                }
                // Runs for every voucher type, after whatever Tran2 updates the switch issued.
                command = base.CreateCommand( QueryHelperForSqlServer.InsertApprovalInfoIntoCheckList( ), transaction );

                // Type 2 with action 3 separates this approval entry from the action 11 entries
                // written by the reject methods.
                base.AddInParameter( command, "@type", SqlDbType.SmallInt, 2 );
                base.AddInParameter( command, "@code", SqlDbType.Int, approvalInfo.Code );
                base.AddInParameter( command, "@action", SqlDbType.SmallInt, 3 );
                base.AddInParameter( command, "@userName", SqlDbType.VarChar, approvalInfo.Username );
                base.AddInParameter( command, "@actionTime", SqlDbType.DateTime, approvalInfo.ActionTime );
                base.AddInParameter( command, "@device", SqlDbType.VarChar, approvalInfo.Device );
                base.AddInParameter( command, "@notes", SqlDbType.VarChar, approvalInfo.Remarks );

                base.ExecuteQuery( command );

                completed = true;
            }
            finally
            {
                base.DropCommand( command, false );

                base.EndTransaction( transaction, completed, true );
            }
        }

        #endregion

        #region RejectVoucher( EDSApprovalInfo approvalInfo )

        /// <summary>
        /// Follows the same pattern as RejectMaster for vouchers: one Tran1 update, then a
        /// checklist row with type 2 and action 11, both on one transaction.
        /// </summary>
        public void RejectVoucher( EDSApprovalInfo approvalInfo )
        {
            var completed = false;

            SqlCommand command = null;
            SqlTransaction transaction = null;

            try
            {
                // Each public method selects its database again, so a preceding call that changed
                // the connection string does not carry over.
                this.SetConnectionString( this.GetDatabase( this.GetFinancialYear( ) ) );

                transaction = base.BeginTransaction( );

                command = base.CreateCommand( QueryHelperForSqlServer.UpdateRejectVoucherIntoTran1( ), transaction );

                base.AddInParameter( command, "@rejectionStatus", SqlDbType.TinyInt, 1 );
                base.AddInParameter( command, "@voucherCode", SqlDbType.Int, approvalInfo.Code );
                base.AddInParameter( command, "@voucherType", SqlDbType.TinyInt, approvalInfo.Type );

                base.ExecuteQuery( command );

                command = base.CreateCommand( QueryHelperForSqlServer.InsertApprovalInfoIntoCheckList( ), transaction );

                base.AddInParameter( command, "@type", SqlDbType.SmallInt, 2 );
                base.AddInParameter( command, "@code", SqlDbType.Int, approvalInfo.Code );
                base.AddInParameter( command, "@action", SqlDbType.SmallInt, 11 );
                base.AddInParameter( command, "@userName", SqlDbType.VarChar, approvalInfo.Username );
                base.AddInParameter( command, "@actionTime", SqlDbType.DateTime, approvalInfo.ActionTime );
                base.AddInParameter( command, "@device", SqlDbType.VarChar, approvalInfo.Device );
                base.AddInParameter( command, "@notes", SqlDbType.VarChar, approvalInfo.Remarks );

                base.ExecuteQuery( command );

                completed = true;
            }
            finally
            {
                base.DropCommand( command, false );

                base.EndTransaction( transaction, completed, true );
            }
        }

        #endregion

        #region GetTotalPendingAmount( Int64 accountCode )

        /// <summary>
        /// Sums PendingAmount over every row the pending-amount query returns for one account, with
        /// the current local time as the status date; no rows yield 0. It does not set the
        /// connection string, so it reads whichever database the caller last selected.
        /// </summary>
        private double GetTotalPendingAmount( Int64 accountCode )
        {
            SqlCommand command = null;
            var response = 0D;

            try
            {
                command = base.CreateCommand( QueryHelperForSqlServer.GetPendingAmount( ) );
                base.AddInParameter( command, "@accountCode", SqlDbType.Int, accountCode );
                base.AddInParameter( command, "@statusDate", SqlDbType.DateTime, DateTime.Now );

                using ( var reader = base.ExecuteReader( command ) )
                {
                    while (reader.Read( ))
                    {
                        // Accumulated rather than assigned, so rows of 150.5 and 49.5 give 200.
                        response = response + ( base.GetValue<Double>( reader, "PendingAmount" ) );
                    }
                }
            }
            finally
            {
                base.DropCommand( command, true );
            }

            return response;
        }

        #endregion

        #region GetAccountMasterOptionalFieldName( String fieldName )

        /// <summary>
        /// Looks up the column name stored for an account-master optional field with one scalar
        /// query; the result is whatever ExecuteScalar returns, read from the current connection
        /// string.
        /// </summary>
        private string GetAccountMasterOptionalFieldName( string fieldName )
        {
            SqlCommand command = null;
            string response = string.Empty;

            try
            {
                command = base.CreateCommand( QueryHelperForSqlServer.GetAccountMasterOptionalField( fieldName ) );

                response = base.ExecuteScalar<String>( command );
            }
            finally
            {
                base.DropCommand( command, true );
            }

            return response;
        }

        #endregion

        #region GetItemMasterOptionalFieldName( String fieldName )

        /// <summary>
        /// Item-master counterpart of GetAccountMasterOptionalFieldName; ListAccountToRemind calls
        /// it with "Cycle" and stops early when it returns null or empty.
        /// </summary>
        private string GetItemMasterOptionalFieldName( string fieldName )
        {
            SqlCommand command = null;
            string response = string.Empty;

            try
            {
                command = base.CreateCommand( QueryHelperForSqlServer.GetItemMasterOptionalField( fieldName ) );

                response = base.ExecuteScalar<String>( command );
            }
            finally
            {
                base.DropCommand( command, true );
            }

            return response;
        }

        #endregion

        #region GetAllAccountCode(long groupCode, int count)

        /// <summary>
        /// Expands a group into the codes of all accounts beneath it, following nested groups
        /// recursively: rows of Type 1 are subgroups and rows of Type 2 are accounts. Rows from
        /// every level are appended to the shared field tempAccountCodes, and count is the index in
        /// that list of the next row to examine, so callers pass 0 (the default) to start a fresh
        /// walk.
        /// </summary>
        private IList<Int64> GetAllAccountCode( Int64 groupCode, int count = 0 )
        {
            SqlCommand command = null;
            IList<EDSMasterLite> accountLites = null;
            IList<Int64> accountCodes = null;

            try
            {
                command = base.CreateCommand( QueryHelperForSqlServer.GetAllAccountCode( ) );

                base.AddInParameter( command, "@groupCode", SqlDbType.Int, groupCode );

                // Only the top-level call resets the shared list; recursive calls arrive with
                // count of at least 1 and keep appending to it.
                if ( count == 0 )
                {
                    this.tempAccountCodes = new List<EDSMasterLite>( );
                }

                accountLites = new List<EDSMasterLite>( );

                using ( var reader = base.ExecuteReader( command ) )
                {
                    // From here the local name refers to the shared list, so rows read at this
                    // level land after those of the levels above.
                    accountLites = this.tempAccountCodes;

                    while (reader.Read( ))
                    {
                        var accountLite = new EDSMasterLite( );

                        accountLite.Code = base.GetValue<Int32>( reader, "Code" );
                        accountLite.Type = ( byte )base.GetValue<short>( reader, "Type" );

                        accountLites.Add( accountLite );
                    }

                    // Scans forward from count; at the first subgroup it recurses with that
                    // group's code and the advanced index and stops, leaving the recursive call to
                    // scan the rest, including the rows it appends. Example: group 10 yields [A
                    // type 2, G type 1 code 20]; A moves count to 1, G moves it to 2 and calls
                    // GetAllAccountCode(20, 2), which appends [B type 2], scans index 2 and
                    // returns.
                    while (count <= accountLites.Count - 1)
                    {
                        var accountLite = accountLites[ count ];

                        if ( accountLite.Type == 1 )
                        {
                            count++;
                            this.tempAccountCodes = accountLites;
                            // The recursive call's return value is ignored; its rows reach this
                            // level through the shared list.
                            this.GetAllAccountCode( accountLite.Code, count );
                            break;
                        }
                        else
                        {
                            count++;
                        }
                    }

                    // Built from the whole shared list after all recursion has returned, so the
                    // example above gives the codes of A and B; subgroup rows are left out.
                    accountCodes = accountLites.Where( t => t.Type == 2 ).Select( t => t.Code ).ToList( );
                }
            }
            finally
            {
                base.DropCommand( command, true );
            }

            return accountCodes;
        }

        #endregion

        #region GetAllItemCode(long groupCode, int count)

        /// <summary>
        /// Item counterpart of GetAllAccountCode with the same index-driven recursive walk, using
        /// tempItemCodes as the shared list, Type 5 for subgroups and Type 6 for the codes
        /// returned. count has no default, so callers pass 0 to start a fresh walk.
        /// </summary>
        private IList<Int64> GetAllItemCode( Int64 groupCode, int count )
        {
            SqlCommand command = null;
            IList<EDSMasterLite> itemLites = null;
            IList<Int64> itemCodes = null;

            try
            {
                command = base.CreateCommand( QueryHelperForSqlServer.GetAllAccountCode( ) );

                base.AddInParameter( command, "@groupCode", SqlDbType.Int, groupCode );

                if ( count == 0 )
                {
                    this.tempItemCodes = new List<EDSMasterLite>( );
                }

                itemLites = new List<EDSMasterLite>( );

                using ( var reader = base.ExecuteReader( command ) )
                {
                    itemLites = this.tempItemCodes;

                    while (reader.Read( ))
                    {
                        var accountLite = new EDSMasterLite( );

                        accountLite.Code = base.GetValue<Int32>( reader, "Code" );
                        accountLite.Type = ( byte )base.GetValue<short>( reader, "Type" );

                        itemLites.Add( accountLite );
                    }

                    while (count <= itemLites.Count - 1)
                    {
                        var accountLite = itemLites[ count ];

                        if ( accountLite.Type == 5 )
                        {
                            count++;
                            this.tempItemCodes = itemLites;
                            this.GetAllItemCode( accountLite.Code, count );
                            break;
                        }
                        else
                        {
                            count++;
                        }
                    }

                    // Only Type 6 rows are returned, taken from the list accumulated across all
                    // levels.
                    itemCodes = itemLites.Where( t => t.Type == 6 ).Select( t => t.Code ).ToList( );
                }
            }
            finally
            {
                base.DropCommand( command, true );
            }

            return itemCodes;
        }

        #endregion

        #region ListAccountToRemind( List<Int64> itemsCode )

        /// <summary>
        /// Finds accounts whose service for one of the given items falls due today and returns
        /// their details. Each item's cycle, a day count read from an item-master optional field,
        /// is added to each account's latest sale date of that item, and accounts whose date lands
        /// on today are kept. It returns an empty list when the cycle field is not configured, when
        /// no sales are found or when no account is due.
        /// </summary>
        private IList<EDSAccountLite1> ListAccountToRemind( List<Int64> itemsCode )
        {
            SqlCommand command = null;

            IList<EDSAccountLite1> accountLites = null;

            var itemCycles = new List<EDSServiceReminderTemp>( );

            var lastSells = new List<EDSServiceReminderTemp>( );

            var accountCodes = new List<Int64>( );

            try
            {
                accountLites = new List<EDSAccountLite1>( );

                itemCycles = new List<EDSServiceReminderTemp>( );
                lastSells = new List<EDSServiceReminderTemp>( );

                accountCodes = new List<Int64>( );

                // Unlike the small helpers, this method selects the financial-year database itself
                // before they run.
                this.SetConnectionString( this.GetDatabase( this.GetFinancialYear( ) ) );

                //get all Item which have cycle
                var cycleFieldName = this.GetItemMasterOptionalFieldName( "Cycle" );

                // Without a configured cycle field no item can have a cycle, so nothing further is
                // read.
                if ( string.IsNullOrEmpty( cycleFieldName ) )
                {
                    return accountLites;
                }

                // Both queries here take itemsCode, so items and sales outside that list are not
                // read.
                command = base.CreateCommand( QueryHelperForSqlServer.GetAllItemWithCycle( cycleFieldName, itemsCode ) );

                using ( var reader = base.ExecuteReader( command ) )
                {
                    while (reader.Read( ))
                    {
                        itemCycles.Add( new EDSServiceReminderTemp( )
                        {
                            Name = base.GetValue<String>( reader, "Name" ),
                            ItemCode = base.GetValue<Int32>( reader, "ItemCode" ),
                            Cycle = base.GetValue<String>( reader, "Cycle" ),
                        } );
                    }
                }

                //get all sales of the given items
                command = base.CreateCommand( QueryHelperForSqlServer.ListItemSale( itemsCode ) );

                using ( var reader = base.ExecuteReader( command ) )
                {
                    while (reader.Read( ))
                    {
                        lastSells.Add( new EDSServiceReminderTemp( )
                        {
                            ItemCode = base.GetValue<Int32>( reader, "ItemCode" ),
                            AccountCode = base.GetValue<Int32>( reader, "AccountCode" ),
                            Date = base.GetValue<DateTime>( reader, "Date" ),
                        } );
                    }
                }

                if ( ( lastSells == null ) || ( itemCycles == null ) || ( lastSells.Count <= 0 ) )
                {
                    return accountLites;
                }

                // Today at midnight from the local clock; calculated dates are compared to it for
                // exact equality, so only a due date of exactly today matches, not one already
                // past.
                var now = new DateTime( DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day );

                foreach (var itemCycle in itemCycles)
                {
                    // Sales of this item only; an item without sales gives an empty list and the
                    // loop below does nothing.
                    var froups = lastSells.Where( g => g.ItemCode == itemCycle.ItemCode ).ToList( );

                    if ( froups == null )
                    {
                        continue;
                    }

                    // Collapses the item's sales into one entry per account carrying that
                    // account's latest sale date.
                    var orderByDates = from x in froups
                                       group x by new
                                       {
                                           x.AccountCode
                                       }
                                           into s
                                           select new EDSServiceReminderTemp( )
                                           {
                                               AccountCode = s.Key.AccountCode,
                                               Date = s.Max( x => x.Date )
                                           };

                    foreach (var froup in orderByDates.ToList( ))
                    {
                        var lastDate = froup.Date;

                        // Cycle is parsed with int.Parse, so "30" turns a last sale on 1 March
                        // into a due date of 31 March; a non-numeric or empty Cycle throws
                        // FormatException out of the method.
                        var calculatedDate = lastDate.AddDays( int.Parse( itemCycle.Cycle ) );

                        if ( calculatedDate == now )
                        {
                            // An account due for several items is added once.
                            if ( accountCodes.Contains( froup.AccountCode ) == false )
                            {
                                accountCodes.Add( froup.AccountCode );
                            }
                        }
                    }
                }

                if ( ( accountCodes == null ) || ( accountCodes.Count <= 0 ) )
                {
                    return accountLites;
                }

                // The due codes are joined as, for example, "12,47" and passed to ListAccount
                // without group expansion; only accounts whose MasterNotes value is not the empty
                // string are returned.
                accountLites = ListAccount( false, string.Join( ",", accountCodes ) ).Where( t => t.Notes != string.Empty ).ToList( );
            }
            finally
            {
                base.DropCommand( command, true );
            }

            return accountLites;
        }

        #endregion

        /// <summary>
        /// Checks that the server answers by running the test query against msdb instead of the
        /// company database. It returns true once a reader is obtained; an exception from creating
        /// or running the command propagates instead of producing false. Afterwards the connection
        /// string still names msdb until another method selects its database.
        /// </summary>
        public bool TestDatabaseConnection( )
        {
            SqlCommand command = null;
            var response = false;

            try
            {
                this.SetConnectionString( "msdb" );

                command = base.CreateCommand( QueryHelperForSqlServer.TestConnection( ) );

                using (var reader = base.ExecuteReader( command ))
                {
                    response = true;
                }
            }
            finally
            {
                base.DropCommand( command, true );
            }

            return response;
        }

        /// <summary>
        /// Reads name and code for every row of the material-center query in the financial-year
        /// database; an empty result gives an empty list.
        /// </summary>
        public IList<EDSMaterialCenter> ListMaterialCenter( )
        {
            IList<EDSMaterialCenter> materialCenters = new List<EDSMaterialCenter>( );
            EDSMaterialCenter materialCenter = null;
            SqlCommand command = null;

            try
            {
                this.SetConnectionString( this.GetDatabase( this.GetFinancialYear( ) ) );

                command = base.CreateCommand( QueryHelperForSqlServer.ListMaterialCenter( ) );

                using ( var reader = base.ExecuteReader( command ) )
                {
                    while (reader.Read( ))
                    {
                        materialCenter = new EDSMaterialCenter( );

                        materialCenter.Name = base.GetValue<String>( reader, "Name" );
                        materialCenter.Code = base.GetValue<Int32>( reader, "Code" );

                        materialCenters.Add( materialCenter );
                    }
                }
            }
            finally
            {
                base.DropCommand( command, true );
            }

            return materialCenters;
        }
        /// <summary>
        /// Lists account groups, stamping each with the current company name and turning the
        /// DeactiveMaster flag into "Disabled" when true and "Enabled" otherwise.
        /// </summary>
        public IList<EDSAccountGroup> ListAccountGroup( )
        {
            IList<EDSAccountGroup> accountGroups = new List<EDSAccountGroup>( );
            EDSAccountGroup accountGroup = null;
            SqlCommand command = null;

            try
            {
                this.SetConnectionString( this.GetDatabase( this.GetFinancialYear( ) ) );

                command = base.CreateCommand( QueryHelperForSqlServer.ListAccountGroup( ) );

                using ( var reader = base.ExecuteReader( command ) )
                {
                    while (reader.Read( ))
                    {
                        accountGroup = new EDSAccountGroup( );

                        accountGroup.CompanyName = this.Company.Name;
                        accountGroup.Name = base.GetValue<String>( reader, "Name" );

                        accountGroup.Status = base.GetValue<Boolean>( reader, "DeactiveMaster" ) ? "Disabled" : "Enabled";
                        accountGroup.Code = base.GetValue<Int32>( reader, "Code" );

                        accountGroups.Add( accountGroup );
                    }
                }
            }
            finally
            {
                base.DropCommand( command, true );
            }

            return accountGroups;
        }

        /// <summary>
        /// Overload filtered by a group code; it reads only name and code, so Status is not set on
        /// these entries.
        /// </summary>
        public IList<EDSAccountGroup> ListAccountGroup( long code )
        {
            IList<EDSAccountGroup> accountGroups = new List<EDSAccountGroup>( );
            EDSAccountGroup accountGroup = null;
            SqlCommand command = null;

            try
            {
                this.SetConnectionString( this.GetDatabase( this.GetFinancialYear( ) ) );

                command = base.CreateCommand( QueryHelperForSqlServer.ListAccountGroup( code ) );

                using ( var reader = base.ExecuteReader( command ) )
                {
                    while (reader.Read( ))
                    {
                        accountGroup = new EDSAccountGroup( );

                        accountGroup.CompanyName = this.Company.Name;
                        accountGroup.Name = base.GetValue<String>( reader, "Name" );
                        accountGroup.Code = base.GetValue<Int32>( reader, "Code" );

                        accountGroups.Add( accountGroup );
                    }
                }
            }
            finally
            {
                base.DropCommand( command, true );
            }

            return accountGroups;
        }


        /// <summary>
        /// Lists accounts for a comma-separated codes string after normalizing it. With byGroup
        /// true and anything but "0", each entry is a group code expanded into its account codes;
        /// otherwise the entries are taken as account codes. Each row read also gets the current
        /// company name.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount( bool byGroup, string codes )
        {
            IList<EDSAccountLite1> accountLites = new List<EDSAccountLite1>( );
            EDSAccountLite1 accountLite = null;
            SqlCommand command = null;

            try
            {
                this.SetConnectionString( this.GetDatabase( this.GetFinancialYear( ) ) );

                // A "0" skips group expansion even when byGroup is true and goes through the next
                // branch, which leaves it as "0".
                if ( ( byGroup == true ) && ( codes != "0" ) )
                {
                    var grpCodes = new List<Int64>( );

                    var strCodes = codes.Split( ',' ).ToList( );

                    foreach (var strCode in strCodes)
                    {
                        // Each group starts a fresh walk with count 0. Entries go through
                        // Convert.ToInt64, so an empty entry as in "10,,20" throws; listing a
                        // group together with one of its subgroups repeats that subgroup's
                        // accounts in the joined string.
                        grpCodes.AddRange( this.GetAllAccountCode( Convert.ToInt64( strCode ), 0 ) );
                    }

                    codes = string.Join( ",", grpCodes );
                }
                else if ( !string.IsNullOrEmpty( codes ) )
                {
                    // Round-trips every entry through Int64 so only integers are passed on: " 5,
                    // 7,,9" becomes "5,7,9", empty entries are dropped and a non-numeric entry
                    // throws FormatException. Null or empty codes skip this and are passed on as
                    // they are.
                    codes = string.Join( ",", codes.Split( new[ ] { ',' }, StringSplitOptions.RemoveEmptyEntries ).Select( t => Convert.ToInt64( t ) ) );
                }

                command = base.CreateCommand( QueryHelperForSqlServer.ListAccount( codes ) );

                using ( var reader = base.ExecuteReader( command ) )
                {
                    while (reader.Read( ))
                    {
                        accountLite = new EDSAccountLite1( );

                        accountLite.Name = base.GetValue<String>( reader, "Name" );
                        accountLite.Code = base.GetValue<Int32>( reader, "Code" );
                        accountLite.Email = base.GetValue<String>( reader, "Email" );
                        accountLite.Mobile = base.GetValue<String>( reader, "Mobile" );
                        accountLite.Notes = base.GetValue<String>( reader, "MasterNotes" );
                        accountLite.CompanyName = this.Company.Name;

                        accountLites.Add( accountLite );
                    }
                }
            }
            finally
            {
                base.DropCommand( command, true );
            }

            return accountLites;
        }
        /// <summary>
        /// Picks the items to check and returns what ListAccountToRemind finds for them. "0" means
        /// every code from ListItem; with byGroup each entry is an item group expanded through
        /// GetAllItemCode; otherwise each entry is an item code. A null codes string throws at
        /// Split.
        /// </summary>
        public IList<EDSAccountLite1> ListFilterdAccount( bool byGroup, string codes )
        {
            List<Int64> accountCodes = new List<Int64>( );

            if ( codes == "0" )
            {
                accountCodes = ListItem( ).Select( t => t.Code ).ToList( );
            }
            else
            {
                if ( byGroup == true )
                {
                    var strCodes = codes.Split( ',' ).ToList( );

                    foreach (var strCode in strCodes)
                    {
                        accountCodes.AddRange( this.GetAllItemCode( Convert.ToInt64( strCode ), 0 ) );
                    }
                }
                else
                {
                    // Plain Split keeps empty entries, so "3,,4" throws FormatException instead of
                    // skipping the gap.
                    accountCodes = codes.Split( ',' ).ToList( ).ConvertAll( Convert.ToInt64 );
                }
            }

            return this.ListAccountToRemind( accountCodes );
        }
        /// <summary>
        /// Lists every account the unfiltered query returns; unlike the filtered overload it also
        /// fills Status from DeactiveMaster and ParentGroup from ParentGrp.
        /// </summary>
        public IList<EDSAccountLite1> ListAccount( )
        {
            IList<EDSAccountLite1> accountLites = new List<EDSAccountLite1>( );
            SqlCommand command = null;

            try
            {
                this.SetConnectionString( this.GetDatabase( this.GetFinancialYear( ) ) );

                EDSAccountLite1 accountLite = null;

                command = base.CreateCommand( QueryHelperForSqlServer.ListAccount( ) );

                using ( var reader = base.ExecuteReader( command ) )
                {
                    while (reader.Read( ))
                    {
                        accountLite = new EDSAccountLite1( );

                        accountLite.Name = base.GetValue<String>( reader, "Name" );
                        accountLite.Status = base.GetValue<Boolean>( reader, "DeactiveMaster" ) ? "Disabled" : "Enabled";
                        accountLite.Code = base.GetValue<Int32>( reader, "Code" );
                        accountLite.ParentGroup = base.GetValue<Int32>( reader, "ParentGrp" );
                        accountLite.Mobile = base.GetValue<String>( reader, "Mobile" );
                        accountLite.Email = base.GetValue<String>( reader, "Email" );
                        accountLite.Notes = base.GetValue<String>( reader, "MasterNotes" );
                        accountLite.CompanyName = this.Company.Name;

                        accountLites.Add( accountLite );
                    }
                }
            }
            finally
            {
                base.DropCommand( command, true );
            }

            return accountLites;
        }
    }
}
