using System;
using System.ServiceProcess;

namespace Zalviria.Win.Core.Utilities
{
    /// <summary>
    /// Starts, stops and queries Windows services by service name. Timeouts are in seconds.
    /// </summary>
    public static class ServiceUtility
    {
        private const int DEFAULT_TIMEOUT = 30;

        /// <summary>
        /// "Started" when the service runs; otherwise the name of its state (Stopped, StartPending ...).
        /// </summary>
        public static string ServiceStatus(string serviceName)
        {
            using (var controller = new ServiceController(serviceName))
            {
                var status = controller.Status;
                return status == ServiceControllerStatus.Running ? "Started" : status.ToString();
            }
        }

        public static void StartService(string serviceName)
        {
            StartService(serviceName, DEFAULT_TIMEOUT);
        }

        /// <summary>
        /// Starts the service unless it already runs, and waits until it runs.
        /// </summary>
        public static void StartService(string serviceName, int timeout)
        {
            using (var controller = new ServiceController(serviceName))
            {
                if (controller.Status == ServiceControllerStatus.Running)
                    return;

                if (controller.Status != ServiceControllerStatus.StartPending)
                    controller.Start();

                controller.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(timeout));
            }
        }

        public static void StopService(string serviceName)
        {
            StopService(serviceName, DEFAULT_TIMEOUT);
        }

        /// <summary>
        /// Stops the service unless it is already stopped, and waits until it is stopped.
        /// </summary>
        public static void StopService(string serviceName, int timeout)
        {
            using (var controller = new ServiceController(serviceName))
            {
                if (controller.Status == ServiceControllerStatus.Stopped)
                    return;

                if (controller.Status != ServiceControllerStatus.StopPending)
                    controller.Stop();

                controller.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(timeout));
            }
        }

        /// <summary>
        /// Stops, then starts the service; each step has the whole timeout.
        /// </summary>
        public static void RestartService(string serviceName, int timeout)
        {
            StopService(serviceName, timeout);
            StartService(serviceName, timeout);
        }
    }
}
