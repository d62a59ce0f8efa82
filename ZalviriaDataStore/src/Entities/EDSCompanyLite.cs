/*
 * Holds a short company record on top of EDSBaseCode1: a name, a description and an IsValid flag
 * that starts false and is not set by the class itself.
 */
#region NameSpaces


#endregion

namespace Zalviria.Data.Store.Entities
{
    public class EDSCompanyLite : EDSBaseCode1
    {
        public EDSCompanyLite()
        {
        }

        string m_Name;

        public string Name { get { return m_Name; } set { m_Name = value; } }

        string m_Desc;

        public string Desc
        {
            get { return m_Desc; }
            set { m_Desc = value; }
        }

        bool m_IsValid;

        public bool IsValid { get { return m_IsValid; } set { m_IsValid = value; } }
    }
}
