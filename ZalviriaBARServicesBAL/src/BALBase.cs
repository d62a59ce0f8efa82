using System;

namespace Zalviria.BAR.Services.BAL
{
    /// <summary>
    /// Base for the business classes. Dispose(bool) runs its body once; derived classes override it
    /// and call the base.
    /// </summary>
    public abstract class BALBase : IDisposable
    {
        private bool disposed = false;

        public BALBase()
        { }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
