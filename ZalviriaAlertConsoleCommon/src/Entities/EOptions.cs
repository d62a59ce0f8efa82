/*
 * Holds a startup page number that can be left unset.
 */
using System;

namespace Zalviria.Alert.Console.Common.Entities
{
    [Serializable]
    public class EOptions
    {
        #region Private Fields
        
        /// <summary>
        /// The value is nullable, so an unset page stays null rather than 0, unlike
        /// Cache.StartupPage, which falls back to 2.
        /// </summary>
        private byte? _startupPage;
        
        #endregion Private Fields

        #region Public Constructors

        public EOptions() { }

        #endregion Public Constructors

        #region Public Properties

        public byte? StartupPage
        {
            get { return _startupPage; }
            set { _startupPage = value; }
        }

        #endregion Public Properties
    }
}
