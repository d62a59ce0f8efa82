/*
 * Turns stored alert definitions into pending queue records that hold the message, its recipients
 * and the alert's sending settings. AddToQueueProcess checks the license, lists every alert and
 * starts one asynchronous AddToQueueScheduleWise call per alert, which goes on only when the
 * current minute matches the alert's schedule. AddToQueue(long) checks the license and
 * asynchronously queues one alert by id without any schedule check. Both paths convert the alert's
 * RTF document to HTML, storing the HTML in alert.Tag and the image file names in
 * alert.DocumentImages. They then build To and Cc recipients from contacts or account data and
 * save an EQueueDetail with Pending status. The conversion must run before recipient building,
 * because the final save reads Tag and DocumentImages from the same alert object.
 */
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.License;
using Zalviria.Alert.License.Exceptions;
using Zalviria.Alert.Itenso;
using Zalviria.Alert.Services.Common.Caching;
using Zalviria.Alert.Services.Common.Utilities;
using Zalviria.Alert.Services.BAL;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;
using Zalviria.Data.Store;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Store.Enumerations;

using System.IO;
using System.Text;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Zalviria.Alert.Services
{
    public class AlertMakerService
    {
        #region Constants

        /// <summary>
        /// Recipient token that expands to every contact loaded by the contact lookups, in both the
        /// To and the Cc lists.
        /// </summary>
        private const string ALL_GROUP = "All Contacts";
        private const string IMAGE_DIRECTORY = "Images";

        private const string TEST_MESSAGE = "This is a test message from Aoof Alert.";
        private const string TEST_SUBJECT = "Test mail";

        #endregion

        #region Declarations

        private long _id;

        #endregion

        #region Constructors
        public AlertMakerService()
        {
        }
        #endregion

        #region Properties

        private long ID
        {
            get { return _id; }
            set { _id = value; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// [Is Time To Execute]
        /// </summary>
        private bool IsTimeToExecute(EEmailAlert alert)
        {
            // The result starts false and turns true when any schedule matches the current local
            // time. Times are compared as exact "HH:mm" strings, so a schedule time of "09:05"
            // matches any call made from 09:05:00 to 09:05:59, while "9:05" never matches.
            bool b = false;

            try
            {
                // Manual alerts never match a schedule; they are queued only through
                // AddToQueue(long) or AddToQueueInstantly.
                if (alert.TriggerType == TriggerType.Manual) return false;

                // Matching is to the minute, so a caller that runs this twice within the same
                // minute gets true both times and queues the alert twice.
                string s_Now = DateTime.Now.ToString("HH:mm");

                switch (alert.ScheduleType)
                {
                    case ScheduleType.Daily:

                        // Daily alerts read only the first schedule entry. An empty Schedules
                        // collection makes this index throw, and the exception is logged and
                        // rethrown by the catch blocks below.
                        if (s_Now == alert.Schedules[0].Time1 || s_Now == alert.Schedules[0].Time2)
                        {
                            b = true;
                        }

                        break;

                    case ScheduleType.Weekly:
                        foreach (ESchedule es in alert.Schedules)
                        {
                            // DayOfWeek.ToString() yields the English enum name, such as "Monday",
                            // so WeekDay must be stored with exactly that spelling. Several weekly
                            // entries can match, but the result stays a single true.
                            if (DateTime.Now.DayOfWeek.ToString() == es.WeekDay)
                            {
                                if (s_Now == es.Time1 || s_Now == es.Time2)
                                {
                                    b = true;
                                }
                            }
                        }

                        break;

                    case ScheduleType.Monthly:
                        foreach (ESchedule es in alert.Schedules)
                        {
                            // Day.ToString() has no leading zero: on the 5th it gives "5", so a
                            // MonthDate of "05" never matches. A MonthDate of "31" never fires in
                            // shorter months.
                            if (DateTime.Now.Day.ToString() == es.MonthDate)
                            {
                                if (s_Now == es.Time1 || s_Now == es.Time2)
                                {
                                    b = true;
                                }
                            }
                        }

                        break;

                    case ScheduleType.Yearly:
                        // The invariant culture gives the English full month name, such as
                        // "March", whatever the machine's culture, so Month must hold that form.
                        string monthName = DateTime.Now.ToString("MMMM", System.Globalization.CultureInfo.InvariantCulture);
                        foreach (ESchedule es in alert.Schedules)
                        {
                            if (monthName == es.Month)
                            {
                                if (DateTime.Now.Day.ToString() == es.MonthDate)
                                {
                                    if (s_Now == es.Time1 || s_Now == es.Time2)
                                    {
                                        b = true;
                                    }
                                }
                            }
                        }

                        break;
                }

                return b;
            }
            catch (BusinessException be)
            {
                // Errors are logged here and then rethrown to the caller. Every method below
                // follows the same log-then-rethrow pattern.
                LogHelper.WriteLog(be);
                throw be;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        /// <summary>
        /// [Add Account Detail To Queue]
        /// </summary>
        private void AddAccountDetailToQueue(EEmailAlert alert, EQueueDetail queueDetail)
        {
            // Appends one recipient per account read from the company data store to the lists of
            // the queueDetail supplied by the caller, which must already be created. Code carries
            // each account's code as text.
            List<EDSAccountLite1> lst = new List<EDSAccountLite1>();

            // The data store is selected from the alert's application type, database type, store
            // and company code. The two type settings are text parsed into enums.
            DataStoreManager dm = new DataStoreManager();
            dm.ApplicationType = WinUtility.ParseEnum<DSApplicationType>(alert.ApplicationType);
            dm.DatabaseType = WinUtility.ParseEnum<DSDatabaseType>(alert.DatabaseType);
            dm.DatabaseStore = alert.DatabaseStore;
            dm.CompanyCode = alert.CompanyCode;

            // Service_Reminder reads a filtered account list; every other subtype reads the full
            // list for the same group or account code.
            if (alert.Subtype == AlertSubType.Service_Reminder)
            {
                lst.AddRange(dm.ListFilterdAccount(alert.AccountByGroup, alert.AccountCode));
            }
            else
            {
                lst.AddRange(dm.ListAccount(alert.AccountByGroup, alert.AccountCode));
            }

            foreach (EDSAccountLite1 acc in lst)
            {
                switch (alert.Type)
                {
                    case AlertType.Email:

                        // The only caller reaches this method when PickDataEmail is true, so
                        // accounts with a blank email are always skipped here.
                        if (alert.PickDataEmail)
                        {
                            if (string.IsNullOrWhiteSpace(acc.Email)) continue;
                        }

                        queueDetail.EmailsTo.Add(new EQueueEmailTo() { Email = acc.Email, Code = acc.Code.ToString(), Name = acc.Name });
                        break;

                    case AlertType.SMS:

                        // The SMS branch tests the same PickDataEmail flag and skips accounts
                        // whose mobile number is blank. Alert types other than Email and SMS add
                        // nothing.
                        if (alert.PickDataEmail)
                        {
                            if (string.IsNullOrWhiteSpace(acc.Mobile)) continue;
                        }

                        queueDetail.QueueSMS.Add(new EQueueSms() { Mobile = acc.Mobile, Code = acc.Code.ToString(), Name = acc.Name });
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the matching accounts joined by commas: codes for the Busy application type and
        /// names for the others, for example "101,102" or "Acme,Beta".
        /// </summary>
        private string ListAccountCode(EEmailAlert alert)
        {
            string s = string.Empty;
            List<EDSAccountLite1> lst = new List<EDSAccountLite1>();

            DataStoreManager dm = new DataStoreManager();
            dm.ApplicationType = WinUtility.ParseEnum<DSApplicationType>(alert.ApplicationType);
            dm.DatabaseType = WinUtility.ParseEnum<DSDatabaseType>(alert.DatabaseType);
            dm.DatabaseStore = alert.DatabaseStore;
            dm.CompanyCode = alert.CompanyCode;

            if (alert.Subtype == AlertSubType.Service_Reminder)
            {
                lst.AddRange(dm.ListFilterdAccount(alert.AccountByGroup, alert.AccountCode));
            }
            else
            {
                lst.AddRange(dm.ListAccount(alert.AccountByGroup, alert.AccountCode));
            }

            // If no account matches, the join gives an empty string. AddRecipientToQueue reads
            // that as no account and leaves without saving the queue entry.
            if (dm.ApplicationType == DSApplicationType.Busy)
            {
                s = string.Join(",", lst.Select(t => t.Code).ToList());
            }
            else
            {
                s = string.Join(",", lst.Select(t => t.Name).ToList());
            }

            return s;
        }

        /// <summary>
        /// [List Contact To Email]
        /// </summary>
        private List<KeyValuePair<string, string>> ListContactToEmail(string[] recipients, bool isBirthDay)
        {
            // Resolves To tokens into (address, name) pairs from the contacts that Contact.List
            // returns for today's date and the birthday flag. A token is either an email address,
            // the all-contacts token or a numeric group id. Unlike the overload without a date, an
            // address not found among today's contacts is dropped, so only contacts due today are
            // included.
            List<EContact> lstCon = null;
            EContactGroup grp = null;
            List<KeyValuePair<string, string>> lst = new List<KeyValuePair<string, string>>();

            // Only the first token is tested for blank. An empty To string splits into one empty
            // token, so the method returns null, and the caller replaces null with an empty list.
            if (string.IsNullOrWhiteSpace(recipients[0])) return null;

            using (Contact bal = new Contact())
            {
                // Today's date is formatted with Utility.DateFormat and passed to Contact.List
                // together with the flag.
                lstCon = bal.List(DateTime.Now.ToString(Utility.DateFormat), isBirthDay);
            }

            // When no contacts come back, the result is an empty list rather than null.
            if (lstCon.Count > 0)
            {
                foreach (string recipient in recipients)
                {

                    if (RegexUtility.IsValidEmail(recipient)) // Email address?
                    {
                        // The address must equal the contact's Email exactly; the == comparison is
                        // case-sensitive.
                        EContact con = lstCon.Where(t => t.Email == recipient).FirstOrDefault();
                        if (con != null)
                        {
                            lst.Add(new KeyValuePair<string, string>(con.Email, con.Name));
                        }
                    }
                    else
                    {
                        // Duplicates are never removed: a contact named directly and also covered
                        // by "All Contacts" or a group is added once for each.
                        if (recipient == ALL_GROUP)
                        {
                            foreach (EContact con in lstCon)
                            {
                                lst.Add(new KeyValuePair<string, string>(con.Email, con.Name));
                            }
                        }
                        else // Group
                        {
                            using (ContactGroup bal = new ContactGroup())
                            {
                                // A token that is neither a valid email nor the all-contacts token
                                // must be a numeric group id. A name such as "Sales" makes
                                // int.Parse throw a FormatException, which leaves this method.
                                grp = bal.Get(int.Parse(recipient));
                            }

                            if (grp != null)
                            {
                                // The group lookup only confirms that the group exists. Its
                                // members are taken from the contacts already loaded, filtered by
                                // GroupID, so only today's contacts in that group are added.
                                List<EContact> lstCon1 = lstCon.Where(t => t.GroupID == int.Parse(recipient)).ToList();
                                if (lstCon1 != null && lstCon1.Count > 0)
                                {
                                    foreach (EContact con in lstCon1)
                                    {
                                        lst.Add(new KeyValuePair<string, string>(con.Email, con.Name));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return lst;
        }

        /// <summary>
        /// Same resolution as the dated overload, but over all contacts from Contact.List(). An
        /// address with no matching contact is still kept, with an empty name.
        /// </summary>
        private List<KeyValuePair<string, string>> ListContactToEmail(string[] recipients)
        {
            List<EContact> lstCon = null;
            EContactGroup grp = null;
            List<KeyValuePair<string, string>> lst = new List<KeyValuePair<string, string>>();

            if (string.IsNullOrWhiteSpace(recipients[0])) return null;

            using (Contact bal = new Contact())
            {
                lstCon = bal.List();
            }

            if (lstCon.Count > 0)
            {
                foreach (string recipient in recipients)
                {

                    if (RegexUtility.IsValidEmail(recipient)) // Email address?
                    {
                        EContact con = lstCon.Where(t => t.Email == recipient).FirstOrDefault();
                        if (con != null)
                        {
                            lst.Add(new KeyValuePair<string, string>(con.Email, con.Name));
                        }
                        else
                        {
                            // Keeping unmatched addresses lets To and Cc name people who are not
                            // stored as contacts.
                            lst.Add(new KeyValuePair<string, string>(recipient, string.Empty));
                        }
                    }
                    else
                    {
                        if (recipient == ALL_GROUP)
                        {
                            foreach (EContact con in lstCon)
                            {
                                lst.Add(new KeyValuePair<string, string>(con.Email, con.Name));
                            }
                        }
                        else // Group
                        {
                            using (ContactGroup bal = new ContactGroup())
                            {
                                grp = bal.Get(int.Parse(recipient));
                            }

                            if (grp != null)
                            {
                                List<EContact> lstCon1 = lstCon.Where(t => t.GroupID == int.Parse(recipient)).ToList();
                                if (lstCon1 != null && lstCon1.Count > 0)
                                {
                                    foreach (EContact con in lstCon1)
                                    {
                                        lst.Add(new KeyValuePair<string, string>(con.Email, con.Name));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return lst;
        }

        /// <summary>
        /// [List Contact To SMS]
        /// </summary>
        private List<KeyValuePair<string, string>> ListContactToSMS(string[] recipients, bool isBirthDay)
        {
            // SMS counterpart of the dated email lookup, returning (mobile, name) pairs and
            // dropping numbers that are not among today's contacts.
            List<EContact> lstCon = null;
            EContactGroup grp = null;
            List<KeyValuePair<string, string>> lst = new List<KeyValuePair<string, string>>();

            if (string.IsNullOrWhiteSpace(recipients[0])) return null;

            using (Contact bal = new Contact())
            {
                lstCon = bal.List(DateTime.Now.ToString(Utility.DateFormat), isBirthDay);
            }

            if (lstCon.Count > 0)
            {
                foreach (string item in recipients)
                {
                    long l = 0;
                    // A token counts as a phone number when it parses as a long and has at least
                    // 10 characters. "9876543210" is taken as a number, while "42" falls through
                    // to the group branch.
                    if (long.TryParse(item, out l) && item.Length >= 10)
                    {
                        EContact con = lstCon.Where(t => t.Mobile == item).FirstOrDefault();
                        if (con != null)
                        {
                            lst.Add(new KeyValuePair<string, string>(con.Mobile, con.Name));
                        }
                    }
                    else
                    {
                        if (item == ALL_GROUP)
                        {
                            foreach (EContact con in lstCon)
                            {
                                lst.Add(new KeyValuePair<string, string>(con.Mobile, con.Name));
                            }
                        }
                        else // Group
                        {
                            using (ContactGroup bal = new ContactGroup())
                            {
                                // The group is fetched with a long id, and its members are
                                // filtered by comparing GroupID with the token parsed as an int.
                                grp = bal.Get(long.Parse(item));
                            }

                            if (grp != null)
                            {
                                List<EContact> lstCon1 = lstCon.Where(t => t.GroupID == int.Parse(item)).ToList();
                                if (lstCon1 != null && lstCon1.Count > 0)
                                {
                                    foreach (EContact con in lstCon1)
                                    {
                                        lst.Add(new KeyValuePair<string, string>(con.Mobile, con.Name));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return lst;
        }

        /// <summary>
        /// Undated SMS lookup over all contacts. An unmatched number of 10 or more digits is kept
        /// with an empty name.
        /// </summary>
        private List<KeyValuePair<string, string>> ListContactToSMS(string[] recipients)
        {
            List<EContact> lstCon = null;
            EContactGroup grp = null;
            List<KeyValuePair<string, string>> lst = new List<KeyValuePair<string, string>>();

            if (string.IsNullOrWhiteSpace(recipients[0])) return null;

            using (Contact bal = new Contact())
            {
                lstCon = bal.List();
            }

            if (lstCon.Count > 0)
            {
                foreach (string recipient in recipients)
                {
                    long l = 0;
                    if (long.TryParse(recipient, out l) && recipient.Length >= 10)
                    {
                        EContact con = lstCon.Where(t => t.Mobile == recipient).FirstOrDefault();
                        if (con != null)
                        {
                            lst.Add(new KeyValuePair<string, string>(con.Mobile, con.Name));
                        }
                        else
                        {
                            lst.Add(new KeyValuePair<string, string>(recipient, string.Empty));
                        }
                    }
                    else
                    {
                        if (recipient == ALL_GROUP)
                        {
                            foreach (EContact con in lstCon)
                            {
                                lst.Add(new KeyValuePair<string, string>(con.Mobile, con.Name));
                            }
                        }
                        else // Group
                        {
                            using (ContactGroup bal = new ContactGroup())
                            {
                                grp = bal.Get(int.Parse(recipient));
                            }

                            if (grp != null)
                            {
                                List<EContact> lstCon1 = lstCon.Where(t => t.GroupID == int.Parse(recipient)).ToList();
                                if (lstCon1 != null && lstCon1.Count > 0)
                                {
                                    foreach (EContact con in lstCon1)
                                    {
                                        lst.Add(new KeyValuePair<string, string>(con.Mobile, con.Name));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return lst;
        }

        /// <summary>
        /// [Add Recipient To Queue]
        /// </summary>
        private void AddRecipientToQueue(EEmailAlert alert)
        {
            // Both lists are split on commas with no trimming. An empty Cc splits into a single
            // empty token.
            string[] TQ = alert.To.Split(',');
            string[] CC = alert.Cc.Split(',');
            List<KeyValuePair<string, string>> lstTo = null;
            List<KeyValuePair<string, string>> lstCC = null;

            EQueueDetail queueDetail = new EQueueDetail();
            queueDetail.EmailsTo = new List<EQueueEmailTo>();
            queueDetail.EmailsCc = new List<EQueueEmailCc>();
            queueDetail.QueueSMS = new List<EQueueSms>();

            // Alert IDs 1 and 2 use the date-filtered contact lookups, with ID 1 setting
            // isBirthDay true and ID 2 false. Every other ID uses the undated lookups, which also
            // keep addresses that match no contact.
            if (alert.ID == 1L || alert.ID == 2L)
            {
                bool isBirthDay = alert.ID == 1L ? true : false;

                // If To is blank here, lstTo stays null and is taken as an empty list below.
                if (!string.IsNullOrWhiteSpace(alert.To))
                {
                    if (alert.Type == AlertType.SMS)
                    {
                        lstTo = ListContactToSMS(TQ, isBirthDay);
                    }
                    else
                    {
                        lstTo = ListContactToEmail(TQ, isBirthDay);
                    }
                }
            }
            else
            {
                // For other alerts, To is resolved even when it is blank. The lookup then returns
                // null because its first token is empty.
                if (alert.Type == AlertType.SMS)
                {
                    lstTo = ListContactToSMS(TQ);
                }
                else
                {
                    lstTo = ListContactToEmail(TQ);
                }
            }

            // Replacing null with an empty list lets the subtype loops below run without null
            // checks.
            if (lstTo == null) lstTo = new List<KeyValuePair<string, string>>();

            // INDIVIDUAL RECEIPIENTS
            switch (alert.Subtype)
            {
                // These subtypes are not tied to an account, so Code is left empty. With no To
                // recipients the method returns before handling Cc, and nothing is saved.
                case AlertSubType.Regular:
                case AlertSubType.Pending_Sale_Order:
                case AlertSubType.Pending_Purchase_Order:
                    if (lstTo == null || lstTo.Count <= 0) return;
                    foreach (KeyValuePair<string, string> item in lstTo)
                    {
                        switch (alert.Type)
                        {
                            case AlertType.Email:
                                if (string.IsNullOrWhiteSpace(item.Key)) continue;
                                queueDetail.EmailsTo.Add(new EQueueEmailTo() { Email = item.Key, Code = string.Empty, Name = item.Value });
                                break;

                            case AlertType.SMS:
                                if (string.IsNullOrWhiteSpace(item.Key)) continue;
                                queueDetail.QueueSMS.Add(new EQueueSms() { Mobile = item.Key, Code = string.Empty, Name = item.Value });
                                break;
                        }
                    }

                    break;

                case AlertSubType.Payment_Reminder_Group_Wise:
                case AlertSubType.PDC_Reminder_Group_Wise:
                    // With PickDataEmail set, no To recipients are added here, yet the entry is
                    // still saved below with only its Cc list.
                    if (!alert.PickDataEmail)
                    {
                        foreach (KeyValuePair<string, string> item in lstTo)
                        {
                            switch (alert.Type)
                            {
                                case AlertType.Email:
                                    if (string.IsNullOrWhiteSpace(item.Key)) continue;
                                    queueDetail.EmailsTo.Add(new EQueueEmailTo() { Email = item.Key, Code = alert.AccountCode, Name = item.Value });
                                    // The check runs after each add but always tests the first
                                    // entry. If AccountCode is empty, the method returns right
                                    // after the first recipient and saves nothing.
                                    if (string.IsNullOrEmpty(queueDetail.EmailsTo[0].Code)) return;
                                    break;

                                case AlertType.SMS:
                                    if (string.IsNullOrWhiteSpace(item.Key)) continue;
                                    queueDetail.QueueSMS.Add(new EQueueSms() { Mobile = item.Key, Code = alert.AccountCode, Name = item.Value });
                                    if (string.IsNullOrEmpty(queueDetail.QueueSMS[0].Code)) return;
                                    break;
                            }
                        }
                    }

                    break;

                // These subtypes stamp AccountCode on each recipient and have no early return, so
                // the entry is saved even when To is empty.
                case AlertSubType.Stock_Status:
                case AlertSubType.Sales_Analysis:
                    foreach (KeyValuePair<string, string> item in lstTo)
                    {
                        switch (alert.Type)
                        {
                            case AlertType.Email:
                                if (string.IsNullOrWhiteSpace(item.Key)) continue;
                                queueDetail.EmailsTo.Add(new EQueueEmailTo() { Email = item.Key, Code = alert.AccountCode, Name = item.Value });
                                break;

                            case AlertType.SMS:
                                if (string.IsNullOrWhiteSpace(item.Key)) continue;
                                queueDetail.QueueSMS.Add(new EQueueSms() { Mobile = item.Key, Code = alert.AccountCode, Name = item.Value });
                                break;
                        }
                    }

                    break;

                // For account-based subtypes, PickDataEmail makes the accounts themselves the
                // recipients. Otherwise each To recipient is stamped with the matching account
                // list from ListAccountCode, for example "101,102".
                case AlertSubType.Service_Reminder:
                case AlertSubType.Payment_Reminder:
                case AlertSubType.PDC_Reminder:
                case AlertSubType.Account_Ledger:
                case AlertSubType.Amount_Receivable:
                    if (alert.PickDataEmail)
                    {
                        AddAccountDetailToQueue(alert, queueDetail);
                    }
                    else
                    {
                        foreach (KeyValuePair<string, string> item in lstTo)
                        {
                            switch (alert.Type)
                            {
                                case AlertType.Email:
                                    if (string.IsNullOrWhiteSpace(item.Key)) continue;
                                    // ListAccountCode queries the data store again for every
                                    // recipient.
                                    queueDetail.EmailsTo.Add(new EQueueEmailTo() { Email = item.Key, Code = ListAccountCode(alert), Name = item.Value });
                                    // If no account matches, the first recipient's Code is empty
                                    // and the method returns without saving. Subtypes not listed
                                    // in this switch add no To recipients but still go on to Cc
                                    // and the save.
                                    if (string.IsNullOrEmpty(queueDetail.EmailsTo[0].Code)) return;
                                    break;

                                case AlertType.SMS:
                                    if (string.IsNullOrWhiteSpace(item.Key)) continue;
                                    queueDetail.QueueSMS.Add(new EQueueSms() { Mobile = item.Key, Code = ListAccountCode(alert), Name = item.Value });
                                    if (string.IsNullOrEmpty(queueDetail.QueueSMS[0].Code)) return;
                                    break;
                            }
                        }
                    }

                    break;
            }

            // Cc is used only for non-SMS alerts. It always goes through the undated email lookup,
            // so unknown addresses are kept even for alert IDs 1 and 2.
            if (alert.Type != AlertType.SMS)
            {
                if (!string.IsNullOrWhiteSpace(alert.Cc))
                {
                    lstCC = ListContactToEmail(CC);

                    if (lstCC != null)
                    {
                        foreach (KeyValuePair<string, string> item in lstCC)
                        {
                            if (string.IsNullOrWhiteSpace(item.Key)) continue;
                            queueDetail.EmailsCc.Add(new EQueueEmailCc() { Email = item.Key, Name = item.Value });
                        }
                    }
                }
            }

            // The save runs only after both the To and the Cc lists have been filled.
            AddToQueue(alert, queueDetail);
        }

        /// <summary>
        /// Convert Messege To Html
        /// </summary>
        private KeyValuePair<string, global::Itenso.Rtf.Converter.Image.RtfConvertedImageInfoCollection> ConvertMessegeToHtml(string rtfFileName)
        {
            // The RTF file is read from the Documents folder under the cached database path. The
            // path is joined with backslashes.
            string filePath = string.Format("{0}\\Documents\\{1}", Cache.Instance.DatabasePath, rtfFileName);

            string rtfText = string.Empty;

            // FileShare.ReadWrite allows the read while another process still has the file open
            // for writing. A missing file throws here, and no queue entry is created.
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (StreamReader sr = new StreamReader(fs, Encoding.Default))
                {
                    rtfText = sr.ReadToEnd();
                }
            }

            // Each conversion gets a new GUID-named image folder under Images, so concurrent
            // conversions started on the thread pool do not write into the same folder.
            string imageDir = Guid.NewGuid().ToString();
            string imageDirectory = string.Format("{0}\\Images\\{1}", Cache.Instance.DatabasePath, imageDir);

            RtfConverterHelper conv = new RtfConverterHelper();
            // Key holds the converted HTML, and Value holds the information for each image
            // extracted from the document.
            KeyValuePair<string, global::Itenso.Rtf.Converter.Image.RtfConvertedImageInfoCollection> esm = conv.ConvertRtf2Html(rtfText, imageDirectory);
            return esm;
        }

        /// <summary>
        /// [Add ToQueue]
        /// </summary>
        private void AddToQueue(EEmailAlert alert)
        {
            try
            {
                // The conversion must finish first, because the final save reads the HTML from
                // alert.Tag and the image names from alert.DocumentImages.
                KeyValuePair<string, global::Itenso.Rtf.Converter.Image.RtfConvertedImageInfoCollection> esm = ConvertMessegeToHtml(alert.DocumentFile);

                #region ConvertMessegeToHtml

                alert.Tag = esm.Key;
                alert.DocumentImages = new List<string>();
                for (int i = 0; i < esm.Value.Count; i++)
                {
                    // Only file names are kept; the save joins them with commas, for example
                    // "a.png,b.png".
                    alert.DocumentImages.Add(esm.Value[i].FileName);
                }

                AddRecipientToQueue(alert);
                #endregion
            }
            catch (BusinessException be)
            {
                LogHelper.WriteLog(be);
                throw be;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        /// <summary>
        /// [Add To Queue]
        /// </summary>
        private void AddToQueue(EEmailAlert alert, EQueueDetail queueDetail)
        {
            try
            {
                #region Fill Queue Details

                // Copies the alert's settings onto the queue record, stamps it Pending with the
                // current local time, and saves it.
                queueDetail.AlertID = alert.ID;
                queueDetail.AlertSubtype = alert.Subtype;
                queueDetail.AlertType = alert.Type;
                queueDetail.Attachment = alert.Attachment;
                queueDetail.CompanyCode = alert.CompanyCode;
                queueDetail.DataConfigurationID = alert.DataConfigurationID;
                queueDetail.Description = alert.Description;
                // DocumentImages must be non-null here. AddToQueue(alert) always sets it before
                // the recipients are built.
                queueDetail.DocumentImage = string.Join(",", alert.DocumentImages);
                queueDetail.IsAccountGroup = alert.AccountByGroup;
                // The cast expects Tag to hold the HTML string set by AddToQueue(alert).
                queueDetail.Message = (string)alert.Tag;
                queueDetail.PickDataEmail = alert.PickDataEmail;
                queueDetail.SendEmailIndividually = alert.SendEmailIndividually;
                queueDetail.SendStatusCopy = alert.SendStatusCopy;
                queueDetail.SmtpGroupID = alert.SmtpGroupID;
                queueDetail.Subject = alert.Subject;
                queueDetail.QueueStatus = QueueStatus.Pending;
                queueDetail.QueueDate = DateTime.Now;
                queueDetail.AnalysisRange = alert.AnalysisRange;
                queueDetail.Limit = alert.Limit;
                queueDetail.StockQuantity = alert.StockQuantity;
                queueDetail.Day = alert.Day;
                queueDetail.DayInterval = alert.DayInterval;
                queueDetail.MaterialCenterCode = alert.MaterialCenterCode;
                queueDetail.SmsConfigurationID = alert.SmsConfigurationID;
                queueDetail.SMS = alert.SMS;
                queueDetail.ReplyTo = alert.ReplyTo;
                queueDetail.SalesAnalysis = alert.SalesAnalysis;
                queueDetail.ShowAmount = alert.ShowAmount;
                queueDetail.IncludePreviousFinancialYear = alert.IncludePreviousFinancialYear;
                queueDetail.SummaryOnly = alert.SummaryOnly;
                queueDetail.ItemGroupCode = alert.ItemGroupCode;

                #endregion

                // The QueueDetail business object is disposed once the save returns.
                using (QueueDetail qb = new QueueDetail())
                {
                    qb.Save(queueDetail);
                }

            }
            catch (BusinessException be)
            {
                LogHelper.WriteLog(be);
                throw be;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Loads the alert by id and runs the whole pipeline synchronously on the calling thread.
        /// There is no schedule or trigger check, so Manual alerts can be queued this way.
        /// </summary>
        public void AddToQueueInstantly(long id)
        {
            EEmailAlert alert = null;

            try
            {
                using (AlertManager bal = new AlertManager())
                {
                    alert = bal.Get(id, false);

                    AddToQueue(alert);
                }
            }
            catch (BusinessException be)
            {
                LogHelper.WriteLog(be);
                throw be;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        /// <summary>
        /// [Add To Queue ScheduleWise]
        /// </summary>
        private void AddToQueueScheduleWise(EEmailAlert alert)
        {
            try
            {
                // Alerts that are not due in the current minute are skipped without any side
                // effect.
                if (IsTimeToExecute(alert))
                {
                    AddToQueue(alert);
                }
            }
            catch (BusinessException be)
            {
                LogHelper.WriteLog(be);
                throw be;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        /// <summary>
        /// [Add To Queue]
        /// </summary>
        public void AddToQueueProcess()
        {
            try
            {
                // Validate returns a success flag and a message. On failure, LicenseException 107
                // is thrown before any alert is read.
                KeyValuePair<bool, string> esm = LicenseManager.Instance.Validate(true);

                if (!esm.Key)
                {
                    throw new LicenseException(107, esm.Value);
                }

                AlertManager bal = new AlertManager();
                IList<EEmailAlert> lst = bal.List();

                #region Parallel Process

                // Each alert runs on a thread-pool thread through BeginInvoke with no callback,
                // and this method returns without waiting. Errors in those calls are logged by
                // AddToQueueScheduleWise but do not reach this caller.
                foreach (EEmailAlert alert in lst)
                {
                    DAddInQueueScheduleWise deg = new DAddInQueueScheduleWise(AddToQueueScheduleWise);
                    deg.BeginInvoke(alert, null, null);
                }

                #endregion

            }
            catch (LicenseException le)
            {
                LogHelper.WriteLog(le);
                throw le;
            }
            catch (BusinessException be)
            {
                LogHelper.WriteLog(be);
                throw be;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Its signature matches AddToQueueScheduleWise, which lets that method run asynchronously
        /// through BeginInvoke.
        /// </summary>
        private delegate void DAddInQueueScheduleWise(EEmailAlert alert);
        /// <summary>
        /// Only the license check runs on the caller's thread. Queuing the alert happens later on a
        /// thread-pool thread, and errors there are logged but not returned to this caller.
        /// </summary>
        public void AddToQueue(long Id)
        {
            try
            {
                KeyValuePair<bool, string> esm = LicenseManager.Instance.Validate(true);

                if (!esm.Key)
                {
                    throw new LicenseException(107, esm.Value);
                }

                DAddInQueueInstantly deg = new DAddInQueueInstantly(AddToQueueInstantly);
                deg.BeginInvoke(Id, null, null);
            }
            catch (LicenseException le)
            {
                LogHelper.WriteLog(le);
                throw le;
            }
            catch (BusinessException be)
            {
                LogHelper.WriteLog(be);
                throw be;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Its signature matches AddToQueueInstantly, which lets AddToQueue(long) start it with
        /// BeginInvoke.
        /// </summary>
        private delegate void DAddInQueueInstantly(long id);

        #endregion
    }
}
