/*
 * Holds one receivable entry as a plain data object with a date, amount and narration text.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSAmountRecivable
    {
        #region Constructor
        public EDSAmountRecivable()
        {
        }
        #endregion

        #region Properties
        public DateTime Date { get; set; }

        public double Amount { get; set; }

        /// <summary>
        /// Null until set, since the empty constructor assigns nothing.
        /// </summary>
        public string Narration { get; set; }

        #endregion

    }
}
