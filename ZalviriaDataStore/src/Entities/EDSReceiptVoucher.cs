/*
 * Receipt voucher data built on the accounting voucher base. It holds the paying party, cheque
 * type and date, a total amount, and lists of receipt amounts, cost centres and account
 * references.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;
namespace Zalviria.Data.Store.Entities
{
  public class EDSReceiptVoucher : EDSAccountingVoucher
  {
    private Int64 _PartyCode;
    private DSChequeType _ChequeType;
    /// <summary>
    /// A DateTime field defaults to DateTime.MinValue, so a receipt whose cheque date was never set
    /// reads as that value rather than as empty.
    /// </summary>
    private DateTime _ChequeDate;
    private Double _Amount;
    private IList<EDSAmount> _Receipts;
    private IList<EDSCostCentre> _CostCentre;
    private IList<EDSAccountReference> _AccountReferences;
    public EDSReceiptVoucher() : base()
    {
      // Set after base() runs, so it overrides the base's Type for every receipt voucher.
      this.Type = 14;
    }
    public Int64 PartyCode { get { return this._PartyCode; } set { this._PartyCode = value; } }
    public DSChequeType ChequeType { get { return this._ChequeType; } set { this._ChequeType = value; } }
    public DateTime ChequeDate { get { return this._ChequeDate; } set { this._ChequeDate = value; } }
    public Double Amount { get { return this._Amount; } set { this._Amount = value; } }
    public IList<EDSAmount> Receipts { get { return this._Receipts; } set { this._Receipts = value; } }
    public IList<EDSCostCentre> CostCentre { get { return this._CostCentre; } set { this._CostCentre = value; } }
    public IList<EDSAccountReference> AccountReferences { get { return this._AccountReferences; } set { this._AccountReferences = value; } }
  }
}
