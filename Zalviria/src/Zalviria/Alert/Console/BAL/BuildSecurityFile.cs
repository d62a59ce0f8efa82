/*
 * Saves and loads ESecurityFileInfo at a file path through a DAL.BuildSecurityFile opened for each
 * call. A CommunicationException is logged and rethrown. A DatabaseException or any other failure
 * becomes BusinessException 801 on save or 800 on load.
 */
using System;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Alert.Common.Entites;

namespace Zalviria.Alert.Console.BAL
{
    public class BuildSecurityFile : BALBase, IDisposable
    {
        #region Constructors

        public BuildSecurityFile()
        { }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// This is declared without override, and the class lists IDisposable again. A using block
        /// on a BuildSecurityFile therefore calls this empty method, not BALBase.Dispose.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region Member Methods

        /// <summary>
        /// securityFileInfo and filePath go to the DAL as given; this method checks neither.
        /// </summary>
        public void Save(ESecurityFileInfo securityFileInfo, string filePath)
        {
            try
            {
                using (DAL.BuildSecurityFile buildSecurityFile = new DAL.BuildSecurityFile())
                {
                    buildSecurityFile.Save(securityFileInfo, filePath);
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
                throw new BusinessException(801, "Error while saving security file.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(801, "Error while saving security file.");
            }
        }

        /// <summary>
        /// Returns the DAL's result for filePath unchanged. Any failure other than a
        /// CommunicationException is reported as code 800.
        /// </summary>
        public ESecurityFileInfo Load(string filePath)
        {
            ESecurityFileInfo securityFileInfo = null;
            try
            {
                using (DAL.BuildSecurityFile buildSecurityFile = new DAL.BuildSecurityFile())
                {
                    securityFileInfo = buildSecurityFile.Load(filePath);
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
                throw new BusinessException(800, "Error while loading security file.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(800, "Error while loading security file.");
            }
            return securityFileInfo;
        }

        #endregion
    }
}
