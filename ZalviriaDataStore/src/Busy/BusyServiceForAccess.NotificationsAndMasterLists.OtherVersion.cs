/*
 * Builds and sends SMS and email notifications for vouchers, and reads godown, series and
 * dashboard balance data from OLE DB databases. SendSmsOrEmail loads the party and series
 * settings, fetches each template through GetFormatValue and fills it with PrepareMessage. It then
 * hands the text to SendEmail over SMTP, or to SendSms, which builds an API URL and reads the HTTP
 * reply through GetSmsResponse. Both switches key on the same integer voucher code, and codes 6 to
 * 10 produce nothing. Most readers call SetConnectionString first, so each command runs against
 * the database set last, while the two daily-sum checks run on a caller's transaction.
 */
using Zalviria.Data.Access;
using Zalviria.Data.Store.Entities;
using Zalviria.Win.Core;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Text;
using System.Collections;
using System.Net.Mail;
using System.Net;
using System.IO;
using System.Drawing.Imaging;
using Zalviria.Data.SqlServer;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Collections.Concurrent;
using Zalviria.Data.Tally;


namespace Zalviria.Data.Store.Busy
{
    partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// Fills a template by chaining string.Replace calls, each of which swaps every exact,
        /// case-sensitive match of a token. The token's width and alignment parts are not applied;
        /// each value goes in as its plain ToString text. t is cast with "as", so if its runtime
        /// type does not match voucherType the cast gives null and the first property read throws
        /// NullReferenceException. Replacements run in order, so a value inserted early, such as a
        /// currency name, is scanned again by the later Replace calls.
        /// </summary>
        private string PrepareMessage<T>(string smsFormatValue, T t, int voucherType)
        {
            // Stays empty for codes 6 to 10 and for any code with no case, so callers must treat
            // an empty result as "nothing to send".
            string message = string.Empty;
            switch (voucherType)
            {
                //receiptvou
                case 14:
                    // Codes 14 and 19 handle no quantity token, so a "<QTY_GRAND_TOTAL,#11.2,R>"
                    // in their template is left in the text unchanged.
                    EDSReceiptVoucher receiptVoucher = t as EDSReceiptVoucher;
                    // With currency "Rs" and amount 500, "Got <TRAN_CUR_SYMBOL,#4,L>
                    // <AMOUNT_GRAND_TOTAL,#11.2,R>" becomes "Got Rs 500". The date value gets two
                    // CR-LF pairs appended, so any text after the date token starts two lines
                    // further down. Number is trimmed and must not be null.
                    message = smsFormatValue
                    .Replace("<TRAN_CUR_SYMBOL,#4,L>", receiptVoucher.CurrencyName)
                       .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", receiptVoucher.Amount.ToString())
                       .Replace("<VCH/BILL_NO,#25,L>", receiptVoucher.Number.Trim())
                       .Replace("<VCH/BILL_DATE,10,L>", receiptVoucher.Date.ToString() + "\r\n\r\n")
                       .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                       .Replace("<TOTAL_AMOUNT,#11.2,R>", receiptVoucher.Amount.ToString());
                    break;

                //paymentvou
                case 19:
                    // Uses the same six tokens and the same trimming and date line breaks as code
                    // 14, read from the payment voucher.
                    EDSPaymentVoucher paymentVoucher = t as EDSPaymentVoucher;
                    message = smsFormatValue
                    .Replace("<TRAN_CUR_SYMBOL,#4,L>", paymentVoucher.CurrencyName)
                       .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", paymentVoucher.Amount.ToString())
                       .Replace("<VCH/BILL_NO,#25,L>", paymentVoucher.Number.Trim())
                       .Replace("<VCH/BILL_DATE,10,L>", paymentVoucher.Date.ToString() + "\r\n\r\n")
                       .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                       .Replace("<TOTAL_AMOUNT,#11.2,R>", paymentVoucher.Amount.ToString());
                    break;

                //materialissueVou 
                case 11:
                    // Items must not be null, because Sum throws on a null source.
                    EDSMaterialIssueVoucher materialIssueVoucher = t as EDSMaterialIssueVoucher;
                    // In this case the total is matched only as the bare "<TOTAL_AMOUNT>". The
                    // quantity total sums Items, so an empty list gives "0", and quantities 2.5
                    // and 4 give "6.5".
                    message = smsFormatValue
                       .Replace("<TRAN_CUR_SYMBOL,#4,L>", materialIssueVoucher.CurrencyName)
                       .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", materialIssueVoucher.Amount.ToString())
                       .Replace("<VCH/BILL_NO,#25,L>", materialIssueVoucher.Number.Trim())
                       .Replace("<VCH/BILL_DATE,10,L>", materialIssueVoucher.Date.ToString() + "\r\n\r\n")
                       .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                       .Replace("<QTY_GRAND_TOTAL,#11.2,R>", materialIssueVoucher.Items.Sum(q => q.Quantity).ToString())
                       .Replace("<TOTAL_AMOUNT>", materialIssueVoucher.Amount.ToString());
                    break;

                //materialrecepitVou
                case 4:
                    // Codes 4, 12, 13 and 5 use exactly the token set of code 11, including the
                    // bare "<TOTAL_AMOUNT>" and the quantity sum over Items.
                    EDSMaterialReceiptVoucher materialReceiptVoucher = t as EDSMaterialReceiptVoucher;
                    message = smsFormatValue
                      .Replace("<TRAN_CUR_SYMBOL,#4,L>", materialReceiptVoucher.CurrencyName)
                       .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", materialReceiptVoucher.Amount.ToString())
                       .Replace("<VCH/BILL_NO,#25,L>", materialReceiptVoucher.Number.Trim())
                       .Replace("<VCH/BILL_DATE,10,L>", materialReceiptVoucher.Date.ToString() + "\r\n\r\n")
                       .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                       .Replace("<QTY_GRAND_TOTAL,#11.2,R>", materialReceiptVoucher.Items.Sum(q => q.Quantity).ToString())
                       .Replace("<TOTAL_AMOUNT>", materialReceiptVoucher.Amount.ToString());
                    break;

                //salorderVou
                case 12:
                    EDSSaleOrderVoucher saleOrderVoucher = t as EDSSaleOrderVoucher;
                    message = smsFormatValue
                      .Replace("<TRAN_CUR_SYMBOL,#4,L>", saleOrderVoucher.CurrencyName)
                       .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", saleOrderVoucher.Amount.ToString())
                       .Replace("<VCH/BILL_NO,#25,L>", saleOrderVoucher.Number.Trim())
                       .Replace("<VCH/BILL_DATE,10,L>", saleOrderVoucher.Date.ToString() + "\r\n\r\n")
                       .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                       .Replace("<QTY_GRAND_TOTAL,#11.2,R>", saleOrderVoucher.Items.Sum(q => q.Quantity).ToString())
                       .Replace("<TOTAL_AMOUNT>", saleOrderVoucher.Amount.ToString());
                    break;

                //purcorderVou
                case 13:
                    EDSPurchaseOrderVoucher purchaseOrderVoucher = t as EDSPurchaseOrderVoucher;
                    message = smsFormatValue
                       .Replace("<TRAN_CUR_SYMBOL,#4,L>", purchaseOrderVoucher.CurrencyName)
                       .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", purchaseOrderVoucher.Amount.ToString())
                       .Replace("<VCH/BILL_NO,#25,L>", purchaseOrderVoucher.Number.Trim())
                       .Replace("<VCH/BILL_DATE,10,L>", purchaseOrderVoucher.Date.ToString() + "\r\n\r\n")
                       .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                       .Replace("<QTY_GRAND_TOTAL,#11.2,R>", purchaseOrderVoucher.Items.Sum(q => q.Quantity).ToString())
                       .Replace("<TOTAL_AMOUNT>", purchaseOrderVoucher.Amount.ToString());
                    break;

                //stocktransVou
                case 5:
                    EDSStockTransferVoucher stockTransferVoucher = t as EDSStockTransferVoucher;
                    message = smsFormatValue
                       .Replace("<TRAN_CUR_SYMBOL,#4,L>", stockTransferVoucher.CurrencyName)
                       .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", stockTransferVoucher.Amount.ToString())
                       .Replace("<VCH/BILL_NO,#25,L>", stockTransferVoucher.Number.Trim())
                       .Replace("<VCH/BILL_DATE,10,L>", stockTransferVoucher.Date.ToString() + "\r\n\r\n")
                       .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                       .Replace("<QTY_GRAND_TOTAL,#11.2,R>", stockTransferVoucher.Items.Sum(q => q.Quantity).ToString())
                       .Replace("<TOTAL_AMOUNT>", stockTransferVoucher.Amount.ToString());
                    break;

                //TallyCollection
                case 6: //receipt from tally
                    // Codes 6 to 10 leave message empty. SendSmsOrEmail has matching empty cases,
                    // so these codes never reach PrepareMessage from there.
                    break;

                case 7: //payment from tally
                    break;

                case 8: //Reconcilation from Tally
                    break;

                case 9: //contra from Tally
                    break;

                case 10: //journal from Tally
                    break;
            }

            return message;
        }

        /// <summary>
        /// Returns the template text stored under a report id and format name, or an empty string
        /// when no row matches.
        /// </summary>
        private string GetFormatValue(long repID, string formatName)
        {
            OleDbCommand command = null;
            string repValue = string.Empty;
            try
            {
                // Points the connection at the database returned by GetDatabase() with no
                // argument, because a caller may have left it set to a financial-year database.
                SetConnectionString(GetDatabase());

                command = CreateCommand(QueryHelperForAccess.GetFormatValue());
                // OLE DB binds parameters by position, not by name, so these two must be added in
                // the order the query text expects them.
                AddInParameter(command, "@repID", OleDbType.Integer, repID);
                AddInParameter(command, "@name", OleDbType.VarChar, formatName);
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    // Every row overwrites repValue, so with rows "A" then "B" the result is "B".
                    while (reader.Read())
                    {
                        repValue = GetValue<string>(reader, "ScriptLine");
                    }
                }
            }
            finally
            {
                // Runs even when the query throws, so the command is dropped on every path, and
                // any exception still reaches the caller.
                DropCommand(command, true);

            }
            return repValue;
        }

        /// <summary>
        /// Sends a GET request to the URL using the process's default credentials and returns the
        /// body as text. GetResponse throws WebException for error status codes, so a rejected send
        /// surfaces to the caller as an exception rather than as response text.
        /// </summary>
        private string GetSmsResponse(string sURL)
        {
            string responseText = string.Empty;
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(sURL);
            req.Credentials = CredentialCache.DefaultCredentials;

            HttpWebResponse response = (HttpWebResponse)req.GetResponse();

            var receiveStream = response.GetResponseStream();
            StreamReader readStream;

            // The body is always decoded as UTF-8, whatever charset the response headers declare.
            readStream = new StreamReader(receiveStream, Encoding.UTF8);
            responseText = readStream.ReadToEnd();
            response.Close();
            readStream.Close();

            return responseText;
        }

        /// <summary>
        /// configuration.API is a URL template, and each Parameter* value is a literal token in it
        /// that gets swapped for the escaped setting. Every token must be non-empty, because
        /// string.Replace throws on a null or empty old value. Null SID, user name, password or
        /// recipient become empty text. Message is not null-coalesced, so it must be set first,
        /// which SendSmsOrEmail does from PrepareMessage.
        /// </summary>
        private string SendSms(EDSSMSConfiguration configuration)
        {
            string url = configuration.API;

            // Uri.EscapeDataString percent-encodes each value, so a message "Paid 500 & thanks"
            // goes in as "Paid%20500%20%26thanks" with the space before "thanks" also as %20. This
            // keeps spaces and ampersands from breaking the query string.
            url = url.Replace(configuration.ParameterSID, Uri.EscapeDataString(configuration.SID ?? string.Empty))
                     .Replace(configuration.ParameterUsername, Uri.EscapeDataString(configuration.UserName ?? string.Empty))
                     .Replace(configuration.ParameterPassword, Uri.EscapeDataString(configuration.Password ?? string.Empty))
                     .Replace(configuration.ParameterReceipient, Uri.EscapeDataString(configuration.Receipient ?? string.Empty))
                     .Replace(configuration.ParameterMessage, Uri.EscapeDataString(configuration.Message));

            // The provider's reply text is returned, but the callers in this class discard it.
            return GetSmsResponse(url);
        }

        /// <summary>
        /// Mails one message to the party's address, using the voucher for the subject and the
        /// given text as the body.
        /// </summary>
        private void SendEmail(EDSVoucher voucherToSync, EDSEmailConfiguration emailConfiguration, EDSMasterLite partyMaster, string message)
        {
            try
            {
                MailMessage mail = new MailMessage();
                // partyMaster.Email must be a well-formed address, otherwise To.Add throws.
                // Callers only check that it is non-empty.
                mail.To.Add(partyMaster.Email);
                // The sender address is From, and UserName is only its display name.
                mail.From = new MailAddress(emailConfiguration.From, emailConfiguration.UserName);
                // With TypeName "Receipt" and Number " 15 " the subject is "Receipt-15". A null
                // TypeName or Number becomes empty text, giving e.g. "-15".
                mail.Subject = string.Format("{0}-{1}", voucherToSync.TypeName ?? string.Empty, voucherToSync.Number != null ? voucherToSync.Number.Trim() : string.Empty);
                mail.Body = message;

                // The login also uses the From address, not UserName. The fixed host is used only
                // when SmtpServer is null, not when it is empty, and SSL is always on.
                SmtpClient smtp = new SmtpClient
                {
                    Credentials = new System.Net.NetworkCredential(emailConfiguration.From, emailConfiguration.Password),
                    Port = (int)emailConfiguration.PortNo,
                    Host = emailConfiguration.SmtpServer ?? "smtp.gmail.com",
                    EnableSsl = true

                };

                smtp.Send(mail);
            }
            catch (SmtpFailedRecipientException ex)
            {
                // All three catch blocks rethrow the same exception object, so every send failure
                // propagates to SendSmsOrEmail and on to its caller.
                throw ex;
            }
            catch (SmtpException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends the notifications that the party and voucher series allow for one voucher. It
        /// reads the party, then the series settings, then only the templates for enabled channels,
        /// so a disabled channel costs no template query. Both lookups are dereferenced without a
        /// null check and must return an object. GetFormatValue resets the shared connection string
        /// as a side effect.
        /// </summary>
        private void SendSmsOrEmail<T>(EDSNotificationConfiguration notificationConfiguration, long PartyCode, long SeriesCode, string username, T t, int voucherType)
        {
            EDSMasterLite partyMaster = GetPartyConfiguration(PartyCode);

            EDSVoucherConfiguation voucherConfiguration = GetVoucherConfiguration(SeriesCode);

            EDSEmailConfiguration emailConfiguration = null;
            string emailMessage = string.Empty;
            // Email is prepared only if the series allows it and the notification names an email
            // format, and both must hold.
            if (voucherConfiguration.IsSendEmail
                && !string.IsNullOrWhiteSpace(notificationConfiguration.EmailFormatName))
            {
                emailConfiguration = GetEmailConfigurationForUser();
                emailMessage = GetFormatValue(notificationConfiguration.RepID, notificationConfiguration.EmailFormatName);
            }

            EDSSMSConfiguration smsConfiguration = null;
            string smsMessage = string.Empty;
            if (voucherConfiguration.IsSendSms
                && !string.IsNullOrWhiteSpace(notificationConfiguration.SmsFormatName))
            {
                // The SMS settings are looked up by the format name, not by the report id. The
                // returned object also carries the message and recipient written below.
                smsConfiguration = GetSmsConfiguration(notificationConfiguration.SmsFormatName);
                smsMessage = GetFormatValue(notificationConfiguration.RepID, notificationConfiguration.SmsFormatName);
            }
            // voucherType must match both the runtime type of t and a case in PrepareMessage, or
            // the cast yields null and the fill throws.
            switch (voucherType)
            {
                case 14:
                    EDSReceiptVoucher receiptVoucher = t as EDSReceiptVoucher;
                    if (emailConfiguration != null
                        && !string.IsNullOrEmpty(emailMessage))
                    {
                        emailMessage = PrepareMessage<EDSReceiptVoucher>(emailMessage, receiptVoucher, voucherType);
                        // Wraps the filled body as header, blank line, body, blank line, footer.
                        // With header "Dear Sir", body "Paid 500" and footer "Thanks" on Windows
                        // this gives "Dear Sir\r\n\r\nPaid 500\r\n\r\nThanks".
                        emailMessage = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, emailMessage, Environment.NewLine, emailConfiguration.EmailFooter);
                        // The template is filled even when the party has no email address, but
                        // nothing is sent in that case.
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(receiptVoucher, emailConfiguration, partyMaster, emailMessage);
                    }
                    // Email is handled before SMS, so an exception from SendEmail propagates and
                    // the SMS for this voucher is never sent.
                    if (smsConfiguration != null && !string.IsNullOrEmpty(smsMessage))
                    {
                        // Message and Receipient are written onto the configuration object because
                        // SendSms reads them from there rather than from parameters.
                        smsConfiguration.Message = PrepareMessage<EDSReceiptVoucher>(smsMessage, receiptVoucher, voucherType);
                        smsConfiguration.Receipient = partyMaster.Mobile;
                        // A party with no mobile number gets no SMS, and the provider's reply
                        // returned by SendSms is ignored.
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;

                case 19:
                    // Codes 19, 11, 4, 12, 13 and 5 repeat the steps of code 14 with the matching
                    // voucher type: fill, wrap, email if an address exists, then SMS if a mobile
                    // exists.
                    EDSPaymentVoucher paymentVoucher = t as EDSPaymentVoucher;
                    if (emailConfiguration != null
                        && !string.IsNullOrEmpty(emailMessage))
                    {
                        emailMessage = PrepareMessage<EDSPaymentVoucher>(emailMessage, paymentVoucher, voucherType);
                        emailMessage = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, emailMessage, Environment.NewLine, emailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(paymentVoucher, emailConfiguration, partyMaster, emailMessage);
                    }
                    if (smsConfiguration != null && !string.IsNullOrEmpty(smsMessage))
                    {
                        smsConfiguration.Message = PrepareMessage<EDSPaymentVoucher>(smsMessage, paymentVoucher, voucherType);
                        smsConfiguration.Receipient = partyMaster.Mobile;
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;


                case 11:
                    EDSMaterialIssueVoucher materialIssueVoucher = t as EDSMaterialIssueVoucher;
                    if (emailConfiguration != null
                        && !string.IsNullOrEmpty(emailMessage))
                    {
                        emailMessage = PrepareMessage<EDSMaterialIssueVoucher>(emailMessage, materialIssueVoucher, voucherType);
                        emailMessage = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, emailMessage, Environment.NewLine, emailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(materialIssueVoucher, emailConfiguration, partyMaster, emailMessage);
                    }
                    if (smsConfiguration != null && !string.IsNullOrEmpty(smsMessage))
                    {
                        smsConfiguration.Message = PrepareMessage<EDSMaterialIssueVoucher>(smsMessage, materialIssueVoucher, voucherType);
                        smsConfiguration.Receipient = partyMaster.Mobile;
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;

                case 4:
                    EDSMaterialReceiptVoucher materialReceiptVoucher = t as EDSMaterialReceiptVoucher;
                    if (emailConfiguration != null
                        && !string.IsNullOrEmpty(emailMessage))
                    {
                        emailMessage = PrepareMessage<EDSMaterialReceiptVoucher>(emailMessage, materialReceiptVoucher, voucherType);
                        emailMessage = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, emailMessage, Environment.NewLine, emailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(materialReceiptVoucher, emailConfiguration, partyMaster, emailMessage);
                    }
                    if (smsConfiguration != null && !string.IsNullOrEmpty(smsMessage))
                    {
                        smsConfiguration.Message = PrepareMessage<EDSMaterialReceiptVoucher>(smsMessage, materialReceiptVoucher, voucherType);
                        smsConfiguration.Receipient = partyMaster.Mobile;
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;

                case 12:
                    EDSSaleOrderVoucher saleOrderVoucher = t as EDSSaleOrderVoucher;
                    if (emailConfiguration != null
                        && !string.IsNullOrEmpty(emailMessage))
                    {
                        emailMessage = PrepareMessage<EDSSaleOrderVoucher>(emailMessage, saleOrderVoucher, voucherType);
                        emailMessage = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, emailMessage, Environment.NewLine, emailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(saleOrderVoucher, emailConfiguration, partyMaster, emailMessage);
                    }
                    if (smsConfiguration != null && !string.IsNullOrEmpty(smsMessage))
                    {
                        smsConfiguration.Message = PrepareMessage<EDSSaleOrderVoucher>(smsMessage, saleOrderVoucher, voucherType);
                        smsConfiguration.Receipient = partyMaster.Mobile;
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;

                case 13:
                    EDSPurchaseOrderVoucher purchaseOrderVoucher = t as EDSPurchaseOrderVoucher;
                    if (emailConfiguration != null
                        && !string.IsNullOrEmpty(emailMessage))
                    {
                        emailMessage = PrepareMessage<EDSPurchaseOrderVoucher>(emailMessage, purchaseOrderVoucher, voucherType);
                        emailMessage = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, emailMessage, Environment.NewLine, emailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(purchaseOrderVoucher, emailConfiguration, partyMaster, emailMessage);
                    }
                    if (smsConfiguration != null && !string.IsNullOrEmpty(smsMessage))
                    {
                        smsConfiguration.Message = PrepareMessage<EDSPurchaseOrderVoucher>(smsMessage, purchaseOrderVoucher, voucherType);
                        smsConfiguration.Receipient = partyMaster.Mobile;
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;

                case 5:
                    EDSStockTransferVoucher stockTransferVoucher = t as EDSStockTransferVoucher;
                    if (emailConfiguration != null
                        && !string.IsNullOrEmpty(emailMessage))
                    {
                        emailMessage = PrepareMessage<EDSStockTransferVoucher>(emailMessage, stockTransferVoucher, voucherType);
                        emailMessage = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, emailMessage, Environment.NewLine, emailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(stockTransferVoucher, emailConfiguration, partyMaster, emailMessage);
                    }
                    if (smsConfiguration != null && !string.IsNullOrEmpty(smsMessage))
                    {
                        smsConfiguration.Message = PrepareMessage<EDSStockTransferVoucher>(smsMessage, stockTransferVoucher, voucherType);
                        smsConfiguration.Receipient = partyMaster.Mobile;
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;

                // Templates may already have been fetched above for these codes, yet nothing is
                // prepared or sent.
                case 6: //receipt from tally
                    break;

                case 7: //payment from tally
                    break;

                case 8: //Reconcilation from Tally
                    break;

                case 9: //contra from Tally
                    break;

                case 10: //journal from Tally
                    break;
            }
        }

        /// <summary>
        /// Returns true when the daily-sum query yields at least one row for the item, godown and
        /// date, whatever the row holds. It does not touch the connection string, so the command
        /// runs on trans's connection. The three parameters are bound by position in this order.
        /// </summary>
        private bool CheckInventoryEnteryExistInDailySum(long itemCode, long godownCode, DateTime date, OleDbTransaction trans)
        {
            OleDbCommand command = null;
            bool exists = false;
            command = CreateCommand(QueryHelperForAccess.CheckInventoryEnteryExistInDailySum(), trans);
            AddInParameter(command, "@itemCode", OleDbType.Integer, itemCode);
            AddInParameter(command, "@godownCode", OleDbType.Integer, godownCode);
            AddInParameter(command, "@date", OleDbType.Date, date);
            using (OleDbDataReader reader = ExecuteReader(command))
            {
                exists = reader.HasRows;
            }
            return exists;
        }

        /// <summary>
        /// Same row-existence test as the inventory check, keyed by a single master code and a date
        /// and run inside the caller's transaction.
        /// </summary>
        private bool CheckAccountingEnteryExistInDailySum(long code, DateTime date, OleDbTransaction trans)
        {
            OleDbCommand command = null;
            bool exists = false;
            command = CreateCommand(QueryHelperForAccess.CheckAccountingEnteryExistInDailySum(), trans);
            AddInParameter(command, "@masterCode1", OleDbType.Integer, code);
            AddInParameter(command, "@date", OleDbType.Date, date);
            using (OleDbDataReader reader = ExecuteReader(command))
            {
                exists = reader.HasRows;
            }
            return exists;
        }

        #region " Godowns "

        /// <summary>
        /// Returns the godown masters visible to a user as a list, which is empty rather than null
        /// when nothing matches. The user's master series group code is read from the database
        /// returned by GetDatabase() with no argument. The connection then switches to the
        /// financial-year database for the list query, so the two SetConnectionString calls must
        /// stay in this order.
        /// </summary>
        public IList<EDSMasterFull> ListGodowns(string username)
        {
            OleDbCommand command = null;
            IList<EDSMasterFull> godowns = null;
            try
            {
                godowns = new List<EDSMasterFull>();

                SetConnectionString(GetDatabase());

                long masterSeriesGroupCode = GetMasterSeriesGroupCode(username);

                SetConnectionString(GetDatabase((short)GetFinancialYear()));
                // The query text is built from the company version and the group code instead of
                // bound parameters, so no AddInParameter call is needed.
                command = CreateCommand(QueryHelperForAccess.ListGodowns(Company.Version, masterSeriesGroupCode));
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSMasterFull godownFull = new EDSMasterFull();
                        godownFull.Code = GetValue<int>(reader, "Code");
                        // Type is read as a short and narrowed to byte. In an unchecked context a
                        // stored 300 would become 44.
                        godownFull.Type = (byte)GetValue<short>(reader, "Type");
                        godownFull.Date = GetValue<DateTime>(reader, "Date");

                        godownFull.Name = GetValue<string>(reader, "Name");
                        godownFull.Alias = GetValue<string>(reader, "Alias");
                        godownFull.Print = GetValue<string>(reader, "Print");
                        godownFull.Group = GetValue<int>(reader, "Group");
                        // A godown counts as enabled only when neither the blocked flag nor the
                        // deactivated flag is set. Either one set gives false.
                        godownFull.Enabled = !GetValue<bool>(reader, "BlockedMaster")
                         && !GetValue<bool>(reader, "DeactiveMaster");

                        godownFull.B2 = GetValue<bool>(reader, "B2");
                        godownFull.B3 = GetValue<bool>(reader, "B3");
                        godownFull.B6 = GetValue<bool>(reader, "B6");
                        godownFull.B9 = GetValue<bool>(reader, "B9");
                        godownFull.B11 = GetValue<bool>(reader, "B11");
                        godownFull.B12 = GetValue<bool>(reader, "B12");
                        godownFull.B13 = GetValue<bool>(reader, "B13");
                        godownFull.B23 = GetValue<bool>(reader, "B23");

                        godownFull.C1 = GetValue<string>(reader, "C1");

                        godownFull.CM1 = GetValue<int>(reader, "CM1");
                        godownFull.CM2 = GetValue<int>(reader, "CM2");
                        godownFull.CM3 = GetValue<int>(reader, "CM3");
                        godownFull.CM4 = GetValue<int>(reader, "CM4");
                        godownFull.CM7 = GetValue<int>(reader, "CM7");
                        godownFull.CM11 = GetValue<int>(reader, "CM11");

                        godownFull.D1 = GetValue<double>(reader, "D1");
                        godownFull.D2 = GetValue<double>(reader, "D2");
                        godownFull.D3 = GetValue<double>(reader, "D3");
                        godownFull.D4 = GetValue<double>(reader, "D4");

                        godownFull.I1 = GetValue<short>(reader, "I1");
                        godownFull.I2 = GetValue<short>(reader, "I2");
                        godownFull.I3 = GetValue<short>(reader, "I3");
                        godownFull.I5 = GetValue<short>(reader, "I5");
                        godownFull.I6 = GetValue<short>(reader, "I6");

                        godownFull.M1 = GetValue<string>(reader, "M1");

                        // These two fields take columns whose names differ from the field names:
                        // PL1 comes from DsStructure and PB1 from ItemDiscount.
                        godownFull.PL1 = GetValue<int>(reader, "DsStructure");
                        godownFull.PB1 = GetValue<bool>(reader, "ItemDiscount");

                        godowns.Add(godownFull);
                    }
                }
            }
            finally
            {
                // The command is dropped even if reading fails, and the exception then propagates,
                // so the caller never gets a partly filled list.
                DropCommand(command, true);
            }
            return godowns;
        }

        #endregion

        #region " Series "

        /// <summary>
        /// Works like ListGodowns, but the filter is the user's voucher series group code and the
        /// query comes from ListSeries. The mapping of row columns to EDSMasterFull fields is
        /// identical, including the DsStructure and ItemDiscount columns.
        /// </summary>
        public IList<EDSMasterFull> ListSeries(string username)
        {
            OleDbCommand command = null;
            IList<EDSMasterFull> series = null;
            try
            {
                series = new List<EDSMasterFull>();

                SetConnectionString(GetDatabase());

                long voucherSeriesGroupCode = GetVoucherSeriesGroupCode(username);

                // Same ordering rule as for godowns: the group code is read before the connection
                // switches to the financial-year database.
                SetConnectionString(GetDatabase((short)GetFinancialYear()));
                command = CreateCommand(QueryHelperForAccess.ListSeries(Company.Version, voucherSeriesGroupCode));
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        EDSMasterFull seriesFull = new EDSMasterFull();
                        seriesFull.Code = GetValue<int>(reader, "Code");
                        seriesFull.Type = (byte)GetValue<short>(reader, "Type");
                        seriesFull.Date = GetValue<DateTime>(reader, "Date");

                        seriesFull.Name = GetValue<string>(reader, "Name");
                        seriesFull.Alias = GetValue<string>(reader, "Alias");
                        seriesFull.Print = GetValue<string>(reader, "Print");
                        seriesFull.Group = GetValue<int>(reader, "Group");
                        seriesFull.Enabled = !GetValue<bool>(reader, "BlockedMaster")
                            && !GetValue<bool>(reader, "DeactiveMaster"); ;

                        seriesFull.B2 = GetValue<bool>(reader, "B2");
                        seriesFull.B3 = GetValue<bool>(reader, "B3");
                        seriesFull.B6 = GetValue<bool>(reader, "B6");
                        seriesFull.B9 = GetValue<bool>(reader, "B9");
                        seriesFull.B11 = GetValue<bool>(reader, "B11");
                        seriesFull.B12 = GetValue<bool>(reader, "B12");
                        seriesFull.B13 = GetValue<bool>(reader, "B13");
                        seriesFull.B23 = GetValue<bool>(reader, "B23");

                        seriesFull.C1 = GetValue<string>(reader, "C1");

                        seriesFull.CM1 = GetValue<int>(reader, "CM1");
                        seriesFull.CM2 = GetValue<int>(reader, "CM2");
                        seriesFull.CM3 = GetValue<int>(reader, "CM3");
                        seriesFull.CM4 = GetValue<int>(reader, "CM4");
                        seriesFull.CM7 = GetValue<int>(reader, "CM7");
                        seriesFull.CM11 = GetValue<int>(reader, "CM11");

                        seriesFull.D1 = GetValue<double>(reader, "D1");
                        seriesFull.D2 = GetValue<double>(reader, "D2");
                        seriesFull.D3 = GetValue<double>(reader, "D3");
                        seriesFull.D4 = GetValue<double>(reader, "D4");

                        seriesFull.I1 = GetValue<short>(reader, "I1");
                        seriesFull.I2 = GetValue<short>(reader, "I2");
                        seriesFull.I3 = GetValue<short>(reader, "I3");
                        seriesFull.I5 = GetValue<short>(reader, "I5");
                        seriesFull.I6 = GetValue<short>(reader, "I6");

                        seriesFull.M1 = GetValue<string>(reader, "M1");

                        seriesFull.PL1 = GetValue<int>(reader, "DsStructure");
                        seriesFull.PB1 = GetValue<bool>(reader, "ItemDiscount");
                        series.Add(seriesFull);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return series;
        }
        #endregion

        #region " Dashboard "

        /// <summary>
        /// Limits a device name to 25 characters. Null gives an empty string, a 30-character name
        /// keeps its first 25, and a name of exactly 25 comes back unchanged.
        /// </summary>
        private string ShortDeviceName(string device)
        {
            if (device == null)
                return string.Empty;
            else if (device.Length < 25)
                return device;
            else
                return device.Remove(25);
        }

        /// <summary>
        /// Returns the closing balance of all cash-on-hand accounts on the financial-year database,
        /// or 0 when the query returns no row. The account codes are collected first and built into
        /// the query text, so only the date is bound as a parameter.
        /// </summary>
        private double GetCashAccountAmount()
        {
            OleDbCommand command = null;
            double cashAmount = 0;
            try
            {
                SetConnectionString(GetDatabase((short)GetFinancialYear()));

                IList<long> allCashCodes = GetAllAccountCode((long)CashGroup.CashOnHand, 0);

                command = CreateCommand(QueryHelperForAccess.CashAccountAmount(allCashCodes));
                DateTime date = GetDatePart(DateTime.Now);
                // Bound as OleDbType.DBDate, which carries only year, month and day.
                AddInParameter(command, "@date", OleDbType.DBDate, date);
                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    //only one entry return by the above query
                    while (reader.Read())
                    {
                        // If more than one row did come back, the last row's balance would win.
                        cashAmount = GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return cashAmount;
        }

        /// <summary>
        /// Same steps as GetCashAccountAmount but over the bank-account group, and the variable
        /// cashAmount here holds the bank closing balance. Here DateTime.Now is bound directly,
        /// without passing through GetDatePart.
        /// </summary>
        private double GetBankAccountAmount()
        {
            OleDbCommand command = null;
            double cashAmount = 0;
            try
            {
                SetConnectionString(GetDatabase((short)GetFinancialYear()));

                IList<long> allBankCodes = GetAllAccountCode((long)CashGroup.BankAccounts, 0);

                command = CreateCommand(QueryHelperForAccess.BankAccountAmount(allBankCodes));
                AddInParameter(command, "@date", OleDbType.DBDate, DateTime.Now);

                using (OleDbDataReader reader = ExecuteReader(command))
                {
                    //only one entry return by the above query
                    while (reader.Read())
                    {
                        cashAmount = GetValue<double>(reader, "ClosingBalance");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return cashAmount;
        }
        #endregion
    }


}
