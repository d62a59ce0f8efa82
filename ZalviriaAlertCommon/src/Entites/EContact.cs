/*
 * Holds one contact as a serializable data contract: each property is marked [DataMember], so
 * DataContractSerializer writes and reads it by name, and members declared on EBaseID come along
 * through inheritance. The class holds no logic, so any checks on these values are left to whoever
 * fills it.
 */
namespace Zalviria.Alert.Common.Entites
{
    using Zalviria.Alert.Common.Entities;
    using System.Runtime.Serialization;

    [DataContract]
    public class EContact : EBaseID
    {
        #region Public Properties

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string AlternateEmail { get; set; }

        [DataMember]
        public string Company { get; set; }

        [DataMember]
        public string Mobile { get; set; }

        [DataMember]
        public string AlternateMobile { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Birthday and Anniversary are plain strings, so this type enforces no date format and an
        /// empty or malformed value passes through unchanged.
        /// </summary>
        [DataMember]
        public string Birthday { get; set; }

        [DataMember]
        public string Anniversary { get; set; }

        [DataMember]
        public bool Status { get; set; }

        /// <summary>
        /// DND and DNDString are separate members, so setting one does not update the other.
        /// </summary>
        [DataMember]
        public bool DND { get; set; }

        [DataMember]
        public string DNDString { get; set; }

        /// <summary>
        /// GroupID and GroupName travel side by side, and nothing here keeps them matched to an
        /// actual EContactGroup.
        /// </summary>
        [DataMember]
        public long GroupID { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public bool IsSelected { get; set; }

        #endregion Public Properties
    }
}
