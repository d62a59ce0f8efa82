namespace Zalviria.BAR.Console.DAL
{
    using System;

    /// <summary>
    /// Base for the data-access classes; the Dispose pattern releases nothing yet but keeps the
    /// once-only flag so subclasses can chain overrides safely.
    /// </summary>
    public abstract class DALBase : IDisposable
    {
        // Flag: Has Dispose already been called?
        bool disposed = false;

        public DALBase()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                }

                disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
