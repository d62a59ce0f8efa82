/*
 * Carries one alert recipient: a name and email, the alert subtype that applies, a numeric value
 * with its description, and a queue detail ID. Every property stores its input as-is, with no
 * checks.
 */
using System;
using Zalviria.Alert.Common.Enumerations;

namespace Zalviria.Alert.Services.Common.Entites
{
    public class ERecipient
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string email;

        public string Email
        {
            get { return email; }
            set { email = value; }
        }
        private AlertSubType type;

        public AlertSubType Type
        {
            get { return type; }
            set { type = value; }
        }
        private double value;

        public double Value
        {
            get { return value; }
            // The setter's implicit parameter is also named value, so this.value is needed to
            // reach the field; without it, the assignment would only write to the parameter.
            set { this.value = value; }
        }
        private string description;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        private long queueDetailID;

        public long QueueDetailID
        {
            get { return queueDetailID; }
            set { queueDetailID = value; }
        }
    }
}
