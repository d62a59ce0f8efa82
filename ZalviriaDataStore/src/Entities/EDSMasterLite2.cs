/*
 * Extends EDSBaseCode with type and subtype bytes, an enabled flag, balance and credit limit
 * doubles, and mobile and email strings.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
  public class EDSMasterLite2 : EDSBaseCode
  {
    public byte Type { get; set; }
    public byte SubType { get; set; }
    public bool Enabled { get; set; }
    public double Balance { get; set; }
    public double CreditLimit { get; set; }
    public string Mobile { get; set; }
    public string Email { get; set; }
  }
}
