/*
 * Adds name, print name, version, email, mobile, address and GSTIN strings to the EDSBaseCode1
 * base. Each property stores whatever it is given, with no format checks, and starts as null.
 */
#region NameSpaces

using System;

#endregion

namespace Zalviria.Data.Store.Entities
{
    public class EDSCompany : EDSBaseCode1
    {
        public EDSCompany()
        {
        }

        string m_Name;

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        string m_Print;

        public string Print { get { return m_Print; } set { m_Print = value; } }

        string m_Version;

        public string Version { get { return m_Version; } set { m_Version = value; } }

        string m_Email;

        public string Email { get { return m_Email; } set { m_Email = value; } }

        string m_Mobile;

        public string Mobile { get { return m_Mobile; } set { m_Mobile = value; } }

        string m_Address;

        public string Address { get { return m_Address; } set { m_Address = value; } }

        /// <summary>
        /// Kept as given, including null or empty; no length or pattern is enforced here.
        /// </summary>
        string m_GSTIN;
        
        public string GSTIN
        {
            get { return m_GSTIN; }
            set { m_GSTIN = value; }
        }
    }
}
