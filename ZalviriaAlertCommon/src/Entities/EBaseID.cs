/*
 * Adds a long ID data member to EBase; a new instance's ID is 0 until set.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entities
{
    [DataContract]
    public abstract class EBaseID: EBase
    {
        private long id = default(long);

        [DataMember]
        public long ID 
        {
            get { return id; }
            set { id = value; }
        }
    }
}
