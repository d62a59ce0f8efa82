/*
 * Serializable SMTP account extending ESmtpProvider with a login email and password, an active
 * status, and a group given both as a numeric ID and a name.
 */
using Zalviria.Alert.Common.Entities;
using System;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    [DataContract]
    public class ESmtpConfiguration : ESmtpProvider
    {
        public ESmtpConfiguration()
        {
        }

        [DataMember]
        public String Email { get; set; }

        [DataMember]
        public String Password { get; set; }

        [DataMember]
        public bool Status { get; set; }

        [DataMember]
        public long GroupID { get; set; }

        [DataMember]
        public String Group { get; set; }
    }
}
