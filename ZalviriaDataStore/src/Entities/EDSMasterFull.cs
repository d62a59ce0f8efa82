/*
 * Extends EDSBaseCode with a master record: type and subtype bytes, a date, name, alias and print
 * strings, a long Group and an enabled flag, then numbered families of bool, string, long, double
 * and int members.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
  public class EDSMasterFull : EDSBaseCode
  {
    public byte Type { get; set; }
    public byte SubType { get; set; }
    public DateTime Date { get; set; }
    public string Name { get; set; }
    public string Alias { get; set; }
    public string Print { get; set; }
    public long Group { get; set; }
    public bool Enabled { get; set; }
    public bool B2 { get; set; }
    public bool B3 { get; set; }
    public bool B6 { get; set; }
    public bool B9 { get; set; }
    public bool B11 { get; set; }
    public bool B12 { get; set; }
    public bool B13 { get; set; }
    public bool B16 { get; set; }
    public bool B20 { get; set; }
    public bool B23 { get; set; }
    public bool B25 { get; set; }
    public string C1 { get; set; }
    public string C3 { get; set; }
    public long CM1 { get; set; }
    public long CM2 { get; set; }
    public long CM3 { get; set; }
    public long CM4 { get; set; }
    public long CM7 { get; set; }
    public long CM8 { get; set; }
    public long CM11 { get; set; }
    public double D1 { get; set; }
    public double D2 { get; set; }
    public double D3 { get; set; }
    public double D4 { get; set; }
    public double D8 { get; set; }
    public double D16 { get; set; }
    public double D21 { get; set; }
    public double D22 { get; set; }
    public int I1 { get; set; }
    public int I2 { get; set; }
    public int I3 { get; set; }
    public int I5 { get; set; }
    public int I6 { get; set; }
    public int I7 { get; set; }
    public int I8 { get; set; }
    public int I9 { get; set; }

    public string HsnCode { get; set; }
    public string M1 { get; set; }

    /// <summary>
    /// A second set prefixed with P: three each of bool, double, int and string, plus one long PL1.
    /// </summary>
    public bool PB1 { get; set; }
    public bool PB2 { get; set; }
    public bool PB3 { get; set; }
    public double PD1 { get; set; }
    public double PD2 { get; set; }
    public double PD3 { get; set; }
    public int PI1 { get; set; }
    public int PI2 { get; set; }
    public int PI3 { get; set; }
    public string PS1 { get; set; }
    public string PS2 { get; set; }
    public string PS3 { get; set; }
    public long PL1 { get; set; }

    /// <summary>
    /// SeNo, B10, B14 and CM10 are declared after the P group, so the B and CM families are not in
    /// numeric order within the class.
    /// </summary>
    public string SeNo { get; set; }
    public bool B10 { get; set; }
    public bool B14 { get; set; }
    public long CM10 { get; set; }
  }
}
