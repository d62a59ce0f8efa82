/*
 * Carries a Name and two int properties, RepID and I12, all as plain get/set members; the ints
 * read 0 and Name reads null until assigned.
 */
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSNotificationFormat
    {
        public EDSNotificationFormat()
        {
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private int repID;
        public int RepID
        {
            get { return repID; }
            set { repID = value; }
        }

        private int i12;
        public int I12
        {
            get { return i12; }
            set { i12 = value; }
        }
    }
}
