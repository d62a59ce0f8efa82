/*
 * Serializable account record holding a numeric code, name, contact fields, status text and a
 * selection flag, plus the owning group's code alongside its name.
 */
using System;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    [DataContract]
    public class EAccount
    {
        public EAccount()
        {
            
        }
        [DataMember]
        public long Code { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public String Email { get; set; }

        [DataMember]
        public String Mobile { get; set; }

        [DataMember]
        public String Status { get; set; }

        [DataMember]
        public bool IsSelected { get; set; }

        /// <summary>
        /// The group code and ParentGroupName are set independently, and nothing here keeps them
        /// consistent.
        /// </summary>
        [DataMember]
        public long ParentGroup { get; set; }

        [DataMember]
        public String ParentGroupName { get; set; }
    }
}
