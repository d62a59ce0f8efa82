using System.Runtime.Serialization;

namespace Zalviria.BAR.Common.Entities
{
    /// <summary>
    /// A company found in a data store; its Code is a string.
    /// </summary>
    [DataContract]
    public class ECompany
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Desc { get; set; }

        [DataMember]
        public bool IsValid { get; set; }
    }
}
