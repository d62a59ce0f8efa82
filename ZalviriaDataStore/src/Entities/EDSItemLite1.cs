/*
 * Holds a short item record for a company: name, group name, numeric code and a DeActive flag.
 * Group is a plain string here, not a reference to an EDSItemGroup object, so nothing keeps the
 * two in step.
 */
#region NameSpaces


#endregion

namespace Zalviria.Data.Store.Entities
{
    public class EDSItemLite1
    {
        public EDSItemLite1()
        {
        }

        string m_CompanyName;

        public string CompanyName { get { return m_CompanyName; } set { m_CompanyName = value; } }

        string m_Name;

        public string Name { get { return m_Name; } set { m_Name = value; } }

        string m_Group;

        public string Group { get { return m_Group; } set { m_Group = value; } }

        long m_Code;

        public long Code
        {
            get { return m_Code; }
            set { m_Code = value; }
        }

        bool m_DeActive;

        public bool DeActive { get { return m_DeActive; } set { m_DeActive = value; } }
    }
}
