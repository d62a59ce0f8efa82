
/*
 * Holds a numeric Code and a Name as plain settable properties with no checks; unset, Code reads 0
 * and Name reads null.
 */
namespace Zalviria.Data.Store.Entities
{
    public class EDSMaterialCenter
    {
        public EDSMaterialCenter() { }

        private long code;
        public long Code
        {
            get { return code; }
            set { code = value; }
        }
        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
