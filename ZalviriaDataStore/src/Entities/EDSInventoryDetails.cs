/*
 * Holds stock summary figures for one company: total stock and the quantities on pending purchase
 * and sale orders. The three doubles start at 0 and are not derived from one another; they hold
 * whatever the caller assigns.
 */
#region NameSpaces


#endregion

namespace Zalviria.Data.Store.Entities
{
    public class EDSInventoryDetails
    {
        public EDSInventoryDetails()
        {
        }
        

        
        string m_CompanyName;
        
        public string CompanyName { get { return m_CompanyName; } set { m_CompanyName = value; } }

                double  m_TotalStock;
        
        public double  TotalStock { get { return m_TotalStock; } set { m_TotalStock = value; } }
        
        double  m_PendingPurchaseOrders;
        
        public double  PendingPurchaseOrders { get { return m_PendingPurchaseOrders; } set { m_PendingPurchaseOrders = value; } }
        
        double  m_PendingSaleOrders;
        
        public double  PendingSaleOrders { get { return m_PendingSaleOrders; } set { m_PendingSaleOrders = value; } }
    }
}
