/*
 * Byte-backed alert subtypes with gapped explicit values; each member needs EnumMember to be
 * serializable as a data contract.
 */
using System.Runtime.Serialization;

namespace Zalviria.Alert.Common.Enumerations
{
    [DataContract]
    public enum AlertSubType : byte
    {
        /// <summary>
        /// Takes 0 as the first member, so it is also the default value.
        /// </summary>
        [EnumMember]
        Regular,

        [EnumMember]
        Payment_Reminder = 5,

        [EnumMember]
        Payment_Reminder_Group_Wise = 6,

        [EnumMember]
        PDC_Reminder = 10,

        /// <summary>
        /// No explicit value, so it becomes 11, one past PDC_Reminder.
        /// </summary>
        [EnumMember]
        PDC_Reminder_Group_Wise,

        [EnumMember]
        Stock_Status = 15,

        [EnumMember]
        Pending_Sale_Order = 17,

        /// <summary>
        /// Implicitly 18, following Pending_Sale_Order at 17.
        /// </summary>
        [EnumMember]
        Pending_Purchase_Order,

        [EnumMember]
        Account_Ledger = 20,

        [EnumMember]
        Sales_Analysis = 25,

        [EnumMember]
        Service_Reminder = 28,

        [EnumMember]
        Amount_Receivable = 30,
    }
}
