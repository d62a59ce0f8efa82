/*
 * Holds one sale line as plain values: item name, unit text, date, bill number, quantity and
 * amount, with no checks or derived fields.
 */
using System;
using Zalviria.Data.Store.Enumerations;
namespace Zalviria.Data.Store.Entities
{
  public class EDSSale
  {
    private String _Name;
    private String _Unit;
    private DateTime _Date;
    /// <summary>
    /// The bill number is a string, so values with letters or leading zeros keep their exact form.
    /// </summary>
    private String _BillNumber;
    private Double _Quantity;
    private Double _Amount;
    public EDSSale ()
    {
    }
    public String Name { get { return this._Name; } set { this._Name = value; } }
    public String Unit { get { return this._Unit; } set { this._Unit = value; } }
    public DateTime Date { get { return this._Date; } set { this._Date = value; } }
    public String BillNumber { get { return this._BillNumber; } set { this._BillNumber = value; } }
    public Double Quantity { get { return this._Quantity; } set { this._Quantity = value; } }
    public Double Amount { get { return this._Amount; } set { this._Amount = value; } }
  }
}
