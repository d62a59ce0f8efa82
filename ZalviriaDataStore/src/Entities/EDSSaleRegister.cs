/*
 * Holds a sale register report: company, account and sale type names, a date range, the
 * transaction rows and the totals, all plain fields that the caller fills. It matches the purchase
 * register, with EDSTransaction1 rows in place of EDSTransaction2 and sale names in place of
 * purchase names.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;
namespace Zalviria.Data.Store.Entities
{
  public class EDSSaleRegister
  {
    private String _CompanyName;
    private String _AccountName;
    private String _SaleTypeName;
    private DateTime _FromDate;
    private DateTime _ToDate;
    /// <summary>
    /// Starts null; nothing here creates or fills the list.
    /// </summary>
    private IList<EDSTransaction1> _Transactions;
    /// <summary>
    /// A Double like the totals rather than an integer, and not tied to Transactions.Count.
    /// </summary>
    private Double _TransactionCount;
    private Double _TotalAmount;
    private Double _TotalSaleAmount;
    public EDSSaleRegister ()
    {
    }
    public String CompanyName { get { return this._CompanyName; } set { this._CompanyName = value; } }
    public String AccountName { get { return this._AccountName; } set { this._AccountName = value; } }
    public String SaleTypeName { get { return this._SaleTypeName; } set { this._SaleTypeName = value; } }
    public DateTime FromDate { get { return this._FromDate; } set { this._FromDate = value; } }
    public DateTime ToDate { get { return this._ToDate; } set { this._ToDate = value; } }
    public IList<EDSTransaction1> Transactions { get { return this._Transactions; } set { this._Transactions = value; } }
    public Double TransactionCount { get { return this._TransactionCount; } set { this._TransactionCount = value; } }
    public Double TotalAmount { get { return this._TotalAmount; } set { this._TotalAmount = value; } }
    public Double TotalSaleAmount { get { return this._TotalSaleAmount; } set { this._TotalSaleAmount = value; } }
  }
}
