/*
 * Saves, lists, fetches and deletes ETemplate records, and checks whether a name exists, through a
 * DAL.Template opened for each call. Every method logs its failures. A CommunicationException is
 * rethrown as is. A DatabaseException or any other error becomes BusinessException 751 for Save
 * and IsTemplateExist, 752 for List and Get, or 753 for Delete.
 */
using System;
using System.Collections.Generic;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Alert.Common.Entites;

namespace Zalviria.Alert.Console.BAL
{
    public class Template : BALBase, IDisposable
    {
        #region Constructors

        public Template()
        { }

        #endregion

        #region Member Methods

        /// <summary>
        /// Returns the id the DAL reports for the saved template. The starting 0 is never returned,
        /// because any failure throws before the return is reached.
        /// </summary>
        public long Save(ETemplate template)
        {
            long Id = 0;
            try
            {
                using (DAL.Template tmplate = new DAL.Template())
                {
                    Id = tmplate.Save(template);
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
                throw new BusinessException(751, "Error while saving template.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(751, "Error while saving template.");
            }
            return Id;
        }

        /// <summary>
        /// alerttype and alertSubtype are plain bytes passed through unchanged; this method does
        /// not check them against any enumeration.
        /// </summary>
        public List<ETemplate> List(byte alerttype, byte alertSubtype)
        {
            List<ETemplate> templates = null;
            try
            {
                using (DAL.Template template = new DAL.Template())
                {
                    templates = template.List(alerttype, alertSubtype);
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
                throw new BusinessException(752, "Error while loading template.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(752, "Error while loading template.");
            }
            return templates;
        }

        /// <summary>
        /// No not-found check is done here; the DAL's result for id is returned as it comes back.
        /// </summary>
        public ETemplate Get(long id)
        {
            ETemplate template = null;
            try
            {
                using (DAL.Template templates = new DAL.Template())
                {
                    template = templates.Get(id);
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
                throw new BusinessException(752, "Error while loading template.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(752, "Error while loading template.");
            }
            return template;
        }

        /// <summary>
        /// Id goes straight to the DAL, so whether deleting a missing id fails is up to the DAL;
        /// any failure is reported as 753.
        /// </summary>
        public void Delete(long Id)
        {
            try
            {
                using (DAL.Template template = new DAL.Template())
                {
                    template.Delete(Id);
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
                throw new BusinessException(753, "Error while deleting template.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(753, "Error while deleting template.");
            }
        }

        /// <summary>
        /// Failures here use code 751 and the same saving message as Save, so the code alone does
        /// not show whether the check or a save failed.
        /// </summary>
        public bool IsTemplateExist(string name)
        {
            bool flag = false;
            try
            {
                using (DAL.Template template = new DAL.Template())
                {
                    // flag holds the DAL's answer for name. The starting false is returned only
                    // when the DAL itself returns false, since a failure throws instead.
                    flag = template.IsTemplateExist(name);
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
                throw new BusinessException(751, "Error while saving template.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(751, "Error while saving template.");
            }
            return flag;
        }
        
        #endregion
    }
}
