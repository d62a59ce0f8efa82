/*
 * Base class for business-layer classes that gives them the standard Dispose pattern. It holds no
 * resources, so disposing only records that it happened.
 */
using System;

namespace Zalviria.Alert.Console.BAL
{
    public abstract class BALBase : IDisposable
    {
        private bool disposed = false;

        #region Constructors

        public BALBase()
        { }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The flag turns repeated calls into no-ops; subclasses override this method and chain to
        /// it.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }

                disposed = true;
            }
        } // Dispose(bool disposing)

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
