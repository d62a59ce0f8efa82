using System.Runtime.Serialization;

namespace Zalviria.BAR.Common.Entities
{
    /// <summary>
    /// Base of the records that carry a numeric ID.
    /// </summary>
    [DataContract]
    public abstract class EBaseID
    {
        [DataMember]
        public long ID { get; set; }
    }
}
