/*
 * Carries the settings for sending mail: sender and reply-to addresses, header and footer text,
 * server, credentials and port. Values are kept exactly as set, with no defaults beyond null and
 * 0.
 */
namespace Zalviria.Data.Store.Entities
{
    public class EDSEmailConfiguration
    {
        private string m_From;

        public string From { get { return m_From; } set { m_From = value; } }

        private string m_ReplyTo;

        public string ReplyTo { get { return m_ReplyTo; } set { m_ReplyTo = value; } }

        private string m_EmailHeader;

        public string EmailHeader { get { return m_EmailHeader; } set { m_EmailHeader = value; } }

        private string m_EmailFooter;

        public string EmailFooter { get { return m_EmailFooter; } set { m_EmailFooter = value; } }

        private string m_SmtpServer;

        public string SmtpServer { get { return m_SmtpServer; } set { m_SmtpServer = value; } }

        private string m_UserName;

        public string UserName { get { return m_UserName; } set { m_UserName = value; } }

        /// <summary>
        /// Returned as the same string that was assigned; this class applies no encoding.
        /// </summary>
        private string m_Password;

        public string Password { get { return m_Password; } set { m_Password = value; } }

        /// <summary>
        /// A short, so values from -32768 to 32767 fit; zero and negatives are not rejected.
        /// </summary>
        private short m_PortNo;

        public short PortNo { get { return m_PortNo; } set { m_PortNo = value; } }
    }
}
