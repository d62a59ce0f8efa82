/*
 * Serializable SMTP connection settings in two layers: ESmtpProvider holds a provider label,
 * server, optional port and SSL flag, and ESmtpConfiguration adds an account name, address and
 * password on top. Because ESmtpConfiguration derives from ESmtpProvider, constructing it runs the
 * base constructor first, so it inherits the server, port and SSL defaults.
 */
using System.Runtime.Serialization;

namespace Zalviria.BAR.Common.Entities {

    [DataContract]
    public class ESmtpProvider : EBaseID {

        private string provider;
        private string server;
        private int? port;
        private bool useSSL;

        /// <summary>
        /// Defaults are an empty server, port 587 (the usual SMTP submission port) and SSL on;
        /// Provider stays null.
        /// </summary>
        public ESmtpProvider() {
            Server = string.Empty;
            Port = 587;
            UseSSL = true;
        }

        [DataMember]
        public string Provider {
            get { return provider; }
            set { provider = value; }
        }

        [DataMember]
        public string Server {
            get { return server; }
            set { server = value; }
        }

        /// <summary>
        /// Nullable, so a serialized null means no port was given, which differs from the 587
        /// default set for new instances.
        /// </summary>
        [DataMember]
        public int? Port {
            get { return port; }
            set { port = value; }
        }

        [DataMember]
        public bool UseSSL {
            get { return useSSL; }
            set { useSSL = value; }
        }
    }

    [DataContract]
    public class ESmtpConfiguration : ESmtpProvider {

        private string name;
        private string email;
        private string password;

        /// <summary>
        /// Empty body, but the implicit base call still applies ESmtpProvider's defaults.
        /// </summary>
        public ESmtpConfiguration() { }

        [DataMember]
        public string Name {
            get { return name; }
            set { name = value; }
        }

        [DataMember]
        public string Email {
            get { return email; }
            set { email = value; }
        }

        [DataMember]
        public string Password {
            get { return password; }
            set { password = value; }
        }
    }
}
