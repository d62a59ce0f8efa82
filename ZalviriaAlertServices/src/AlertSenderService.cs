/*
 * Sends queued alerts by email or SMS. SendAlertFromQueueProcess loads the queue details from the
 * store and hands each one, on its own asynchronous call, to SendEmail or SendSMS. Each of those
 * routes on AlertSubtype to a routine that reads report data through a DataStoreManager, formats a
 * body and an HTML report, and sends it to the detail's recipients. Email goes through the SMTP
 * accounts of the detail's group, chosen round-robin within daily and hourly quotas. SMS goes
 * through a provider URL template. Each attempt writes history rows and deletes queue rows, and
 * the detail row is deleted only once the store shows its recipients handled.
 */
#region Using Directives

using System;
using System.Net;
using System.IO;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;
using Zalviria.Win.Core.Utilities;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Services.Common.Entites;
using Zalviria.Data.Store;
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.Store.Entities;
using Zalviria.Alert.Services.BAL;
using Zalviria.Alert.Common.Caching;
using Zalviria.Alert.Services.Common.Caching;
#endregion

namespace Zalviria.Alert.Services
{
    /// <summary>
    /// The class has no fields. Everything a call needs comes from the EQueueDetail passed in, and
    /// that detail also carries the mutable state that links calls: SmtpGroup.SmtpCounter for
    /// account rotation and SendingMailInterval for the pause between emails. Queue, history,
    /// recipient and usage data live in the store and are read back between steps, so the order of
    /// writes matters.
    /// </summary>
    public class AlertSenderService : IDisposable
    {
        #region Private Constants
        private const string EMAIL_QUOTA_EXCEEDED = " quota exceeded.";
        private const string ALL_GROUP = "All Contacts";
        private const string ACCOUNTLEDGER = "Account ledger";
        /// <summary>
        /// Temp file prefix for stock status reports. Combined with the separator it gives names
        /// such as 'Stock status_&lt;guid&gt;.html', with the space kept.
        /// </summary>
        private const string STOCK_STATUS = "Stock status";
        /// <summary>
        /// Shared file prefix for both the per-account and the group-wise payment reminder reports.
        /// </summary>
        private const string OUTSTANDING = "Payment_Reminder";
        private const string REGULAR_MAIL = "Regular";
        private const string IMAGE_DIRECTORY = "Images";
        /// <summary>
        /// Subdirectory of Application.StartupPath where reports and status copies are written. It
        /// must already exist, because File.Create does not create missing directories.
        /// </summary>
        private const string TEMP_DIRECTORY = "Temp";
        /// <summary>
        /// File prefix for status copy tables. The trailing space produces names like 'Recipients
        /// _&lt;guid&gt;.html'.
        /// </summary>
        private const string RECIPIENTS = "Recipients ";
        /// <summary>
        /// Every report and status copy gets this extension, and DeleteTempFiles removes only files
        /// that match '*' plus this value.
        /// </summary>
        private const string HTML_EXTENSION = ".html";
        /// <summary>
        /// Shared file prefix for the per-account and the group-wise PDC reports.
        /// </summary>
        private const string PDC = "PDC_Reminder";
        private const string Amount_Receivable = "Amount_Receivable";
        private const string Pending_Sale_Order = "Pending_Sale_Order";
        private const string Pending_Purchase_Order = "Pending_Purchase_Order";
        /// <summary>
        /// Body of the test email and text of the test SMS.
        /// </summary>
        private const string TEST_MESSAGE = "This is a message sent automatically by Zalviria Alert while testing the settings for your account.";
        /// <summary>
        /// Format for the error stored on Failed history rows when the SMTP group's Status is
        /// false. {0} receives the group name.
        /// </summary>
        private const string GROUP_DISABLED = "The smtp group '{0}' has been disabled.";
        private const string TEST_SUBJECT = "Zalviria Alert Test Message";
        #endregion

        #region Private Methods

        /// <summary>
        /// Pauses after each email attempt for SendingMailInterval seconds, then advances the
        /// interval, so consecutive delays run 10, 11, ... 29 seconds and wrap back to 10. An
        /// interval of 0 is raised to 10 before sleeping. Example: at 29 the thread sleeps 29
        /// seconds, the value becomes 30 and is reset to 10 for the next message. The value is
        /// stored on the detail, so the cycle continues across every SendEmail call made for that
        /// detail.
        /// </summary>
        private void Sleep(EQueueDetail queuedetail)
        {
            if (queuedetail.SendingMailInterval == 0) queuedetail.SendingMailInterval = 10;
            Thread.Sleep(1000 * queuedetail.SendingMailInterval);
            queuedetail.SendingMailInterval += 1;
            if (queuedetail.SendingMailInterval == 30) queuedetail.SendingMailInterval = 10;
        }

        /// <summary>
        /// Builds a data store for the detail's company. Any application type other than Busy maps
        /// to Tally, and any database type other than Access maps to SqlServer.
        /// </summary>
        private DataStoreManager GetDataStoreObject(EQueueDetail queueDetail)
        {
            // DatabaseStore and CompanyCode pass through unchanged. The caller owns the returned
            // manager, and every report routine here disposes it in its finally block.
            return new DataStoreManager
            {
                ApplicationType = queueDetail.DataConfiguration.ApplicationType == Zalviria.Alert.Common.Enumerations.ApplicationType.Busy ? DSApplicationType.Busy : DSApplicationType.Tally,
                DatabaseType = queueDetail.DataConfiguration.DatabaseType == Zalviria.Alert.Common.Enumerations.DatabaseType.Access ? DSDatabaseType.Access : DSDatabaseType.SqlServer,
                DatabaseStore = queueDetail.DataConfiguration.DatabaseStore,
                CompanyCode = queueDetail.CompanyCode
            };
        }

        /// <summary>
        /// Returns the accounts to report on, filtered by the detail's recipients. isSms picks the
        /// SMS list instead of the To list. dsm.ListAccount is always called with false as its
        /// first argument.
        /// </summary>
        private IList<EDSAccountLite1> ListAccount(DataStoreManager dsm, EQueueDetail queueDetail, bool isSms)
        {
            IList<EDSAccountLite1> accounts = null;
            string names;
            if (isSms)
            {
                // With PickDataEmail, all entries go into one comma-separated filter. For the Busy
                // application type the filter joins Codes, otherwise Names. Example: entries named
                // A and B give 'A,B'.
                if (queueDetail.PickDataEmail)
                {
                    names = string.Empty;
                    if (dsm.ApplicationType == DSApplicationType.Busy)
                        names = string.Join(",", queueDetail.QueueSMS.Select(t => t.Code).ToList().ToArray());
                    else
                        names = string.Join(",", queueDetail.QueueSMS.Select(t => t.Name).ToList().ToArray());
                    accounts = dsm.ListAccount(false, names);
                }
                else
                {
                    // Without PickDataEmail, only the first entry's Code is passed. The list must
                    // therefore hold at least one entry, or indexing throws.
                    accounts = dsm.ListAccount(false, queueDetail.QueueSMS[0].Code);
                }
            }
            else
            {
                // Same selection as the SMS branch, over EmailsTo.
                if (queueDetail.PickDataEmail)
                {
                    names = string.Empty;
                    if (dsm.ApplicationType == DSApplicationType.Busy)
                        names = string.Join(",", queueDetail.EmailsTo.Select(t => t.Code).ToList().ToArray());
                    else
                        names = string.Join(",", queueDetail.EmailsTo.Select(t => t.Name).ToList().ToArray());
                    accounts = dsm.ListAccount(false, names);
                }
                else
                {
                    accounts = dsm.ListAccount(false, queueDetail.EmailsTo[0].Code); ;
                }
            }
            return accounts;
        }

        /// <summary>
        /// Used when every To contact received the same content. Each To entry is saved as a
        /// recipient with Value 0 for the status copy table, then the status copy is attempted.
        /// Nothing is saved or sent unless SendStatusCopy is set and Cc entries exist. An empty
        /// EmailsTo leaves the list empty, which also skips both steps.
        /// </summary>
        private void SendSmartCarboncopy(EQueueDetail queueDetail)
        {
            List<ERecipient> recipients = new List<ERecipient>();

            if (queueDetail.SendStatusCopy && queueDetail.EmailsCc.Count > 0)
            {
                foreach (EQueueEmailTo to in queueDetail.EmailsTo)
                {
                    recipients.Add(new ERecipient
                    {
                        Name = to.Name,
                        Email = to.Email,
                        Value = 0,
                        Description = queueDetail.Description,
                        Type = queueDetail.AlertSubtype,
                        QueueDetailID = queueDetail.ID
                    });
                }
                if (queueDetail.SendStatusCopy && recipients.Count > 0 && queueDetail.EmailsCc.Count > 0)
                {
                    using (Recipient recipient = new Recipient())
                    {
                        // Recipients must be in the store before EmailSmartCarbonCopy runs,
                        // because it reads them back by detail ID to build the status table.
                        recipient.Save(recipients);
                    }
                    EmailSmartCarbonCopy(queueDetail);
                }
            }
        }

        /// <summary>
        /// Variant for PickDataEmail alerts. The caller collected one recipient per account it
        /// mailed, with that account's amount in Value.
        /// </summary>
        private void SendSmartCarboncopy(EQueueDetail queueDetail, List<ERecipient> recipients)
        {
            if (queueDetail.SendStatusCopy && recipients.Count > 0 && queueDetail.EmailsCc.Count > 0)
            {
                using (Recipient recipient = new Recipient())
                {
                    recipient.Save(recipients);
                }
                EmailSmartCarbonCopy(queueDetail);
            }
        }

        /// <summary>
        /// Fails a whole email detail. Every To and Cc entry gets a history row carrying the
        /// exception text, which is Failed unless that text is blank, and its queue row is then
        /// deleted. IDs are taken before the history calls. To rows are deleted with isCc false and
        /// Cc rows with isCc true, matching their two tables.
        /// </summary>
        private void ClearQueueDetailEmail(EQueueDetail queueDetail, string exception)
        {
            List<long> queueIDs = queueDetail.EmailsTo.Select(t => t.ID).ToList();
            MoveEmailToHistory(queueDetail, queueDetail.EmailsTo, string.Empty, exception);
            DeleteQueue(queueIDs, false);
            List<long> ccIDs = queueDetail.EmailsCc.Select(t => t.ID).ToList();
            MoveEmailToHistory(queueDetail, queueDetail.EmailsCc, string.Empty, exception);
            DeleteQueue(ccIDs, true);
        }

        /// <summary>
        /// Fails every SMS entry. MoveSmsQueueToHistory writes the history row and also deletes
        /// that entry's queue row, so no separate delete is needed here.
        /// </summary>
        private void ClearQueueDetailSMS(EQueueDetail queueDetail, string exception)
        {
            foreach (EQueueSms q in queueDetail.QueueSMS)
            {
                MoveSmsQueueToHistory(queueDetail, q, string.Empty, exception);
            }
        }

        /// <summary>
        /// Deletes the detail and its saved recipients only when the store reports no To rows left
        /// for it. If Cc rows exist and there is no status copy, the Cc rows are dropped first,
        /// since those addresses were copied on the direct messages. If there is a status copy,
        /// deletion also waits for IsStatusCopySent to return true; until then the detail and its
        /// Cc rows stay.
        /// </summary>
        private void DeleteEmailQueueDetail(EQueueDetail queueDetail)
        {
            Boolean status = true;
            using (QueueDetail queueDetailOperation = new QueueDetail())
            {
                if (queueDetailOperation.IsEmailToQueueEmpty(queueDetail.ID))
                {
                    if (queueDetail.EmailsCc.Count > 0)
                    {
                        using (QueueEmail queueEmail = new QueueEmail())
                        {
                            if (!queueDetail.SendStatusCopy)
                            {
                                queueEmail.DeleteEmailCcFromQueue(queueDetail.ID);
                            }
                            else
                            {
                                status = queueDetailOperation.IsStatusCopySent(queueDetail.ID);
                            }
                        }
                    }
                    if (status)
                    {
                        queueDetailOperation.Delete(queueDetail.ID);
                        using (Recipient recipient = new Recipient())
                        {
                            recipient.Delete(queueDetail.ID);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the UTF-8 HTML alternative and attaches each inline image to it. This lets the
        /// cid: references written by PrepareHtmlWithEmbeddedResources resolve within the message.
        /// </summary>
        private AlternateView GetHtmlView(KeyValuePair<string, IList<LinkedResource>> htmlWithResources)
        {
            AlternateView view = AlternateView.CreateAlternateViewFromString(htmlWithResources.Key, Encoding.UTF8, "text/html");
            foreach (LinkedResource resource in htmlWithResources.Value)
            {
                view.LinkedResources.Add(resource);
            }
            return view;
        }

        /// <summary>
        /// Makes the plain-text alternative by deleting everything from each '&lt;' to the next
        /// '&gt;'. Example: '&lt;p&gt;Total &lt;b&gt;500&lt;/b&gt;&lt;/p&gt;' becomes 'Total 500'.
        /// Entities such as '&amp;amp;' stay as written, and block tags do not turn into line
        /// breaks.
        /// </summary>
        private AlternateView GetPlainView(KeyValuePair<string, IList<LinkedResource>> htmlWithResources)
        {
            string text = htmlWithResources.Key;
            AlternateView view = AlternateView.CreateAlternateViewFromString(Regex.Replace(text, @"<[^>]+?>", string.Empty), Encoding.UTF8, "text/plain");
            return view;
        }

        /// <summary>
        /// Maps a file extension to the media type used for an inline image. The extension is
        /// compared in lower case, so '.PNG' yields 'image/png'. Any extension not listed, or an
        /// empty one, returns an empty string.
        /// </summary>
        private string GetMediaType(string imageType)
        {
            string type = string.Empty;
            switch (imageType.ToLower())
            {
                case ".bmp":
                    type = "image/x-ms-bmp";
                    break;
                case ".jpeg":
                    type = "image/jpeg";
                    break;
                case ".png":
                    type = "image/png";
                    break;
                case ".jpg":
                    type = "image/jpg";
                    break;
                case ".wmf":
                    type = "image/wmf";
                    break;
                case ".gif":
                    type = "image/gif";
                    break;
                case ".tiff":
                    type = "image/tiff";
                    break;
            }

            return type;
        }

        /// <summary>
        /// Turns a comma-separated list of image paths into inline images. For each path a fresh
        /// GUID becomes the content ID, matching src attributes in the HTML are rewritten to that
        /// cid:, and a LinkedResource is loaded from the path. Blank segments are skipped. images
        /// must not be null, since Split is called on it. The result pairs the rewritten HTML with
        /// its resources for GetHtmlView.
        /// </summary>
        private KeyValuePair<string, IList<LinkedResource>> PrepareHtmlWithEmbeddedResources(string htmlBody, string images)
        {
            string text = string.Copy(htmlBody);
            IList<LinkedResource> resourceslist = new List<LinkedResource>();
            List<string> imgArr = images.Split(',').ToList<string>();
            foreach (string img in imgArr)
            {
                if (string.IsNullOrWhiteSpace(img))
                {
                    continue;
                }
                string imgPath = img;
                // Spaces become %20 only for matching the src text. Example: 'C:\Doc Img\logo.png'
                // matches src="C:\Doc%20Img\logo.png", while the LinkedResource still reads the
                // file through the path with the space.
                string path = imgPath.Replace(" ", "%20");
                var uniqueId = Guid.NewGuid().ToString();

                string oldImgSrc = String.Format("src=\"{0}\"", path); // <img src="{0}
                string newImgSrc = String.Format("src='{0}'", String.Format("cid:{0}", uniqueId));
                // Only double-quoted src values exactly equal to the encoded path are replaced. An
                // image referenced any other way keeps its src, but is still attached as a
                // resource.
                text = text.Replace(oldImgSrc, newImgSrc);

                string mediaType = GetMediaType(Path.GetExtension(path));
                LinkedResource resource = new LinkedResource(imgPath, mediaType);
                resource.ContentId = uniqueId;
                resource.ContentType.MediaType = mediaType;
                resource.TransferEncoding = TransferEncoding.Base64;
                // Naming the part after the content ID means the GUID, not the file name, appears
                // as the part name.
                resource.ContentType.Name = resource.ContentId;
                resource.ContentLink = new Uri(String.Format("cid:{0}", uniqueId));

                resourceslist.Add(resource);
            }
            return new KeyValuePair<string, IList<LinkedResource>>(text, resourceslist);
        }

        /// <summary>
        /// Writes one history row per To entry. A row is Failed when errMessage has non-whitespace
        /// text and Sent otherwise. The recipient reads 'Name [Email]' when a name is present, or
        /// the bare address otherwise. Queue rows are not deleted here; the combined overload does
        /// that.
        /// </summary>
        private void MoveEmailToHistory(EQueueDetail queueDetail, List<EQueueEmailTo> queueTo, string from, string errMessage = "")
        {
            EHistory history = null;
            History HistoryOperation = new History();

            foreach (EQueueEmailTo send in queueTo)
            {
                history = new EHistory();
                history.Description = queueDetail.Description;
                history.Status = string.IsNullOrWhiteSpace(errMessage) ? QueueStatus.Sent : QueueStatus.Failed;
                history.Date = DateTime.Now;
                history.Recepient = send.Email;
                if (!string.IsNullOrEmpty(send.Name))
                {
                    history.Recepient = string.Format("{0} [{1}]", send.Name, send.Email);
                }
                history.From = from;
                history.Error = errMessage;
                history.QueueDetailID = queueDetail.ID;
                HistoryOperation.Save(history);
            }
        }

        /// <summary>
        /// Same record as the To overload, written for Cc entries.
        /// </summary>
        private void MoveEmailToHistory(EQueueDetail queueDetail, List<EQueueEmailCc> queueCc, string from, string errMessage = "")
        {
            EHistory history = null;
            History HistoryOperation = new History();

            foreach (var cc in queueCc)
            {
                history = new EHistory();
                history.Description = queueDetail.Description;
                history.Status = string.IsNullOrWhiteSpace(errMessage) ? QueueStatus.Sent : QueueStatus.Failed;
                history.Date = DateTime.Now;
                history.Recepient = cc.Email;
                if (!string.IsNullOrEmpty(cc.Name))
                {
                    history.Recepient = string.Format("{0} [{1}]", cc.Name, cc.Email);
                }
                history.From = from;
                history.Error = errMessage;
                history.QueueDetailID = queueDetail.ID;
                HistoryOperation.Save(history);
            }
        }

        /// <summary>
        /// Records one SMS recipient by mobile number, Sent or Failed by the same rule as email,
        /// then deletes that entry's queue row. Because the delete happens here, every SendSMS
        /// attempt removes its entry from the queue, whether it succeeded or failed.
        /// </summary>
        private void MoveSmsQueueToHistory(EQueueDetail queueDetail, EQueueSms recipient, String from, string errMessage = "")
        {
            EHistory history = null;
            History HistoryOperation = new History();

            history = new EHistory();
            history.Description = queueDetail.Description;
            history.Status = string.IsNullOrWhiteSpace(errMessage) ? QueueStatus.Sent : QueueStatus.Failed;
            history.Date = DateTime.Now;
            history.Recepient = recipient.Mobile;
            if (!string.IsNullOrEmpty(recipient.Name))
            {
                history.Recepient = string.Format("{0} [{1}]", recipient.Name, recipient.Mobile);
            }
            history.From = from;
            history.Error = errMessage;
            history.QueueDetailID = queueDetail.ID;
            HistoryOperation.Save(history);

            using (QueueSms queueSms = new QueueSms())
            {
                queueSms.DeleteQueue(recipient.ID);
            }
        }

        /// <summary>
        /// Records the outcome of one email and removes its queue rows. To entries are always
        /// recorded. Cc entries are recorded when they were copied on the message (no status copy),
        /// or when the message was itself the status copy (queueTo null, Cc as addressees). With a
        /// status copy and queueTo set, Cc rows are left for the status copy.
        /// </summary>
        private void MoveEmailToHistory(EQueueDetail queueDetail, List<EQueueEmailTo> queueTo,
                    List<EQueueEmailCc> queueCc, List<long> queueIDs, string from, string errMessage = "")
        {
            // The two branches differ only in whether errMessage is passed on. An empty message
            // makes every row Sent.
            if (string.IsNullOrEmpty(errMessage))
            {
                if (queueTo != null) MoveEmailToHistory(queueDetail, queueTo, from);
                if (!queueDetail.SendStatusCopy)
                {
                    if (queueCc != null && queueCc.Count > 0) MoveEmailToHistory(queueDetail, queueCc, from);
                }
                else
                {
                    if (queueTo == null)
                    {
                        if (queueCc != null && queueCc.Count > 0) MoveEmailToHistory(queueDetail, queueCc, from);
                    }
                }
            }
            else
            {
                if (queueTo != null) MoveEmailToHistory(queueDetail, queueTo, from, errMessage);
                if (!queueDetail.SendStatusCopy)
                {
                    if (queueCc != null && queueCc.Count > 0) MoveEmailToHistory(queueDetail, queueCc, from, errMessage);
                }
                else
                {
                    if (queueTo == null)
                    {
                        if (queueCc != null && queueCc.Count > 0) MoveEmailToHistory(queueDetail, queueCc, from, errMessage);
                    }
                }
            }
            // SendEmail fills queueIDs with To IDs when queueTo is set and with Cc IDs otherwise,
            // so the table chosen here follows the same test.
            if (queueTo != null)
                DeleteQueue(queueIDs, false);
            else
                DeleteQueue(queueIDs, true);
        }

        /// <summary>
        /// Deletes the given rows in one call, from the To table when isCc is false or from the Cc
        /// table when it is true.
        /// </summary>
        private void DeleteQueue(List<long> ids, Boolean isCc)
        {
            using (QueueEmail queueEmail = new QueueEmail())
            {
                queueEmail.DeleteQueue(ids, isCc);
            }
        }

        /// <summary>
        /// Removes one To row. The report routines use it when an account has nothing to report, so
        /// its contact is dropped with no history entry.
        /// </summary>
        private void DeleteQueue(long id)
        {
            List<long> ids = new List<long>();
            ids.Add(id);
            DeleteQueue(ids, false);
        }

        /// <summary>
        /// Reports a file as locked when it cannot be opened for reading with no sharing. Any
        /// IOException counts, including FileNotFoundException for a file deleted in the meantime.
        /// Other exceptions, such as UnauthorizedAccessException, propagate. The stream is closed
        /// in finally, so the check itself leaves the file free.
        /// </summary>
        private bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            finally
            {
                if (stream != null) stream.Close();
            }
            return false;
        }

        /// <summary>
        /// Sends the report or text to the detail's To list, with the Cc list passed along. A null
        /// or empty To list sends nothing.
        /// </summary>
        private void EmailToContacts(EQueueDetail queueDetail, string reportData, string message)
        {
            List<EQueueEmailTo> toContacts = queueDetail.EmailsTo;
            string msgFormated = string.Empty;
            if (toContacts == null || toContacts.Count <= 0) return;
            List<EQueueEmailTo> toContact = new List<EQueueEmailTo>();
            // With SendEmailIndividually, each contact gets its own message through a reused
            // one-item list. SendEmail finishes with that list before the next Clear.
            if (queueDetail.SendEmailIndividually)
            {
                foreach (EQueueEmailTo to in toContacts)
                {
                    toContact.Clear();
                    toContact.Add(to);
                    // Regular alerts get the contact filled in by MessageFormat.Regular. The
                    // listed report subtypes have the contact name updated in the shared body.
                    // Every other subtype sends the body unchanged.
                    if (queueDetail.AlertSubtype == AlertSubType.Regular)
                    {
                        msgFormated = MessageFormat.Regular(to, message);
                        // A true result from SendEmail (empty list, disabled group, or no account
                        // within quota) ends the loop. The remaining contacts are not tried in
                        // this call and their rows stay queued.
                        if (SendEmail(queueDetail, toContact, queueDetail.EmailsCc, reportData, msgFormated)) return;
                    }
                    else
                    {
                        if (queueDetail.AlertSubtype == AlertSubType.Stock_Status ||
                            queueDetail.AlertSubtype == AlertSubType.Pending_Sale_Order ||
                            queueDetail.AlertSubtype == AlertSubType.Sales_Analysis ||
                            queueDetail.AlertSubtype == AlertSubType.Payment_Reminder_Group_Wise ||
                            queueDetail.AlertSubtype == AlertSubType.PDC_Reminder_Group_Wise ||
                            queueDetail.AlertSubtype == AlertSubType.Pending_Purchase_Order)
                        {
                            msgFormated = MessageFormat.UpdateContactName(to, message);
                            if (SendEmail(queueDetail, toContact, queueDetail.EmailsCc, reportData, msgFormated)) return;
                        }
                        else
                        {
                            if (SendEmail(queueDetail, toContact, queueDetail.EmailsCc, reportData, message)) return;
                        }
                    }
                }
            }
            else
            {
                // Without individual sending, every To address goes on one message, and SendEmail
                // records and deletes all their rows together.
                if (SendEmail(queueDetail, toContacts, queueDetail.EmailsCc, reportData, message)) return;
            }
        }

        /// <summary>
        /// Writes the report file when a path is given and the file does not exist. It then emails
        /// only the To entries whose Name equals the account name, compared exactly and
        /// case-sensitively. Returns SendEmail's result. When no entry matches, the list is empty
        /// and SendEmail returns true at once, which makes the callers leave their account loop.
        /// </summary>
        private Boolean EmailToPartyWithOtherContact(EQueueDetail queueDetail, string reportFile, string reportTable, string account, string message)
        {
            Boolean status = false;
            if (!string.IsNullOrEmpty(reportFile))
            {
                if (!File.Exists(reportFile))
                {
                    using (FileStream fs = File.Create(reportFile))
                    {
                        // The HTML table is stored as UTF-8 bytes; GetBytes writes no byte order
                        // mark.
                        Byte[] content = new UTF8Encoding(true).GetBytes(reportTable);
                        fs.Write(content, 0, content.Length);
                        fs.Close();
                    }
                }
            }

            List<EQueueEmailTo> toContact = queueDetail.EmailsTo.Where(t => t.Name == account).ToList();

            if (SendEmail(queueDetail, toContact, queueDetail.EmailsCc, reportFile, message))
            {
                status = true;
            }
            else
            {
                status = false;
            }
            return status;
        }

        /// <summary>
        /// Writes the report file unless it already exists, then sends it to all To contacts
        /// through EmailToContacts. Callers build a new GUID file name each time, so the existence
        /// check normally finds nothing.
        /// </summary>
        private void EmailToOtherContact(EQueueDetail queueDetail, string reportFile, string reportTable, string message)
        {
            if (!File.Exists(reportFile))
            {
                using (FileStream fs = File.Create(reportFile))
                {
                    Byte[] content = new UTF8Encoding(true).GetBytes(reportTable);
                    fs.Write(content, 0, content.Length);
                    fs.Close();
                }
            }
            EmailToContacts(queueDetail, reportFile, message);
        }

        /// <summary>
        /// Builds one stock status report for the account or group coded in the first To entry and
        /// mails it to every To contact, then tries the status copy. Errors are logged and rethrown
        /// so SendEmail can fail the whole detail. The data store is disposed in finally on both
        /// paths.
        /// </summary>
        private void EmailStockStatus(EQueueDetail queueDetail)
        {
            String reportFile = string.Empty;
            string htmlReport = string.Empty;
            QueueDetail queueDetailOperation = null;
            EDSStockStatus stockStatus = null;
            DataStoreManager dsm = null;
            try
            {
                queueDetailOperation = new QueueDetail();
                dsm = GetDataStoreObject(queueDetail);
                if (dsm.ApplicationType == DSApplicationType.Busy)
                {
                    // For the Busy application type the material center code is converted to long,
                    // and Convert.ToInt64 throws on non-numeric text. The other store receives it
                    // as it is. StockQuantity is cast to byte on both paths.
                    long materialCenterCode = Convert.ToInt64(queueDetail.MaterialCenterCode);
                    stockStatus = dsm.StockStatusReport(queueDetail.EmailsTo[0].Code, materialCenterCode, (byte)queueDetail.StockQuantity, queueDetail.Limit, queueDetail.IsAccountGroup);
                }
                else
                {
                    stockStatus = dsm.StockStatusReport(queueDetail.EmailsTo[0].Code, queueDetail.MaterialCenterCode, (byte)queueDetail.StockQuantity, queueDetail.Limit, queueDetail.IsAccountGroup);
                }
                htmlReport = HTMLFormat.StockStatus(stockStatus);
                // Example: '<StartupPath>\Temp\Stock status_<guid>.html'. The GUID keeps details
                // that run at the same time from writing the same file.
                reportFile = string.Format(@"{0}\{1}\{2}_{3}{4}", Application.StartupPath, TEMP_DIRECTORY, STOCK_STATUS, Guid.NewGuid(), HTML_EXTENSION);
                string body = MessageFormat.StockStatus(queueDetail.AlertType, stockStatus, queueDetail.Message);
                EmailToOtherContact(queueDetail, reportFile, htmlReport, body);
                SendSmartCarboncopy(queueDetail);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs one sales analysis over the account codes listed in the first To entry, mails the
        /// report to every To contact, then tries the status copy. Failures are logged and
        /// rethrown.
        /// </summary>
        private void EmailSalesAnalysis(EQueueDetail queueDetail)
        {
            String reportFile = string.Empty;
            string htmlReport = string.Empty;
            QueueDetail queueDetailOperation = null;
            EDSSalesAnalysis saleAnalysis = null;
            DataStoreManager dsm = null;
            try
            {
                queueDetailOperation = new QueueDetail();
                dsm = GetDataStoreObject(queueDetail);
                string strAccCodes = queueDetail.EmailsTo[0].Code;
                // The first To entry's Code holds comma-separated numeric codes, so '12,15' gives
                // [12, 15]. An empty or non-numeric segment makes Convert.ToInt64 throw, which
                // fails the whole detail.
                List<long> accountCodes = strAccCodes.Split(',').ToList<string>().ConvertAll(new Converter<string, long>(Convert.ToInt64));
                long materialCenterCode = Convert.ToInt64(queueDetail.MaterialCenterCode);
                // SalesAnalysis and AnalysisRange are parsed from the detail into the store's
                // enums.
                DSSalesAnalysis salesAnalysis = WinUtility.ParseEnum<DSSalesAnalysis>(queueDetail.SalesAnalysis);
                DSAnalysisRange analysisRange = WinUtility.ParseEnum<DSAnalysisRange>(queueDetail.AnalysisRange);

                saleAnalysis = dsm.SaleAnalysisReport(accountCodes, queueDetail.ItemGroupCode, materialCenterCode,
                    salesAnalysis, analysisRange, queueDetail.Day, queueDetail.IsAccountGroup);

                // ShowAmount is passed to both the HTML report and the body, so amounts are shown
                // or hidden the same way in both.
                htmlReport = HTMLFormat.SalesAnalysis(accountCodes, saleAnalysis, salesAnalysis, queueDetail.ShowAmount, queueDetail.IsAccountGroup);
                reportFile = string.Format(@"{0}\{1}\{2}_{3}{4}", Application.StartupPath, TEMP_DIRECTORY, "SALEANALYSIS", Guid.NewGuid(), HTML_EXTENSION);
                string body = MessageFormat.SalesAnalysis(queueDetail.AlertType, saleAnalysis, queueDetail.Message, queueDetail.ShowAmount);

                EmailToOtherContact(queueDetail, reportFile, htmlReport, body);
                SendSmartCarboncopy(queueDetail);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// The pending sale order report takes only Limit and no account filter, so every To
        /// contact receives the same report, followed by the status copy.
        /// </summary>
        private void EmailPendingSaleOrder(EQueueDetail queueDetail)
        {
            String reportFile = string.Empty;
            string htmlReport = string.Empty;
            QueueDetail queueDetailOperation = null;
            EDSPendingSaleOrders pendingOrders = null;
            DataStoreManager dsm = null;
            try
            {
                queueDetailOperation = new QueueDetail();
                dsm = GetDataStoreObject(queueDetail);

                pendingOrders = dsm.PendingSaleOrdersReport(queueDetail.Limit);
                htmlReport = HTMLFormat.PendingSaleOrder(pendingOrders);
                reportFile = String.Format(@"{0}\{1}\{2}_{3}{4}", Application.StartupPath, TEMP_DIRECTORY, Pending_Sale_Order, Guid.NewGuid(), HTML_EXTENSION);
                string body = MessageFormat.PendingSaleOrder(queueDetail.AlertType, pendingOrders, queueDetail.Message);
                EmailToOtherContact(queueDetail, reportFile, htmlReport, body);
                SendSmartCarboncopy(queueDetail);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Same flow as the pending sale order alert, using the pending purchase order report.
        /// </summary>
        private void EmailPendingPurchaseOrder(EQueueDetail queueDetail)
        {
            String reportFile = string.Empty;
            string htmlReport = string.Empty;
            QueueDetail queueDetailOperation = null;
            EDSPendingPurchaseOrders pendingOrders = null;
            DataStoreManager dsm = null;
            try
            {
                queueDetailOperation = new QueueDetail();
                dsm = GetDataStoreObject(queueDetail);

                pendingOrders = dsm.PendingPurchaseOrdersReport(queueDetail.Limit);
                htmlReport = HTMLFormat.PendingPurchaseOrder(pendingOrders);
                reportFile = String.Format(@"{0}\{1}\{2}_{3}{4}", Application.StartupPath, TEMP_DIRECTORY, Pending_Purchase_Order, Guid.NewGuid(), HTML_EXTENSION);
                string body = MessageFormat.PendingPurchaseOrder(queueDetail.AlertType, pendingOrders, queueDetail.Message);
                EmailToOtherContact(queueDetail, reportFile, htmlReport, body);
                SendSmartCarboncopy(queueDetail);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Produces one ledger per account from ListAccount. An account is considered when the
        /// detail has To entries or the account has an email. With PickDataEmail each ledger goes
        /// only to the To entries named after that account, and a recipient carrying the closing
        /// balance is collected. Otherwise each ledger goes to every To contact. The status copy
        /// runs after the loop.
        /// </summary>
        private void EmailAccountLedger(EQueueDetail queueDetail)
        {
            String reportFile = string.Empty;
            string htmlReport = string.Empty;
            List<ERecipient> recipients = null;
            QueueDetail queueDetailOperation = null;
            DataStoreManager dsm = null;
            EDSAccountLedger accountLedger = null;

            try
            {
                queueDetailOperation = new QueueDetail();
                recipients = new List<ERecipient>();
                dsm = GetDataStoreObject(queueDetail);
                IList<EDSAccountLite1> accounts = ListAccount(dsm, queueDetail, false);

                foreach (EDSAccountLite1 account in accounts)
                {
                    if (queueDetail.EmailsTo.Count > 0 || !string.IsNullOrWhiteSpace(account.Email))
                    {
                        htmlReport = string.Empty;
                        // The Busy store looks up the ledger by account code and also receives
                        // IncludePreviousFinancialYear. The other store looks it up by account
                        // name.
                        if (dsm.ApplicationType == DSApplicationType.Busy)
                        {
                            accountLedger = dsm.AccountLedgerReport(account.Code, queueDetail.Limit, queueDetail.IncludePreviousFinancialYear);
                        }
                        else
                        {
                            accountLedger = dsm.AccountLedgerReport(account.Name, queueDetail.Limit);
                        }
                        // A null ledger means nothing to send. The To row named after the account
                        // is deleted, but only when the account has an email address.
                        if (accountLedger == null)
                        {
                            if (!string.IsNullOrWhiteSpace(account.Email))
                            {
                                EQueueEmailTo emailto = queueDetail.EmailsTo.Where(t => t.Name == account.Name).FirstOrDefault();
                                if (emailto != null)
                                {
                                    DeleteQueue(emailto.ID);
                                }
                            }
                        }
                        else
                        {
                            htmlReport = HTMLFormat.AccountLedger(accountLedger);
                            reportFile = string.Format(@"{0}\{1}\{2}_{3}{4}", Application.StartupPath, TEMP_DIRECTORY, "AccountLedger", Guid.NewGuid(), HTML_EXTENSION);
                            string body = MessageFormat.AccountLedger(queueDetail.AlertType, accountLedger, queueDetail.Message, account.Notes);
                            if (queueDetail.PickDataEmail)
                            {
                                if (!string.IsNullOrWhiteSpace(account.Email))
                                {
                                    // A true result (no matching To entry, disabled group, or no
                                    // account within quota) ends the loop before the recipient is
                                    // added. The status copy then lists only accounts handled
                                    // earlier.
                                    if (EmailToPartyWithOtherContact(queueDetail, reportFile, htmlReport, account.Name, body))
                                    {
                                        break;
                                    }
                                    // Value carries the ledger's closing balance into the status
                                    // copy table.
                                    recipients.Add(new ERecipient
                                    {
                                        Name = account.Name,
                                        Email = account.Email,
                                        Value = accountLedger.ClosingBalance,
                                        Description = queueDetail.Description,
                                        Type = queueDetail.AlertSubtype,
                                        QueueDetailID = queueDetail.ID
                                    });
                                }
                            }
                            else
                            {
                                EmailToOtherContact(queueDetail, reportFile, htmlReport, body);
                            }
                        }
                    }
                }
                // PickDataEmail copies list the accounts actually mailed, with their amounts.
                // Other copies list the To contacts with Value 0.
                if (queueDetail.PickDataEmail)
                {
                    SendSmartCarboncopy(queueDetail, recipients);
                }
                else
                {
                    SendSmartCarboncopy(queueDetail);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Same flow as the ledger alert, using the bills receivable report. Limit, Day and
        /// DayInterval select the bills.
        /// </summary>
        private void EmailPaymentReminder(EQueueDetail queueDetail)
        {
            QueueDetail queueDetailOperation = null;
            String reportFile = string.Empty;
            string htmlReport = string.Empty;
            List<ERecipient> recipients = null;
            EDSBillsReceivable1 billsReceivable = null;
            DataStoreManager dsm = null;
            try
            {
                queueDetailOperation = new QueueDetail();
                recipients = new List<ERecipient>();
                dsm = GetDataStoreObject(queueDetail);
                IList<EDSAccountLite1> accounts = ListAccount(dsm, queueDetail, false);

                foreach (var account in accounts)
                {
                    if (queueDetail.EmailsTo.Count > 0 || !string.IsNullOrWhiteSpace(account.Email))
                    {
                        htmlReport = string.Empty;
                        if (dsm.ApplicationType == DSApplicationType.Busy)
                        {
                            // The Busy store takes the account code and
                            // IncludePreviousFinancialYear. The other store takes the account
                            // name.
                            billsReceivable = dsm.BillsReceivableReport(account.Code, queueDetail.Limit, queueDetail.Day, queueDetail.DayInterval, queueDetail.IncludePreviousFinancialYear);
                        }
                        else
                        {
                            billsReceivable = dsm.BillsReceivableReport(account.Name, queueDetail.Limit, queueDetail.Day, queueDetail.DayInterval);
                        }
                        // No report, a null bill list and an empty one all count as nothing owed,
                        // and the account's To row is dropped when the account has an email.
                        if (billsReceivable == null || billsReceivable.Bills == null || billsReceivable.Bills.Count <= 0)
                        {
                            if (!string.IsNullOrWhiteSpace(account.Email))
                            {
                                EQueueEmailTo emailto = queueDetail.EmailsTo.Where(t => t.Name == account.Name).FirstOrDefault();
                                if (emailto != null)
                                    DeleteQueue(emailto.ID);
                            }
                        }
                        else
                        {
                            htmlReport = HTMLFormat.PaymentReminder(billsReceivable);
                            reportFile = string.Format(@"{0}\{1}\{2}_{3}{4}", Application.StartupPath, TEMP_DIRECTORY, OUTSTANDING, Guid.NewGuid(), HTML_EXTENSION);
                            string body = MessageFormat.PaymentReminder(queueDetail.AlertType, billsReceivable, queueDetail.Message, account.Notes);
                            if (queueDetail.PickDataEmail)
                            {
                                if (!string.IsNullOrWhiteSpace(account.Email))
                                {
                                    if (EmailToPartyWithOtherContact(queueDetail, reportFile, htmlReport, account.Name, body))
                                    {
                                        break;
                                    }
                                    // Value is the report's PendingAmount.
                                    recipients.Add(new ERecipient
                                    {
                                        Name = account.Name,
                                        Email = account.Email,
                                        Value = billsReceivable.PendingAmount,
                                        Description = queueDetail.Description,
                                        Type = queueDetail.AlertSubtype,
                                        QueueDetailID = queueDetail.ID
                                    });
                                }
                            }
                            else
                            {
                                EmailToOtherContact(queueDetail, reportFile, htmlReport, body);
                            }
                        }
                    }
                }
                if (queueDetail.PickDataEmail)
                {
                    SendSmartCarboncopy(queueDetail, recipients);
                }
                else
                {
                    SendSmartCarboncopy(queueDetail);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs the group-wise receivable report once per code listed in the first To entry, so
        /// '3,7' gives two reports, and mails each report to every To contact. The notes argument
        /// is empty because no single account applies. The status copy after the loop lists the To
        /// contacts with Value 0.
        /// </summary>
        private void EmailPaymentReminderGroupWise(EQueueDetail queueDetail)
        {
            QueueDetail queueDetailOperation = null;
            String reportFile = string.Empty;
            string htmlReport = string.Empty;
            List<ERecipient> recipients = null;
            EDSBillsReceivable1 billsReceivable = null;
            DataStoreManager dsm = null;
            try
            {
                queueDetailOperation = new QueueDetail();
                recipients = new List<ERecipient>();
                dsm = GetDataStoreObject(queueDetail);
                string strAccCodes = queueDetail.EmailsTo[0].Code;
                List<long> accountCodes = strAccCodes.Split(',').ToList<string>().ConvertAll(new Converter<string, long>(Convert.ToInt64));
                foreach (long accountCode in accountCodes)
                {
                    htmlReport = string.Empty;
                    // SummaryOnly goes to both the store and the HTML formatter, so the data and
                    // the layout agree on the summary form.
                    billsReceivable = dsm.BillsReceivableReportGroupWise(accountCode, queueDetail.Limit, queueDetail.Day, queueDetail.DayInterval, queueDetail.IncludePreviousFinancialYear, queueDetail.SummaryOnly);
                    htmlReport = HTMLFormat.PaymentReminderGroupWise(billsReceivable, queueDetail.SummaryOnly);
                    reportFile = string.Format(@"{0}\{1}\{2}_{3}{4}", Application.StartupPath, TEMP_DIRECTORY, OUTSTANDING, Guid.NewGuid(), HTML_EXTENSION);
                    string body = MessageFormat.PaymentReminderGroupWise(queueDetail.AlertType, billsReceivable, queueDetail.Message, string.Empty);
                    EmailToOtherContact(queueDetail, reportFile, htmlReport, body);
                }
                SendSmartCarboncopy(queueDetail);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Same per-account flow as the ledger alert, using the PDC report selected by Limit and
        /// Day. An account with no PDC entries has its To row dropped.
        /// </summary>
        private void EmailPDCReminder(EQueueDetail queueDetail)
        {
            String reportFile = string.Empty;
            string htmlReport = string.Empty;
            QueueDetail queueDetailOperation = null;
            List<ERecipient> recipients = null;
            IList<EDSPDC> pdcs = null;
            DataStoreManager dsm = null;
            try
            {
                queueDetailOperation = new QueueDetail();
                recipients = new List<ERecipient>();
                dsm = GetDataStoreObject(queueDetail);
                IList<EDSAccountLite1> accounts = ListAccount(dsm, queueDetail, false);
                foreach (var account in accounts)
                {
                    if (queueDetail.EmailsTo.Count > 0 || !string.IsNullOrWhiteSpace(account.Email))
                    {
                        if (dsm.ApplicationType == DSApplicationType.Busy)
                        {
                            // The Busy store is queried by account code, the other store by
                            // account name.
                            pdcs = dsm.PDCReport(account.Code, queueDetail.Limit, queueDetail.Day);
                        }
                        else
                        {
                            pdcs = dsm.PDCReport(account.Name, queueDetail.Limit, queueDetail.Day);
                        }
                        if (pdcs == null || pdcs.Count <= 0)
                        {
                            if (!string.IsNullOrWhiteSpace(account.Email))
                            {
                                EQueueEmailTo emailto = queueDetail.EmailsTo.Where(t => t.Name == account.Name).FirstOrDefault();
                                if (emailto != null)
                                    DeleteQueue(emailto.ID);
                            }
                        }
                        else
                        {
                            // Sum of the Amount of every PDC entry for the account, stored as the
                            // recipient Value. Entries of 1000 and 2500 give 3500.
                            double totalAmt = pdcs.Sum(t => t.Amount);
                            htmlReport = HTMLFormat.PDCReminder(pdcs, account);
                            reportFile = string.Format(@"{0}\{1}\{2}_{3}{4}", Application.StartupPath, TEMP_DIRECTORY, PDC, Guid.NewGuid(), HTML_EXTENSION);
                            string body = MessageFormat.PDCReminder(queueDetail.AlertType, pdcs, account, queueDetail.Message);
                            if (queueDetail.PickDataEmail)
                            {
                                if (!string.IsNullOrWhiteSpace(account.Email))
                                {
                                    if (EmailToPartyWithOtherContact(queueDetail, reportFile, htmlReport, account.Name, body))
                                    {
                                        break;
                                    }
                                    recipients.Add(new ERecipient
                                    {
                                        Name = account.Name,
                                        Email = account.Email,
                                        Value = totalAmt,
                                        Description = queueDetail.Description,
                                        Type = queueDetail.AlertSubtype,
                                        QueueDetailID = queueDetail.ID
                                    });
                                }
                            }
                            else
                            {
                                EmailToOtherContact(queueDetail, reportFile, htmlReport, body);
                            }
                        }
                    }
                }
                if (queueDetail.PickDataEmail)
                {
                    SendSmartCarboncopy(queueDetail, recipients);
                }
                else
                {
                    SendSmartCarboncopy(queueDetail);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Runs PDCReportGroupWise for each code in the first To entry, for example two runs for
        /// '3,7', and mails each result to every To contact. The status copy after the loop lists
        /// the To contacts with Value 0.
        /// </summary>
        private void EmailPDCReminderGroupWise(EQueueDetail queueDetail)
        {
            QueueDetail queueDetailOperation = null;
            String reportFile = string.Empty;
            string htmlReport = string.Empty;
            IList<EDSPDC> pdcs = null;
            DataStoreManager dsm = null;
            try
            {
                queueDetailOperation = new QueueDetail();
                dsm = GetDataStoreObject(queueDetail);
                string strAccCodes = queueDetail.EmailsTo[0].Code;
                List<long> accountCodes = strAccCodes.Split(',').ToList<string>().ConvertAll(new Converter<string, long>(Convert.ToInt64));
                foreach (long accountCode in accountCodes)
                {
                    htmlReport = string.Empty;
                    pdcs = dsm.PDCReportGroupWise(accountCode, queueDetail.Limit, queueDetail.Day);
                    htmlReport = HTMLFormat.PDCReminderGroupWise(pdcs);
                    reportFile = string.Format(@"{0}\{1}\{2}_{3}{4}", Application.StartupPath, TEMP_DIRECTORY, PDC, Guid.NewGuid(), HTML_EXTENSION);
                    string body = MessageFormat.PDCReminderGroupWise(queueDetail.AlertType, pdcs, queueDetail.Message);
                    EmailToOtherContact(queueDetail, reportFile, htmlReport, body);
                }
                SendSmartCarboncopy(queueDetail);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// No report is built here. Each considered account yields a body from the detail's message
        /// and the account's Notes. With PickDataEmail the body goes to the To entries named after
        /// the account. Otherwise it goes to every To contact, once per account.
        /// </summary>
        private void EmailServiceReminder(EQueueDetail queueDetail)
        {
            String reportFile = string.Empty;
            string htmlReport = string.Empty;
            List<ERecipient> recipients = null;
            QueueDetail queueDetailOperation = null;
            IList<EDSAccountLite1> accounts = null;
            DataStoreManager dsm = null;
            try
            {
                queueDetailOperation = new QueueDetail();
                recipients = new List<ERecipient>();
                dsm = GetDataStoreObject(queueDetail);
                accounts = ListAccount(dsm, queueDetail, false);

                foreach (var account in accounts)
                {
                    if (queueDetail.EmailsTo.Count > 0 || !string.IsNullOrWhiteSpace(account.Email))
                    {
                        string body = MessageFormat.ServiceReminder(queueDetail.AlertType, queueDetail.Message, account.Notes);
                        if (queueDetail.PickDataEmail)
                        {
                            if (!string.IsNullOrWhiteSpace(account.Email))
                            {
                                // The empty report path means EmailToPartyWithOtherContact writes
                                // no file, and SendEmail attaches only the detail's own
                                // attachments.
                                if (EmailToPartyWithOtherContact(queueDetail, string.Empty, string.Empty, account.Name, body))
                                {
                                    break;
                                }
                                recipients.Add(new ERecipient
                                {
                                    Name = account.Name,
                                    Email = account.Email,
                                    Value = 0,
                                    Description = queueDetail.Description,
                                    Type = queueDetail.AlertSubtype,
                                    QueueDetailID = queueDetail.ID
                                });
                            }
                        }
                        else
                        {
                            EmailToContacts(queueDetail, string.Empty, body);
                        }
                    }
                }
                if (queueDetail.PickDataEmail)
                {
                    SendSmartCarboncopy(queueDetail, recipients);
                }
                else
                {
                    SendSmartCarboncopy(queueDetail);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Same per-account flow as the ledger alert, using the amount from GetPartyAmount, checked
        /// against Limit before sending.
        /// </summary>
        private void EmailAmountReceivable(EQueueDetail queueDetail)
        {
            String reportFile = string.Empty;
            string htmlReport = string.Empty;
            QueueDetail queueDetailOperation = null;
            List<ERecipient> recipients = null;
            DataStoreManager dsm = null;
            double? totAmt = 0;
            try
            {
                queueDetailOperation = new QueueDetail();
                recipients = new List<ERecipient>();
                dsm = GetDataStoreObject(queueDetail);
                IList<EDSAccountLite1> accounts = ListAccount(dsm, queueDetail, false);

                foreach (var account in accounts)
                {
                    if (queueDetail.EmailsTo.Count > 0 || !string.IsNullOrWhiteSpace(account.Email))
                    {
                        totAmt = dsm.GetPartyAmount(account.Code, queueDetail.Limit);
                        // Example with Limit 5000: an amount of 3000 drops the account's To row,
                        // and 7000 builds the report and sends it. With no Limit this test is
                        // skipped. A null amount fails the lifted comparison and falls through to
                        // the zero check.
                        if (queueDetail.Limit != null && totAmt < queueDetail.Limit)
                        {
                            if (!string.IsNullOrWhiteSpace(account.Email))
                            {
                                EQueueEmailTo emailto = queueDetail.EmailsTo.Where(t => t.Name == account.Name).FirstOrDefault();
                                if (emailto != null)
                                    DeleteQueue(emailto.ID);
                            }
                        }
                        else
                        {
                            // An amount of 0 or null means nothing is receivable, so the To row is
                            // dropped.
                            if (totAmt == null || totAmt == 0)
                            {
                                if (!string.IsNullOrWhiteSpace(account.Email))
                                {
                                    EQueueEmailTo emailto = queueDetail.EmailsTo.Where(t => t.Name == account.Name).FirstOrDefault();
                                    if (emailto != null)
                                        DeleteQueue(emailto.ID);
                                }
                            }
                            else
                            {
                                htmlReport = HTMLFormat.AmountReceiable(account, totAmt);
                                reportFile = string.Format(@"{0}\{1}\{2}_{3}{4}", Application.StartupPath, TEMP_DIRECTORY, Amount_Receivable, Guid.NewGuid(), HTML_EXTENSION);
                                string body = MessageFormat.AmountReceivable(queueDetail.AlertType, account, totAmt, queueDetail.Message);
                                if (queueDetail.PickDataEmail)
                                {
                                    if (!string.IsNullOrWhiteSpace(account.Email))
                                    {
                                        if (EmailToPartyWithOtherContact(queueDetail, reportFile, htmlReport, account.Name, body))
                                        {
                                            break;
                                        }
                                        recipients.Add(new ERecipient
                                        {
                                            Name = account.Name,
                                            Email = account.Email,
                                            Value = Convert.ToDouble(totAmt),
                                            Description = queueDetail.Description,
                                            Type = queueDetail.AlertSubtype,
                                            QueueDetailID = queueDetail.ID
                                        });
                                    }
                                }
                                else
                                {
                                    EmailToOtherContact(queueDetail, reportFile, htmlReport, body);
                                }
                            }
                        }
                    }
                }
                if (queueDetail.PickDataEmail)
                {
                    SendSmartCarboncopy(queueDetail, recipients);
                }
                else
                {
                    SendSmartCarboncopy(queueDetail);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Sends the status copy, a table of the recipients saved for this detail. The table is
        /// attached as an HTML file and mailed to the Cc entries as addressees, with the detail's
        /// message as body. It runs only once the store shows no To rows left, so every direct
        /// message has been handled first.
        /// </summary>
        private void EmailSmartCarbonCopy(EQueueDetail queueDetail)
        {
            bool status = false;
            using (QueueDetail queueDetailOperation = new QueueDetail())
            {
                status = queueDetailOperation.IsEmailToQueueEmpty(queueDetail.ID);
            }
            if (status)
            {
                string reportFile = string.Empty;
                List<EQueueEmailCc> recipients = queueDetail.EmailsCc;
                if (recipients != null && recipients.Count > 0)
                {
                    List<ERecipient> rec = null;
                    using (Recipient recipient = new Recipient())
                    {
                        rec = recipient.List(queueDetail.ID);
                    }
                    // With no saved recipients there is nothing to report, and the Cc rows are
                    // deleted without sending.
                    if (rec.Count > 0)
                    {
                        string message = HTMLFormat.StatusCopy(rec, queueDetail.ID);
                        reportFile = string.Format(@"{0}\{1}\{2}_{3}{4}", Application.StartupPath, TEMP_DIRECTORY, RECIPIENTS, Guid.NewGuid(), HTML_EXTENSION);
                        if (!File.Exists(reportFile))
                        {
                            using (FileStream fs = File.Create(reportFile))
                            {
                                Byte[] content = new UTF8Encoding(true).GetBytes(message);
                                fs.Write(content, 0, content.Length);
                                fs.Close();
                            }
                        }
                        // queueTo is null, so SendEmail addresses the Cc list, records Cc history
                        // and deletes the Cc rows.
                        if (SendEmail(queueDetail, null, recipients, reportFile, queueDetail.Message)) return;
                    }
                    else
                    {
                        DeleteQueue(queueDetail.EmailsCc.Select(t => t.ID).ToList(), true);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the group's accounts in list order and returns the first one whose count sent
        /// today is below its DailyOutgoingQuota, or null. Example: quotas 100 and 200 with 100 and
        /// 150 sent today return the second account. Hourly limits are not checked here;
        /// GetSmtpConfiguration applies them to the result.
        /// </summary>
        private ESmtpConfiguration GetNextSmtpConfiguration(EQueueDetail queueDetail)
        {
            ESmtpConfiguration smtpConfiguration = null;

            using (SmtpUsage smtpUsageOperation = new SmtpUsage())
            {
                long count = 0;
                foreach (ESmtpConfiguration config in queueDetail.SmtpGroup.SmtpConfigurations)
                {
                    count = smtpUsageOperation.GetDailySentMailCount(config.ID);
                    if (count < config.DailyOutgoingQuota)
                    {
                        smtpConfiguration = config;
                        break;
                    }
                }
            }
            return smtpConfiguration;
        }

        /// <summary>
        /// Picks the account for the next message in round-robin order, then checks it against
        /// quotas. Daily rule: if this account has already sent DailyOutgoingQuota messages today,
        /// the first account in the group still under quota is used instead. Hourly rule: the
        /// chosen account must have sent fewer than DailyOutgoingQuota / 24 messages this hour,
        /// using integer division. For example, a quota of 500 allows 20 per hour and a quota of
        /// 100 allows 4. A quota below 24 allows one per hour. Returns null when no account passes
        /// both checks.
        /// </summary>
        private ESmtpConfiguration GetSmtpConfiguration(EQueueDetail queueDetail)
        {
            // The account is taken before the counter moves, and the counter wraps after the last
            // account. With three accounts, successive calls use indexes 0, 1, 2, 0.
            ESmtpConfiguration smtpConfiguration = queueDetail.SmtpGroup.SmtpConfigurations[queueDetail.SmtpGroup.SmtpCounter];
            if ((queueDetail.SmtpGroup.SmtpConfigurations.Count - 1) == queueDetail.SmtpGroup.SmtpCounter)
            {
                queueDetail.SmtpGroup.SmtpCounter = 0;
            }
            else
            {
                queueDetail.SmtpGroup.SmtpCounter += 1;
            }

            using (SmtpUsage smtpUsageOperation = new SmtpUsage())
            {
                long dailyCount = smtpUsageOperation.GetDailySentMailCount(smtpConfiguration.ID);
                if (dailyCount >= smtpConfiguration.DailyOutgoingQuota)
                {
                    // The fallback starts again from the first account in the list rather than
                    // from the counter, and it does not move the counter.
                    smtpConfiguration = GetNextSmtpConfiguration(queueDetail);
                }
                if (smtpConfiguration != null)
                {
                    long hourlyCount = smtpUsageOperation.GetHourlySentMailCount(smtpConfiguration.ID);
                    if (hourlyCount < (smtpConfiguration.DailyOutgoingQuota / 24) ||
                        (hourlyCount == 0 && smtpConfiguration.DailyOutgoingQuota < 24))
                    {
                        return smtpConfiguration;
                    }
                    else
                        smtpConfiguration = null;
                }
            }
            return smtpConfiguration;
        }

        /// <summary>
        /// Sends one message and records its outcome. With queueTo set, the To entries are
        /// addressees, and the Cc entries are copied when there is no status copy. With queueTo
        /// null, the Cc entries are addressees. Returns true without sending when the To list is
        /// empty, when the group is disabled, or when no account passes the quotas. Every other
        /// path returns false. The finally block disposes the message and pauses.
        /// </summary>
        private bool SendEmail(EQueueDetail queueDetail, List<EQueueEmailTo> queueTo, List<EQueueEmailCc> queueCc, string reprotFile, string message)
        {
            History History = null;
            Boolean status = false;
            List<Int64> queueIDs = null;
            string strToContact = string.Empty;
            string strCcContact = string.Empty;
            ESmtpConfiguration smtpConfiguration = null;
            MailMessage Msg = null;
            try
            {
                if (queueTo != null)
                {
                    // An empty To list means nothing to do. When the status copy is off, queueCc
                    // must be non-null because its Count is read.
                    if (!(queueTo.Count > 0)) return true;
                    queueIDs = new List<Int64>();
                    if (queueTo.Count > 1)
                        strToContact = string.Join(",", queueTo.Select(t => t.Email).ToArray());
                    else
                        strToContact = queueTo[0].Email;
                    queueIDs = queueTo.Select(t => t.ID).ToList();
                    if (queueDetail.SendStatusCopy)
                        strCcContact = string.Empty;
                    else
                    {
                        if (queueCc.Count > 0)
                            strCcContact = string.Join(",", queueCc.Select(t => t.Email).ToList().ToArray());
                    }
                }
                else
                {
                    // Status copy path: the Cc entries become the addressees and their IDs are the
                    // rows to delete.
                    strToContact = string.Join(",", queueCc.Select(t => t.Email).ToList().ToArray());
                    queueIDs = queueCc.Select(t => t.ID).ToList();
                }
                // A disabled group fails the message at once. Each addressee's history row gets
                // the GROUP_DISABLED text, and their queue rows are removed.
                if (!queueDetail.SmtpGroup.Status)
                {
                    MoveEmailToHistory(queueDetail, queueTo, queueCc, queueIDs, string.Empty,
                        string.Format(GROUP_DISABLED, queueDetail.SmtpGroup.Name));
                    return true;
                }
                smtpConfiguration = GetSmtpConfiguration(queueDetail);
                // With no account under quota, nothing is built. The rows stay queued, and the
                // caller's loop stops on the true result.
                if (smtpConfiguration == null) return true;

                History = new History();

                MailAddress FromMail = new MailAddress(smtpConfiguration.Email, queueDetail.SmtpGroup.DisplayName);
                Msg = new MailMessage();
                Msg.From = FromMail;

                // MailAddressCollection.Add accepts the comma-separated list built above.
                Msg.To.Add(strToContact);
                if (!string.IsNullOrEmpty(queueDetail.ReplyTo))
                {
                    MailAddress ReplyToMail = new MailAddress(queueDetail.ReplyTo);
                    Msg.ReplyToList.Add(ReplyToMail);
                }
                Msg.Subject = queueDetail.Subject;
                if (strCcContact != string.Empty) Msg.CC.Add(strCcContact);

                string strAttachments = string.Empty;
                // The detail's own attachments, comma-separated, come first and the report file
                // last. 'a.pdf' plus report 'r.html' gives 'a.pdf,r.html'. An empty report path
                // leaves only the detail's list.
                if (queueDetail.Attachment == string.Empty)
                {
                    strAttachments = reprotFile;
                }
                else
                {
                    if (reprotFile != string.Empty)
                    {
                        strAttachments = queueDetail.Attachment + "," + reprotFile;
                    }
                    else
                    {
                        strAttachments = queueDetail.Attachment;
                    }
                }
                string[] attachments = strAttachments.Split(',');
                foreach (string file in attachments)
                {
                    // File.Exists filters out empty segments and files that are gone, so a missing
                    // file is left off instead of failing the send.
                    if (File.Exists(file))
                    {
                        Msg.Attachments.Add(new Attachment(file));
                    }
                }
                // DocumentImage lists the image paths to embed. Both views come from the same
                // rewritten HTML.
                KeyValuePair<string, IList<LinkedResource>> htmlWithResources = PrepareHtmlWithEmbeddedResources(message, queueDetail.DocumentImage);
                AlternateView htmlView = GetHtmlView(htmlWithResources);
                AlternateView plainView = GetPlainView(htmlWithResources);
                // The plain view is added before the HTML view. Mail clients normally show the
                // last alternative they support, so HTML is preferred and plain text is the
                // fallback. Beside attachments Mono writes the part holding the views only for a
                // message with a body, so there the plain text goes in as the body, which both
                // runtimes send as the first view.
                if (Msg.Attachments.Count > 0)
                {
                    // Reading the plain view's stream copies its text into Body. In this branch
                    // the plain view object itself is not added to the message.
                    Msg.Body = new StreamReader(plainView.ContentStream).ReadToEnd();
                    Msg.BodyEncoding = Encoding.UTF8;
                }
                else
                {
                    Msg.AlternateViews.Add(plainView);
                }
                Msg.AlternateViews.Add(htmlView);

                using (SmtpClient smtpClient = new SmtpClient(smtpConfiguration.Server))
                {
                    // Port.Value throws InvalidOperationException when the account has no port.
                    // The general catch records that as a failed send.
                    smtpClient.Port = smtpConfiguration.Port.Value;
                    smtpClient.Credentials = new NetworkCredential(smtpConfiguration.Email, smtpConfiguration.Password);
                    smtpClient.EnableSsl = smtpConfiguration.UseSSL;
                    // Timeout is in milliseconds, so 300000 allows five minutes.
                    smtpClient.Timeout = 300000;
                    smtpClient.Send(Msg);
                }

                // One usage entry per sent message. GetSmtpConfiguration counts these entries
                // against the account's daily and hourly quotas.
                using (SmtpUsage smtpUsageOperation = new SmtpUsage())
                {
                    smtpUsageOperation.Add(smtpConfiguration.ID);
                }
                MoveEmailToHistory(queueDetail, queueTo, queueCc, queueIDs, smtpConfiguration.Email);
            }
            catch (BusinessException ex)
            {
                // Business errors mark every addressee Failed and delete their rows, without
                // adding a usage entry.
                LogHelper.WriteLog((Exception)ex);
                MoveEmailToHistory(queueDetail, queueTo, queueCc, queueIDs, smtpConfiguration.Email, ex.Message);
            }
            catch (SmtpFailedRecipientsException ex)
            {
                // SmtpFailedRecipientsException derives from SmtpFailedRecipientException, which
                // derives from SmtpException, so these catches must stay in this order. All three
                // count the attempt as usage, then record every addressee as Failed with the
                // exception message.
                LogHelper.WriteLog(ex);
                using (SmtpUsage smtpUsageOperation = new SmtpUsage())
                {
                    smtpUsageOperation.Add(smtpConfiguration.ID);
                }
                MoveEmailToHistory(queueDetail, queueTo, queueCc, queueIDs, smtpConfiguration.Email, ex.Message);
            }
            catch (SmtpFailedRecipientException ex)
            {
                LogHelper.WriteLog(ex);
                using (SmtpUsage smtpUsageOperation = new SmtpUsage())
                {
                    smtpUsageOperation.Add(smtpConfiguration.ID);
                }
                MoveEmailToHistory(queueDetail, queueTo, queueCc, queueIDs, smtpConfiguration.Email, ex.Message);
            }
            catch (SmtpException ex)
            {
                LogHelper.WriteLog(ex);
                using (SmtpUsage smtpUsageOperation = new SmtpUsage())
                {
                    smtpUsageOperation.Add(smtpConfiguration.ID);
                }
                MoveEmailToHistory(queueDetail, queueTo, queueCc, queueIDs, smtpConfiguration.Email, ex.Message);
            }
            catch (Exception ex)
            {
                // Any other failure is recorded as Failed without a usage entry.
                LogHelper.WriteLog(ex);
                MoveEmailToHistory(queueDetail, queueTo, queueCc, queueIDs, smtpConfiguration.Email, ex.Message);
            }
            finally
            {
                if (Msg != null) Msg.Dispose();
                // Runs after every attempt, early returns included, so messages are spaced by the
                // detail's interval.
                this.Sleep(queueDetail);
            }
            return status;
        }

        /// <summary>
        /// Deletes the detail row only when the store reports all its queued SMS sent; otherwise
        /// the detail stays.
        /// </summary>
        private void DeleteSMSQueueDetail(EQueueDetail queueDetail)
        {
            using (QueueDetail queuedetailOperation = new QueueDetail())
            {
                using (QueueSms queueSmsOperation = new QueueSms())
                {
                    if (queueSmsOperation.IsQueuedSMSSent(queueDetail.ID))
                    {
                        queuedetailOperation.Delete(queueDetail.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Sends to the first SMS entry whose Name equals the account name. If none matches,
        /// nothing is sent and nothing is recorded.
        /// </summary>
        private void SendSMSToParty(EQueueDetail queueDetail, String account, String message)
        {

            EQueueSms recipient = queueDetail.QueueSMS.Where(t => t.Name == account).FirstOrDefault();
            if (recipient == null) return;

            SendSMS(queueDetail, recipient, message);
        }

        /// <summary>
        /// Builds one stock status text from the first SMS entry's Code, then sends it to each
        /// entry with a mobile, after putting that entry's name into it. Entries without a mobile
        /// are skipped, and their queue rows are left as they are.
        /// </summary>
        private void SMSStockStatus(EQueueDetail queueDetail)
        {
            DataStoreManager dsm = null;
            EDSStockStatus stockStatus = null;

            try
            {
                dsm = GetDataStoreObject(queueDetail);
                if (dsm.ApplicationType == DSApplicationType.Busy)
                {
                    long materialCenterCode = Convert.ToInt64(queueDetail.MaterialCenterCode);
                    stockStatus = dsm.StockStatusReport(queueDetail.QueueSMS[0].Code, materialCenterCode, (byte)queueDetail.StockQuantity, queueDetail.Limit, queueDetail.IsAccountGroup);
                }
                else
                {
                    stockStatus = dsm.StockStatusReport(queueDetail.QueueSMS[0].Code, queueDetail.MaterialCenterCode, (byte)queueDetail.StockQuantity, queueDetail.Limit, queueDetail.IsAccountGroup);
                }
                string body = MessageFormat.StockStatus(queueDetail.AlertType, stockStatus, queueDetail.SMS);
                foreach (EQueueSms account in queueDetail.QueueSMS)
                {
                    string message = MessageFormat.UpdateContactName(account, body);
                    if (!string.IsNullOrWhiteSpace(account.Mobile))
                        SendSMS(queueDetail, account, message);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Parses codes the same way as the email sales analysis, reading the list from the first
        /// SMS entry. The body uses the detail's SMS text rather than its email message.
        /// </summary>
        private void SMSSalesAnalysis(EQueueDetail queueDetail)
        {
            DataStoreManager dsm = null;
            EDSSalesAnalysis saleAnalysis = null;

            try
            {
                dsm = GetDataStoreObject(queueDetail);
                List<long> accountCodes = queueDetail.QueueSMS[0].Code.Split(',').ToList<string>().ConvertAll(new Converter<string, long>(Convert.ToInt64));
                long materialCenterCode = Convert.ToInt64(queueDetail.MaterialCenterCode);
                DSSalesAnalysis salesAnalysis = WinUtility.ParseEnum<DSSalesAnalysis>(queueDetail.SalesAnalysis);
                DSAnalysisRange analysisRange = WinUtility.ParseEnum<DSAnalysisRange>(queueDetail.AnalysisRange);

                saleAnalysis = dsm.SaleAnalysisReport(accountCodes, queueDetail.ItemGroupCode, materialCenterCode,
                     salesAnalysis, analysisRange, queueDetail.Day, queueDetail.IsAccountGroup);

                string body = MessageFormat.SalesAnalysis(queueDetail.AlertType, saleAnalysis, queueDetail.SMS, queueDetail.ShowAmount);

                foreach (EQueueSms account in queueDetail.QueueSMS)
                {
                    string message = MessageFormat.UpdateContactName(account, body);
                    if (!string.IsNullOrWhiteSpace(account.Mobile))
                        SendSMS(queueDetail, account, message);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Per-account ledger texts, following the email ledger flow but with SMS entries and
        /// mobiles. No recipients are collected and no status copy is sent.
        /// </summary>
        private void SMSAccountLedger(EQueueDetail queueDetail)
        {
            EDSAccountLedger accountLedger = null;
            DataStoreManager dsm = null;
            try
            {
                dsm = GetDataStoreObject(queueDetail);
                IList<EDSAccountLite1> accounts = ListAccount(dsm, queueDetail, true);
                foreach (var account in accounts)
                {
                    if (queueDetail.QueueSMS.Count > 0 || !string.IsNullOrWhiteSpace(account.Mobile))
                    {
                        if (dsm.ApplicationType == DSApplicationType.Busy)
                        {
                            accountLedger = dsm.AccountLedgerReport(account.Code, queueDetail.Limit, queueDetail.IncludePreviousFinancialYear);
                        }
                        else
                        {
                            accountLedger = dsm.AccountLedgerReport(account.Name, queueDetail.Limit);
                        }
                        // An account with no ledger has the SMS entry named after it deleted
                        // straight from the queue, with no history row, when the account has a
                        // mobile.
                        if (accountLedger == null)
                        {
                            if (!string.IsNullOrWhiteSpace(account.Mobile))
                            {
                                EQueueSms queuesms = queueDetail.QueueSMS.Where(t => t.Name == account.Name).FirstOrDefault();
                                if (queuesms != null)
                                {
                                    using (QueueSms queueSmsOperation = new QueueSms())
                                    {
                                        queueSmsOperation.DeleteQueue(queuesms.ID);
                                    }
                                }
                            }
                        }
                        else
                        {
                            string body = MessageFormat.AccountLedger(queueDetail.AlertType, accountLedger, queueDetail.SMS, account.Notes);
                            // With PickDataEmail only the entry named after the account gets the
                            // text. Otherwise every entry with a mobile gets each account's text
                            // unchanged, with no name substitution.
                            if (queueDetail.PickDataEmail)
                            {
                                if (!string.IsNullOrWhiteSpace(account.Mobile))
                                    SendSMSToParty(queueDetail, account.Name, body);
                            }
                            else
                            {
                                foreach (EQueueSms recipient in queueDetail.QueueSMS)
                                {
                                    if (!string.IsNullOrWhiteSpace(recipient.Mobile))
                                        SendSMS(queueDetail, recipient, body);
                                }
                            }

                        }
                    }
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Per-account payment reminder texts, selected by Limit, Day and DayInterval, following
        /// the same flow as the SMS ledger.
        /// </summary>
        private void SMSPaymentReminder(EQueueDetail queueDetail)
        {
            EDSBillsReceivable1 billsReceivable = null;
            DataStoreManager dsm = null;
            try
            {
                dsm = GetDataStoreObject(queueDetail);
                IList<EDSAccountLite1> accounts = ListAccount(dsm, queueDetail, true);
                foreach (var account in accounts)
                {
                    if (queueDetail.QueueSMS.Count > 0 || !string.IsNullOrWhiteSpace(account.Mobile))
                    {
                        if (dsm.ApplicationType == DSApplicationType.Busy)
                        {
                            billsReceivable = dsm.BillsReceivableReport(account.Code, queueDetail.Limit, queueDetail.Day, queueDetail.DayInterval, queueDetail.IncludePreviousFinancialYear);
                        }
                        else
                        {
                            billsReceivable = dsm.BillsReceivableReport(account.Name, queueDetail.Limit, queueDetail.Day, queueDetail.DayInterval);
                        }
                        // No report or no bills: the SMS entry named after the account is removed
                        // from the queue without history, when the account has a mobile.
                        if (billsReceivable == null || billsReceivable.Bills == null || billsReceivable.Bills.Count <= 0)
                        {
                            if (!string.IsNullOrWhiteSpace(account.Mobile))
                            {
                                EQueueSms queuesms = queueDetail.QueueSMS.Where(t => t.Name == account.Name).FirstOrDefault();
                                if (queuesms != null)
                                {
                                    using (QueueSms queueSmsOperation = new QueueSms())
                                    {
                                        queueSmsOperation.DeleteQueue(queuesms.ID);
                                    }
                                }
                            }

                        }
                        else
                        {
                            string body = MessageFormat.PaymentReminder(queueDetail.AlertType, billsReceivable, queueDetail.SMS, account.Notes);
                            if (queueDetail.PickDataEmail)
                            {
                                if (!string.IsNullOrWhiteSpace(account.Mobile))
                                    SendSMSToParty(queueDetail, account.Name, body);
                            }
                            else
                            {
                                foreach (EQueueSms recipient in queueDetail.QueueSMS)
                                {
                                    if (!string.IsNullOrWhiteSpace(recipient.Mobile))
                                        SendSMS(queueDetail, recipient, body);
                                }
                            }
                        }
                    }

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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Account codes are read from the first QueueSMS entry.
        /// </summary>
        private void SMSPaymentReminderGroupWise(EQueueDetail queueDetail)
        {
            EDSBillsReceivable1 billsReceivable = null;

            DataStoreManager dsm = null;
            try
            {
                dsm = GetDataStoreObject(queueDetail);

                string strAccCodes = queueDetail.QueueSMS[0].Code;
                List<long> accountCodes = strAccCodes.Split(',').ToList<string>().ConvertAll(new Converter<string, long>(Convert.ToInt64));
                foreach (long accountCode in accountCodes)
                {
                    // Each numeric code goes to the per-account BillsReceivableReport overload. No
                    // summary flag is passed, unlike the email group-wise alert.
                    billsReceivable = dsm.BillsReceivableReport(accountCode, queueDetail.Limit, queueDetail.Day, queueDetail.DayInterval, queueDetail.IncludePreviousFinancialYear);
                    string body = MessageFormat.PaymentReminderGroupWise(queueDetail.AlertType, billsReceivable, queueDetail.SMS, string.Empty);
                    foreach (EQueueSms account in queueDetail.QueueSMS)
                    {
                        string message = MessageFormat.UpdateContactName(account, body);
                        if (!string.IsNullOrWhiteSpace(account.Mobile))
                            SendSMS(queueDetail, account, message);
                    }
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Per-account PDC texts selected by Limit and Day. An account with no entries has its
        /// matching SMS entry removed from the queue.
        /// </summary>
        private void SMSPDCReminder(EQueueDetail queueDetail)
        {
            IList<EDSPDC> pdcs = null;
            DataStoreManager dsm = null;
            try
            {
                dsm = GetDataStoreObject(queueDetail);
                IList<EDSAccountLite1> accounts = ListAccount(dsm, queueDetail, true);
                foreach (var account in accounts)
                {
                    if (queueDetail.QueueSMS.Count > 0 || !string.IsNullOrWhiteSpace(account.Mobile))
                    {
                        if (dsm.ApplicationType == DSApplicationType.Busy)
                        {
                            pdcs = dsm.PDCReport(account.Code, queueDetail.Limit, queueDetail.Day);
                        }
                        else
                        {
                            pdcs = dsm.PDCReport(account.Name, queueDetail.Limit, queueDetail.Day);
                        }
                        if (pdcs == null || pdcs.Count <= 0)
                        {
                            if (!string.IsNullOrWhiteSpace(account.Mobile))
                            {
                                EQueueSms queuesms = queueDetail.QueueSMS.Where(t => t.Name == account.Name).FirstOrDefault();
                                if (queuesms != null)
                                {
                                    using (QueueSms queueSmsOperation = new QueueSms())
                                    {
                                        queueSmsOperation.DeleteQueue(queuesms.ID);
                                    }
                                }
                            }
                        }
                        else
                        {
                            string body = MessageFormat.PDCReminder(queueDetail.AlertType, pdcs, account, queueDetail.SMS);
                            if (queueDetail.PickDataEmail)
                            {
                                if (!string.IsNullOrWhiteSpace(account.Mobile))
                                    SendSMSToParty(queueDetail, account.Name, body);
                            }
                            else
                            {
                                foreach (EQueueSms recipient in queueDetail.QueueSMS)
                                {
                                    if (!string.IsNullOrWhiteSpace(recipient.Mobile))
                                        SendSMS(queueDetail, recipient, body);
                                }
                            }
                        }
                    }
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// The codes also come from the first QueueSMS entry. Each code uses the per-account PDC
        /// report.
        /// </summary>
        private void SMSPDCReminderGroupWise(EQueueDetail queueDetail)
        {
            IList<EDSPDC> pdcs = null;
            DataStoreManager dsm = null;
            try
            {
                dsm = GetDataStoreObject(queueDetail);

                string strAccCodes = queueDetail.QueueSMS[0].Code;
                List<long> accountCodes = strAccCodes.Split(',').ToList<string>().ConvertAll(new Converter<string, long>(Convert.ToInt64));

                foreach (long accountCode in accountCodes)
                {
                    pdcs = dsm.PDCReport(accountCode, queueDetail.Limit, queueDetail.Day);
                    string body = MessageFormat.PDCReminderGroupWise(queueDetail.AlertType, pdcs, queueDetail.SMS);
                    // Each entry gets the text with its own name put in, and entries without a
                    // mobile are skipped.
                    foreach (EQueueSms account in queueDetail.QueueSMS)
                    {
                        string message = MessageFormat.UpdateContactName(account, body);
                        if (!string.IsNullOrWhiteSpace(account.Mobile))
                            SendSMS(queueDetail, account, message);
                    }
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// One text from the unfiltered pending sale order report, personalised for each entry and
        /// sent to every entry with a mobile.
        /// </summary>
        private void SMSPendingSaleOrder(EQueueDetail queueDetail)
        {
            DataStoreManager dsm = null;
            try
            {
                dsm = GetDataStoreObject(queueDetail);
                EDSPendingSaleOrders pendingSaleOrders = dsm.PendingSaleOrdersReport(queueDetail.Limit);
                string body = MessageFormat.PendingSaleOrder(queueDetail.AlertType, pendingSaleOrders, queueDetail.SMS);
                foreach (EQueueSms account in queueDetail.QueueSMS)
                {
                    string message = MessageFormat.UpdateContactName(account, body);
                    if (!string.IsNullOrWhiteSpace(account.Mobile))
                        SendSMS(queueDetail, account, message);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// One text from the pending purchase order report, personalised and sent the same way as
        /// the sale order SMS.
        /// </summary>
        private void SMSPendingPurchaseOrder(EQueueDetail queueDetail)
        {
            DataStoreManager dsm = null;
            try
            {
                dsm = GetDataStoreObject(queueDetail);
                EDSPendingPurchaseOrders pendingPurchaseOrders = dsm.PendingPurchaseOrdersReport(queueDetail.Limit);
                string body = MessageFormat.PendingPurchaseOrder(queueDetail.AlertType, pendingPurchaseOrders, queueDetail.SMS);
                foreach (EQueueSms account in queueDetail.QueueSMS)
                {
                    string message = MessageFormat.UpdateContactName(account, body);
                    if (!string.IsNullOrWhiteSpace(account.Mobile))
                        SendSMS(queueDetail, account, message);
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// No report is involved. Each considered account yields a text from the detail's SMS text
        /// and the account's Notes, sent to the entry named after the account or to every entry
        /// with a mobile.
        /// </summary>
        private void SMSServiceReminder(EQueueDetail queueDetail)
        {
            DataStoreManager dsm = null;
            try
            {
                dsm = GetDataStoreObject(queueDetail);
                IList<EDSAccountLite1> accounts = ListAccount(dsm, queueDetail, true);
                foreach (var account in accounts)
                {
                    if (queueDetail.QueueSMS.Count > 0 || !string.IsNullOrWhiteSpace(account.Mobile))
                    {
                        string message = MessageFormat.ServiceReminder(queueDetail.AlertType, queueDetail.SMS, account.Notes);
                        if (queueDetail.PickDataEmail)
                        {
                            if (!string.IsNullOrWhiteSpace(account.Mobile))
                                SendSMSToParty(queueDetail, account.Name, message);
                        }
                        else
                        {
                            foreach (EQueueSms recipient in queueDetail.QueueSMS)
                            {
                                if (!string.IsNullOrWhiteSpace(recipient.Mobile))
                                    SendSMS(queueDetail, recipient, message);
                            }
                        }

                    }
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }
        }

        /// <summary>
        /// Example with Limit 5000: an amount below it deletes the SMS entry named after the
        /// account, whether or not the account has a mobile. A null or 0 amount deletes it only
        /// when the account has a mobile. Anything else sends. A null Limit or a null amount makes
        /// the first test false.
        /// </summary>
        private void SMSAmountReceivable(EQueueDetail queueDetail)
        {
            DataStoreManager dsm = null;
            double? totAmt = 0;
            try
            {
                dsm = GetDataStoreObject(queueDetail);
                IList<EDSAccountLite1> accounts = ListAccount(dsm, queueDetail, true);
                foreach (var account in accounts)
                {
                    if (queueDetail.QueueSMS.Count > 0 || !string.IsNullOrWhiteSpace(account.Mobile))
                    {
                        totAmt = dsm.GetPartyAmount(account.Code, queueDetail.Limit);
                        if (totAmt < queueDetail.Limit)
                        {
                            EQueueSms queuesms = queueDetail.QueueSMS.Where(t => t.Name == account.Name).FirstOrDefault();
                            if (queuesms != null)
                            {
                                using (QueueSms queueSmsOperation = new QueueSms())
                                {
                                    queueSmsOperation.DeleteQueue(queuesms.ID);
                                }
                            }
                        }
                        else if (totAmt == null || totAmt == 0)
                        {
                            if (!string.IsNullOrWhiteSpace(account.Mobile))
                            {
                                EQueueSms queuesms = queueDetail.QueueSMS.Where(t => t.Name == account.Name).FirstOrDefault();
                                if (queuesms != null)
                                {
                                    using (QueueSms queueSmsOperation = new QueueSms())
                                    {
                                        queueSmsOperation.DeleteQueue(queuesms.ID);
                                    }
                                }
                            }
                        }
                        else
                        {
                            string body = MessageFormat.AmountReceivable(queueDetail.AlertType, account, totAmt, queueDetail.SMS);
                            if (queueDetail.PickDataEmail)
                            {
                                if (!string.IsNullOrWhiteSpace(account.Mobile))
                                    SendSMSToParty(queueDetail, account.Name, body);
                            }
                            else
                            {
                                foreach (EQueueSms recipient in queueDetail.QueueSMS)
                                {
                                    if (!string.IsNullOrWhiteSpace(recipient.Mobile))
                                        SendSMS(queueDetail, recipient, body);
                                }
                            }
                        }
                    }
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
            finally
            {
                if (dsm != null)
                {
                    dsm.Dispose();
                }
            }

        }

        /// <summary>
        /// Sends a request to the filled provider URL with the process's default credentials and
        /// returns the whole body decoded as UTF-8. For HTTP URLs an error status surfaces from
        /// GetResponse as a WebException.
        /// </summary>
        private string GetResponse(String sURL)
        {
            string result = string.Empty;
            WebRequest wrMessage = WebRequest.Create(sURL);
            wrMessage.Credentials = CredentialCache.DefaultCredentials;
            WebResponse objResponse = wrMessage.GetResponse();
            System.IO.Stream objStream = objResponse.GetResponseStream();
            StreamReader objReader = new StreamReader(objStream, Encoding.UTF8);
            result = objReader.ReadToEnd();
            objResponse.Close();
            objReader.Close();
            return result;
        }

        /// <summary>
        /// Fills the provider URL template by replacing the placeholders &lt;Username&gt;,
        /// &lt;Password&gt;, &lt;Sender&gt;, &lt;Recipient&gt; and &lt;Message&gt;. The values are
        /// URL-encoded before they go in. Any completed request counts as sent, whatever the
        /// response says. Every attempt is followed by a 1 second pause.
        /// </summary>
        private void SendSMS(EQueueDetail queueDetail, EQueueSms queue, string message)
        {
            try
            {
                // Example: a template containing 'text=<Message>' with the message 'Due 50%'
                // becomes 'text=Due%2050%25'. Null settings become empty strings.
                String sURL = queueDetail.SmsConfiguration.Provider;
                sURL = sURL.Replace("<Username>", Uri.EscapeDataString(queueDetail.SmsConfiguration.Username ?? string.Empty))
                    .Replace("<Password>", Uri.EscapeDataString(queueDetail.SmsConfiguration.Password ?? string.Empty))
                    .Replace("<Sender>", Uri.EscapeDataString(queueDetail.SmsConfiguration.SID ?? string.Empty))
                    .Replace("<Recipient>", Uri.EscapeDataString(queue.Mobile ?? string.Empty))
                    .Replace("<Message>", Uri.EscapeDataString(message ?? string.Empty));
                String response = GetResponse(sURL);
                // On success the history row's From is the sender ID, and one usage entry is added
                // for the SMS configuration.
                MoveSmsQueueToHistory(queueDetail, queue, queueDetail.SmsConfiguration.SID);
                using (SmsUsage smsUsageOperation = new SmsUsage())
                {
                    smsUsageOperation.Add(queueDetail.SmsConfiguration.ID);
                }
            }
            catch (WebException we)
            {
                // Failures still move the entry to history, as Failed with the exception text, and
                // that also removes its queue row. No usage entry is added.
                LogHelper.WriteLog(we);
                MoveSmsQueueToHistory(queueDetail, queue, queueDetail.SmsConfiguration.SID, we.Message);
            }
            catch (BusinessException be)
            {
                LogHelper.WriteLog(be);
                MoveSmsQueueToHistory(queueDetail, queue, queueDetail.SmsConfiguration.SID, be.Message);
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e);
                MoveSmsQueueToHistory(queueDetail, queue, queueDetail.SmsConfiguration.SID, e.Message);
            }
            finally
            {
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Entry point for SMS details. It dispatches on AlertSubtype, then sets the detail back to
        /// Pending. Subtypes with no case send nothing but still get the status update.
        /// </summary>
        private void SendSMS(EQueueDetail queueDetail)
        {
            try
            {
                if (queueDetail.QueueSMS == null || queueDetail.QueueSMS.Count < 0) return;
                switch (queueDetail.AlertSubtype)
                {
                    case AlertSubType.Regular:
                        string msgFormated = string.Empty;
                        // Regular alerts send the detail's SMS text, personalised by
                        // MessageFormat.Regular, to each entry with a mobile.
                        foreach (EQueueSms to in queueDetail.QueueSMS)
                        {
                            msgFormated = MessageFormat.Regular(to, queueDetail.SMS);
                            if (!string.IsNullOrWhiteSpace(to.Mobile))
                                SendSMS(queueDetail, to, msgFormated);
                        }
                        break;
                    case AlertSubType.Payment_Reminder:
                        this.SMSPaymentReminder(queueDetail);
                        break;
                    case AlertSubType.Payment_Reminder_Group_Wise:
                        this.SMSPaymentReminderGroupWise(queueDetail);
                        break;
                    case AlertSubType.PDC_Reminder:
                        this.SMSPDCReminder(queueDetail);
                        break;
                    case AlertSubType.PDC_Reminder_Group_Wise:
                        this.SMSPDCReminderGroupWise(queueDetail);
                        break;
                    case AlertSubType.Amount_Receivable:
                        this.SMSAmountReceivable(queueDetail);
                        break;
                    case AlertSubType.Stock_Status:
                        this.SMSStockStatus(queueDetail);
                        break;
                    case AlertSubType.Account_Ledger:
                        this.SMSAccountLedger(queueDetail);
                        break;
                    case AlertSubType.Sales_Analysis:
                        this.SMSSalesAnalysis(queueDetail);
                        break;
                    case AlertSubType.Pending_Sale_Order:
                        this.SMSPendingSaleOrder(queueDetail);
                        break;
                    case AlertSubType.Pending_Purchase_Order:
                        this.SMSPendingPurchaseOrder(queueDetail);
                        break;
                    case AlertSubType.Service_Reminder:
                        this.SMSServiceReminder(queueDetail);
                        break;
                }
                // Each sent entry has already left the queue, so after the status reset only
                // unsent entries remain under the detail.
                using (QueueDetail queuedetailOperation = new QueueDetail())
                {
                    queuedetailOperation.UpdateStatus(queueDetail.ID, QueueStatus.Pending);
                }
            }
            catch (BusinessException be)
            {
                // On failure every SMS entry is marked Failed and dequeued. Errors from that step
                // are discarded, and the finally still deletes the detail.
                try
                {
                    try
                    {
                        ClearQueueDetailSMS(queueDetail, be.Message);
                    }
                    catch { }
                }
                finally
                {
                    using (QueueDetail queuedetailOperation = new QueueDetail())
                    {
                        queuedetailOperation.Delete(queueDetail.ID);
                    }
                }
                LogHelper.WriteLog(be);
            }
            catch (Exception e)
            {
                try
                {
                    try
                    {
                        ClearQueueDetailSMS(queueDetail, e.Message);
                    }
                    catch { }
                }
                finally
                {
                    using (QueueDetail queuedetailOperation = new QueueDetail())
                    {
                        queuedetailOperation.Delete(queueDetail.ID);
                    }
                }
                LogHelper.WriteLog(e);
            }
            finally
            {
                // Runs on every path. After a failure the detail is already deleted; otherwise it
                // is removed only if the store reports all its SMS sent.
                DeleteSMSQueueDetail(queueDetail);
            }
        }

        /// <summary>
        /// Signature shared by SendSMS(EQueueDetail) and SendEmail(EQueueDetail), so
        /// SendAlertFromQueueProcess can start either one with BeginInvoke.
        /// </summary>
        private delegate void DSendAlert(EQueueDetail queueDetail);
        #endregion

        #region Public Methods
        /// <summary>
        /// Entry point for email details. It checks that an account is available, routes on
        /// AlertSubtype to the matching routine, and sets the detail back to Pending. Any exception
        /// fails every To and Cc entry, deletes the detail and is logged, not rethrown.
        /// DeleteEmailQueueDetail runs in finally on every path, early returns included.
        /// </summary>
        public void SendEmail(EQueueDetail queueDetail)
        {
            try
            {
                // A group with no accounts returns at once. The finally block still runs
                // DeleteEmailQueueDetail.
                if (!(queueDetail.SmtpGroup.SmtpConfigurations.Count > 0)) return;
                // This check advances SmtpCounter. When no account is available, the detail is set
                // to Pending and nothing is sent.
                ESmtpConfiguration smtpConfiguration = GetSmtpConfiguration(queueDetail);
                if (smtpConfiguration == null)
                {
                    using (QueueDetail queueDetaiOperation = new QueueDetail())
                    {
                        queueDetaiOperation.UpdateStatus(queueDetail.ID, QueueStatus.Pending);
                    }
                    return;
                }
                // The check above moved the counter, so it is reset and the first message goes
                // through the group's first account.
                queueDetail.SmtpGroup.SmtpCounter = 0;
                // A detail with status copy on, no To rows left and Cc rows remaining needs only
                // the status copy.
                if (queueDetail.SendStatusCopy && queueDetail.EmailsTo.Count <= 0 && queueDetail.EmailsCc.Count > 0)
                {
                    EmailSmartCarbonCopy(queueDetail);
                    return;
                }
                if (queueDetail.EmailsTo == null || queueDetail.EmailsTo.Count <= 0) return;
                List<ERecipient> recipients;
                switch (queueDetail.AlertSubtype)
                {
                    case AlertSubType.Regular:
                        EmailToContacts(queueDetail, string.Empty, queueDetail.Message);
                        // Regular alerts build the status copy list inline, with Value 0 for each
                        // To contact, as SendSmartCarboncopy does.
                        if (queueDetail.SendStatusCopy && queueDetail.EmailsCc.Count > 0)
                        {
                            recipients = new List<ERecipient>();
                            foreach (EQueueEmailTo to in queueDetail.EmailsTo)
                            {
                                recipients.Add(new ERecipient
                                {
                                    Name = to.Name,
                                    Email = to.Email,
                                    Value = 0,
                                    Description = queueDetail.Description,
                                    Type = queueDetail.AlertSubtype,
                                    QueueDetailID = queueDetail.ID
                                });
                            }
                            using (Recipient recipient = new Recipient())
                            {
                                recipient.Save(recipients);
                            }
                            EmailSmartCarbonCopy(queueDetail);
                        }
                        break;
                    case AlertSubType.Payment_Reminder:
                        this.EmailPaymentReminder(queueDetail);
                        break;
                    case AlertSubType.Payment_Reminder_Group_Wise:
                        this.EmailPaymentReminderGroupWise(queueDetail);
                        break;
                    case AlertSubType.PDC_Reminder:
                        this.EmailPDCReminder(queueDetail);
                        break;
                    case AlertSubType.PDC_Reminder_Group_Wise:
                        this.EmailPDCReminderGroupWise(queueDetail);
                        break;
                    case AlertSubType.Amount_Receivable:
                        this.EmailAmountReceivable(queueDetail);
                        break;
                    case AlertSubType.Stock_Status:
                        this.EmailStockStatus(queueDetail);
                        break;
                    case AlertSubType.Account_Ledger:
                        this.EmailAccountLedger(queueDetail);
                        break;
                    case AlertSubType.Pending_Sale_Order:
                        this.EmailPendingSaleOrder(queueDetail);
                        break;
                    case AlertSubType.Pending_Purchase_Order:
                        this.EmailPendingPurchaseOrder(queueDetail);
                        break;
                    case AlertSubType.Sales_Analysis:
                        this.EmailSalesAnalysis(queueDetail);
                        break;
                    case AlertSubType.Service_Reminder:
                        this.EmailServiceReminder(queueDetail);
                        break;
                }
                using (QueueDetail queueDetailOperation = new QueueDetail())
                {
                    queueDetailOperation.UpdateStatus(queueDetail.ID, QueueStatus.Pending);
                }
            }
            catch (BusinessException be)
            {
                // The nested try keeps a failure during clearing from skipping the detail delete.
                // The inner catch discards that failure.
                try
                {
                    try
                    {
                        ClearQueueDetailEmail(queueDetail, be.Message);
                    }
                    catch { }
                }
                finally
                {
                    using (QueueDetail queuedetailOperation = new QueueDetail())
                    {
                        queuedetailOperation.Delete(queueDetail.ID);
                    }
                }
                LogHelper.WriteLog(be);
            }
            catch (Exception e)
            {
                try
                {
                    try
                    {
                        ClearQueueDetailEmail(queueDetail, e.Message);
                    }
                    catch { }
                }
                finally
                {
                    using (QueueDetail queuedetailOperation = new QueueDetail())
                    {
                        queuedetailOperation.Delete(queueDetail.ID);
                    }
                }
                LogHelper.WriteLog(e);
            }
            finally
            {
                DeleteEmailQueueDetail(queueDetail);
            }
        }

        /// <summary>
        /// Send email to the given email address for testing.
        /// </summary>
        /// <param name="configuration">Email configuration to be tested.</param>
        public void SendTestEmail(ESmtpConfiguration configuration)
        {
            try
            {
                MailMessage message = new MailMessage();
                // Both To and From are the account's own address, and the body is plain text.
                message.To.Add(configuration.Email);
                message.Subject = TEST_SUBJECT;
                message.From = new MailAddress(configuration.Email);
                message.Body = TEST_MESSAGE;
                using (SmtpClient smtpClient = new SmtpClient(configuration.Server))
                {
                    // Port is parsed through ToString. A Port with no value gives an empty string,
                    // so int.Parse throws FormatException, which is logged and rethrown.
                    smtpClient.Port = int.Parse(configuration.Port.ToString());
                    smtpClient.Credentials = new NetworkCredential(configuration.Email, configuration.Password);
                    smtpClient.EnableSsl = configuration.UseSSL;
                    smtpClient.Timeout = 300000;
                    smtpClient.Send(message);
                }
            }
            catch (SmtpFailedRecipientException sfre)
            {
                // Every failure is logged and rethrown to the caller. No history or usage is
                // written for a test.
                LogHelper.WriteLog(sfre);
                throw sfre;
            }
            catch (SmtpException se)
            {
                LogHelper.WriteLog(se);
                throw se;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Send sms to the mobile number for testing.
        /// </summary>
        /// <param name="configuration">sms configuration to be tested.</param>
        /// <param name="mobile">Mobile number testing.</param>
        public string SendTestSms(ESmsConfiguration configuration, string mobile)
        {
            try
            {
                // Fills the template the same way as SendSMS, but with TEST_MESSAGE, and returns
                // the provider's raw response. No history or usage is recorded.
                String sURL = configuration.Provider;
                sURL = sURL.Replace("<Username>", Uri.EscapeDataString(configuration.Username ?? string.Empty))
                    .Replace("<Password>", Uri.EscapeDataString(configuration.Password ?? string.Empty))
                    .Replace("<Sender>", Uri.EscapeDataString(configuration.SID ?? string.Empty))
                    .Replace("<Recipient>", Uri.EscapeDataString(mobile ?? string.Empty))
                    .Replace("<Message>", Uri.EscapeDataString(TEST_MESSAGE));
                return GetResponse(sURL);
            }
            catch (WebException we)
            {
                LogHelper.WriteLog(we);
                throw we;
            }
            catch (Exception e)
            {
                LogHelper.WriteLog(e);
                throw e;
            }
        }

        /// <summary>
        /// Loads every queue detail the store lists and starts one asynchronous call per detail:
        /// SMS details go to SendSMS, and every other alert type goes to SendEmail. BeginInvoke
        /// queues the work on the thread pool, and this method returns without waiting and never
        /// calls EndInvoke. Both targets catch their own exceptions.
        /// </summary>
        public void SendAlertFromQueueProcess()
        {
            List<EQueueDetail> lstQueueDetail = null;
            try
            {
                using (QueueDetail queueDetailOperation = new QueueDetail())
                {
                    lstQueueDetail = queueDetailOperation.List();
                }
                foreach (EQueueDetail queueDetail in lstQueueDetail)
                {
                    if (queueDetail.AlertType == Zalviria.Alert.Common.Enumerations.AlertType.SMS)
                    {
                        AlertSenderService.DSendAlert objSMS = new AlertSenderService.DSendAlert(SendSMS);
                        objSMS.BeginInvoke(queueDetail, null, null);
                    }
                    else
                    {
                        AlertSenderService.DSendAlert objEmail = new AlertSenderService.DSendAlert(SendEmail);
                        objEmail.BeginInvoke(queueDetail, null, null);
                    }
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
        /// Asks the store to update detail statuses, but only when the cache holds a non-blank
        /// database path.
        /// </summary>
        public void UpdateQueueDetailStatus()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Cache.Instance.DatabasePath))
                {
                    using (QueueDetail queueDetailOperation = new QueueDetail())
                    {
                        queueDetailOperation.UpdateStatus();
                    }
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
        /// Deletes the '*.html' report and status copy files in the Temp directory, skipping any
        /// file IsFileLocked reports as locked. A missing Temp directory makes GetFiles throw
        /// DirectoryNotFoundException.
        /// </summary>
        public void DeleteTempFiles()
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(string.Format(@"{0}\{1}", Application.StartupPath, TEMP_DIRECTORY));
            FileInfo reportFile;
            FileInfo[] directoryFiles = directoryInfo.GetFiles("*" + HTML_EXTENSION);
            for (int i = 0; i < directoryFiles.Length; i++)
            {
                reportFile = directoryFiles[i];
                if (!IsFileLocked(reportFile)) //Delete only unlocked files to prevent IOException : Cannot access to the file
                {
                    File.Delete(reportFile.FullName);
                }
            }
        }
        #endregion

        #region IDispose

        /// <summary>
        /// The class has no fields, so Dispose has nothing to release.
        /// </summary>
        public void Dispose()
        {

        }

        #endregion
    }
}
