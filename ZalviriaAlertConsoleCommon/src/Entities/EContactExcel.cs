/*
 * Holds an email address and a mobile number as plain strings. Both stay null until assigned, and
 * no format checks are applied.
 */
using System;

namespace Zalviria.Alert.Console.Common.Entities
{
    public class EContactExcel
    {
        #region Private Fields

        private string _email;
        private string _mobile;

        #endregion Private Fields

        #region Public Constructors

        public EContactExcel() { }

        #endregion Public Constructors

        #region Public Properties

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        #endregion Public Properties
    }
}
