/*
 * Holds an account name, group name, company, date, amount and narration as independent settable
 * properties. No member is computed or validated, so an unset Date is DateTime.MinValue and an
 * unset Amount is 0.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSPDC
    {
        public EDSPDC()
        {
        }

        private string accountName;
        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; }
        }

        private string groupName;
        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }

        private string company;
        public string Company
        {
            get { return company; }
            set { company = value; }
        }

        private DateTime date;
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// Stored as a double exactly as set; this class puts no limit on its sign or size.
        /// </summary>
        private double amount;
        public double Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        private string narration;
        public string Narration
        {
            get { return narration; }
            set { narration = value; }
        }
    }
}
