/*
 * Purchase order voucher data built on the inventory voucher base, adding party, purchase type and
 * godown codes, an amount and item lines.
 */
using System;
using System.Collections.Generic;
namespace Zalviria.Data.Store.Entities
{
  public class EDSPurchaseOrderVoucher : EDSInventoryVoucher
  {
    private Int64 _PartyCode;
    private Int64 _PurchaseTypeCode;
    private Int64 _GodownCode;
    private Double _Amount;
    private IList<EDSItem> _Items;
    public EDSPurchaseOrderVoucher() : base()
    {
      // Runs after the base constructor, so this value replaces whatever Type the base set and
      // gives each new instance the code this class uses.
      this.Type = 13;
    }
    public Int64 PartyCode { get { return this._PartyCode; } set { this._PartyCode = value; } }
    public Int64 PurchaseTypeCode { get { return this._PurchaseTypeCode; } set { this._PurchaseTypeCode = value; } }
    public Int64 GodownCode { get { return this._GodownCode; } set { this._GodownCode = value; } }
    public Double Amount { get { return this._Amount; } set { this._Amount = value; } }
    public IList<EDSItem> Items { get { return this._Items; } set { this._Items = value; } }
  }
}
