/*
 * Lists queued e-mail entries and cancels a queue entry, each through a DAL.Queue opened for the
 * call. A CommunicationException is logged and rethrown; any other failure becomes
 * BusinessException 700. This class does not derive from BALBase, and its Dispose does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;

namespace Zalviria.Alert.Console.BAL
{
    public class Queue : IDisposable
    {
        #region Constructors

        public Queue()
        { }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        #region Member Methods

        /// <summary>
        /// Returns the DAL's list unchanged, null included if the DAL returns null.
        /// </summary>
        public List<EQueueEmailTo> List()
        {
            List<EQueueEmailTo> queues = null;
            try
            {
                using (DAL.Queue queue = new DAL.Queue())
                {
                    queues = queue.List();
                }
            }
            catch (CommunicationException comEx)
            {
                LogHelper.WriteLog(comEx);
                throw comEx;
            }
            catch (DatabaseException dbEx)
            {
                LogHelper.WriteLog(dbEx);
                throw new BusinessException(700, "Error while loading queue.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(700, "Error while loading queue.");
            }
            return queues;
        }

        /// <summary>
        /// type and queueDetailID go to the DAL as given. A failure gets code 700, the same code
        /// List uses, but with a delete message, so only the message text tells the two apart.
        /// </summary>
        public void Cancel(AlertType type, long queueDetailID)
        {
            try
            {
                using (DAL.Queue queue = new DAL.Queue())
                {
                    queue.Cancel(type, queueDetailID);
                }
            }
            catch (CommunicationException comEx)
            {
                LogHelper.WriteLog(comEx);
                throw comEx;
            }
            catch (DatabaseException dbEx)
            {
                LogHelper.WriteLog(dbEx);
                throw new BusinessException(700, "Error while deleting queue.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(700, "Error while deleting queue.");
            }
        }
        #endregion
    }
}
