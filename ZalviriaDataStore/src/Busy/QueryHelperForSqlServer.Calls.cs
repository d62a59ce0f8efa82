using Zalviria.Data.Store.Enumerations;
using System;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    /// <summary>
    /// Query text that BusyServiceForSqlServer asks for in a form the other pieces of this class
    /// do not hold: the closing stock with or without the godown filter, and the warning and
    /// alarm configuration.
    /// </summary>
    internal partial class QueryHelperForSqlServer
    {
        /// <summary>
        /// Closing stock in the main unit. A godownCode of 0 or less counts every godown.
        /// The caller binds @godownCode, @code and @date.
        /// </summary>
        public static string GetItemClosingStockMain(long godownCode)
        {
            return GetItemClosingStock(godownCode, "Value1", "D1");
        }

        /// <summary>
        /// Closing stock in the alternate unit. A godownCode of 0 or less counts every godown.
        /// The caller binds @godownCode, @code and @date.
        /// </summary>
        public static string GetItemClosingStockAlt(long godownCode)
        {
            return GetItemClosingStock(godownCode, "Value2", "D2");
        }

        private static string GetItemClosingStock(long godownCode, string runningColumn, string openingColumn)
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.AppendFormat("       SUM(T2.[{0}]) as [ClosingStock] ", runningColumn);
            query.Append("FROM");
            query.Append("       [Tran2] T2 ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] M1 ");
            query.Append("       ON M1.[Code] = T2.[MasterCode1] ");
            query.Append("WHERE");
            query.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            query.AppendFormat(" T2.[RecType] = {0} AND ", (short)RecordType.Stock);
            if (godownCode > 0)
            {
                query.Append(" T2.[MasterCode2] = @godownCode AND ");
            }
            query.Append("       T2.[MasterCode1] = @code AND ");
            query.Append("       T2.[Date] <= @date ");
            query.Append(" UNION ALL ");
            query.Append("SELECT");
            query.AppendFormat("       SUM(T4.[{0}]) as [ClosingStock] ", openingColumn);
            query.Append("FROM");
            query.Append("       [Tran4] T4 ");
            query.Append("INNER JOIN");
            query.Append("       [Master1] M1 ");
            query.Append("       ON M1.[Code] = T4.[MasterCode1] ");
            query.Append("WHERE");
            query.AppendFormat(" M1.[MasterType] = {0} AND ", (byte)MasterType.Item);
            if (godownCode > 0)
            {
                query.Append(" T4.[MasterCode2] = @godownCode AND ");
            }
            query.Append("       T4.[MasterCode1] = @code ");
            return query.ToString();
        }

        /// <summary>
        /// The company's warning and alarm settings: the Config row of record type
        /// CONFIG_RECTYPE_WARNING_ALARM.
        /// </summary>
        public static string GetWarningAlarmConfiguration()
        {
            StringBuilder query = new StringBuilder();
            query.Append("SELECT");
            query.Append("       [B4], [D1], [D2], ");
            query.Append("       [I1], [I2], [I3], [I4], [I5], [I6], [I7], [I8], [I11], [I13], ");
            query.Append("       [I16], [I17], [I18], [I19], [I20], [I21], [I22], [I23], [I24], [I25] ");
            query.Append("FROM");
            query.Append("       [Config] ");
            query.Append("WHERE");
            query.AppendFormat("       [RecType] = {0} ", BusyConstants.CONFIG_RECTYPE_WARNING_ALARM);
            return query.ToString();
        }
    }
}
