/*
 * Sale voucher data built on the inventory voucher base. It carries the same party, tax, sale
 * type, godown, amount, transport, item and voucher tax fields as the sale order voucher, plus
 * account lines, cost centres and account references. Every field is plain storage with no checks,
 * so the amounts and lists stay consistent only through the code that fills them.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;
namespace Zalviria.Data.Store.Entities
{
  public class EDSSaleVoucher : EDSInventoryVoucher
  {
    private Int64 _PartyCode;
    private Int64 _PartyStateCode;
    private String _PartyStateTinDigit;
    private DSTaxationType _TaxationType;
    private DSRegionType _RegionType;
    private Int64 _SaleTypeCode;
    private Int64 _SaleAccountCode;
    private Int64 _GodownCode;
    /// <summary>
    /// Amount and SaleAmount are separate stored values; nothing here adds up Items or VoucherTaxes
    /// to produce either one.
    /// </summary>
    private Double _Amount;
    private Double _SaleAmount;
    private String _Transport;
    private String _GrNo;
    private String _VechileNo;
    private String _Station;
    /// <summary>
    /// All five list fields start null because the constructor creates none, so assign a list
    /// before adding to it.
    /// </summary>
    private IList<EDSItem> _Items;
    private IList<EDSVoucherTax> _VoucherTaxes;
    private IList<EDSAccount> _Accounts;
    /// <summary>
    /// The field and its property are named CostCentre in the singular even though each holds a
    /// list.
    /// </summary>
    private IList<EDSCostCentre> _CostCentre;
    private IList<EDSAccountReference> _AccountReferences;
    public EDSSaleVoucher() : base()
    {
      // Runs after base(), so this code overrides any Type the base constructor set. It differs
      // from the 12 that EDSSaleOrderVoucher assigns, so instances of these two otherwise similar
      // classes carry different Type values.
      this.Type = 9;
    }
    public Int64 PartyCode { get { return this._PartyCode; } set { this._PartyCode = value; } }
    public Int64 PartyStateCode { get {return this._PartyStateCode;  } set { this._PartyStateCode = value; } }
    public String PartyStateTinDigit { get { return this._PartyStateTinDigit; } set { this._PartyStateTinDigit = value; } }
    public DSTaxationType TaxationType { get { return this._TaxationType; } set { this._TaxationType = value; } }
    public DSRegionType RegionType { get { return this._RegionType; } set { this._RegionType = value; } }
    public Int64 SaleTypeCode { get { return this._SaleTypeCode; } set { this._SaleTypeCode = value; } }
    public Int64 SaleAccountCode { get {return this._SaleAccountCode;  } set { this._SaleAccountCode = value; } }
    public Int64 GodownCode { get { return this._GodownCode; } set { this._GodownCode = value; } }
    public Double Amount { get { return this._Amount; } set { this._Amount = value; } }
    public Double SaleAmount { get { return this._SaleAmount; } set { this._SaleAmount = value; } }
    public String Transport { get { return this._Transport; } set { this._Transport = value; } }
    public String GrNo { get { return this._GrNo; } set { this._GrNo = value; } }
    public String VechileNo { get { return this._VechileNo; } set { this._VechileNo = value; } }
    public String Station { get { return this._Station; } set { this._Station = value; } }
    public IList<EDSItem> Items { get { return this._Items; } set { this._Items = value; } }
    public IList<EDSVoucherTax> VoucherTaxes { get { return this._VoucherTaxes; } set { this._VoucherTaxes = value; } }
    public IList<EDSAccount> Accounts { get { return this._Accounts; } set { this._Accounts = value; } }
    public IList<EDSCostCentre> CostCentre { get { return this._CostCentre; } set { this._CostCentre = value; } }
    public IList<EDSAccountReference> AccountReferences { get { return this._AccountReferences; } set { this._AccountReferences = value; } }
  }
}
