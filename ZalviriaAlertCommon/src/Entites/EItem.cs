/*
 * Serializable item record keyed by a numeric code, with its company name, display name and a
 * selection flag.
 */
using System;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    [DataContract]
    public class EItem
    {
        public EItem()
        {

        }
        [DataMember]
        public String CompanyName { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public long Code { get; set; }

        [DataMember]
        public Boolean IsSelected { get; set; }        
    }
}
