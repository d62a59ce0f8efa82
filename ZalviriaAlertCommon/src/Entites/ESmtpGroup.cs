/*
 * Describes a named SMTP group that bundles its ESmtpConfiguration entries. It adds flags for
 * status, use and internal groups, plus an integer counter.
 */
namespace Zalviria.Alert.Common.Entites
{
    using Zalviria.Alert.Common.Entities;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class ESmtpGroup : EBaseID
    {
        #region Public Properties

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool Status { get; set; }

        /// <summary>
        /// Not initialized here, so it is null until a caller assigns a list.
        /// </summary>
        [DataMember]
        public List<ESmtpConfiguration> SmtpConfigurations { get; set; }

        [DataMember]
        public bool BeingUsed { get; set; }

        [DataMember]
        public bool IsInternal { get; set; }

        /// <summary>
        /// An int with no logic attached, so nothing here bounds it or keeps it equal to the number
        /// of SmtpConfigurations.
        /// </summary>
        [DataMember]
        public int SmtpCounter { get; set; }
        #endregion Public Properties
    }
}
