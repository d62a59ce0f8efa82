/*
 * Data contract recording SMS usage: a count for a date, tied to an SMS configuration ID and an
 * SID, with ID and Tag inherited from EBaseID.
 */
using Zalviria.Alert.Common.Entities;
using System;
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Entites
{
    [DataContract]
    public class ESmsUsages:EBaseID
    {
        private long smsConfigurationID;
        [DataMember]
        public long SmsConfigurationID
        {
            get { return smsConfigurationID; }
            set { smsConfigurationID = value; }
        }

        private DateTime date;
        [DataMember]
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// Count is a long, and this type does not enforce that it is non-negative.
        /// </summary>
        private long count;
        [DataMember]
        public long Count
        {
            get { return count; }
            set { count = value; }
        }

        private string _SID;
        [DataMember]
        public string SID
        {
            get { return _SID; }
            set { _SID = value; }
        }
    }
}
