/*
 * Gives derived service adapters a protected System.Timers timer with a one-second interval,
 * created by Open and disposed by Close; it is created without being started.
 */
namespace Zalviria.Win.Core.Services
{
    using System.Timers;

    /// <summary>
    /// Service adapter.
    /// </summary>
    public abstract class ServiceAdapter
    {
        public ServiceAdapter()
        {
        }

        protected Timer Timer { get; private set; }

        /// <summary>
        /// Open.
        /// </summary>
        public virtual void Open()
        {
            this.Timer = new Timer();
            this.Timer.Interval = 1000;
        }

        /// <summary>
        /// Close.
        /// </summary>
        public virtual void Close()
        {
            // Close assumes Open ran first; otherwise Timer is null here.
            this.Timer.Dispose();
            this.Timer = null;
        }
    }
}
