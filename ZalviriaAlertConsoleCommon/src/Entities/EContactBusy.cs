/*
 * Holds one contact record: a configuration ID, a company code, a group flag, and lists of id and
 * value pairs for email addresses and mobile numbers. Both lists stay null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Zalviria.Alert.Console.Common.Entities
{
    public class EContactBusy
    {
        #region Private Fields

        private long _configurationID;
        private string _company;
        private bool _isGroup;

        private List<KeyValuePair<long, string>> _email;
        private List<KeyValuePair<long, string>> _mobile;
        
        #endregion Private Fields

        #region Public Constructors

        public EContactBusy() { }

        #endregion Public Constructors

        #region Public Properties

        public long DataConfigurationID
        {
            get { return _configurationID; }
            set { _configurationID = value; }
        }

        public string CompanyCode
        {
            get { return _company; }
            set { _company = value; }
        }

        public bool IsGroup
        {
            get { return _isGroup; }
            set { _isGroup = value; }
        }

        /// <summary>
        /// The getter returns the stored list itself, so changes a caller makes to it show up on
        /// this object.
        /// </summary>
        public List<KeyValuePair<long, string>> Emails
        {
            get { return _email; }
            set { _email = value; }
        }

        public List<KeyValuePair<long, string>> Mobiles
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        #endregion Public Properties
    }
}
