using System;
using System.Data.OleDb;
using System.Globalization;
using Zalviria.Data.Access;

namespace Zalviria.Data.Store.Busy
{
    internal partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// The command text with each parameter name replaced by its value, as the query that the
        /// database receives; used to look at a built query. Longer names are replaced first so
        /// that @date does not eat into @dateTo.
        /// </summary>
        private string GetTargetQuery(OleDbCommand command)
        {
            string query = command.CommandText;
            var parameters = new OleDbParameter[command.Parameters.Count];
            command.Parameters.CopyTo(parameters, 0);
            Array.Sort(parameters, (a, b) => b.ParameterName.Length.CompareTo(a.ParameterName.Length));

            foreach (OleDbParameter parameter in parameters)
            {
                string value = parameter.Value == null || parameter.Value == DBNull.Value
                    ? "NULL"
                    : parameter.Value is string || parameter.Value is DateTime
                        ? "'" + Convert.ToString(parameter.Value, CultureInfo.InvariantCulture).Replace("'", "''") + "'"
                        : Convert.ToString(parameter.Value, CultureInfo.InvariantCulture);
                query = query.Replace(parameter.ParameterName, value);
            }

            return query;
        }
    }
}
