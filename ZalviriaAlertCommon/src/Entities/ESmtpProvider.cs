/*
 * Serializable SMTP server settings built on EBaseID: provider, server, port, SSL flag and
 * outgoing limits, defaulted in the constructor.
 */
using Zalviria.Alert.Common.Entities;
using System;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entities
{
    [DataContract]
    public class ESmtpProvider : EBaseID
    {
        public ESmtpProvider()
        {
            // The server starts empty rather than null; port 587, SSL on and a 500 quota stay
            // until overwritten.
            this.Server = string.Empty;
            this.Port = 587;
            this.UseSSL = true;
            this.DailyOutgoingQuota = 500;
        }

        [DataMember]
        public String Provider { get; set; }

        [DataMember]
        public String Server { get; set; }

        /// <summary>
        /// Nullable, so the 587 default can be cleared.
        /// </summary>
        [DataMember]
        public Nullable<Int32> Port { get; set; }

        [DataMember]
        public Boolean UseSSL { get; set; }

        [DataMember]
        public Int32 DailyOutgoingQuota { get; set; }

        [DataMember]
        public Int32 OutgoingActuallimit { get; set; }

    }
}
