/*
 * Business-layer wrapper over the data-configuration store: every public method opens a new
 * DAL.DataConfiguration in a using block, makes one call on it, and hands back the result
 * unchanged. No state is kept between calls, so the methods can be called in any order on one
 * instance. Failures of either kind, DatabaseException or anything else, are logged through
 * LogHelper and replaced by a BusinessException with a fixed code: 150 for fields, 152 for
 * loading, 151 for saving and the description check, and 153 for deleting.
 */
using Zalviria.Alert.Services.DAL;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using System;
using System.Collections.Generic;

namespace Zalviria.Alert.Services.BAL
{
    /// <summary>
    /// Holds no fields, so Dispose releases nothing; the object that matters, the DAL instance, is
    /// disposed inside each method.
    /// </summary>
    public class DataConfiguration : IDisposable
    {
        public DataConfiguration()
        {
        }
        public void Dispose()
        {
        }
        public IDictionary<string, string> Fields()
        {
            // Stays null only if the DAL call returns null; when the call throws, the method
            // throws instead of returning it.
            System.Collections.Generic.IDictionary<string, string> fields = null;
            try
            {
                // The DAL object is created for this call alone and disposed when the block ends,
                // even when its call throws, before the catch blocks run.
                using (DAL.DataConfiguration dataConfigurationDAL = new DAL.DataConfiguration())
                {
                    fields = dataConfigurationDAL.Fields();
                }
            }
            catch (DatabaseException ex)
            {
                // The DatabaseException handler must stay above the general one, because C#
                // rejects a catch that an earlier catch already covers; both handlers log the
                // error and rethrow it the same way.
                LogHelper.WriteLog(ex);
                // The original exception is logged but not passed to the BusinessException, so
                // callers see only code 150 and this message.
                throw new BusinessException(150, "Error while loading data configuration fields from database.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(150, "Error while loading data configuration fields from database.");
            }
            return fields;
        }

        public List<Alert.Common.Entites.EDataConfiguration> List(string fieldName, string fieldValue)
        {
            List<Alert.Common.Entites.EDataConfiguration> configurations = null;
            try
            {
                using (DAL.DataConfiguration dataConfigurationDAL = new DAL.DataConfiguration())
                {
                    // Filtering by field name and value is left entirely to the DAL; no argument
                    // is checked here.
                    configurations = dataConfigurationDAL.List(fieldName, fieldValue);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(152, "Error while loading data Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(152, "Error while loading data Configuration.");
            }

            return configurations;
        }

        public long Save(Alert.Common.Entites.EDataConfiguration configuration)
         {
             // Holds the ID returned by the DAL save; 0 reaches the caller only if the DAL itself
             // returns 0, since failures throw.
             long contactID = 0;
             try
             {
                 using (DAL.DataConfiguration dataConfigurationDAL = new DAL.DataConfiguration())
                 {
                     contactID = dataConfigurationDAL.Save(configuration);
                 }
             }
             catch (DatabaseException ex)
             {
                 LogHelper.WriteLog(ex);
                 throw new BusinessException(151, "Error while saving data configuration.");
             }
             catch (Exception ex)
             {
                 LogHelper.WriteLog(ex);
                 throw new BusinessException(151, "Error while saving data configuration.");
             }
             return contactID;
         }

        public Alert.Common.Entites.EDataConfiguration Get(long id)
        {
            Alert.Common.Entites.EDataConfiguration configuration = null;
            try
            {
                using (DAL.DataConfiguration dataConfigurationDAL = new DAL.DataConfiguration())
                {
                    configuration = dataConfigurationDAL.Get(id);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(152, "Error while loading data Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(152, "Error while loading data Configuration.");
            }

            return configuration;
        }

        public void Delete(long id)
        {
            try
            {
                using (DAL.DataConfiguration dataConfigurationDAL = new DAL.DataConfiguration())
                {
                    dataConfigurationDAL.Delete(id);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(153, "Error while deleting data Configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(153, "Error while deleting data Configuration.");
            }
        }

        public bool IsDatadDescriptionExist(string desc)
        {
            bool isExist = false;
            try
            {
                using (DAL.DataConfiguration dataConfigurationDAL = new DAL.DataConfiguration())
                {
                    // A failed existence check reports code 151 with the saving message, the same
                    // code and message Save uses.
                    isExist = dataConfigurationDAL.IsDataDescriptionExist(desc);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(151, "Error while saving data configuration.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(151, "Error while saving data configuration.");
            }
            return isExist;
        }
    }
}
