
/*
 * Extends EDSTransactionBase with an account code and name, a quantity, price, amount, balance and
 * a Desc string; EDSOrder builds on it. Each value is stored as set, so Amount is not computed
 * from Quantity and Price. With Quantity 2 and Price 10, Amount stays 0 until it is assigned.
 */
namespace Zalviria.Data.Store.Entities
{
    public class EDSTransaction : EDSTransactionBase
    {
        public EDSTransaction()
        {
        }

        private long accountCode;
        public long AccountCode
        {
            get { return accountCode; }
            set { accountCode = value; }
        }

        private string accountName;
        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; }
        }

        private double quantity;
        public double Quantity
        {
            get { return quantity; }
            set { quantity = value; }
        }

        private double price;
        public double Price
        {
            get { return price; }
            set { price = value; }
        }

        private double amount;
        public double Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        /// <summary>
        /// Balance is also a stored figure; nothing here updates it when Amount or Quantity
        /// changes.
        /// </summary>
        private double balance;
        public double Balance
        {
            get { return balance; }
            set { balance = value; }
        }

        private string desc;
        public string Desc
        {
            get { return desc; }
            set { desc = value; }
        }
    }
}
