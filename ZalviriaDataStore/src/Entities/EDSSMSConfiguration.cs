/*
 * Stores SMS gateway settings as eleven strings: API, plus five pairs in which each Parameter
 * property sits beside a value property for user name, password, SID, recipient and message.
 * Nothing here builds or sends a request, so whoever reads the object must combine the pairs.
 */
using System;
namespace Zalviria.Data.Store.Entities
{
  public class EDSSMSConfiguration
  {
    private String _API;
    private String _ParameterUsername;
    private String _UserName;
    private String _ParameterPassword;
    private String _Password;
    private String _ParameterSID;
    private String _SID;
    /// <summary>
    /// The Receipient spelling is part of the property names, so callers and any mapping must use
    /// it exactly as written.
    /// </summary>
    private String _ParameterReceipient;
    private String _Receipient;
    private String _ParameterMessage;
    private String _Message;
    public EDSSMSConfiguration ()
    {
    }
    public String API { get { return this._API; } set { this._API = value; } }
    public String ParameterUsername { get { return this._ParameterUsername; } set { this._ParameterUsername = value; } }
    public String UserName { get { return this._UserName; } set { this._UserName = value; } }
    public String ParameterPassword { get { return this._ParameterPassword; } set { this._ParameterPassword = value; } }
    public String Password { get { return this._Password; } set { this._Password = value; } }
    public String ParameterSID { get { return this._ParameterSID; } set { this._ParameterSID = value; } }
    public String SID { get { return this._SID; } set { this._SID = value; } }
    public String ParameterReceipient { get { return this._ParameterReceipient; } set { this._ParameterReceipient = value; } }
    public String Receipient { get { return this._Receipient; } set { this._Receipient = value; } }
    public String ParameterMessage { get { return this._ParameterMessage; } set { this._ParameterMessage = value; } }
    public String Message { get { return this._Message; } set { this._Message = value; } }
  }
}
