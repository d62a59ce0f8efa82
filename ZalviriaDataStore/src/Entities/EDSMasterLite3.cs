/*
 * Extends EDSBaseCode with a type byte, an enabled flag, and stock, sale price and purchase price
 * doubles.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
  public class EDSMasterLite3 : EDSBaseCode
  {
    public byte Type { get; set; }
    public bool Enabled { get; set; }

    public double Stock { get; set; }
    public double SalePrice { get; set; }
    public double PurchasePrice { get; set; }

    /// <summary>
    /// B20, I7, I8, D21 and D22 share names and types with members of EDSMasterFull.
    /// </summary>
    public bool B20 { get; set; }

    public int I7 { get; set; }
    public int I8 { get; set; }
    public double D21 { get; set; }
    public double D22 { get; set; }
  }
}
