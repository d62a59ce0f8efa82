/*
 * Data object carrying a material center's name and numeric code, both exposed as plain read-write
 * properties marked as data members.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    public class EMaterialCenter
    {
        private string name;
        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private long code;
        [DataMember]
        public long Code
        {
            get { return code; }
            set { code = value; }
        }
    }

}
