/*
 * Serializable item group record with company name, name, numeric code and a selection flag,
 * matching EItem's member set.
 */
using System;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    [DataContract]
    public class EItemGroup
    {
        public EItemGroup()
        {
            
        }

        [DataMember]
        public String CompanyName { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public long Code { get; set; }

        /// <summary>
        /// Plain flag that defaults to false.
        /// </summary>
        [DataMember]
        public Boolean IsSelected { get; set; }        
    }
}
