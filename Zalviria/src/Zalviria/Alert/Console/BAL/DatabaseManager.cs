/*
 * Loads and saves the database settings by passing each call to DAL.DatabaseManager, and on save
 * it can first move the data directory to the new path. Each call opens its own DAL object in a
 * using block, which disposes it before any catch runs. Every failure is logged and replaced by a
 * BusinessException: code 600 for loading, 601 for saving.
 */
using System;
using Zalviria.Logging;
using Zalviria.Win.Core.Utilities;
using Zalviria.Alert.Console.Common.Entities;

namespace Zalviria.Alert.Console.BAL
{
    public class DatabaseManager:BALBase,IDisposable
    {
        public DatabaseManager():base()
        {

        }
        public EDatabase Load()
        {
            EDatabase database = null;
            try
            {
                using (var dal = new DAL.DatabaseManager())
                {
                    database = dal.Load();
                }
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                // Both branches behave the same. The new BusinessException is built only from a
                // code and a message, so the original exception is kept only in the log.
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(600, "Error loading database settings.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(600, "Error loading database settings.");
            }
            return database;
        }

        public void Save(EDatabase database)
        {
            try
            {
                using (var dal = new DAL.DatabaseManager())
                {
                    // The directory is moved before dal.Save runs. If MoveDirectory throws, the
                    // settings are not written and the stored path still names the old location.
                    if (database.Move)
                    {
                        EDatabase oldDatabase = dal.Load(); 
                        // The paths are compared after ToLower, so "C:\Data" and "c:\data" count
                        // as equal and nothing is moved. A null Path on either side throws here
                        // and ends as code 601.
                        if (!database.Path.ToLower().Equals(oldDatabase.Path.ToLower()))
                        {
                            WinUtility.MoveDirectory(oldDatabase.Path, database.Path, database.Overwrite);
                        }
                    }
                    dal.Save(database);
                }
            }
            catch (Win.Core.Exceptions.DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(601, "Error saving database settings.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new Win.Core.Exceptions.BusinessException(601, "Error saving database settings.");
            }
        }

    }
}
