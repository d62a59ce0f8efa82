/*
 * Wraps the data-layer Template class, giving business callers list, fetch, save, delete and
 * existence checks for templates. Each method opens a new DAL.Template in a using block, makes a
 * single call and returns its result unchanged, so no state is held between calls. Failures of any
 * kind are logged and rethrown as a BusinessException. The codes are 800 for loads, 801 for saves
 * and for the existence check, and 802 for deletes. Save returns the ID the data layer hands back
 * for the stored template.
 */
namespace Zalviria.Alert.Services.BAL
  {
    #region Imports

    using System;
    using System.Collections.Generic;
    using Zalviria.Alert.Common.Entites;
    using Zalviria.Alert.Services.DAL;
    using Zalviria.Logging;
    using Zalviria.Win.Core.Exceptions;
    using DAL;

    #endregion

    /// <summary>
    /// Class to manage template
    /// </summary>
    public class Template : IDisposable
    {
        #region Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public Template()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// dispose function
        /// </summary>
        public void Dispose()
        {

        }

        /// <summary>
        /// Function to get templates
        /// </summary>
        /// <param name="alerttype">Alert type</param>
        /// <param name="alertSubtype">Alert subtype</param>
        /// <returns>Return template list</returns>
        public List<ETemplate> List(byte alerttype, byte alertSubtype)
        {
            // Both byte codes pass straight through as the filter. The list reaches the return
            // only when the data call has finished, since each catch throws.
            List<ETemplate> templates = null;
            try
            {
                // The using block disposes the data object before either catch handler runs, even
                // when List throws.
                using (DAL.Template obj = new DAL.Template())
                {
                    templates = obj.List(alerttype, alertSubtype);
                }
            }
            catch (DatabaseException e)
            {
                LogHelper.WriteLog(e);
                // The original exception is only written to the log, and callers see code 800 with
                // a fixed message and no inner exception.
                throw new Win.Core.Exceptions.BusinessException(800, "Error while loading template.");
            }
            catch (Exception generic)
            {
                LogHelper.WriteLog(generic);
                throw new Win.Core.Exceptions.BusinessException(800, "Error while loading template.");
            }
            return templates;
        }

        /// <summary>
        /// Function to get template by id
        /// </summary>
        /// <param name="id">Template ID</param>
        /// <returns>Returns Template model</returns>
        public ETemplate Get(long id)
        {
            // Null is never returned after a failure. If the caller receives null, it came from
            // the data layer's Get.
            ETemplate template = null;
            try
            {
                using (DAL.Template obj = new DAL.Template())
                {
                    template = obj.Get(id);
                }
            }
            catch (DatabaseException e)
            {
                LogHelper.WriteLog(e);
                throw new Win.Core.Exceptions.BusinessException(800, "Error while loading template.");
            }
            catch (Exception generic)
            {
                LogHelper.WriteLog(generic);
                throw new Win.Core.Exceptions.BusinessException(800, "Error while loading template.");
            }

            return template;
        }

        /// <summary>
        /// Function to save template
        /// </summary>
        /// <param name="template">Template model</param>
        public long Save(ETemplate template)
        {
            // Holds the ID returned by the data layer's Save. The initial 0 is overwritten on
            // every successful call and is never returned on failure.
            long templateID = 0L;
            try
            {
                using (DAL.Template obj = new DAL.Template())
                {
                    templateID = obj.Save(template);
                }
            }
            catch (DatabaseException e)
            {
                LogHelper.WriteLog(e);
                throw new Win.Core.Exceptions.BusinessException(801, "Error while saving template.");
            }
            catch (Exception generic)
            {
                LogHelper.WriteLog(generic);
                throw new Win.Core.Exceptions.BusinessException(801, "Error while saving template.");
            }

            return templateID;
        }
        /// <summary>
        /// Function to delete template
        /// </summary>
        /// <param name="id">Template ID</param>
        public void Delete(long id)
        {
            try
            {
                using (DAL.Template obj = new DAL.Template())
                {
                    // The delete is passed on unchanged, with no existence check here, so a
                    // missing ID is handled by whatever the data layer does.
                    obj.Delete(id);
                }
            }
            catch (DatabaseException e)
            {
                LogHelper.WriteLog(e);
                // Delete has its own code, 802, so a failed delete can be told apart from a failed
                // load (800) or save (801).
                throw new Win.Core.Exceptions.BusinessException(802, "Error while deleting template.");
            }
            catch (Exception generic)
            {
                LogHelper.WriteLog(generic);
                throw new Win.Core.Exceptions.BusinessException(802, "Error while deleting template.");
            }
        }


        /// <summary>
        ///  To check template exist or not
        /// </summary>
        /// <param name="groupName">group name</param>
        /// <returns>return true or false</returns>
        public bool IsTemplateExist(string groupName)
        {
            // The flag from the data layer is returned as it is. No null or empty check on
            // groupName is made here.
            bool isEmailGroupExist=false;

            try
            {
                using (DAL.Template obj = new DAL.Template())
                {
                    isEmailGroupExist = obj.IsTemplateExist(groupName);
                }
            }
            catch (DatabaseException e)
            {
                LogHelper.WriteLog(e);
                // The existence check reports failures with Save's code 801 and its saving
                // message, so a caller catching 801 receives failures from both methods.
                throw new Win.Core.Exceptions.BusinessException(801, "Error while saving template.");
            }
            catch (Exception generic)
            {
                LogHelper.WriteLog(generic);
                throw new Win.Core.Exceptions.BusinessException(801, "Error while saving template.");
            }

            return isEmailGroupExist;
        }

        #endregion
    }
}
