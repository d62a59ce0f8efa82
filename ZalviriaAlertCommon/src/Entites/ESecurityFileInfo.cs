/*
 * Data contract holding a server name, username, password and a companies value as plain strings.
 * Companies is a single string rather than a list, so any separation into individual companies
 * happens outside this type.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    [DataContract]
    public class ESecurityFileInfo
    {
        private string server;
        [DataMember]
        public string Server
        {
            get { return server; }
            set { server = value; }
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

        private string companies;
        [DataMember]
        public string Companies
        {
            get { return companies; }
            set { companies = value; }
        }
    }
}
