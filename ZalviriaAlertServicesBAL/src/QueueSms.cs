/*
 * Wraps the data-layer QueueSms class to delete an SMS queue entry and to check whether a queued
 * SMS was sent. Each call opens a fresh data-layer object, and any failure becomes a logged
 * BusinessException.
 */
using System; 
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;

namespace Zalviria.Alert.Services.BAL
{
	public class QueueSms : IDisposable	
	{
		public QueueSms() { }

		public void Dispose() { }

		public void DeleteQueue(Int64 id)
		{
			try
			{
				using(Zalviria.Alert.Services.DAL.QueueSms objData = new Zalviria.Alert.Services.DAL.QueueSms()) 
				{
					objData.DeleteSmsQueue(id);
				}
			}
			catch (DatabaseException ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(752, "Error while deleteing SMS queue.");
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(752, "Error while deleteing SMS queue.");
			}
		}

		/// <summary>
		/// The initial true never reaches the caller. The data layer's answer overwrites it, and
		/// any failure throws code 1650 instead of returning.
		/// </summary>
		public bool IsQueuedSMSSent (Int64 id)
		{
			bool isSent = true;
			try
			{
				using(Zalviria.Alert.Services.DAL.QueueSms objData = new Zalviria.Alert.Services.DAL.QueueSms()) 
				{
					isSent = objData.IsQueuedSMSSent(id);
				}
			}
			catch (DatabaseException ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(1650, "Error while loading queue detail from database.");
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(1650, "Error while loading queue detail from database.");
			}
			return isSent;
		}

	}
}
