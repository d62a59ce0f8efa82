/*
 * Holds one item group for a company: its name, a numeric code and a DeActive flag that starts
 * false. Nothing here checks that the code or name is unique.
 */
#region NameSpaces


#endregion

namespace Zalviria.Data.Store.Entities
{
    public class EDSItemGroup
    {
        public EDSItemGroup()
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
