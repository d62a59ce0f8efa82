/*
 * Builds and sends SMTP notification emails for backup and restore runs, plus a plain test mail
 * and a mail that carries a backup file as an attachment. Each public Send method creates its own
 * SmtpClient with TLS and explicit credentials, builds a MailMessage, sends it synchronously, and
 * turns any exception into a logged error and a false result instead of letting it propagate. The
 * backup and restore paths are parallel overloads: a subject builder, an HTML body builder for
 * success or failure, and a byte-size formatter shared by the success bodies. The test and
 * attachment mails take server and account data from an ESmtpConfiguration, while result mails
 * take them from the set's own Notification.
 */
using Zalviria.BAR.Common.Caching;
using Zalviria.BAR.Common.Entities;
using Zalviria.BAR.Common.Enumerations;
using Zalviria.Logging;
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Zalviria.BAR.Common.Utilities
{
    /// <summary>
    /// Stateless holder of static helpers; nothing is cached between calls, so each send opens a
    /// fresh client with the settings passed in.
    /// </summary>
    public class EmailHelper
    {
        /// <summary>
        /// Chooses the backup subject line from the notification's SubjectFormat. Every format
        /// starts with "Backup - " and the queue status, then adds the set name and/or the machine
        /// name in the order the format names. With SetNameMachineName, Name "Daily" and
        /// MachineName "SRV1", the result is "Backup - &lt;status&gt; - Daily - SRV1".
        /// </summary>
        private static string GetEmailSubject(EBackupSet backupSet, EQueueDetail queueDetail)
        {
            string subject = string.Empty;

            // Any SubjectFormat value not listed falls to the default branch and leaves the
            // subject as the empty string set above.
            switch (backupSet.Notification.SubjectFormat)
            {
                case SubjectFormat.None:
                    // The integer Status is cast to QueueStatus so the subject shows the enum
                    // member name; a value with no defined member prints as its number.
                    subject = string.Format("Backup - {0}", (QueueStatus)queueDetail.Status);
                    break;

                case SubjectFormat.SetName:
                    subject = string.Format("Backup - {0} - {1}", (QueueStatus)queueDetail.Status, backupSet.Name);
                    break;

                case SubjectFormat.MachineName:
                    // This is the machine name stored on the set, not the name of the machine
                    // running this code; the HTML body uses the latter.
                    subject = string.Format("Backup - {0} - {1}", (QueueStatus)queueDetail.Status, backupSet.MachineName);
                    break;

                case SubjectFormat.SetNameMachineName:
                    subject = string.Format("Backup - {0} - {1} - {2}", (QueueStatus)queueDetail.Status, backupSet.Name, backupSet.MachineName);
                    break;

                case SubjectFormat.MachineNameSetName:
                    subject = string.Format("Backup - {0} - {1} - {2}", (QueueStatus)queueDetail.Status, backupSet.MachineName, backupSet.Name);
                    break;

                default:
                    break;
            }

            return subject;
        }

        /// <summary>
        /// Restore counterpart of the backup subject builder, with the same five formats and the
        /// same empty result for an unlisted format, but with "Restore - " as the prefix and the
        /// names taken from the restore set.
        /// </summary>
        private static string GetEmailSubject(ERestoreSet restoreSet, EQueueDetail queueDetail)
        {
            string subject = string.Empty;

            // Reads the format from the restore set's own Notification, so backup and restore sets
            // can be configured independently.
            switch (restoreSet.Notification.SubjectFormat)
            {
                case SubjectFormat.None:
                    subject = string.Format("Restore - {0}", (QueueStatus)queueDetail.Status);
                    break;

                case SubjectFormat.SetName:
                    subject = string.Format("Restore - {0} - {1}", (QueueStatus)queueDetail.Status, restoreSet.Name);
                    break;

                case SubjectFormat.MachineName:
                    subject = string.Format("Restore - {0} - {1}", (QueueStatus)queueDetail.Status, restoreSet.MachineName);
                    break;

                case SubjectFormat.SetNameMachineName:
                    subject = string.Format("Restore - {0} - {1} - {2}", (QueueStatus)queueDetail.Status, restoreSet.Name, restoreSet.MachineName);
                    break;

                case SubjectFormat.MachineNameSetName:
                    subject = string.Format("Restore - {0} - {1} - {2}", (QueueStatus)queueDetail.Status, restoreSet.MachineName, restoreSet.Name);
                    break;

                default:
                    break;
            }

            return subject;
        }

        /// <summary>
        /// Turns a byte count into a readable size using binary units, so 1024 bytes make a KB,
        /// 1048576 a MB and 1073741824 a GB. The thresholds are tested from largest to smallest, so
        /// the first match picks the largest unit the value reaches. For example, 1536 bytes fall
        /// past the GB and MB tests, divide by 1024 to 1.5, and give "1.5 KB"; 5000000 bytes divide
        /// by 1048576 to about 4.768 and give "4.77 MB".
        /// </summary>
        private static string GetFileSizeInBytes(long totalBytes)
        {
            // Despite the name, this holds the value in whichever unit was chosen, not always
            // kilobytes.
            decimal kbSize;
            if (totalBytes >= 1073741824)
            {
                // decimal.Divide keeps the fractional part that integer division of the long would
                // drop.
                kbSize = decimal.Divide(totalBytes, 1073741824);

                // The "##.##" custom format rounds to at most two decimals and drops trailing
                // zeros, so 2.50 prints as "2.5". No culture is passed, so the decimal separator
                // follows the current thread culture. GB is the top unit, so very large counts
                // just give a bigger GB number.
                return String.Format("{0:##.##} GB", kbSize);
            }
            else if (totalBytes >= 1048576)
            {
                kbSize = decimal.Divide(totalBytes, 1048576);

                return String.Format("{0:##.##} MB", kbSize);
            }
            else if (totalBytes >= 1024)
            {
                kbSize = decimal.Divide(totalBytes, 1024);

                return String.Format("{0:##.##} KB", kbSize);
            }
            else
            {
                // Below 1024 the count is shown unchanged; since it is a whole number no decimals
                // appear, and with "##.##" a count of zero prints no digits, leaving only the unit
                // text.
                kbSize = totalBytes;

                return String.Format("{0:##.##} Bytes", kbSize);
            }
        }

        /// <summary>
        /// Checks an SMTP configuration by sending a short plain-text mail from the configured
        /// address to that same address. Returns true only when SmtpClient.Send completes without
        /// throwing; any failure, including a bad address format or a missing port, is logged and
        /// reported as false.
        /// </summary>
        public static bool SendTestEmail(ESmtpConfiguration smtpConfig)
        {
            var status = false;
            bool isHtml = false;
            try
            {
                // MailAddress parses the string and throws FormatException for an empty or
                // malformed address, which the general catch below turns into a false result.
                MailAddress fromAddress = new MailAddress(smtpConfig.Email);
                string password = smtpConfig.Password;

                // The recipient is the sender itself, so the test needs no other address and only
                // proves that the server accepts these credentials for this account.
                MailAddress toAddress = new MailAddress(smtpConfig.Email);

                string emailBody = string.Empty;

                isHtml = false;

                emailBody = "This is test mail from Zalviria BAR";

                SmtpClient smtp = new SmtpClient();
                smtp.Host = smtpConfig.Server;
                // Port is nullable here; reading Value when it has no value throws
                // InvalidOperationException, which also ends in the general catch and a false
                // result.
                smtp.Port = smtpConfig.Port.Value;
                // With EnableSsl set, SmtpClient requires the server to upgrade the connection to
                // TLS before authenticating, so a server that does not offer this fails the send.
                smtp.EnableSsl = true;
                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                // Default credentials are switched off so the explicit NetworkCredential below is
                // the one sent to the server.
                smtp.UseDefaultCredentials = false;
                smtp.Credentials = new NetworkCredential(smtpConfig.Email, password);

                // The using block disposes the message once Send returns or throws.
                using (MailMessage message = new MailMessage(fromAddress, toAddress)
                {
                    Subject = "Test Mail from Zalviria BAR",
                    Body = emailBody,
                    IsBodyHtml = isHtml
                })
                {
                    smtp.Send(message);
                }

                // Only reached when Send returned normally, so true means the server accepted the
                // message, not that it was delivered.
                status = true;
            }
            catch (SmtpFailedRecipientsException e)
            {
                // SmtpFailedRecipientsException derives from SmtpException, so this more specific
                // handler must stay before the general one to be reached at all; both handlers do
                // the same logging and return false.
                status = false;
                // Writes the most specific text first: the inner exception's message when there is
                // one, since SMTP and socket errors often wrap the real cause, otherwise the outer
                // message. The second call then logs the whole exception.
                LogHelper.WriteLog(e.InnerException != null ? e.InnerException.Message : e.Message, LogType.Error);
                LogHelper.WriteLog(e);
            }
            catch (Exception e)
            {
                status = false;
                LogHelper.WriteLog(e.InnerException != null ? e.InnerException.Message : e.Message, LogType.Error);
                LogHelper.WriteLog(e);
            }

            return status;
        }

        /// <summary>
        /// Mails a backup file as an attachment to the notification's To and optional Cc addresses,
        /// using the sender account from the SMTP configuration. Returns true when Send completes
        /// and false after logging any exception, such as a missing file, a bad address or a server
        /// timeout.
        /// </summary>
        public static bool SendBackup(string filePath, ESmtpConfiguration smtpConfig, ENotification notification)
        {
            var status = false;
            bool isHtml = false;

            try
            {
                // The password comes from the SMTP configuration, not from the notification, which
                // here only supplies the recipients.
                string password = smtpConfig.Password;
                string emailBody = string.Empty;

                isHtml = false;

                SmtpClient smtp = new SmtpClient();
                smtp.Host = smtpConfig.Server;
                smtp.Port = smtpConfig.Port.Value;
                smtp.EnableSsl = true;
                // Raised from SmtpClient's default of 100 seconds so that uploading a large
                // attachment is not cut off.
                smtp.Timeout = 900000; // 15 Min
                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtp.UseDefaultCredentials = false;
                smtp.Credentials = new NetworkCredential(smtpConfig.Email, password);

                emailBody = "Please find attached BAR backup of data.";

                // Disposing the message also disposes its attachments, which releases the handle
                // the Attachment holds on the backup file.
                using (MailMessage message = new MailMessage())
                {
                    // MailAddressCollection.Add splits a comma-separated string, so To may hold
                    // several recipients; an empty or malformed value throws and the method
                    // returns false.
                    message.To.Add(notification.To);
                    // The From address carries the configured display name, unlike the test mail
                    // which sends the bare address.
                    message.From = new MailAddress(smtpConfig.Email, smtpConfig.Name);
                    message.Subject = "BAR Backup";
                    message.Body = emailBody;
                    message.IsBodyHtml = isHtml;
                    // The Attachment constructor opens the file at filePath right away, so a
                    // missing or locked file throws here, before any connection is made.
                    message.Attachments.Add(new Attachment(filePath));

                    // Cc address
                    if (!string.IsNullOrWhiteSpace(notification.Cc))
                    {
                        // Like To, Cc may hold several addresses separated by commas.
                        message.CC.Add(notification.Cc);
                    }

                    smtp.Send(message);
                }

                // Set only after Send returns, so a false result covers every step from building
                // the message to the transfer.
                status = true;
            }
            catch (SmtpFailedRecipientsException e)
            {
                // Same logging as the general handler below; this handler only has to come first
                // because its exception type is the more specific one.
                status = false;
                LogHelper.WriteLog(e.InnerException != null ? e.InnerException.Message : e.Message, LogType.Error);
                LogHelper.WriteLog(e);
            }
            catch (Exception e)
            {
                status = false;
                LogHelper.WriteLog(e.InnerException != null ? e.InnerException.Message : e.Message, LogType.Error);
                LogHelper.WriteLog(e);
            }

            return status;
        }

        /// <summary>
        /// Sends the HTML success report for a finished backup, using the SMTP server, port and
        /// sender account stored on the set's Notification. The body comes from CreateEmailBody and
        /// the subject from GetEmailSubject, both for backup sets. Returns true when Send
        /// completes, otherwise logs the exception and returns false.
        /// </summary>
        public static bool SendSuccessEmail(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            var status = false;
            bool isHtml = false;
            try
            {
                // Every setting for this mail comes from this one notification object, so a null
                // Notification throws and the method returns false.
                ENotification notification = backupSet.Notification;

                string password = notification.SenderPassword;
                string emailBody = string.Empty;

                isHtml = true;
                // The body is built before the client is set up, so a failure while formatting the
                // report, such as a bad date format, stops the send before any connection.
                emailBody = CreateEmailBody(backupSet, queueDetail, backupFileInfo);

                SmtpClient smtp = new SmtpClient();
                smtp.Host = notification.SMTPServer;
                // The port is cast to int before assignment; SmtpClient rejects a value outside
                // its valid range with an exception, which the general catch turns into false.
                smtp.Port = (int)notification.SMTPPort;
                smtp.EnableSsl = true;
                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtp.UseDefaultCredentials = false;
                // Authenticates as the notification's sender address with its stored password.
                smtp.Credentials = new NetworkCredential(notification.SenderAddress, password);

                MailMessage message = new MailMessage();
                message.To.Add(notification.To);
                message.From = new MailAddress(notification.SenderAddress, notification.SenderName);
                // May be empty when the notification's SubjectFormat matches none of the listed
                // cases.
                message.Subject = GetEmailSubject(backupSet, queueDetail);
                message.Body = emailBody;
                message.IsBodyHtml = isHtml;

                // Cc address
                if (!string.IsNullOrWhiteSpace(notification.Cc))
                {
                    message.CC.Add(notification.Cc);
                }

                // Sends synchronously, so the calling thread waits for the whole SMTP exchange.
                smtp.Send(message);

                status = true;
            }
            catch (SmtpFailedRecipientsException e)
            {
                // Both handlers log the short message and then the full exception, and the method
                // returns false without rethrowing.
                status = false;
                LogHelper.WriteLog(e.InnerException != null ? e.InnerException.Message : e.Message, LogType.Error);
                LogHelper.WriteLog(e);
            }
            catch (Exception e)
            {
                status = false;
                LogHelper.WriteLog(e.InnerException != null ? e.InnerException.Message : e.Message, LogType.Error);
                LogHelper.WriteLog(e);
            }

            return status;
        }

        /// <summary>
        /// Sends the HTML failure report for a backup, set up exactly like the success mail except
        /// that the body comes from CreateFailureEmailBody, which shows the run's error text in
        /// red. Returns true when Send completes, otherwise logs and returns false.
        /// </summary>
        public static bool SendFailureEmail(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            var status = false;
            bool isHtml = false;

            try
            {
                var notification = backupSet.Notification;
                string password = notification.SenderPassword;
                string emailBody = string.Empty;

                isHtml = true;
                // The failure body omits the size rows and adds the error message from
                // backupFileInfo.
                emailBody = CreateFailureEmailBody(backupSet, queueDetail, backupFileInfo);

                SmtpClient smtp = new SmtpClient();
                smtp.Host = notification.SMTPServer;
                smtp.Port = (int)notification.SMTPPort;
                smtp.EnableSsl = true;
                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtp.UseDefaultCredentials = false;
                smtp.Credentials = new NetworkCredential(notification.SenderAddress, password);

                MailMessage message = new MailMessage();
                message.To.Add(notification.To);
                message.From = new MailAddress(notification.SenderAddress, notification.SenderName);
                // The subject uses the same formats as the success mail, so only the status it
                // shows tells the two apart.
                message.Subject = GetEmailSubject(backupSet, queueDetail);
                message.Body = emailBody;
                message.IsBodyHtml = isHtml;

                // Cc address
                if (!string.IsNullOrWhiteSpace(notification.Cc))
                {
                    message.CC.Add(notification.Cc);
                }

                // Any exception here, including authentication or TLS failures, ends in the
                // handlers below.
                smtp.Send(message);
                status = true;
            }
            catch (SmtpFailedRecipientsException e)
            {
                status = false;
                LogHelper.WriteLog(e.InnerException != null ? e.InnerException.Message : e.Message, LogType.Error);
                LogHelper.WriteLog(e);
            }
            catch (Exception e)
            {
                status = false;
                LogHelper.WriteLog(e.InnerException != null ? e.InnerException.Message : e.Message, LogType.Error);
                LogHelper.WriteLog(e);
            }

            return status;
        }

        /// <summary>
        /// Builds the HTML body of a backup success report as one string: a heading, then a
        /// bordered two-column table with set name, computer, trigger, source and destination
        /// types, start and end times, both sizes and status, each value shown in green. Values are
        /// inserted as they are.
        /// </summary>
        private static string CreateEmailBody(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            StringBuilder sbEmailBody = new StringBuilder();
            sbEmailBody.Append(" <!DOCTYPE html>");
            sbEmailBody.Append("  <html>  ");
            sbEmailBody.Append("  <head>  ");
            sbEmailBody.Append(" <meta charset=\"utf-8\" />  ");
            sbEmailBody.Append("  <title></title> ");
            sbEmailBody.Append("  </head> ");
            sbEmailBody.Append("  <body>  ");

            // ActionType.Backup is formatted by its enum member name, so the heading reads
            // "Zalviria BAR Backup Report" if the member's name is Backup.
            sbEmailBody.AppendFormat("  <h4>Zalviria BAR {0} Report  </h4> \n   ", ActionType.Backup);

            sbEmailBody.Append("<br/><br/><br/>");
            sbEmailBody.Append("<div>");
            sbEmailBody.Append("<table bgcolor=\"White\" cellpadding=\"5\" cellspacing=\"0\" border=\"1\" style=\"border-width:medium;\">   ");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Set Name</td>");
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", backupSet.Name);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Computer</td>");
            // The computer shown is the machine running this code, read from
            // Environment.MachineName, which may differ from the MachineName on the set that the
            // subject can use.
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", Environment.MachineName);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Triggered</td>");
            // Trigger, source, destination and status are stored as integers and cast to their
            // enums so the table shows member names rather than raw numbers.
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", (TriggerType)queueDetail.TriggerType);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Source Type</td>");
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", (BackupSource)queueDetail.SourceType);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Destination Type</td>");
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", (BackupDestination)queueDetail.DestinationType);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Started On</td>");
            // Dates use the format string held by the shared Cache instance together with the
            // invariant culture, so month and day names come out in English whatever the machine's
            // locale.
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", queueDetail.StartedOn.ToString(Cache.Instance.DateTimeFormat, CultureInfo.InvariantCulture));
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Completed On</td>");
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", queueDetail.CompletedOn.ToString(Cache.Instance.DateTimeFormat, CultureInfo.InvariantCulture));
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Size (Actual)</td>");
            // Both size rows go through GetFileSizeInBytes, so they use the binary units and
            // two-decimal rounding worked through there.
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", GetFileSizeInBytes(backupFileInfo.ActualDataSize));
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Size (Compressed)</td>");
            // Shown next to the actual size so the reader can compare the two; the code itself
            // does not calculate a ratio.
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", GetFileSizeInBytes(backupFileInfo.CompressedDataSize));
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Status</td>");
            // The status row repeats the value that GetEmailSubject puts in the subject line.
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", (QueueStatus)queueDetail.Status);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("  </table>    ");
            sbEmailBody.Append("<br/>");
            sbEmailBody.Append("<p align=\"right\">Powered by: <span style=\"color:#FBBC05;\">Zalviria BAR</span></p>");
            sbEmailBody.Append("  </div>  ");
            sbEmailBody.Append("  </body> ");
            sbEmailBody.Append("  </html>   ");

            return sbEmailBody.ToString();
        }

        /// <summary>
        /// Builds the HTML body of a backup failure report: the same heading and table layout as
        /// the success body but with values in red, without the two size rows, and followed by a
        /// paragraph holding the error text from backupFileInfo.
        /// </summary>
        private static string CreateFailureEmailBody(EBackupSet backupSet, EQueueDetail queueDetail, EBackupFileInfo backupFileInfo)
        {
            StringBuilder sbEmailBody = new StringBuilder();
            sbEmailBody.Append(" <!DOCTYPE html>");
            sbEmailBody.Append("  <html>  ");
            sbEmailBody.Append("  <head>  ");
            sbEmailBody.Append(" <meta charset=\"utf-8\" />  ");
            sbEmailBody.Append("  <title></title> ");
            sbEmailBody.Append("  </head> ");
            sbEmailBody.Append("  <body>  ");

            // Uses the same backup heading as the success body; only the colours, the missing
            // sizes and the error paragraph set the two apart.
            sbEmailBody.AppendFormat("  <h4>Zalviria BAR {0} Report  </h4> \n   ", ActionType.Backup);

            sbEmailBody.Append("<br/><br/><br/>");
            sbEmailBody.Append("<div>");
            sbEmailBody.Append("<table bgcolor=\"White\" cellpadding=\"5\" cellspacing=\"0\" border=\"1\" style=\"border-width:medium;\">   ");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Set Name</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", backupSet.Name);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Computer</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", Environment.MachineName);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Triggered</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", (TriggerType)queueDetail.TriggerType);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Source Type</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", (BackupSource)queueDetail.SourceType);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Destination Type</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", (BackupDestination)queueDetail.DestinationType);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Started On</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", queueDetail.StartedOn.ToString(Cache.Instance.DateTimeFormat, CultureInfo.InvariantCulture));
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Completed On</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", queueDetail.CompletedOn.ToString(Cache.Instance.DateTimeFormat, CultureInfo.InvariantCulture));
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Status</td>");
            // Status is the last table row here because the size rows are left out of failure
            // reports.
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", (QueueStatus)queueDetail.Status);

            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("  </table>    ");
            sbEmailBody.Append("<br/><br/>");
            // The error text is placed into the paragraph unchanged; a null Error formats as an
            // empty paragraph.
            sbEmailBody.AppendFormat("<p>{0}</p>", backupFileInfo.Error);
            sbEmailBody.Append("<br/>");
            sbEmailBody.Append("<p align=\"right\">Powered by: <span style=\"color:#FBBC05;\">Zalviria BAR</span></p>");
            sbEmailBody.Append("  </div>  ");
            sbEmailBody.Append("  </body> ");
            sbEmailBody.Append("  </html>   ");

            return sbEmailBody.ToString();
        }

        /// <summary>
        /// Restore overload of the success mail: it takes the SMTP server, port and sender account
        /// from the restore set's Notification, builds the restore body and subject, and returns
        /// true when Send completes or false after logging.
        /// </summary>
        public static bool SendSuccessEmail(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            var status = false;
            bool isHtml = false;

            try
            {
                // Restore sets carry their own Notification, separate from any backup set's.
                var notification = restoreSet.Notification;
                string password = notification.SenderPassword;
                string emailBody = string.Empty;

                isHtml = true;
                // Overload resolution on ERestoreSet and ERestoreFileInfo selects the restore body
                // builder further down, not the backup one.
                emailBody = CreateEmailBody(restoreSet, queueDetail, restoreFileInfo);

                SmtpClient smtp = new SmtpClient();
                smtp.Host = notification.SMTPServer;
                smtp.Port = (int)notification.SMTPPort;
                smtp.EnableSsl = true;
                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtp.UseDefaultCredentials = false;
                smtp.Credentials = new NetworkCredential(notification.SenderAddress, password);

                MailMessage message = new MailMessage();
                message.To.Add(notification.To);
                message.From = new MailAddress(notification.SenderAddress, notification.SenderName);
                // Picks the restore subject builder, so the subject starts with "Restore - ".
                message.Subject = GetEmailSubject(restoreSet, queueDetail);
                message.Body = emailBody;
                message.IsBodyHtml = isHtml;

                // Cc address
                if (!string.IsNullOrWhiteSpace(notification.Cc))
                {
                    message.CC.Add(notification.Cc);
                }

                smtp.Send(message);
                status = true;
            }
            catch (SmtpFailedRecipientsException e)
            {
                status = false;
                LogHelper.WriteLog(e.InnerException != null ? e.InnerException.Message : e.Message, LogType.Error);
                LogHelper.WriteLog(e);
            }
            catch (Exception e)
            {
                status = false;
                LogHelper.WriteLog(e.InnerException != null ? e.InnerException.Message : e.Message, LogType.Error);
                LogHelper.WriteLog(e);
            }

            return status;
        }

        /// <summary>
        /// Restore overload of the failure mail, set up like the other senders; the body shows the
        /// restore error in red, and the result is true only when Send completes.
        /// </summary>
        public static bool SendFailureEmail(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            var status = false;
            bool isHtml = false;
            try
            {
                var notification = restoreSet.Notification;
                string password = notification.SenderPassword;
                string emailBody = string.Empty;

                isHtml = true;
                // Resolves to the restore failure body builder through the ERestoreSet and
                // ERestoreFileInfo argument types.
                emailBody = CreateFailureEmailBody(restoreSet, queueDetail, restoreFileInfo);

                SmtpClient smtp = new SmtpClient();
                smtp.Host = notification.SMTPServer;
                smtp.Port = (int)notification.SMTPPort;
                smtp.EnableSsl = true;
                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtp.UseDefaultCredentials = false;
                smtp.Credentials = new NetworkCredential(notification.SenderAddress, password);

                MailMessage message = new MailMessage();
                message.To.Add(notification.To);
                message.From = new MailAddress(notification.SenderAddress, notification.SenderName);
                // Same subject as the restore success mail, so only the status it shows tells the
                // two apart.
                message.Subject = GetEmailSubject(restoreSet, queueDetail);
                message.Body = emailBody;
                message.IsBodyHtml = isHtml;

                // Cc address
                if (!string.IsNullOrWhiteSpace(notification.Cc))
                {
                    message.CC.Add(notification.Cc);
                }

                smtp.Send(message);
                status = true;
            }
            catch (SmtpFailedRecipientsException e)
            {
                status = false;
                LogHelper.WriteLog(e.InnerException != null ? e.InnerException.Message : e.Message, LogType.Error);
                LogHelper.WriteLog(e);
            }
            catch (Exception e)
            {
                status = false;
                LogHelper.WriteLog(e.InnerException != null ? e.InnerException.Message : e.Message, LogType.Error);
                LogHelper.WriteLog(e);
            }

            return status;
        }

        /// <summary>
        /// Builds the HTML body of a restore success report with the same rows, green colouring and
        /// size formatting as the backup success body, reading set name and sizes from the restore
        /// objects.
        /// </summary>
        private static string CreateEmailBody(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            StringBuilder sbEmailBody = new StringBuilder();
            sbEmailBody.Append(" <!DOCTYPE html>");
            sbEmailBody.Append("  <html>  ");
            sbEmailBody.Append("  <head>  ");
            sbEmailBody.Append(" <meta charset=\"utf-8\" />  ");
            sbEmailBody.Append("  <title></title> ");
            sbEmailBody.Append("  </head> ");
            sbEmailBody.Append("  <body>  ");

            // The heading text here is "Zalviria Restore" followed by the ActionType.Restore
            // member name.
            sbEmailBody.AppendFormat("  <h4>Zalviria Restore {0} Report  </h4> \n   ", ActionType.Restore);

            sbEmailBody.Append("<br/><br/><br/>");
            sbEmailBody.Append("<div>");
            sbEmailBody.Append("<table bgcolor=\"White\" cellpadding=\"5\" cellspacing=\"0\" border=\"1\" style=\"border-width:medium;\">   ");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Set Name</td>");
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", restoreSet.Name);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Computer</td>");
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", Environment.MachineName);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Triggered</td>");
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", (TriggerType)queueDetail.TriggerType);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Source Type</td>");
            // Source and destination are cast to the same BackupSource and BackupDestination enums
            // used for backup reports.
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", (BackupSource)queueDetail.SourceType);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Destination Type</td>");
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", (BackupDestination)queueDetail.DestinationType);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Started On</td>");
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", queueDetail.StartedOn.ToString(Cache.Instance.DateTimeFormat, CultureInfo.InvariantCulture));
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Completed On</td>");
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", queueDetail.CompletedOn.ToString(Cache.Instance.DateTimeFormat, CultureInfo.InvariantCulture));
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Size (Actual)</td>");
            // Restore file info also supplies actual and compressed sizes, formatted through the
            // same helper as backups.
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", GetFileSizeInBytes(restoreFileInfo.ActualDataSize));
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Size (Compressed)</td>");
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", GetFileSizeInBytes(restoreFileInfo.CompressedDataSize));
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Status</td>");
            sbEmailBody.AppendFormat("<td style=\"color:green\">{0}</td>", (QueueStatus)queueDetail.Status);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("  </table>    ");
            sbEmailBody.Append("<br/>");
            sbEmailBody.Append("<p align=\"right\">Powered by: <span style=\"color:#FBBC05;\">Zalviria BAR</span></p>");
            sbEmailBody.Append("  </div>  ");
            sbEmailBody.Append("  </body> ");
            sbEmailBody.Append("  </html>   ");

            return sbEmailBody.ToString();
        }

        /// <summary>
        /// Builds the HTML body of a restore failure report: the restore heading, the table without
        /// size rows in red, then the error text from restoreFileInfo.
        /// </summary>
        private static string CreateFailureEmailBody(ERestoreSet restoreSet, EQueueDetail queueDetail, ERestoreFileInfo restoreFileInfo)
        {
            StringBuilder sbEmailBody = new StringBuilder();
            sbEmailBody.Append(" <!DOCTYPE html>");
            sbEmailBody.Append("  <html>  ");
            sbEmailBody.Append("  <head>  ");
            sbEmailBody.Append(" <meta charset=\"utf-8\" />  ");
            sbEmailBody.Append("  <title></title> ");
            sbEmailBody.Append("  </head> ");
            sbEmailBody.Append("  <body>  ");

            // Same heading as the restore success body.
            sbEmailBody.AppendFormat("  <h4>Zalviria Restore {0} Report  </h4> \n   ", ActionType.Restore);

            sbEmailBody.Append("<br/><br/><br/>");
            sbEmailBody.Append("<div>");
            sbEmailBody.Append("<table bgcolor=\"White\" cellpadding=\"5\" cellspacing=\"0\" border=\"1\" style=\"border-width:medium;\">   ");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Set Name</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", restoreSet.Name);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Computer</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", Environment.MachineName);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Triggered</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", (TriggerType)queueDetail.TriggerType);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Source Type</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", (BackupSource)queueDetail.SourceType);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Destination Type</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", (BackupDestination)queueDetail.DestinationType);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Started On</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", queueDetail.StartedOn.ToString(Cache.Instance.DateTimeFormat, CultureInfo.InvariantCulture));
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Completed On</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", queueDetail.CompletedOn.ToString(Cache.Instance.DateTimeFormat, CultureInfo.InvariantCulture));
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("<tr>");
            sbEmailBody.Append("<td>Status</td>");
            sbEmailBody.AppendFormat("<td style=\"color:red\">{0}</td>", (QueueStatus)queueDetail.Status);
            sbEmailBody.Append("</tr>");
            sbEmailBody.Append("  </table>    ");
            sbEmailBody.Append("<br/><br/>");
            // As in the backup failure body, the error string is inserted without changes and a
            // null value leaves the paragraph empty.
            sbEmailBody.AppendFormat("<p>{0}</p>", restoreFileInfo.Error);
            sbEmailBody.Append("<br/>");
            sbEmailBody.Append("<p align=\"right\">Powered by: <span style=\"color:#FBBC05;\">Zalviria BAR</span></p>");
            sbEmailBody.Append("  </div>  ");
            sbEmailBody.Append("  </body> ");
            sbEmailBody.Append("  </html>   ");

            return sbEmailBody.ToString();
        }
    }
}
