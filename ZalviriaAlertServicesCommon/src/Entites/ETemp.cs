/*
 * Holds the data for one schedule entry: an ID, its schedule and trigger types, timing fields
 * stored as text, and a draft flag. It has no logic of its own.
 */
using Zalviria.Alert.Common.Enumerations;

namespace Zalviria.Alert.Services.Common.Entites
{
    public class ETemp
    {
        /// <summary>
        /// The ID defaults to 0 until it is assigned, and the setter accepts any long.
        /// </summary>
        private long id;

        public long ID
        {
            get { return id; }
            set { id = value; }
        }
        private ScheduleType scheduleType;

        public ScheduleType ScheduleType
        {
            get { return scheduleType; }
            set { scheduleType = value; }
        }
        private TriggerType triggerType;

        public TriggerType TriggerType
        {
            get { return triggerType; }
            set { triggerType = value; }
        }
        /// <summary>
        /// Time, weekday, month date and execution time are all plain strings that are neither
        /// parsed nor validated here, so any text, including null, is stored unchanged.
        /// </summary>
        private string time;

        public string Time
        {
            get { return time; }
            set { time = value; }
        }
        private string weekday;

        public string Weekday
        {
            get { return weekday; }
            set { weekday = value; }
        }
        private string monthDate;

        public string MonthDate
        {
            get { return monthDate; }
            set { monthDate = value; }
        }
        private string executionTime;

        public string ExecutionTime
        {
            get { return executionTime; }
            set { executionTime = value; }
        }
        private bool isDraft;

        public bool IsDraft
        {
            get { return isDraft; }
            set { isDraft = value; }
        }
    }
}
