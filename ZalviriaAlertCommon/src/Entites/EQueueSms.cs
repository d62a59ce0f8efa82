/*
 * Carries one queued SMS recipient: mobile number, name and a code string, with its own ID and the
 * queue detail ID it belongs to, as plain read-write data members.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    public class EQueueSms
    {
        private long iD;
        [DataMember]
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        private string mobile;
        [DataMember]
        public string Mobile
        {
            get { return mobile; }
            set { mobile = value; }
        }

        private string name;
        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Code is a string here, whereas EMaterialCenter stores its Code as a long.
        /// </summary>
        private string code;
        [DataMember]
        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        private long queueDetailID;
        [DataMember]
        public long QueueDetailID
        {
            get { return queueDetailID; }
            set { queueDetailID = value; }
        }
    }

}
