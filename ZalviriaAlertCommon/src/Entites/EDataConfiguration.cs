/*
 * Serializable data-source setting that adds to EBaseID a description, application and database
 * kinds, a store value, a companies string, a security file path and an on/off status.
 */
using Zalviria.Alert.Common.Entities;
using Zalviria.Alert.Common.Enumerations;
using System;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    [DataContract]
    public class EDataConfiguration : EBaseID
    {
        public EDataConfiguration()
        {
        }

        [DataMember]
        public String Desc { get; set; }

        [DataMember]
        public ApplicationType ApplicationType { get; set; }

        [DataMember]
        public DatabaseType DatabaseType { get; set; }

        [DataMember]
        public String DatabaseStore { get; set; }

        /// <summary>
        /// Held as one string, not a collection.
        /// </summary>
        [DataMember]
        public String Companies { get; set; }

        [DataMember]
        public String SecurityFilePath { get; set; }

        [DataMember]
        public bool Status { get; set; }
    }
}
