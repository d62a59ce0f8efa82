/*
 * Wraps the data-layer QueueDetail class to save, list, delete and update the status of queue
 * detail records, and to run two checks on a single record. Each public method opens its own
 * data-layer object in a using block, makes one call and returns that call's result unchanged. No
 * connection or state is kept between calls, so the methods can be called in any order. Any
 * failure is logged and replaced by a BusinessException with a fixed code and message; the
 * original exception is kept only in the log.
 */
using System;
using System.Collections.Generic;
using Zalviria.Alert.Common.Entites;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Logging;

namespace Zalviria.Alert.Services.BAL
{
	/// <summary>
	/// Has no fields, so an instance can be reused or dropped at any time, and Dispose does
	/// nothing.
	/// </summary>
	public class QueueDetail : IDisposable
	{
		public QueueDetail() { }

		public void Dispose() { }

		/// <summary>
		/// Returns the ID the data layer hands back. The initial 0 is overwritten on success and is
		/// never returned on failure, because every failure path throws.
		/// </summary>
		public Int64 Save(EQueueDetail queue)
		{
			Int64 newID = 0;
			try
			{
				using(Zalviria.Alert.Services.DAL.QueueDetail objData = new Zalviria.Alert.Services.DAL.QueueDetail()) 
				{
					newID = objData.Save(queue);
				}
			}
			catch (DatabaseException ex)
			{
				// By the time this handler runs, the using block has already disposed the
				// data-layer object. Both handlers throw code 651, so a caller cannot tell a
				// database error from any other error.
				LogHelper.WriteLog(ex);
				throw new BusinessException(651, "Error while saving queue detail.");
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(651, "Error while saving queue detail.");
			}
			return newID;
		}

		/// <summary>
		/// Returns the data layer's list as it comes; the null here is only a local default that
		/// the call's result replaces.
		/// </summary>
		public List<EQueueDetail> List( )
		{
			List<EQueueDetail> queueDetails = null;
			try
			{
				using(Zalviria.Alert.Services.DAL.QueueDetail objData = new Zalviria.Alert.Services.DAL.QueueDetail()) 
				{
					queueDetails = objData.List();
				}
			}
			catch (DatabaseException ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(650, "Error while loading queue detail.");
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(650, "Error while loading queue detail.");
			}
			return queueDetails;
		}

		public void Delete( Int64 id)
		{
			try
			{
				using(Zalviria.Alert.Services.DAL.QueueDetail objData = new Zalviria.Alert.Services.DAL.QueueDetail()) 
				{
					objData.Delete(id);
				}
			}
			catch (DatabaseException ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(652, "Error while deleting queue detail.");
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(652, "Error while deleting queue detail.");
			}
		}

		/// <summary>
		/// Code 653 is shared with the parameterless overload, so a caller seeing it cannot tell
		/// which overload failed.
		/// </summary>
		public void UpdateStatus(Int64 id, QueueStatus status)
		{
			try
			{
				using(Zalviria.Alert.Services.DAL.QueueDetail objData = new Zalviria.Alert.Services.DAL.QueueDetail()) 
				{
					objData.UpdateStatus(id, status);
				}
			}
			catch (DatabaseException ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(653, "Error while updating queue detail status.");
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(653, "Error while updating queue detail status.");
			}
		}

		/// <summary>
		/// Takes no ID and passes nothing down, so the data layer alone decides which rows change.
		/// </summary>
		public void UpdateStatus()
		{
			try
			{
				using(Zalviria.Alert.Services.DAL.QueueDetail objData = new Zalviria.Alert.Services.DAL.QueueDetail()) 
				{
					objData.UpdateStatus();
				}
			}
			catch (DatabaseException ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(653, "Error while updating queue detail status.");
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(653, "Error while updating queue detail status.");
			}
		}


		/// <summary>
		/// This check and IsStatusCopySent both use code 450, which lies outside the 650–653 range
		/// used by the other methods here.
		/// </summary>
		public bool IsEmailToQueueEmpty(Int64 id)
		{
			bool isEmpty = false;
			try
			{
				using(Zalviria.Alert.Services.DAL.QueueDetail objData = new Zalviria.Alert.Services.DAL.QueueDetail()) 
				{
					isEmpty = objData.IsEmailToQueueEmpty(id);
				}
			}
			catch (DatabaseException ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(450, "Error while loading queue.");
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(450, "Error while loading queue.");
			}

			return isEmpty;
		}
		public bool IsStatusCopySent(Int64 id)
		{
			bool isSent = false;
			try
			{
				using(Zalviria.Alert.Services.DAL.QueueDetail objData = new Zalviria.Alert.Services.DAL.QueueDetail()) 
				{
					isSent = objData.IsStatusCopySent(id);
				}
			}
			catch (DatabaseException ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(450, "Error while loading queue.");
			}
			catch (Exception ex)
			{
				LogHelper.WriteLog(ex);
				throw new BusinessException(450, "Error while loading queue.");
			}

			return isSent;
		}
	}

}
