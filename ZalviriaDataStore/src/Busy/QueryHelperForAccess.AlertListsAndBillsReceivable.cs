/*
 * Builds Microsoft Access SQL text as strings for master lists, contact lookups, ledger alerts and
 * overdue bill reports. Each query method creates its own StringBuilder, appends the clauses and
 * returns the text, so the methods share no state and can be called in any order. Some queries use
 * named parameters such as @date, @accountCode, @startDate, @endDate and @statusDate, which the
 * caller must bind. Others write enum values, codes and caller-supplied text straight into the
 * SQL. The bills receivable queries nest several queries: a bill selection, a per-RefCode pending
 * sum, and a join that keeps overdue unpaid bills, all wrapped in an outer select.
 */
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    #region SQL for MS Access

    internal partial class QueryHelperForAccess
    {
        public static String SaleOrders()
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT");
            queryBuilder.Append("       SUM(PendingAmount) AS [TotalPendingAmount] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("(SELECT");
            // Each row contributes VALUE1 times VALUE3, so rows with VALUE1 10 and -4, both with
            // VALUE3 5, give 50 - 20 = 30 for their group.
            queryBuilder.Append("       SUM(T3.[VALUE1] * T3.[VALUE3]) AS [PendingAmount] ");
            queryBuilder.Append("FROM");
            // Access requires each extra join to be nested in parentheses, so the two INNER JOINs
            // are grouped as ((T3 JOIN Tr3) JOIN M1).
            queryBuilder.Append(" (( ");
            queryBuilder.Append("       [Tran3] T3 ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [Tran3] Tr3 ");
            queryBuilder.Append("       ON Tr3.[RefCode]=T3.[RefCode] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("       [MASTER1] M1 ");
            queryBuilder.Append("       ON M1.[CODE]=T3.[MasterCode2] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       Tr3.[Method] = 1 AND ");
            // The voucher type is the VoucherType.SaleOrder enum value cast to Byte and written as
            // a number. The second branch also admits rows with vchtype 1 and vchcode -1200.
            queryBuilder.AppendFormat(" (Tr3.[VCHTYPE]={0} or (Tr3.vchtype=1 and Tr3.vchcode=-1200)) AND ", (Byte)VoucherType.SaleOrder);
            queryBuilder.Append("      Tr3.[Date] <= DATEVALUE(@date) AND ");
            queryBuilder.Append("      Tr3.[RECTYPE] = 4 AND ");
            queryBuilder.Append("      T3.[Date] <= DATEVALUE(@date)  ");
            queryBuilder.Append("GROUP BY");
            queryBuilder.Append("       M1.[Name],T3.[MasterCode2] ");
            // The HAVING test works on quantities, not weighted values. Rows with VALUE1 10 and
            // -10 and VALUE3 5 and 3 net to zero, so the group is dropped even though its weighted
            // total, 50 - 30 = 20, is not zero.
            queryBuilder.Append("HAVING");
            queryBuilder.Append("       SUM(T3.VALUE1)<>0 )D");

            return queryBuilder.ToString();
        }

        #region Master

        #region Account Group

        public static String GetAllMasterCode()
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("        [Code], ");
            queryBuilder.Append("        [MasterType] as [Type],");
            queryBuilder.Append("        [ParentGrp] as [Group] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Master1] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       [ParentGrp] = @groupCode");

            return queryBuilder.ToString();
        }

        public static String IsMasterDeActivated()
        {
            // Note: Use for Account , Item & Account group.

            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT");
            queryBuilder.Append("       [DeactiveMaster] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Master1] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       [MasterType] = @type AND ");
            queryBuilder.Append("       [Code] = @code ");

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Selects Value1 as Amount from each Tran2 row whose MasterCode1 equals accCode. The
        /// number is written into the text, so the query needs no parameters. It returns one row
        /// per matching Tran2 row, not a total.
        /// </summary>
        public static String AmountOnly(Int64 accCode)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT");
            queryBuilder.Append("       [Value1] as [Amount] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Tran2]  ");
            queryBuilder.Append("WHERE");
            queryBuilder.AppendFormat("    [MasterCode1] IN ({0}) ", accCode);

            return queryBuilder.ToString();
        }

        public static String GetMasterPrintName()
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT");
            queryBuilder.Append("       [PrintName] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Master1] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       [MasterType] = @type AND ");
            queryBuilder.Append("       [Code] = @code ");

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Returns every account group, including deactivated ones with their DeactiveMaster flag,
        /// sorted by name.
        /// </summary>
        public static String ListAccountGroup()
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       [Name], ");
            queryBuilder.Append("       [DeactiveMaster], ");
            queryBuilder.Append("       [Code] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Master1] ");
            queryBuilder.Append("WHERE");
            queryBuilder.AppendFormat(" [Mastertype] = {0} ", (Byte)MasterType.AccountGroup);
            queryBuilder.Append(" ORDER BY NAME ");

            return queryBuilder.ToString();
        }

        #endregion

        #region Material Centre

        /// <summary>
        /// Unlike the other list queries here, this one drops deactivated material centres and has
        /// no ORDER BY, so the row order is left to the database.
        /// </summary>
        public static String ListMaterialCenter()
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       [Name], ");
            queryBuilder.Append("       [Code] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Master1] ");
            queryBuilder.Append("WHERE");
            queryBuilder.AppendFormat(" [Mastertype] = {0} ", (Byte)MasterType.MaterialCentre);
            queryBuilder.Append("       AND [DeactiveMaster] = 0  ");

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Returns account groups whose ParentGrp equals code, which means direct children only.
        /// The code is formatted into the text as a number.
        /// </summary>
        public static String ListAccountGroup(Int64 code)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       [Name], ");
            queryBuilder.Append("       [DeactiveMaster], ");
            queryBuilder.Append("       [Code] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Master1] ");
            queryBuilder.Append("WHERE");
            queryBuilder.AppendFormat(" [Mastertype] = {0} ", (Byte)MasterType.AccountGroup);
            queryBuilder.AppendFormat(" AND [ParentGrp] = {0} ", code);
            queryBuilder.Append(" ORDER BY NAME ");

            return queryBuilder.ToString();
        }

        #endregion

        #region Account

        /// <summary>
        /// Returns accounts with their notes and contact fields. codes is a comma list, and the
        /// single value "0" means no code filter. Otherwise each entry is parsed with Int64.Parse,
        /// so a non-numeric entry throws FormatException before any SQL is built. Empty entries are
        /// dropped, so "12,,7" becomes IN (12,7). Because the parsed numbers are joined back
        /// together, only formatted integers reach the IN list.
        /// </summary>
        public static String ListAccount(String codes)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       M1.[Name], ");
            queryBuilder.Append("       M1.[DeactiveMaster], ");
            queryBuilder.Append("       M1.[Code], ");
            queryBuilder.Append("       M1.[MasterNotes], ");
            queryBuilder.Append("       M.[Email], ");
            queryBuilder.Append("       M.[Mobile] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append(" ( ");
            queryBuilder.Append("       [Master1] M1 ");
            // The LEFT JOIN keeps accounts with no MasterAddressInfo row, giving them Null Email
            // and Mobile. An account with several address rows appears once per row.
            queryBuilder.Append("Left JOIN");
            queryBuilder.Append("       [MasterAddressInfo] M ");
            queryBuilder.Append("       ON M.[MasterCode] = M1.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("WHERE");
            queryBuilder.AppendFormat(" M1.[Mastertype] = {0} ", (Byte)MasterType.Account);

            if (codes != "0")
            {
                IEnumerable<Int64> accountCodes = codes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(c => Int64.Parse(c));
                queryBuilder.AppendFormat("   AND M1.[Code] IN ({0}) ", String.Join<Int64>(",", accountCodes));
            }

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Returns every account, deactivated ones included, with its parent group in place of
        /// notes and no code filter. The join works as in ListAccount(String).
        /// </summary>
        public static String ListAccount()
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       M1.[Name], ");
            queryBuilder.Append("       M1.[DeactiveMaster], ");
            queryBuilder.Append("       M1.[Code], ");
            queryBuilder.Append("       M1.[ParentGrp], ");
            queryBuilder.Append("       M.[Email], ");
            queryBuilder.Append("       M.[Mobile] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append(" ( ");
            queryBuilder.Append("       [Master1] M1 ");
            queryBuilder.Append("Left JOIN");
            queryBuilder.Append("       [MasterAddressInfo] M ");
            queryBuilder.Append("       ON M.[MasterCode] = M1.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("WHERE");
            queryBuilder.AppendFormat(" M1.[Mastertype] = {0} ", (Byte)MasterType.Account);
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Builds an inner query of active accounts under the given parent groups, with a composed
        /// address and the ten OF fields. It then wraps that query as A so the caller's filter text
        /// can refer to output columns such as A.[Address] or A.[OF3]. Both filters are pasted in
        /// as given. For example, filterQueryOnField "A.[Name] LIKE 'R*'", relationOperator "OR"
        /// and optional filter "A.[OF2] = 'X'" yield WHERE A.[Name] LIKE 'R*' OR A.[OF2] = 'X'.
        /// </summary>
        public static String ListAccount(List<Int64> codes, String filterQueryOnField, String relationOperator, String filterQueryOnOptionalField)
        {
            StringBuilder innerQueryBuilder = new StringBuilder();

            innerQueryBuilder.Append("SELECT ");
            innerQueryBuilder.Append("       M1.[Name], ");
            innerQueryBuilder.Append("       M1.[DeactiveMaster], ");
            innerQueryBuilder.Append("       M1.[Code], ");
            innerQueryBuilder.Append("       M1.[ParentGrp], ");
            innerQueryBuilder.Append("       ( ");
            // In Access, '+' propagates Null, so a Null in Address1, Address2 or Address3 makes
            // the whole Address Null. Only the city, state and country names are guarded by
            // IIF(ISNULL(...), '', ...). An account with no address row also gets a Null Address.
            innerQueryBuilder.Append("       Ma.[Address1] + ' ' +  Ma.[Address2] + ' ' + Ma.[Address3] + ' ' +");
            innerQueryBuilder.Append("        IIF(ISNULL(MC.[Name]),'', MC.[Name]) + ' '+");
            innerQueryBuilder.Append("        IIF(ISNULL(MS.[Name]),'', MS.[Name]) + ' '+");
            innerQueryBuilder.Append("        IIF(ISNULL(MCo.[Name]),'', MCo.[Name]) ");
            innerQueryBuilder.Append("       ) as [Address], ");
            innerQueryBuilder.Append("       Ma.[Email], ");
            innerQueryBuilder.Append("       Ma.[Mobile], ");
            innerQueryBuilder.Append("       Ma.[OF1], ");
            innerQueryBuilder.Append("       Ma.[OF2], ");
            innerQueryBuilder.Append("       Ma.[OF3], ");
            innerQueryBuilder.Append("       Ma.[OF4], ");
            innerQueryBuilder.Append("       Ma.[OF5], ");
            innerQueryBuilder.Append("       Ma.[OF6], ");
            innerQueryBuilder.Append("       Ma.[OF7], ");
            innerQueryBuilder.Append("       Ma.[OF8], ");
            innerQueryBuilder.Append("       Ma.[OF9], ");
            innerQueryBuilder.Append("       Ma.[OF10] ");
            innerQueryBuilder.Append("FROM");
            // The three nested parentheses let Access apply the RIGHT JOIN and the three LEFT
            // JOINs in sequence. The RIGHT JOIN keeps every Master1 row, even without address
            // info. The city, state and country names come from Master1 itself under the aliases
            // MC, MS and MCo, matched on the address row's long code columns.
            innerQueryBuilder.Append("  ((( ");
            innerQueryBuilder.Append("       [MasterAddressInfo] Ma ");
            innerQueryBuilder.Append("RIGHT JOIN");
            innerQueryBuilder.Append("       [Master1] M1 ");
            innerQueryBuilder.Append("       ON Ma.[MasterCode] = M1.[Code] ");
            innerQueryBuilder.Append(" ) ");
            innerQueryBuilder.Append("LEFT JOIN");
            innerQueryBuilder.AppendFormat(" [Master1] MC ");
            innerQueryBuilder.Append("       ON Ma.[CityCodeLong] = MC.[Code] ");
            innerQueryBuilder.Append(" ) ");
            innerQueryBuilder.Append("LEFT JOIN");
            innerQueryBuilder.AppendFormat(" [Master1] MS ");
            innerQueryBuilder.Append("       ON Ma.[StateCodeLong] = MS.[Code] ");
            innerQueryBuilder.Append(" ) ");
            innerQueryBuilder.Append("LEFT JOIN");
            innerQueryBuilder.AppendFormat(" [Master1] MCo ");
            innerQueryBuilder.Append("       ON Ma.[CountryCodeLong] = MCo.[Code] ");
            innerQueryBuilder.Append("WHERE");
            innerQueryBuilder.AppendFormat(" M1.[Mastertype] = {0} ", (Byte)MasterType.Account);
            innerQueryBuilder.Append("         AND M1.[DeactiveMaster] = 0 ");
            // codes holds parent group codes, not account codes. String.Join writes them as a
            // comma list such as IN (3,8).
            innerQueryBuilder.AppendFormat("   AND M1.[ParentGrp] IN ({0}) ", String.Join<Int64>(",", codes));

            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append("SELECT");
            queryBuilder.Append("       A.* ");
            queryBuilder.Append("FROM");
            queryBuilder.AppendFormat(" ({0}) A ", innerQueryBuilder);
            // A blank or whitespace-only filter adds no WHERE, so with both filters blank the
            // outer query returns the inner rows unchanged.
            if (!String.IsNullOrWhiteSpace(filterQueryOnField))
            {
                queryBuilder.AppendFormat("   WHERE {0} ", filterQueryOnField);
            }
            if (!String.IsNullOrWhiteSpace(filterQueryOnOptionalField))
            {
                // relationOperator is used only when both filters are present. When only the
                // optional filter is given, it starts the WHERE clause itself and the operator is
                // ignored.
                if (String.IsNullOrWhiteSpace(filterQueryOnField))
                {
                    queryBuilder.AppendFormat(" WHERE {0} ", filterQueryOnOptionalField);
                }
                else
                {
                    queryBuilder.AppendFormat("  {0} {1} ", relationOperator, filterQueryOnOptionalField);
                }
            }

            return queryBuilder.ToString();
        }

        #endregion

        #region Item

        /// <summary>
        /// Returns every item, deactivated ones included, ordered by name.
        /// </summary>
        public static String ListItems()
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       [Name], ");
            queryBuilder.Append("       [DeactiveMaster], ");
            queryBuilder.Append("       [Code] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Master1] ");
            queryBuilder.Append("WHERE");
            queryBuilder.AppendFormat(" [Mastertype] = {0}  ", (Byte)MasterType.Item);
            queryBuilder.Append(" ORDER BY NAME ");

            return queryBuilder.ToString();
        }

        #endregion

        #region Item Group

        /// <summary>
        /// Returns every item group, including deactivated ones, ordered by name.
        /// </summary>
        public static String ListItemGroups()
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       [Name], ");
            queryBuilder.Append("       [DeactiveMaster], ");
            queryBuilder.Append("       [Code] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Master1] ");
            queryBuilder.Append("WHERE");
            queryBuilder.AppendFormat(" [Mastertype] = {0}  ", (Byte)MasterType.ItemGroup);
            queryBuilder.Append(" ORDER BY NAME ");

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Returns the direct child item groups of code, mirroring ListAccountGroup(Int64) for item
        /// groups.
        /// </summary>
        public static String ListItemGroup(Int64 code)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       [Name], ");
            queryBuilder.Append("       [DeactiveMaster], ");
            queryBuilder.Append("       [Code] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [Master1] ");
            queryBuilder.Append("WHERE");
            queryBuilder.AppendFormat(" [Mastertype] = {0} ", (Byte)MasterType.ItemGroup);
            queryBuilder.AppendFormat(" AND [ParentGrp] = {0} ", code);
            queryBuilder.Append(" ORDER BY NAME ");

            return queryBuilder.ToString();
        }

        #endregion

        #region Common

        /// <summary>
        /// Returns email, mobile and name for every active Master1 row of any MasterType, because
        /// no type filter is applied. Masters without an address row return Null contact fields.
        /// </summary>
        public static String GetAccountMail()
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       M.[Email], ");
            queryBuilder.Append("       M.[Mobile], ");
            queryBuilder.Append("       M1.[Name] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append(" ( ");
            queryBuilder.Append("       [Master1] M1 ");
            queryBuilder.Append("Left JOIN");
            queryBuilder.Append("       [MasterAddressInfo] M ");
            queryBuilder.Append("       ON M.[MasterCode] = M1.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("  M1.[DeactiveMaster] = 0  ");

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Maps a field name to one of the labels 'OF1' to 'OF10'. The CONFIG row with RECTYPE 2
        /// and TYPE 2 holds names in columns C1 to C10. Access Switch returns the label paired with
        /// the first column equal to fieldName, so a name stored in C3 yields 'OF3'. These labels
        /// match the OF1 to OF10 columns that ListAccount(List&lt;Int64&gt;, ...) reads. When no
        /// column matches, Switch returns Null.
        /// </summary>
        public static String GetAccountMasterOptionalFieldName(String fieldName)
        {
            StringBuilder queryBuilder = new StringBuilder();
            // Doubling single quotes keeps a name such as Mother's Day inside its '...' literal. A
            // null name stays null, and AppendFormat writes it as empty text, so each column is
            // then compared to ''.
            fieldName = fieldName == null ? null : fieldName.Replace("'", "''");

            queryBuilder.Append("SELECT  Switch( ");
            queryBuilder.AppendFormat(" C1  = '{0}' , 'OF1', ", fieldName);
            queryBuilder.AppendFormat(" C2  = '{0}' , 'OF2', ", fieldName);
            queryBuilder.AppendFormat(" C3 = '{0}' , 'OF3' ,", fieldName);
            queryBuilder.AppendFormat(" C4   = '{0}' , 'OF4', ", fieldName);
            queryBuilder.AppendFormat(" C5   = '{0}' , 'OF5' , ", fieldName);
            queryBuilder.AppendFormat(" C6  = '{0}' , 'OF6' , ", fieldName);
            queryBuilder.AppendFormat(" C7  = '{0}' , 'OF7' , ", fieldName);
            queryBuilder.AppendFormat(" C8  = '{0}' , 'OF8' , ", fieldName);
            queryBuilder.AppendFormat(" C9 = '{0}' , 'OF9' , ", fieldName);
            queryBuilder.AppendFormat(" C10 = '{0}' , 'OF10' ", fieldName);
            // AppendFormat with no arguments acts like Append here because the text contains no
            // braces.
            queryBuilder.AppendFormat(" )  AS FieldName   ");

            queryBuilder.Append("FROM");
            queryBuilder.Append("    [CONFIG]  ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append(" [RECTYPE] = 2 AND [TYPE] = 2 ");

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Performs the same name-to-label lookup as GetAccountMasterOptionalFieldName, but reads
        /// the CONFIG row with TYPE 6 instead of TYPE 2. C1 to C10 are checked in order and the
        /// first match wins, so a name stored in two columns resolves to the lower one.
        /// </summary>
        public static String GetItemMasterOptionalFieldName(String fieldName)
        {
            StringBuilder queryBuilder = new StringBuilder();
            fieldName = fieldName == null ? null : fieldName.Replace("'", "''");

            queryBuilder.Append("SELECT  Switch( ");
            queryBuilder.AppendFormat(" C1  = '{0}' , 'OF1', ", fieldName);
            queryBuilder.AppendFormat(" C2  = '{0}' , 'OF2', ", fieldName);
            queryBuilder.AppendFormat(" C3 = '{0}' , 'OF3' ,", fieldName);
            queryBuilder.AppendFormat(" C4   = '{0}' , 'OF4', ", fieldName);
            queryBuilder.AppendFormat(" C5   = '{0}' , 'OF5' , ", fieldName);
            queryBuilder.AppendFormat(" C6  = '{0}' , 'OF6' , ", fieldName);
            queryBuilder.AppendFormat(" C7  = '{0}' , 'OF7' , ", fieldName);
            queryBuilder.AppendFormat(" C8  = '{0}' , 'OF8' , ", fieldName);
            queryBuilder.AppendFormat(" C9 = '{0}' , 'OF9' , ", fieldName);
            queryBuilder.AppendFormat(" C10 = '{0}' , 'OF10' ", fieldName);
            queryBuilder.AppendFormat(" )  AS FieldName   ");

            queryBuilder.Append("FROM");
            queryBuilder.Append("    [CONFIG]  ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append(" [RECTYPE] = 2 AND [TYPE] = 6 ");
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Returns each listed item with the value of one MasterAddressInfo column, such as an OF1
        /// to OF10 label returned by GetItemMasterOptionalFieldName, exposed as Cycle. The INNER
        /// JOIN drops items without an address row. The last condition drops rows whose field is
        /// empty, and a Null field also fails &lt;&gt; '', so it is dropped too.
        /// </summary>
        public static String GetAllItemWithCycle(String optinalFieldName, List<Int64> itemCodes)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       M1.[Code] AS [ItemCode], ");
            queryBuilder.Append("       M1.[Name], ");
            // The column name passes through BracketName before it is placed inside [...], and it
            // is checked again for the WHERE clause.
            queryBuilder.AppendFormat(" MA.[{0}] AS [Cycle]", BracketName(optinalFieldName));
            queryBuilder.Append("FROM");
            queryBuilder.Append("  [Master1] M1 ");
            queryBuilder.Append("INNER JOIN");
            queryBuilder.Append("    [MasterAddressInfo] MA ON ");
            queryBuilder.Append(" M1.[Code] = MA.[MasterCode]");
            queryBuilder.Append("WHERE");
            queryBuilder.AppendFormat("      M1.[MasterType] = {0} AND M1.[Code] IN ({1}) ", (Byte)MasterType.Item, String.Join<Int64>(",", itemCodes));
            queryBuilder.AppendFormat("  AND MA.[{0}] <> '' ", BracketName(optinalFieldName));
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Guards a name that will sit between [ and ]. A ']' inside it would end the identifier
        /// early, so such names throw ArgumentException. Any other value, including null, is
        /// returned unchanged, and no brackets are added here.
        /// </summary>
        private static String BracketName(String name)
        {
            if (name != null && name.IndexOf(']') >= 0)
            {
                throw new ArgumentException("Invalid field name.", "name");
            }
            return name;
        }

        #endregion

        /// <summary>
        /// Returns Tran2 rows with VchType 9 and IsReturnQty 0 for the given items, newest first,
        /// exposing MasterCode1 as ItemCode and CM1 as AccountCode. An item appears once per
        /// matching row, so its first row carries its latest date.
        /// </summary>
        public static String ListItemSale(List<Int64> itemCodes)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT   ");
            queryBuilder.Append("       [Date], ");
            queryBuilder.Append("       [MasterCode1] As [ItemCode], ");
            queryBuilder.Append("       [CM1] AS [AccountCode] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("  [Tran2] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("            [VchType] = 9 ");
            queryBuilder.Append("       AND  [IsReturnQty] = 0 ");
            queryBuilder.AppendFormat(" AND  [MasterCode1] IN ({0}) ", String.Join<Int64>(",", itemCodes));
            queryBuilder.Append("   ORDER BY [DATE] DESC");
            return queryBuilder.ToString();
        }

        /// <summary>
        /// Returns contact rows for active masters in codes that have an email or a mobile. The OR
        /// lets through a row that has only one of the two, and a Null in one does not block the
        /// other. The Birthday and Anniversary columns are added only when their field names are
        /// non-blank, so the result has four to six columns.
        /// </summary>
        public static String ListContact(List<Int64> codes, String birthayField, String anniversaryField)
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT ");
            queryBuilder.Append("       Ma.[Email], ");
            queryBuilder.Append("       Ma.[Mobile], ");
            queryBuilder.Append("       ( ");
            // LTRIM strips the leading separator left by an empty Address1: with Address1 '' and
            // Address2 'Main Road', the text starts ' Main Road' and is trimmed. Trailing spaces
            // from empty city, state or country names remain. As with '+' elsewhere, a Null in
            // Address1 to Address3 makes the whole Address Null.
            queryBuilder.Append("       LTRIM(Ma.[Address1] + ' ' +  Ma.[Address2] + ' ' + Ma.[Address3] + ' ' +");
            queryBuilder.Append("        IIF(ISNULL(MC.[Name]),'', MC.[Name]) + ' '+");
            queryBuilder.Append("        IIF(ISNULL(MS.[Name]),'', MS.[Name]) + ' '+");
            queryBuilder.Append("        IIF(ISNULL(MCo.[Name]),'', MCo.[Name])) ");
            queryBuilder.Append("       ) as [Address], ");
            queryBuilder.Append("       M1.[Name] ");

            if (!String.IsNullOrWhiteSpace(birthayField))
            {
                // The comma is written before the column, so the column follows M1.[Name]
                // correctly whether or not the other optional column is present.
                queryBuilder.AppendFormat(",      Ma.[{0}] As [Birthday]", BracketName(birthayField));
            }

            if (!String.IsNullOrWhiteSpace(anniversaryField))
            {
                queryBuilder.AppendFormat(",       Ma.[{0}] As [Anniversary] ", BracketName(anniversaryField));
            }

            queryBuilder.Append("FROM");
            // Uses the same join chain as ListAccount(List<Int64>, ...). The Email and Mobile test
            // in WHERE still drops masters with no address row, because both comparisons are then
            // Null.
            queryBuilder.Append("  ((( ");
            queryBuilder.Append("       [MasterAddressInfo] Ma ");
            queryBuilder.Append("RIGHT JOIN");
            queryBuilder.Append("       [Master1] M1 ");
            queryBuilder.Append("       ON Ma.[MasterCode] = M1.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("LEFT JOIN");
            queryBuilder.AppendFormat(" [Master1] MC ");
            queryBuilder.Append("       ON Ma.[CityCodeLong] = MC.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("LEFT JOIN");
            queryBuilder.AppendFormat(" [Master1] MS ");
            queryBuilder.Append("       ON Ma.[StateCodeLong] = MS.[Code] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("LEFT JOIN");
            queryBuilder.AppendFormat(" [Master1] MCo ");
            queryBuilder.Append("       ON Ma.[CountryCodeLong] = MCo.[Code] ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("  M1.[DeactiveMaster] = 0  ");
            queryBuilder.Append("  AND   (Ma.[Email] <> '' OR  Ma.[Mobile] <> '') ");
            queryBuilder.AppendFormat("   AND M1.[Code] IN ({0}) ", String.Join<Int64>(",", codes));

            return queryBuilder.ToString();
        }

        #endregion

        #endregion

        #region Ledger

        public static String GetPendingAmount()
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT");
            queryBuilder.Append("       T.[RefCode], ");
            queryBuilder.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            queryBuilder.Append("FROM");
            queryBuilder.Append("       [TRAN3] T ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       T.[RecType] = 1 AND ");
            queryBuilder.Append("       T.[MasterCode1] = @accountCode AND ");
            queryBuilder.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            queryBuilder.Append("GROUP BY");
            queryBuilder.Append("       T.[RefCode] ");

            return queryBuilder.ToString();
        }

        public static String AccountLedgerReportForAlert()
        {
            StringBuilder queryBuilder = new StringBuilder();

            queryBuilder.Append("SELECT");
            queryBuilder.Append("       T2.[Date], ");
            queryBuilder.Append("       T2.[VchType] as [Type], ");
            queryBuilder.Append("       T2.[VchNo] as [Number], ");
            queryBuilder.Append("       T2.[Value1] as [Amount], ");
            queryBuilder.Append("       T2.[ShortNar] as [Narration], ");
            queryBuilder.Append("       MA.[Email], ");
            queryBuilder.Append("       MA.[Mobile],");
            // Account gives the Help1 NameAlias of a row in the same voucher that is posted to a
            // master other than @accountCode. It only considers Help1 rows with nameoralias 1 and
            // Tran2 rows with rectype 1, and it is Null when no such row exists.
            queryBuilder.Append("      (Select top 1 h1.NameAlias from  Tran2 as t22 inner join Help1 as h1 on h1.Code=t22.MasterCode1 ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("   t22.VchCode =T2.VchCode And h1.nameoralias=1 and t22.rectype = 1  and t22.mastercode1 <> @accountCode ) as [Account], ");
            // ShortNarr gives a non-empty ShortNar from rows of the same voucher with rectype 1 or
            // 5. The two OR branches together accept a non-empty narration whether it is posted on
            // @accountCode or on another master. This differs from T2.[ShortNar], which is only
            // the row's own narration.
            queryBuilder.Append(" (select Top 1 shortnar from tran2 where rectype IN (1,5) and ");
            queryBuilder.AppendFormat("((MasterCode1= @accountCode and ShortNar<>'') OR (ShortNar<>'' and MasterCode1<>@accountCode)) and vchcode=T2.vchcode) as ShortNarr  ");
            queryBuilder.Append("FROM");
            queryBuilder.Append(" ( ");
            queryBuilder.Append("       [Tran2] T2 ");
            // An account without an address row still gets its ledger rows, with Null Email and
            // Mobile.
            queryBuilder.Append("LEFT JOIN");
            queryBuilder.Append("       [MasterAddressInfo] MA ");
            queryBuilder.Append("       ON MA.[MasterCode] = T2.[MasterCode1] ");
            queryBuilder.Append(" ) ");
            queryBuilder.Append("WHERE");
            queryBuilder.Append("       T2.[Rectype] = 1 AND ");
            // DATEVALUE turns the bound values into dates, and both bounds are inclusive.
            queryBuilder.Append("       (T2.[Date] >= DATEVALUE(@startDate) AND T2.[Date] <= DATEVALUE(@endDate)) AND ");
            queryBuilder.AppendFormat("    T2.[MasterCode1] = @accountCode ");

            queryBuilder.Append("ORDER BY");
            queryBuilder.Append("       T2.[Date], T2.[VchType], T2.[VchNo], T2.[VchCode] ");

            return queryBuilder.ToString();
        }

        #region Bills Receivable

        public static String BillsReceivableReport()
        {
            StringBuilder innerQueryForT3 = new StringBuilder();
            innerQueryForT3.Append("SELECT");
            innerQueryForT3.Append("       T3.[Date], ");
            innerQueryForT3.Append("       T3.[VchType] as [Type], ");
            innerQueryForT3.Append("       T1.[VchNo] as [Number], ");
            innerQueryForT3.Append("       T3.[Value1] as [TotalAmount], ");
            innerQueryForT3.Append("       T3.[DueDate], ");
            innerQueryForT3.Append("       T3.[RefCode], ");
            // LTRIM removes leading spaces from the stored reference number.
            innerQueryForT3.Append("       LTRIM(T3.[No]) as [RefNo], ");
            innerQueryForT3.Append("       MA.[Mobile] as [ContactNumber] ");
            innerQueryForT3.Append("FROM");
            innerQueryForT3.Append(" ( ");
            innerQueryForT3.Append("       [Tran3] T3 ");
            // The LEFT JOINs keep a bill when its master has no address row or its voucher has no
            // Tran1 row. ContactNumber or Number then comes back Null.
            innerQueryForT3.Append("LEFT JOIN");
            innerQueryForT3.Append("       [MasterAddressInfo] MA ");
            innerQueryForT3.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            innerQueryForT3.Append(" ) ");
            innerQueryForT3.Append("LEFT JOIN");
            innerQueryForT3.Append("       [Tran1] T1 ");
            innerQueryForT3.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            innerQueryForT3.Append("WHERE");
            innerQueryForT3.Append("       T3.[RecType] = 1 AND ");
            innerQueryForT3.Append("       T3.[Method] = 1 AND ");
            innerQueryForT3.Append("       T3.[MasterCode1] = @accountCode AND ");
            innerQueryForT3.Append("       T3.[MasterCode2] = 0 AND ");
            // Only negative Value1 rows count as bills, so TotalAmount is negative. A bill of
            // -1000 with a +400 receipt under the same RefCode leaves PendingAmount -600 and is
            // listed. A +1000 receipt nets it to 0 and removes it.
            innerQueryForT3.Append("       T3.[Value1] < 0 AND ");
            innerQueryForT3.Append("       (T3.[DATE] >= DATEVALUE(@startDate) AND T3.[Date] <= DATEVALUE(@endDate)) ");

            StringBuilder innerQueryForT = new StringBuilder();
            innerQueryForT.Append("SELECT");
            innerQueryForT.Append("       T.[RefCode], ");
            innerQueryForT.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            innerQueryForT.Append("FROM");
            innerQueryForT.Append("       [TRAN3] T ");
            innerQueryForT.Append("WHERE");
            innerQueryForT.Append("       T.[RecType] = 1 AND ");
            innerQueryForT.Append("       T.[MasterCode1] = @accountCode AND ");
            innerQueryForT.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            innerQueryForT.Append("GROUP BY");
            innerQueryForT.Append("       T.[RefCode] ");

            StringBuilder innerQueryForData = new StringBuilder();
            innerQueryForData.Append("SELECT");
            innerQueryForData.Append("       TV.*, ");
            // ExceededDay counts the days from DueDate to @statusDate, so a bill due ten days
            // before the status date shows 10. It is never negative here because DueDate must be
            // on or before @statusDate, and a Null DueDate fails that test and drops the row.
            innerQueryForData.Append("       DATEDIFF('d', TV.[DueDate], DATEVALUE(@statusDate)) as [ExceededDay], ");
            innerQueryForData.Append("       TB.[PendingAmount] ");
            innerQueryForData.Append("FROM");
            innerQueryForData.AppendFormat(" ({0}) TV ", innerQueryForT3);
            // TB only counts rows up to @statusDate, so a bill dated after it has no balance row
            // to join unless earlier rows share its RefCode.
            innerQueryForData.Append("INNER JOIN");
            innerQueryForData.AppendFormat(" ({0}) TB ", innerQueryForT);
            innerQueryForData.Append("       ON TB.[RefCode] = TV.[RefCode] ");
            innerQueryForData.Append("WHERE");
            innerQueryForData.Append("       TV.[DueDate] <= DATEVALUE(@statusDate) AND ");
            innerQueryForData.Append("       TB.[PendingAmount] <> 0 ");

            StringBuilder queryBuilder = new StringBuilder();
            queryBuilder.Append("SELECT");
            queryBuilder.Append("       * ");
            queryBuilder.Append("FROM");
            queryBuilder.AppendFormat(" ({0}) as D ", innerQueryForData);
            queryBuilder.Append("ORDER BY");
            queryBuilder.Append("       [Date], [Type] ");

            return queryBuilder.ToString();
        }

        /// <summary>
        /// Multi-account form of BillsReceivableReport, with the same three layers. MasterCode1 is
        /// tested against accountsCode in both TV and TB, and the account Name is added. When
        /// summaryOnly is true, the detail list is replaced by one row per account name holding the
        /// total pending amount. Otherwise the detail rows are ordered by Account.
        /// </summary>
        public static String BillsReceivableReport(IList<Int64> accountsCode, Boolean summaryOnly)
        {
            StringBuilder innerQueryForT3 = new StringBuilder();
            innerQueryForT3.Append("SELECT");
            innerQueryForT3.Append("       M1.[Name] As [Account], ");
            innerQueryForT3.Append("       T3.[Date], ");
            innerQueryForT3.Append("       T3.[VchType] as [Type], ");
            innerQueryForT3.Append("       T1.[VchNo] as [Number], ");
            innerQueryForT3.Append("       T3.[Value1] as [TotalAmount], ");
            innerQueryForT3.Append("       T3.[DueDate], ");
            innerQueryForT3.Append("       T3.[RefCode], ");
            innerQueryForT3.Append("       LTRIM(T3.[No]) as [RefNo], ");
            innerQueryForT3.Append("       MA.[Mobile] as [ContactNumber] ");
            innerQueryForT3.Append("FROM");
            innerQueryForT3.Append(" (( ");
            innerQueryForT3.Append("       [Tran3] T3 ");
            innerQueryForT3.Append("LEFT JOIN");
            innerQueryForT3.Append("       [MasterAddressInfo] MA ");
            innerQueryForT3.Append("       ON MA.[MasterCode] = T3.[MasterCode1] ");
            innerQueryForT3.Append(" ) ");
            innerQueryForT3.Append("LEFT JOIN");
            // Master1 supplies the account Name. Because this is a LEFT JOIN, a code with no
            // Master1 row yields a Null Account.
            innerQueryForT3.Append("       [Master1] M1 ");
            innerQueryForT3.Append("       ON M1.[Code] = T3.[MasterCode1] ");
            innerQueryForT3.Append(" ) ");
            innerQueryForT3.Append("LEFT JOIN");
            innerQueryForT3.Append("       [Tran1] T1 ");
            innerQueryForT3.Append("       ON T1.[VchCode] = T3.[VchCode] ");
            innerQueryForT3.Append("WHERE");
            innerQueryForT3.Append("       T3.[RecType] = 1 AND ");
            innerQueryForT3.Append("       T3.[Method] = 1 AND ");
            innerQueryForT3.AppendFormat("       T3.[MasterCode1] IN ({0}) AND ", String.Join<Int64>(",", accountsCode));
            innerQueryForT3.Append("       T3.[MasterCode2] = 0 AND ");
            innerQueryForT3.Append("       T3.[Value1] < 0 AND ");
            innerQueryForT3.Append("       (T3.[DATE] >= DATEVALUE(@startDate) AND T3.[Date] <= DATEVALUE(@endDate)) ");

            StringBuilder innerQueryForT = new StringBuilder();
            innerQueryForT.Append("SELECT");
            innerQueryForT.Append("       T.[RefCode], ");
            innerQueryForT.Append("       SUM(T.[Value1]) as [PendingAmount] ");
            innerQueryForT.Append("FROM");
            innerQueryForT.Append("       [TRAN3] T ");
            innerQueryForT.Append("WHERE");
            innerQueryForT.Append("       T.[RecType] = 1 AND ");
            // The same IN list restricts TB, so only postings of the listed accounts are netted
            // into PendingAmount.
            innerQueryForT.AppendFormat("       T.[MasterCode1]  IN ({0}) AND ", String.Join<Int64>(",", accountsCode));
            innerQueryForT.AppendFormat(" T.[Date] <= DATEVALUE(@statusDate) ");
            innerQueryForT.Append("GROUP BY");
            innerQueryForT.Append("       T.[RefCode] ");

            StringBuilder innerQueryForData = new StringBuilder();
            innerQueryForData.Append("SELECT");
            innerQueryForData.Append("       TV.*, ");
            innerQueryForData.Append("       DATEDIFF('d', TV.[DueDate], DATEVALUE(@statusDate)) as [ExceededDay], ");
            innerQueryForData.Append("       TB.[PendingAmount] ");
            innerQueryForData.Append("FROM");
            innerQueryForData.AppendFormat(" ({0}) TV ", innerQueryForT3);
            innerQueryForData.Append("INNER JOIN");
            innerQueryForData.AppendFormat(" ({0}) TB ", innerQueryForT);
            innerQueryForData.Append("       ON TB.[RefCode] = TV.[RefCode] ");
            innerQueryForData.Append("WHERE");
            innerQueryForData.Append("       TV.[DueDate] <= DATEVALUE(@statusDate) AND ");
            innerQueryForData.Append("       TB.[PendingAmount] <> 0 ");

            StringBuilder queryBuilder = new StringBuilder();
            // For example, two overdue bills of one account with pending amounts of -600 and -200
            // become a single row of -800. Rows are grouped by the account Name, not by its code.
            if (summaryOnly)
            {
                queryBuilder.Append("SELECT");
                queryBuilder.Append("       D.[Account], ");
                queryBuilder.Append("       SUM(D.[PendingAmount]) as [PendingAmount] ");
                queryBuilder.Append("FROM");
                queryBuilder.AppendFormat(" ({0}) as D ", innerQueryForData);
                queryBuilder.Append("GROUP BY");
                queryBuilder.Append("       D.[Account] ");
            }
            else
            {
                queryBuilder.Append("SELECT");
                queryBuilder.Append("       * ");
                queryBuilder.Append("FROM");
                queryBuilder.AppendFormat(" ({0}) as D ", innerQueryForData);
                // The detail ordering uses only Account, so the order of rows within one account
                // is left to the database.
                queryBuilder.Append("ORDER BY");
                queryBuilder.Append("       [Account]");
            }

            return queryBuilder.ToString();
        }

        #endregion

        #endregion
    }
}
