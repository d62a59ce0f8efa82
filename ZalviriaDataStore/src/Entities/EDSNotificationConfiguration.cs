/*
 * Pairs a short Type with a DSNotificationMode, an SMS format name, an email format name and a
 * long RepID. The two format fields hold names as strings, not EDSNotificationFormat objects.
 * Every member is a plain property and keeps its default value until it is set.
 */
using System;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSNotificationConfiguration
    {
        public EDSNotificationConfiguration()
        {
        }
        
        private short type;
        public short Type
        {
            get { return type; }
            set { type = value; }
        }
        
        /// <summary>
        /// An unset mode holds the enum's zero value, whatever member that is.
        /// </summary>
        private DSNotificationMode notificationMode;
        public DSNotificationMode NotificationMode
        {
            get { return notificationMode; }
            set { notificationMode = value; }
        }
        
        private string smsFormatName;
        public string SmsFormatName
        {
            get { return smsFormatName; }
            set { smsFormatName = value; }
        }
        
        private string emailFormatName;
        public string EmailFormatName
        {
            get { return emailFormatName; }
            set { emailFormatName = value; }
        }
        
        private long repID;
        public long RepID
        {
            get { return repID; }
            set { repID = value; }
        }
    }
}
