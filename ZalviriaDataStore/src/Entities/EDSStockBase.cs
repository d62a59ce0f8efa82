/*
 * Abstract base for stock records that adds item code, item name, unit name and group name to
 * EDSBase; derived classes inherit these four values.
 */
using System;
namespace Zalviria.Data.Store.Entities
{
  public abstract class EDSStockBase : EDSBase
  {
    private Int64 _ItemCode;
    private String _ItemName;
    private String _UnitName;
    private String _GroupName;
    /// <summary>
    /// Because the class is abstract, it is built only through a derived constructor, which runs
    /// EDSBase's constructor first.
    /// </summary>
    public EDSStockBase() : base()
    {
    }
    public Int64 ItemCode { get { return this._ItemCode; } set { this._ItemCode = value; } }
    public String ItemName { get { return this._ItemName; } set { this._ItemName = value; } }
    public String UnitName { get { return this._UnitName; } set { this._UnitName = value; } }
    public String GroupName { get { return this._GroupName; } set { this._GroupName = value; } }
  }
}
