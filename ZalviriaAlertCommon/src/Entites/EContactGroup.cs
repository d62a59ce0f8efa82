/*
 * Describes a named, serializable contact group whose members are carried as full EContact objects
 * in the Contacts list.
 */
namespace Zalviria.Alert.Common.Entites
{
    using Zalviria.Alert.Common.Entities;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class EContactGroup : EBaseID
    {
        #region Public Properties

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool Status { get; set; }

        /// <summary>
        /// Not initialized here, so it stays null until a caller assigns a list.
        /// </summary>
        [DataMember]
        public List<EContact> Contacts { get; set; }

        [DataMember]
        public bool BeingUsed { get; set; }

        #endregion Public Properties
    }
}
