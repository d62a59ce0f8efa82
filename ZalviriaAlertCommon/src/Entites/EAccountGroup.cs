/*
 * Serializable account group record keyed by a numeric code, tagged with a company name, status
 * text and a selection flag.
 */
using System;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    [DataContract]
    public class EAccountGroup
    {
        public EAccountGroup()
        {
            
        }
        [DataMember]
        public String CompanyName { get; set; }

        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Numeric key, whereas company codes are strings.
        /// </summary>
        [DataMember]
        public long Code { get; set; }

        [DataMember]
        public String Status { get; set; }

        [DataMember]
        public Boolean IsSelected { get; set; }        
    }
}
