/*
 * Holds a purchase register report: company, account and purchase type names, a date range, the
 * transaction rows and totals. The fields are plain storage, and the caller sets the count and
 * sums rather than having them computed from Transactions.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;
namespace Zalviria.Data.Store.Entities
{
  public class EDSPurchaseRegister
  {
    private String _CompanyName;
    private String _AccountName;
    private String _PurchaseTypeName;
    private DateTime _FromDate;
    private DateTime _ToDate;
    /// <summary>
    /// Null until assigned, as the constructor creates no list.
    /// </summary>
    private IList<EDSTransaction2> _Transactions;
    /// <summary>
    /// Kept as a Double rather than an integer count, so a count of 3 is stored as 3.0 and needs a
    /// cast wherever an integer is expected.
    /// </summary>
    private Double _TransactionCount;
    private Double _TotalAmount;
    private Double _TotalPurchaseAmount;
    public EDSPurchaseRegister ()
    {
    }
    public String CompanyName { get { return this._CompanyName; } set { this._CompanyName = value; } }
    public String AccountName { get { return this._AccountName; } set { this._AccountName = value; } }
    public String PurchaseTypeName { get { return this._PurchaseTypeName; } set { this._PurchaseTypeName = value; } }
    public DateTime FromDate { get { return this._FromDate; } set { this._FromDate = value; } }
    public DateTime ToDate { get { return this._ToDate; } set { this._ToDate = value; } }
    public IList<EDSTransaction2> Transactions { get { return this._Transactions; } set { this._Transactions = value; } }
    public Double TransactionCount { get { return this._TransactionCount; } set { this._TransactionCount = value; } }
    public Double TotalAmount { get { return this._TotalAmount; } set { this._TotalAmount = value; } }
    public Double TotalPurchaseAmount { get { return this._TotalPurchaseAmount; } set { this._TotalPurchaseAmount = value; } }
  }
}
