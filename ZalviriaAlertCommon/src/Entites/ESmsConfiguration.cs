/*
 * Data contract for an SMS provider setup: provider name, SID, username, password and a boolean
 * status, with ID and Tag inherited from EBaseID and EBase.
 */
using Zalviria.Alert.Common.Entities;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    /// <summary>
    /// The base types live in the Entities namespace while this class sits in Entites, hence the
    /// using directive above.
    /// </summary>
    [DataContract]
    public class ESmsConfiguration:EBaseID
    {
        private string provider;
        [DataMember]
        public string Provider
        {
            get { return provider; }
            set { provider = value; }
        }

        private string sID;
        [DataMember]
        public string SID
        {
            get { return sID; }
            set { sID = value; }
        }

        private string username;
        [DataMember]
        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        private string password;
        [DataMember]
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        private bool status;
        [DataMember]
        public bool Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
