/*
 * Holds one pending sale orders report. It carries header values naming the company, account and
 * date window, a status and unit choice, the order rows, and the totals. Every value is a plain
 * stored field with no checks. Nothing links the totals to the rows, so whoever fills the object
 * must set OrderCount, TotalPendingQuantity and TotalPendingAmount to match Orders.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;
namespace Zalviria.Data.Store.Entities
{
  public class EDSPendingSaleOrders
  {
    private String _CompanyName;
    private String _AccountName;
    private DateTime _FromDate;
    private DateTime _ToDate;
    private DateTime _StatusDate;
    private DSOrderStatus _OrderStatus;
    private DSUnitType _UnitType;
    /// <summary>
    /// Starts as null because the constructor creates no list; assign a list before adding orders
    /// to it.
    /// </summary>
    private IList<EDSOrder> _Orders;
    /// <summary>
    /// Stored separately from Orders, so it equals Orders.Count only if the code filling the object
    /// sets it that way.
    /// </summary>
    private Int32 _OrderCount;
    private Double _TotalPendingQuantity;
    private Double _TotalPendingAmount;
    public EDSPendingSaleOrders ()
    {
    }
    public String CompanyName { get { return this._CompanyName; } set { this._CompanyName = value; } }
    public String AccountName { get { return this._AccountName; } set { this._AccountName = value; } }
    public DateTime FromDate { get { return this._FromDate; } set { this._FromDate = value; } }
    public DateTime ToDate { get { return this._ToDate; } set { this._ToDate = value; } }
    public DateTime StatusDate { get { return this._StatusDate; } set { this._StatusDate = value; } }
    public DSOrderStatus OrderStatus { get { return this._OrderStatus; } set { this._OrderStatus = value; } }
    public DSUnitType UnitType { get { return this._UnitType; } set { this._UnitType = value; } }
    public IList<EDSOrder> Orders { get { return this._Orders; } set { this._Orders = value; } }
    public Int32 OrderCount { get { return this._OrderCount; } set { this._OrderCount = value; } }
    public Double TotalPendingQuantity { get { return this._TotalPendingQuantity; } set { this._TotalPendingQuantity = value; } }
    public Double TotalPendingAmount { get { return this._TotalPendingAmount; } set { this._TotalPendingAmount = value; } }
  }
}
