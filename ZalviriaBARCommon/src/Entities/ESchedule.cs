/*
 * Serializable schedule record keyed by SetID, holding a month, a weekday, a day of the month and
 * up to twelve time slots, all as free-form strings, plus an IsSelected flag. Every property reads
 * and writes its backing field directly, with no parsing or validation. A new instance has every
 * string null, SetID 0 and IsSelected false, since there is no constructor.
 */
using System.Runtime.Serialization;

namespace Zalviria.BAR.Common.Entities {

    [DataContract]
    public class ESchedule {

        /// <summary>
        /// Identifier of the set this entry belongs to; it is not checked for uniqueness here.
        /// </summary>
        private long setID;
        /// <summary>
        /// Month, WeekDay and MonthDate are strings, so their format is set by whoever fills them;
        /// this class never converts them to numbers or dates.
        /// </summary>
        private string month;
        private string weekDay;
        private string monthDate;
        /// <summary>
        /// Twelve separate slots rather than a collection, so a caller that needs a thirteenth time
        /// has no place for it, and unused slots stay null.
        /// </summary>
        private string time1;
        private string time2;
        private string time3;
        private string time4;
        private string time5;
        private string time6;
        private string time7;
        private string time8;
        private string time9;
        private string time10;
        private string time11;
        private string time12;
        /// <summary>
        /// Plain flag carried through serialization; nothing in this class sets or reads it.
        /// </summary>
        private bool isSelected;

        [DataMember]
        public long SetID {
            get { return setID; }
            set { setID = value; }
        }

        [DataMember]
        public string Month {
            get { return month; }
            set { month = value; }
        }

        [DataMember]
        public string WeekDay {
            get { return weekDay; }
            set { weekDay = value; }
        }

        [DataMember]
        public string MonthDate {
            get { return monthDate; }
            set { monthDate = value; }
        }

        [DataMember]
        public string Time1 {
            get { return time1; }
            set { time1 = value; }
        }

        [DataMember]
        public string Time2 {
            get { return time2; }
            set { time2 = value; }
        }

        [DataMember]
        public string Time3 {
            get { return time3; }
            set { time3 = value; }
        }

        [DataMember]
        public string Time4 {
            get { return time4; }
            set { time4 = value; }
        }

        [DataMember]
        public string Time5 {
            get { return time5; }
            set { time5 = value; }
        }

        [DataMember]
        public string Time6 {
            get { return time6; }
            set { time6 = value; }
        }

        [DataMember]
        public string Time7 {
            get { return time7; }
            set { time7 = value; }
        }

        [DataMember]
        public string Time8 {
            get { return time8; }
            set { time8 = value; }
        }

        [DataMember]
        public string Time9 {
            get { return time9; }
            set { time9 = value; }
        }

        [DataMember]
        public string Time10 {
            get { return time10; }
            set { time10 = value; }
        }

        [DataMember]
        public string Time11 {
            get { return time11; }
            set { time11 = value; }
        }

        [DataMember]
        public string Time12 {
            get { return time12; }
            set { time12 = value; }
        }

        [DataMember]
        public bool IsSelected {
            get { return isSelected; }
            set { isSelected = value; }
        }
    }
}
