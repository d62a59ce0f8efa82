/*
 * Timed background worker that fetches queue details and history for the span from now to one day
 * ahead and returns them together as one EData result. Execute starts asynchronous work only when
 * the worker is idle, and Cancel requests cancellation only while it is busy, so a timer tick
 * during a running load starts no second run. The load runs inside OnDoWork, which stores the
 * EData in the DoWorkEventArgs result for the completion handling of the base worker.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Zalviria.Win.Core.Workers;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Console.Common.Entities;

namespace Zalviria.BAR.Console.BAL
{
    public class LoadDataBackgroundProcess : TimedBackgroundProcess
    {
        /// <summary>
        /// Backing field for the shared instance; it stays null until Instance is first read.
        /// </summary>
        static LoadDataBackgroundProcess loadDataBackgroundProcess;

        /// <summary>
        /// Private constructor, so the only way to obtain an object is through Instance.
        /// </summary>
        LoadDataBackgroundProcess()
        {
        }

        /// <summary>
        /// Creates the object on the first read and returns that same object on every later read.
        /// </summary>
        public static LoadDataBackgroundProcess Instance
        {
            get
            {
                if (loadDataBackgroundProcess == null)
                    loadDataBackgroundProcess = new LoadDataBackgroundProcess();
                return loadDataBackgroundProcess;
            }
        }

        protected override void Execute()
        {
            if (!IsBusy)
            {
                RunWorkerAsync();
            }
        }

        protected override void Cancel()
        {
            if (IsBusy)
            {
                CancelAsync();
            }
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            this.WorkerReportsProgress = false;
            // The result is assigned before base.OnDoWork runs, so handlers of the DoWork event it
            // raises already see the loaded data in e.Result.
            e.Result = LoadHistory();
            base.OnDoWork(e);
        }

        private EData LoadHistory()
        {
            List<EHistory> histories = null;
            List<EQueueDetail> queues = null;
            EData data = null;

            try
            {
                // Calls the inherited Stop before either query runs.
                Stop();

                using (DAL.QueueDetail dalqueueDetail = new DAL.QueueDetail())
                {
                    // DateTime.Now is read separately for each bound and again for the history
                    // query, so the two windows can differ by the time the first query took.
                    queues = dalqueueDetail.ListQueueDetail(DateTime.Now, DateTime.Now.AddDays(1));
                }

                // History is read through the business-layer class, so its failures arrive here
                // already converted to a code-500 DatabaseException, while queue-detail failures
                // come straight from the DAL.
                using (History balHistory = new History())
                {
                    histories = balHistory.ListHistory(DateTime.Now, DateTime.Now.AddDays(1));
                }

                // EData is built only after both lists are fetched; if either query throws, the
                // exception is logged here and rethrown unchanged.
                data = new EData();
                data.Histories = histories;
                data.Queues = queues;
            }
            catch (CommunicationException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw ex;
            }

            return data;
        }
    }
}
