/*
 * Carries a path string and two flags, Move and Overwrite. The flags default to false and the path
 * to null on a new instance.
 */
using System;

namespace Zalviria.Alert.Console.Common.Entities
{
    /// <summary>
    /// Formatters that honor [Serializable] store the private fields by name, so renaming _path,
    /// _move or _overwrite changes the stored form.
    /// </summary>
    [Serializable]
    public class EDatabase
    {
        #region Private Fields

        private string _path;
        private bool _move;
        private bool _overwrite;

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

        public bool Move
        {
            get { return _move; }
            set { _move = value; }
        }

        public bool Overwrite
        {
            get { return _overwrite; }
            set { _overwrite = value; }
        }

        #endregion Public Properties
    }
}
