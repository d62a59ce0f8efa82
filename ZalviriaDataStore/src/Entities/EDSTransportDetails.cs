/*
 * Holds transport details as a small mutable object: a date and the strings Transport, GrNo,
 * VechileNo and Station, each a one-line get/set over a private field with no validation.
 */
using System;

namespace Zalviria.Data.Store.Entities
{
    public class EDSTransportDetails
    {
        #region Constructor
        public EDSTransportDetails()
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Reads DateTime.MinValue until assigned, since the constructor sets nothing; the four
        /// string properties start as null.
        /// </summary>
        private DateTime date;
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        private string transport;
        public string Transport
        {
            get { return transport; }
            set { transport = value; }
        }

        private string grNo;
        public string GrNo
        {
            get { return grNo; }
            set { grNo = value; }
        }

        private string vechileNo;
        public string VechileNo
        {
            get { return vechileNo; }
            set { vechileNo = value; }
        }

        private string station;
        public string Station
        {
            get { return station; }
            set { station = value; }
        }

        #endregion
    }
}
