/*
 * Finishes a background transfer: a worker failure is logged and shown, otherwise the queue and
 * full history are refreshed from the result, and any failure during that refresh is logged and
 * shown too.
 */
using Zalviria.BAR.Cloud;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.BAR.Console.BAL;
using Zalviria.BAR.Console.Common.Entities;
using Zalviria.Logging;
using Zalviria.Win.Core;
using Zalviria.Win.Core.Controls.Forms;
using Zalviria.Win.Core.Exceptions;
using System;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Windows.Forms;
namespace Zalviria.BAR.Console.APP.Forms
{
    internal partial class ApplicationManager : FormBase
    {

        private void bwTransfer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Checked before e.Result is read, because reading Result after a failed worker
            // throws.
            if (e.Error != null)
            {
                base.InvokeMethod(() =>
                {
                    LogHelper.WriteLog(e.Error);

                    ShowErrorEx(e.Error.Message, e.Error.StackTrace);
                });
                return;
            }

            try
            {
                // A null or non-EData result makes this cast throw, and the general handler below
                // reports it.
                EData data = (EData)e.Result;

                base.InvokeMethod(() => RefreshQueue(data.Queues));
                base.InvokeMethod(() => RefreshHistory(data.Histories, HistoryRefresh.All));
            }
            catch (BusinessException ex)
            {
                base.InvokeMethod(() =>
                {
                    LogHelper.WriteLog(ex);

                    ShowErrorEx(ex.InnerException.Message, ex.InnerException.StackTrace);
                });
            }
            catch (Exception ex)
            {
                base.InvokeMethod(() =>
                {
                    LogHelper.WriteLog(ex);

                    // The inner exception's message and stack trace are shown when there is one,
                    // otherwise the caught exception's own.
                    ShowErrorEx((ex.InnerException ?? ex).Message, (ex.InnerException ?? ex).StackTrace);
                });
            }
        }

    }
}
