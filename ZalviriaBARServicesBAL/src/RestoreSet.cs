/*
 * Wraps the data-access restore set operations for callers. Each public method opens a fresh
 * DAL.RestoreSet in a using block, makes one call, and disposes it before returning. Any failure
 * is logged and replaced by a BusinessException that carries only a numeric code and a message, so
 * callers catch one exception type and read the details from the log. Save also writes the new ID
 * onto the entity and then runs IsScheduled. IsScheduled uses UpdateScheduledTime to fill the
 * entity's ScheduledTimes from the schedule that applies today. The ManualRestore flag, set by the
 * caller before Save, overrides that date matching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalviria.BAR.Services.DAL;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Logging;
using System.Globalization;

namespace Zalviria.BAR.Services.BAL
{
    public class RestoreSet : BALBase
    {
        #region Variables

        /// <summary>
        /// Backing field for ManualRestore; it is false until a caller sets it, and in this class
        /// only IsScheduled reads it.
        /// </summary>
        bool _manualRestore;

        #endregion

        #region Constructors

        /// <summary>
        /// Set on the first Dispose call so this class's own cleanup branch runs once; base.Dispose
        /// is still reached on every call.
        /// </summary>
        bool disposed = false;
        public RestoreSet()
            : base()
        {
        }

        /// <summary>
        /// This class has no resources of its own to release, so the override only keeps the
        /// disposed flag and forwards to BALBase so the base cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                }

                disposed = true;
            }

            // Call the base class implementation.
            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        /// <summary>
        /// This property is a replacement for schedule status.
        /// </summary>
        public bool ManualRestore
        {
            get { return _manualRestore; }
            set { _manualRestore = value; }
        }

        #endregion

        /// <summary>
        /// This method gets the next description number from database.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetNewDescription(long id)
        {
            // The method only returns after the DAL call succeeds; on any failure it throws, so a
            // caller never receives this initial value from a failed call.
            string newDescription = string.Empty;
            try
            {
                using (DAL.RestoreSet dalObject = new DAL.RestoreSet())
                {
                    newDescription = dalObject.GetNewDescription(id);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                // Both catch blocks log and throw the same code 353; only a code and a message are
                // passed on, so the log holds the original exception and its stack trace.
                throw new BusinessException(353, "Error while generating description.\r\n\r\nPlease check the application log for more details.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(353, "Error while generating description.\r\n\r\nPlease check the application log for more details.");
            }

            return newDescription;
        }

        /// <summary>
        /// This method saves a restore set to the database.
        /// </summary>
        /// <param name="restoreSet"></param>
        public long Save(ERestoreSet restoreSet)
        {
            long restoreSetID=0;

            try
            {
                using (DAL.RestoreSet dalObject = new DAL.RestoreSet())
                {
                    // The DAL returns the ID of the stored row, and writing it back onto the
                    // entity lets the caller keep using the same object.
                    restoreSetID=dalObject.Save(restoreSet);
                    restoreSet.ID = restoreSetID;
                    // Runs inside the same try, so an exception from the schedule calculation is
                    // reported as error 400 even though the row has already been written. The call
                    // is made for the ScheduledTimes list it leaves on restoreSet.
                    IsScheduled(restoreSet);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(400, "Error adding restore set.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(400, "Error adding restore set.");
            }

            return restoreSetID;
        }

        /// <summary>
        /// Passes the enabled flag straight to the DAL for the given ID; nothing is returned, so a
        /// failure shows only as BusinessException 551.
        /// </summary>
        public void UpdateStatus(long id, bool enabled)
        {

            try
            {
                using (DAL.RestoreSet dalObject = new DAL.RestoreSet())
                {
                    dalObject.UpdateStatus(id, enabled);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(551, "Error  updating status.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(551, "Error  updating status.");
            }
        }
   
        /// <summary>
        /// This method verify whether restore set is exist or not.
        /// </summary>
        /// <param name="desc"></param>
        /// <returns></returns>
        public bool IsRestoreSetDescriptionExist(string desc)
        {
            // True when the DAL reports that a restore set already uses this description; failures
            // are reported with the same code 400 and message as Save.
            bool restoreSet = false;

            try
            {
                using (DAL.RestoreSet dalObject = new DAL.RestoreSet())
                {
                    restoreSet = dalObject.IsRestoreSetDescriptionExist(desc);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(400, "Error adding restore set.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(400, "Error adding restore set.");
            }

            return restoreSet;
        }

        /// <summary>
        /// This method deletes a restore set
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool Delete(long ID)
        {
            // Replaced by the DAL's delete result, which is what the caller receives.
            bool status = true;
            try
            {
                using (DAL.RestoreSet dalObject = new DAL.RestoreSet())
                {
                    status =dalObject.DeleteRestoreSet(ID);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(403, "Error deleting restore set.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(403, "Error deleting restore set.");
            }
            return status;
        }

        /// <summary>
        /// This method gets a restore set by its ID.
        /// </summary>
        public ERestoreSet GetRestoreSet(long Id)
        {
            // Returned exactly as the DAL gives it; this layer adds no check of its own.
            ERestoreSet restoreSet = null;
            try
            {
                using (DAL.RestoreSet dalObject = new DAL.RestoreSet())
                {
                    restoreSet = dalObject.GetRestoreSet(Id);
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(401, "Error fetching restore set.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(401, "Error fetching restore set.");
            }

            return restoreSet;
        }

        /// <summary>
        /// This method lists the scheduled restore sets.
        /// </summary>
        public List<ERestoreSet> ListScheduledRestoreSet()
        {
            // The DAL chooses which sets count as scheduled; ListRestoreSet below shares error
            // code 402 with this method.
            List<ERestoreSet> restoreSets = null;

            try
            {
                using (DAL.RestoreSet dalObject = new DAL.RestoreSet())
                {
                    restoreSets = dalObject.ListScheduledRestoreSet();
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(402, "Error listing restore set.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(402, "Error listing restore set.");
            }

            return restoreSets;
        }

        /// <summary>
        /// This method lists all the restore sets.
        /// </summary>
        public List<ERestoreSet> ListRestoreSet()
        {
            List<ERestoreSet> restoreSets = null;

            try
            {
                using (DAL.RestoreSet dalObject = new DAL.RestoreSet())
                {
                    restoreSets = dalObject.ListRestoreSet();
                }
            }
            catch (DatabaseException ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(402, "Error listing restore set.");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(402, "Error listing restore set.");
            }

            return restoreSets;
        }

        /// <summary>
        /// This method updates the scheduled time.
        /// </summary>
        /// <param name="schedule"></param>
        /// <returns></returns>
        private List<string> UpdateScheduledTime(ESchedule schedule)
        {
            // Collects the twelve fixed time slots in order and skips any that are null, empty or
            // whitespace, so the result has 0 to 12 entries and later slots move up to fill gaps.
            // For example, Time1 "08:00", a blank Time2 and Time3 "14:00" give ["08:00", "14:00"].
            // The strings are added as stored, without parsing or sorting.
            List<string> updatedScheduledTime = new List<string>();

            if (!string.IsNullOrWhiteSpace(schedule.Time1))
            {
                updatedScheduledTime.Add(schedule.Time1);
            }
            if (!string.IsNullOrWhiteSpace(schedule.Time2))
            {
                updatedScheduledTime.Add(schedule.Time2);
            }
            if (!string.IsNullOrWhiteSpace(schedule.Time3))
            {
                updatedScheduledTime.Add(schedule.Time3);
            }
            if (!string.IsNullOrWhiteSpace(schedule.Time4))
            {
                updatedScheduledTime.Add(schedule.Time4);
            }
            if (!string.IsNullOrWhiteSpace(schedule.Time5))
            {
                updatedScheduledTime.Add(schedule.Time5);
            }
            if (!string.IsNullOrWhiteSpace(schedule.Time6))
            {
                updatedScheduledTime.Add(schedule.Time6);
            }
            if (!string.IsNullOrWhiteSpace(schedule.Time7))
            {
                updatedScheduledTime.Add(schedule.Time7);
            }
            if (!string.IsNullOrWhiteSpace(schedule.Time8))
            {
                updatedScheduledTime.Add(schedule.Time8);
            }
            if (!string.IsNullOrWhiteSpace(schedule.Time9))
            {
                updatedScheduledTime.Add(schedule.Time9);
            }
            if (!string.IsNullOrWhiteSpace(schedule.Time10))
            {
                updatedScheduledTime.Add(schedule.Time10);
            }
            if (!string.IsNullOrWhiteSpace(schedule.Time11))
            {
                updatedScheduledTime.Add(schedule.Time11);
            }
            if (!string.IsNullOrWhiteSpace(schedule.Time12))
            {
                updatedScheduledTime.Add(schedule.Time12);
            }
            return updatedScheduledTime;
        }

        /// <summary>
        /// This method determines the whether the restore set is scheduled or not.
        /// </summary>
        /// <param name="restoreSet"></param>
        /// <returns></returns>
        private bool IsScheduled(ERestoreSet restoreSet)
        {
            // Decides whether restoreSet runs today and leaves the matching schedule's times in
            // ScheduledTimes. The list is reset first, so a set that matches nothing ends with an
            // empty list rather than times left over from an earlier call.
            bool status = false;

            restoreSet.ScheduledTimes = new List<string>();
            // A manual restore counts as scheduled without looking at ScheduleType or Schedules,
            // and keeps the empty list just assigned.
            if (ManualRestore)
                return true;
            switch (restoreSet.ScheduleType)
            {
                case ScheduleType.Daily:
                    // Daily is true even when Schedules is empty. Each schedule overwrites
                    // ScheduledTimes, so with two entries only the second entry's times remain.
                    status = true;
                    foreach (var schedule in restoreSet.Schedules)
                    {
                        ESchedule eschedule = schedule;
                        restoreSet.ScheduledTimes = UpdateScheduledTime(eschedule);
                    }
                    break;
                case ScheduleType.Weekly:
                    foreach (var schedule in restoreSet.Schedules)
                    {
                        ESchedule eschedule = schedule;
                        // DayOfWeek.ToString() yields the English enum name, such as "Monday", in
                        // any culture, and Equals is an exact, case-sensitive match, so WeekDay
                        // must be stored in that form. The first matching schedule wins.
                        if (eschedule.WeekDay.Equals(DateTime.Now.DayOfWeek.ToString()))
                        {
                            status = true;
                            restoreSet.ScheduledTimes = UpdateScheduledTime(eschedule);
                            break;
                        }
                    }
                    break;
                case ScheduleType.Monthly:
                    foreach (var schedule in restoreSet.Schedules)
                    {
                        ESchedule eschedule = schedule;
                        // Day.ToString() has no leading zero, so on the 5th only "5" matches, not
                        // "05"; the first match wins.
                        if (eschedule.MonthDate.Equals(DateTime.Now.Day.ToString()))
                        {
                            status = true;
                            restoreSet.ScheduledTimes = UpdateScheduledTime(eschedule);
                            break;
                        }
                    }
                    break;
                case ScheduleType.Yearly:
                    foreach (var schedule in restoreSet.Schedules)
                    {
                        ESchedule eschedule = schedule;
                        // Both the day and the month must match. The month is compared with the
                        // current culture's full month name, for example "March" under en-US, so
                        // the stored Month must be written in the culture the service runs under.
                        if (eschedule.MonthDate.Equals(DateTime.Now.Day.ToString())
                            && eschedule.Month.Equals(CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(DateTime.Now.Month)))
                        {
                            status = true;
                            restoreSet.ScheduledTimes = UpdateScheduledTime(eschedule);
                            break;
                        }
                    }
                    break;
                // None, and any enum value without a case, leaves status false and ScheduledTimes
                // empty.
                case ScheduleType.None:
                    status = false;
                    break;
            }
            return status;
        }
    }
}
