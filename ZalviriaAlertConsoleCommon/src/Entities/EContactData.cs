using System;

namespace Zalviria.Alert.Console.Common.Entities
{
    /// <summary>
    /// Groups three separate contact sources, local, Excel and the busy record, into one object.
    /// Each is null until set, and any combination of them may be filled.
    /// </summary>
    public class EContactData
    {
        #region Private Fields

        private EContactLocal _localContact;
        private EContactExcel _excelContact;
        private EContactBusy _busyContact;

        #endregion Private Fields

        #region Public Constructors

        public EContactData() { }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Nothing here requires exactly one source to be set, so callers must check each property
        /// for null.
        /// </summary>
        public EContactLocal LocalContact
        {
            get { return _localContact; }
            set { _localContact = value; }
        }

        public EContactExcel ExcelContact
        {
            get { return _excelContact; }
            set { _excelContact = value; }
        }

        public EContactBusy BusyContact
        {
            get { return _busyContact; }
            set { _busyContact = value; }
        }

        #endregion Public Properties
    }
}
