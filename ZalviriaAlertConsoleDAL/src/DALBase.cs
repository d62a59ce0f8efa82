namespace Zalviria.Alert.Console.DAL
{
    using System;

    /// <summary>
    /// Base for the data-access classes; the shown Dispose pattern releases nothing yet but keeps
    /// the once-only flag so subclasses can chain overrides safely.
    /// </summary>
    public abstract class DALBase : IDisposable
    {
        // Flag: Has Dispose already been called?
        bool disposed = false;

        public DALBase()
        {
        }

        /// <summary>
        /// Runs its body at most once per instance; later calls only see the flag already set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                if (disposing)
                {
                }

                // Note disposing has been done.
                disposed = true;
            }
        }

        public void Dispose()
        {
            // Dispose of the Managed resources
            this.Dispose(true);

            // Take this object off the finalization queue  
            // and prevent finalization code for this object 
            // from executing a second time.
            System.GC.SuppressFinalize(this);
        }
    }
}
