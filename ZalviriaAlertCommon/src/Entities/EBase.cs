/*
 * Root data contract giving its subclasses an object-typed Tag, serialized as a data member.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entities
{
    [DataContract]
    public abstract class EBase
    {
        private object tag;
        [DataMember]
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }
    }
}
