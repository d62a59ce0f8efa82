/*
 * Holds a master record's code, name, byte type, user name and date, extended with a type name, a
 * creator and rejection details. The first five properties use explicit private fields and the
 * last six are auto-properties, but all of them behave as plain storage with no validation or link
 * between fields.
 */
namespace Zalviria.Data.Store.Entities
{
    using System;

    public class EDSMasterEx
    {
        private long m_Code;
        private string m_Name;
        /// <summary>
        /// Type holds only 0 to 255. TypeName is a separate string that does not follow it when
        /// Type changes.
        /// </summary>
        private byte m_Type;
        private string m_UserName;
        private DateTime m_Date;

        public EDSMasterEx()
        {
        }

        public long Code
        {
            get
            {
                return this.m_Code;
            }
            set
            {
                this.m_Code = value;
            }
        }

        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
            }
        }

        public byte Type
        {
            get
            {
                return this.m_Type;
            }
            set
            {
                this.m_Type = value;
            }
        }

        public string UserName
        {
            get
            {
                return this.m_UserName;
            }
            set
            {
                this.m_UserName = value;
            }
        }

        public DateTime Date
        {
            get
            {
                return this.m_Date;
            }
            set
            {
                this.m_Date = value;
            }
        }
        public string TypeName { get; set; }
        public string CreatedBy { get; set; }
        public string RejectedBy { get; set; }
        /// <summary>
        /// RejectionDate starts at DateTime.MinValue and RejectionStatus starts false, and setting
        /// one does not set the other. A reader therefore cannot rely on RejectionDate alone to
        /// tell whether a rejection was recorded.
        /// </summary>
        public DateTime RejectionDate { get; set; }
        public string RejectionReason { get; set; }
        public bool RejectionStatus { get; set; }
    }
}
