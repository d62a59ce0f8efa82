/*
 * Loads and saves the application's EOptions settings and supplies the startup-page choices, each
 * through a short-lived DAL.ApplicationOptions. Load and Save log any failure and replace it with
 * BusinessException 250 or 251. There is no separate catch for CommunicationException, so that
 * type is wrapped too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Alert.Console.Common.Entities;

namespace Zalviria.Alert.Console.BAL
{
    public class ApplicationOptions : BALBase, IDisposable
    {
        #region Constructors

        public ApplicationOptions()
        { }

        #endregion

        #region Properties

        /// <summary>
        /// XmlIgnore keeps serialization from calling the DAL. Each read makes a new DAL call and
        /// returns its dictionary unchanged.
        /// </summary>
        [XmlIgnore]
        public IDictionary<string, byte> StartupPages
        {
            get
            {
                IDictionary<string, byte> startupPages = null;
                using (DAL.ApplicationOptions applicationOptions = new DAL.ApplicationOptions())
                {
                    startupPages = applicationOptions.StartupPages;
                }
                return startupPages;
            }
        }
        
        #endregion

        #region Member Methods

        /// <summary>
        /// Returns the DAL's EOptions object as is. A failure never produces a null result here; it
        /// becomes code 250.
        /// </summary>
        public EOptions Load()
        {
            EOptions options = null;
            try
            {
                using (DAL.ApplicationOptions applicationOptions = new DAL.ApplicationOptions())
                {
                    options = applicationOptions.Load();
                }
            }
            catch (DatabaseException dbEx)
            {
                LogHelper.WriteLog(dbEx);
                throw new BusinessException(250, "Error loading options.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(250, "Error loading options.");
            }
            return options;
        }

        /// <summary>
        /// options goes to the DAL without checks, so a null or invalid value surfaces as whatever
        /// the DAL throws, reported as 251.
        /// </summary>
        public void Save(EOptions options)
        {
            try
            {
                using (DAL.ApplicationOptions applicationOptions = new DAL.ApplicationOptions())
                {
                    applicationOptions.Save(options);
                }
            }
            catch (DatabaseException dbEx)
            {
                LogHelper.WriteLog(dbEx);
                throw new BusinessException(251, "Error saving options.");
            }
            catch (Exception exp)
            {
                LogHelper.WriteLog(exp);
                throw new BusinessException(251, "Error saving options.");
            }
        }

        #endregion
    }
}
