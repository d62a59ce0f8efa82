/*
 * Holds one service reminder row: a name, item and account codes, a cycle given as text, and a
 * date, with no checks or behaviour.
 */
using System;
using Zalviria.Data.Store.Enumerations;
namespace Zalviria.Data.Store.Entities
{
  public class EDSServiceReminderTemp
  {
    private String _Name;
    private Int64 _ItemCode;
    private Int64 _AccountCode;
    /// <summary>
    /// The cycle is free text; nothing here parses or validates it.
    /// </summary>
    private String _Cycle;
    private DateTime _Date;
    public EDSServiceReminderTemp ()
    {
    }
    public String Name { get { return this._Name; } set { this._Name = value; } }
    public Int64 ItemCode { get { return this._ItemCode; } set { this._ItemCode = value; } }
    public Int64 AccountCode { get { return this._AccountCode; } set { this._AccountCode = value; } }
    public String Cycle { get { return this._Cycle; } set { this._Cycle = value; } }
    public DateTime Date { get { return this._Date; } set { this._Date = value; } }
  }
}
