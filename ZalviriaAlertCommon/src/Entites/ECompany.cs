/*
 * Serializable company record with a string code, name, description and validity flag; its code is
 * text, unlike the numeric codes of accounts and items.
 */
using System;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    [DataContract]
    public class ECompany
    {
        public ECompany()
        {
        }

        [DataMember]
        public String Code { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public String Desc { get; set; }

        [DataMember]
        public bool IsValid { get; set; }
    }
}
