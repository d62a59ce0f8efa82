/*
 * Stores one contact's details for a named company as plain strings, with no checks on email,
 * mobile or address formats.
 */
#region NameSpaces


#endregion

namespace Zalviria.Data.Store.Entities
{
    public class EDSContact
    {
        public EDSContact()
        {
        }

        string m_CompanyName;

        public string CompanyName { get { return m_CompanyName; } set { m_CompanyName = value; } }

        string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        string m_Email;

        public string Email { get { return m_Email; } set { m_Email = value; } }

        string m_Mobile;

        public string Mobile { get { return m_Mobile; } set { m_Mobile = value; } }

        string m_Address;

        public string Address { get { return m_Address; } set { m_Address = value; } }

        /// <summary>
        /// Birthday and Anniversary are strings rather than dates, so any text is accepted and no
        /// date parsing or checking happens here.
        /// </summary>
        string m_Birthday;

        public string Birthday { get { return m_Birthday; } set { m_Birthday = value; } }

        string m_Anniversary;

        public string Anniversary { get { return m_Anniversary; } set { m_Anniversary = value; } }
    }
}
