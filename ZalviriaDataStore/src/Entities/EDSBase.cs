/*
 * Base class of the entity hierarchy. It holds one untyped Tag object that every derived entity
 * inherits; the object is stored and returned as given and is null until set.
 */
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public abstract class EDSBase
    {
        #region Member Variables

        private object _Tag;

        #endregion

        #region Constructor

        public EDSBase()
        {
        }

        #endregion

        #region Public Properties

        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        #endregion
    }
}
