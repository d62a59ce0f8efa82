/*
 * Carries one CC recipient for a queued email: address, name, description, subject and alert
 * subtype, with its own ID and the ID of the queue detail it belongs to. All members are plain
 * read-write properties marked as data members, with no logic or validation.
 */
using Zalviria.Alert.Common.Enumerations;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    public class EQueueEmailCc
    {
        private long iD;
        [DataMember]
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }


        private string email;
        [DataMember]
        public string Email
        {
            get { return email; }
            set { email = value; }
        }

        private string name;
        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string description;
        [DataMember]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private string subject;
        [DataMember]
        public string Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        private AlertSubType alertSubType;
        [DataMember]
        public AlertSubType AlertSubType
        {
            get { return alertSubType; }
            set { alertSubType = value; }
        }

        /// <summary>
        /// Links this entry to a queue detail record by ID; nothing here checks that such a record
        /// exists.
        /// </summary>
        private long queueDetailID;
        [DataMember]
        public long QueueDetailID
        {
            get { return queueDetailID; }
            set { queueDetailID = value; }
        }
    }

}
