/*
 * A single shared timed worker that loads the e-mail queue and the history for today and tomorrow
 * into one EData result. Execute starts the worker only when it is idle. OnDoWork runs LoadHistory
 * and stores its EData in e.Result before the base handler runs, and Cancel asks a running worker
 * to stop. Errors are logged and rethrown as they are, not wrapped in BusinessException.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Workers;
using Zalviria.Logging;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Console.Common.Entities;
using Zalviria.Alert.Console.DAL;

namespace Zalviria.Alert.Console.BAL
{
    public class LoadDataBackgroundProcess : TimedBackgroundProcess
    {
        #region Fields

        /// <summary>
        /// Created on the first read of Instance and reused after that; with a private constructor,
        /// Instance is the only way to get one.
        /// </summary>
        private static LoadDataBackgroundProcess loadDataBackgroundProcess;
        #endregion

        #region Constructors

        private LoadDataBackgroundProcess()
        { }

        #endregion

        #region Properties

        public static LoadDataBackgroundProcess Instance
        {
            get
            {
                if (loadDataBackgroundProcess == null) loadDataBackgroundProcess = new LoadDataBackgroundProcess();
                return loadDataBackgroundProcess;
            }
        }

        #endregion

        #region Member Methods

        protected override void Execute()
        {
            // Because of the IsBusy check, a call that comes while a load is still running is
            // skipped, not queued.
            if (!this.IsBusy)
            {
                this.RunWorkerAsync();
            }
        }

        protected override void Cancel()
        {
            if (this.IsBusy)
            {
                this.CancelAsync();
            }
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            this.WorkerReportsProgress = false;
            // Assigned before base.OnDoWork, so any handlers it runs already see the loaded data
            // in e.Result.
            e.Result = this.LoadHistory();
            base.OnDoWork(e);
        }

        private EData LoadHistory()
        {
            List<EHistory> histories = null;
            List<EQueueEmailTo> queues = null;
            EData data = null;
            try
            {
                this.Stop();
                // Reads the queue through DAL.Queue directly rather than BAL.Queue, so a failure
                // here does not become code 700.
                using (DAL.Queue queue = new DAL.Queue())
                {
                    queues = queue.List();
                }

                using (BAL.History history = new BAL.History())
                {
                    // The service compares only the dates of both bounds, so this covers the
                    // whole of today and tomorrow, entries from earlier today included.
                    histories = history.List(DateTime.Now, DateTime.Now.AddDays(1)); ;
                }

                // EData is built only after both queries succeed; if either one throws, no partial
                // result is returned.
                data = new EData();
                data.Histories = histories;
                data.Queues = queues;
            }
            catch (CommunicationException comEx)
            {
                LogHelper.WriteLog(comEx);
                throw comEx;
            }
            catch (DatabaseException dbEx)
            {
                LogHelper.WriteLog(dbEx);
                throw dbEx;
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw exp;
            }
            return data;
        }
        #endregion
    }
}
