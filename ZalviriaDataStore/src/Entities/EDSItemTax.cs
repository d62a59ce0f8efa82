/*
 * Extends EDSBaseCode with Cgst, Sgst and Igst rate and amount pairs, plus a separately settable
 * TotalGstAmount.
 */
namespace Zalviria.Data.Store.Entities
{
  public class EDSItemTax : EDSBaseCode
  {
    public double CgstRate { get; set; }
    public double CgstAmount { get; set; }

    public double SgstRate { get; set; }
    public double SgstAmount { get; set; }

    public double TotalGstAmount { get; set; }

    public double IgstRate { get; set; }
    public double IgstAmount { get; set; }
  }
}
