/*
 * Carries one path string in a serializable class with a public parameterless constructor, so
 * serializers can rebuild it. The value is stored exactly as given, null or blank included.
 */
using System;

namespace Zalviria.BAR.Console.Common.Entities
{
    /// <summary>
    /// Where the service database lives (the DatabasePath registry value).
    /// </summary>
    [Serializable]
    public class EDatabase
    {
        #region Private Fields

        private string _path;

        #endregion Private Fields

        #region Public Constructors

        public EDatabase() { }

        #endregion Public Constructors

        #region Public Properties

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        #endregion Public Properties
    }
}
