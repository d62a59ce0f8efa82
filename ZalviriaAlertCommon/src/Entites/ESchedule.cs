/*
 * Describes one schedule entry: month, weekday, month date and two times, all as strings. It also
 * holds an alert key and a selection flag, sorted into property, database and UI regions.
 */
namespace Zalviria.Alert.Common.Entites
{
    using Zalviria.Alert.Common.Entities;
    using System.Runtime.Serialization;

    public class ESchedule : EBaseID
    {
        #region Public Properties

        [DataMember]
        public string Month { get; set; }

        [DataMember]
        public string WeekDay { get; set; }

        [DataMember]
        public string MonthDate { get; set; }

        /// <summary>
        /// Time1 and Time2 are strings, so no time format or ordering between them is enforced
        /// here.
        /// </summary>
        [DataMember]
        public string Time1 { get; set; }

        [DataMember]
        public string Time2 { get; set; }

        [DataMember]
        public bool IsDraft { get; set; }

        #endregion Public Properties

        #region Database Fields

        /// <summary>
        /// A long key kept in the database region, separate from the schedule values above.
        /// </summary>
        [DataMember]
        public long AlertId { get; set; }

        #endregion Database Fields

        #region UI Fields

        [DataMember]
        public bool IsSelected { get; set; }

        #endregion UI Fields
    }
}
