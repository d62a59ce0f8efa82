/*
 * A data contract record pairing a template Name and Format text with an alert channel and
 * subtype, plus a BeingUsed flag; it derives from EBaseID.
 */
using Zalviria.Alert.Common.Entities;
using Zalviria.Alert.Common.Enumerations;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    [DataContract]
    public class ETemplate : EBaseID
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Format { get; set; }

        /// <summary>
        /// The member is spelled Alerttype, and with no Name set it is serialized under exactly
        /// that spelling.
        /// </summary>
        [DataMember]
        public AlertType Alerttype { get; set; }

        [DataMember]
        public AlertSubType AlertSubtype { get; set; }

        [DataMember]
        public bool BeingUsed { get; set; }
    }
}
