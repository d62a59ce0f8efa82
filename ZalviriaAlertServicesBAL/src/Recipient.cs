/*
 * Passes recipient saves, lookups and deletions through to the data-layer Receipient class,
 * creating a new data-layer object for each call. Lookups and deletions are keyed by queue detail
 * ID, and failures are logged and rethrown with codes 700 to 702.
 */
using System;
using System.Collections.Generic; 
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using Zalviria.Alert.Services.DAL;
using Zalviria.Alert.Services.Common.Entites;

namespace Zalviria.Alert.Services.BAL
{
	public class Recipient : IDisposable	
	{
		public Recipient() { }

		public void Dispose() { }
		
		/// <summary>
		/// The whole list goes to a single data-layer Save call, so any failure surfaces as one
		/// code 700 with no detail about which recipient caused it.
		/// </summary>
		public void Save(List<ERecipient> recipients)
		{
			try
			{
				using(Receipient objData = new Receipient()) 
				{
					objData.Save(recipients);
				}
			}
			catch (DatabaseException ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(700, "Error while saving recipient.");
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(700, "Error while saving recipient.");
			}
		}

		public List<ERecipient> List(Int64 queueDetailID)
		{
			List<ERecipient> recipients = null;
			try
			{
				using(Receipient objData = new Receipient()) 
				{
					recipients = objData.List(queueDetailID);
				}
			}
			catch (DatabaseException ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(701, "Error while loading recipient.");
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(701, "Error while loading recipient.");
			}
			return recipients;
		}

		/// <summary>
		/// Takes a queue detail ID rather than a recipient ID, the same key that List uses.
		/// </summary>
		public void Delete(Int64 queueDetailID)
		{
			try
			{
				using(Receipient objData = new Receipient()) 
				{
					objData.Delete(queueDetailID);
				}
			}
			catch (DatabaseException ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(702, "Error while deleteing recipient.");
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(702, "Error while deleteing recipient.");
			}
		}

	}
}
