/*
 * Extends EDSBaseCode with a short master record: name, alias, type byte, long Group, mobile and
 * email strings, and a long Stamp.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
  public class EDSMasterLite : EDSBaseCode
  {
    public string Name { get; set; }
    public string Alias { get; set; }
    public byte Type { get; set; }
    public long Group { get; set; }
    public string Mobile { get; set; }
    public string Email { get; set; }
    public long Stamp { get; set; }
  }
}
