/*
 * Builds and sends SMS and email notifications for saved vouchers, and holds private SQL Server
 * lookups plus two listing queries. SendSmsOrEmail drives the notification flow: it loads the
 * party and series settings, fetches the stored email and SMS templates through GetFormatValue,
 * fills them with PrepareMessage, then sends through SendEmail and SendSms. GetFormatValue,
 * ListGodowns and ListSeries each call SetConnectionString, so they change the shared connection
 * target that later calls will use. The daily-sum checks and GetParentGrouplist run inside a
 * transaction the caller supplies, and GetParentGrouplist builds its result in the tempParentCodes
 * field across recursive calls.
 */
using System;
using System.Data.SqlClient;
using SqlHelper = Zalviria.Data.SqlServer.SqlServerBase;
using System.Data;
using System.Collections.Generic;
using Zalviria.Data.Store.Entities;
using System.Linq;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Mail;

namespace Zalviria.Data.Store.Busy
{
    partial class BusyServiceForSqlServer : SqlHelper, IDisposable
    {
        /// <summary>
        /// Fills a stored template by replacing literal placeholder tokens with values from the
        /// voucher passed as t, which is cast to the concrete type that matches voucherType. The
        /// width and alignment text written inside each token is not applied; the whole token is
        /// replaced by the value's ToString text, so the output depends on the current culture.
        /// </summary>
        private string PrepareMessage<T>(string smsFormatValue, T t, int voucherType)
        {
           
            string message = string.Empty;
            // A voucherType with no case leaves message empty, and the caller then sends nothing
            // for that channel.
            switch (voucherType)
            {
                //Receipt Voucher
                case 14:
                    // If t is not really this type, the cast yields null and the first property
                    // access throws NullReferenceException.
                    EDSReceiptVoucher receiptVoucher = t as EDSReceiptVoucher;
                    // Replacements run in sequence, so text inserted by an earlier step is
                    // searched again by the later ones. Number is trimmed to drop padding, and two
                    // CRLF pairs are appended after the date. For example, Amount 1500.5 fills
                    // both amount tokens with "1500.5" under an invariant-like culture.
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", receiptVoucher.CurrencyName)
                                      .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", receiptVoucher.Amount.ToString())
                                      .Replace("<VCH/BILL_NO,#25,L>", receiptVoucher.Number.Trim())
                                      .Replace("<VCH/BILL_DATE,10,L>", receiptVoucher.Date.ToString() + "\r\n\r\n")
                                      .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                      .Replace("<TOTAL_AMOUNT,#11.2,R>",receiptVoucher.Amount.ToString())
                                      ;
                    break;

                //PaymentVoucher
                case 19:
                    // The payment case fills the same six tokens as the receipt case.
                    EDSPaymentVoucher paymentVoucher = t as EDSPaymentVoucher;
                     message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", paymentVoucher.CurrencyName)
                                      .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", paymentVoucher.Amount.ToString())
                                      .Replace("<VCH/BILL_NO,#25,L>", paymentVoucher.Number.Trim())
                                      .Replace("<VCH/BILL_DATE,10,L>", paymentVoucher.Date.ToString() + "\r\n\r\n")
                                      .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                      .Replace("<TOTAL_AMOUNT,#11.2,R>",paymentVoucher.Amount.ToString())
                                      ;
                    break;

                //MaterialIssueVoucher
                case 11:
                    // The item-based cases also replace the quantity token with the sum of
                    // Quantity over Items, which gives 0 for an empty list. They fill the bare
                    // "<TOTAL_AMOUNT>" token instead of the one with width and alignment text.
                    EDSMaterialIssueVoucher materialIssueVoucher = t as EDSMaterialIssueVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", materialIssueVoucher.CurrencyName)
                                      .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", materialIssueVoucher.Amount.ToString())
                                      .Replace("<VCH/BILL_NO,#25,L>", materialIssueVoucher.Number.Trim())
                                      .Replace("<VCH/BILL_DATE,10,L>", materialIssueVoucher.Date.ToString() + "\r\n\r\n")
                                      .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                      .Replace("<QTY_GRAND_TOTAL,#11.2,R>", materialIssueVoucher.Items.Sum(q => q.Quantity).ToString())
                                      .Replace("<TOTAL_AMOUNT>",materialIssueVoucher.Amount.ToString())
                                      ;
                    break;

                //MaterialReceiptVoucher
                case 4:
                    EDSMaterialReceiptVoucher materialReceiptVoucher = t as EDSMaterialReceiptVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", materialReceiptVoucher.CurrencyName)
                                      .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", materialReceiptVoucher.Amount.ToString())
                                      .Replace("<VCH/BILL_NO,#25,L>", materialReceiptVoucher.Number.Trim())
                                      .Replace("<VCH/BILL_DATE,10,L>", materialReceiptVoucher.Date.ToString() + "\r\n\r\n")
                                      .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                      .Replace("<QTY_GRAND_TOTAL,#11.2,R>", materialReceiptVoucher.Items.Sum(q => q.Quantity).ToString())
                                      .Replace("<TOTAL_AMOUNT>", materialReceiptVoucher.Amount.ToString()) 
                    ;
                    break;

                //SaleOrderVoucher
                case 12:
                    EDSSaleOrderVoucher saleOrderVoucher = t as EDSSaleOrderVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", saleOrderVoucher.CurrencyName)
                                      .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", saleOrderVoucher.Amount.ToString())
                                      .Replace("<VCH/BILL_NO,#25,L>", saleOrderVoucher.Number.Trim())
                                      .Replace("<VCH/BILL_DATE,10,L>", saleOrderVoucher.Date.ToString() + "\r\n\r\n")
                                      .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                      .Replace("<QTY_GRAND_TOTAL,#11.2,R>", saleOrderVoucher.Items.Sum(q => q.Quantity).ToString())
                                      .Replace("<TOTAL_AMOUNT>", saleOrderVoucher.Amount.ToString())
                                      ;
                    break;

                //PurchaseOrderVoucher
                case 13:
                    EDSPurchaseOrderVoucher purchaseOrderVoucher = t as EDSPurchaseOrderVoucher;
                     message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", purchaseOrderVoucher.CurrencyName)
                                      .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", purchaseOrderVoucher.Amount.ToString())
                                      .Replace("<VCH/BILL_NO,#25,L>", purchaseOrderVoucher.Number.Trim())
                                      .Replace("<VCH/BILL_DATE,10,L>", purchaseOrderVoucher.Date.ToString() + "\r\n\r\n")
                                      .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                      .Replace("<QTY_GRAND_TOTAL,#11.2,R>", purchaseOrderVoucher.Items.Sum(q => q.Quantity).ToString())
                                      .Replace("<TOTAL_AMOUNT>", purchaseOrderVoucher.Amount.ToString())
                                      ;
                    break;

                //StockTransferVoucher
                case 5:
                    EDSStockTransferVoucher stockTransferVoucher = t as EDSStockTransferVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", stockTransferVoucher.CurrencyName)
                                      .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", stockTransferVoucher.Amount.ToString())
                                      .Replace("<VCH/BILL_NO,#25,L>", stockTransferVoucher.Number.Trim())
                                      .Replace("<VCH/BILL_DATE,10,L>", stockTransferVoucher.Date.ToString() + "\r\n\r\n")
                                      .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                      .Replace("<QTY_GRAND_TOTAL,#11.2,R>", stockTransferVoucher.Items.Sum(q => q.Quantity).ToString())
                                       .Replace("<TOTAL_AMOUNT>", stockTransferVoucher.Amount.ToString())
                                      ;
                    break;
            }
            // Returns the filled template, or an empty string when voucherType matched no case.
            return message;
        }

        /// <summary>
        /// Reads the template text stored under a report id and a format name. The command is
        /// always dropped in finally, even when the query throws.
        /// </summary>
        private string GetFormatValue(long repID, string formatName)
        {
            SqlCommand command = null;
            string formatValue = string.Empty;
            try
            {
                // Points the shared connection at the database from GetDatabase(null) before the
                // query, and leaves it pointing there afterwards.
                SetConnectionString(GetDatabase(null));
                command = base.CreateCommand(QueryHelperForSqlServer.GetSmsFormatValue());
                base.AddInParameter(command, "@repID", SqlDbType.Int, repID);
                base.AddInParameter(command, "@name", SqlDbType.VarChar, formatName);
                using (SqlDataReader Reader = base.ExecuteReader(command))
                {
                    // Every row is read, but only the last row's ScriptLine is kept. When no rows
                    // match, the result stays an empty string, and SendSmsOrEmail then skips that
                    // channel.
                    while (Reader.Read())
                    {
                        formatValue = GetValue<string>(Reader, "ScriptLine");
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return formatValue;
        }
        /// <summary>
        /// Sends a GET request to the fully built URL and returns the response body decoded as
        /// UTF-8. GetResponse throws WebException for transport failures and for HTTP error
        /// statuses, so a returned string means the server answered with a success status.
        /// </summary>
        private string GetSmsResponse(string sURL)
        {
            string responsefromserver = string.Empty;
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            Stream stream = null;
            StreamReader reader = null;

            request = (HttpWebRequest)WebRequest.Create(sURL);
            // Sends the process's default Windows credentials in case the endpoint asks for
            // authentication.
            request.Credentials = CredentialCache.DefaultCredentials;
            response = (HttpWebResponse)request.GetResponse();
            stream = response.GetResponseStream();
            reader = new StreamReader(stream, Encoding.UTF8);
            responsefromserver = reader.ReadToEnd();
            // The response is closed only on the success path, because an exception thrown earlier
            // leaves this method before these calls.
            response.Close();
            reader.Close();
            return responsefromserver;
        }
        /// <summary>
        /// Treats configuration.API as a URL template. Each Parameter* property holds the literal
        /// placeholder text to replace, and the value put in its place is URI-escaped. A null value
        /// becomes an empty string, but a null or empty placeholder name makes String.Replace
        /// throw.
        /// </summary>
        private string SendSms(EDSSMSConfiguration configuration)
        {
            try
            {
                string sms_request_url = configuration.API;
                // The order is SID, user name, password, recipient, then message. Because the
                // replacements run in sequence, an escaped value that happens to contain a later
                // placeholder text would be replaced again.
                sms_request_url = sms_request_url.Replace(configuration.ParameterSID, Uri.EscapeDataString(configuration.SID ?? string.Empty))
                                     .Replace(configuration.ParameterUsername, Uri.EscapeDataString(configuration.UserName ?? string.Empty))
                                     .Replace(configuration.ParameterPassword, Uri.EscapeDataString(configuration.Password ?? string.Empty))
                                     .Replace(configuration.ParameterReceipient, Uri.EscapeDataString(configuration.Receipient ?? string.Empty))
                                     .Replace(configuration.ParameterMessage, Uri.EscapeDataString(configuration.Message ?? string.Empty));
                // Returns the provider's raw response body; SendSmsOrEmail does not read it.
                return GetSmsResponse(sms_request_url);
            }
            catch (WebException webEx)
            {
                // Web and other errors go back to the caller; nothing here retries or logs them.
                throw webEx;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sends one plain-text email to the party's address over SMTP with SSL, authenticating
        /// with the configured From address and password.
        /// </summary>
        private void SendEmail(EDSVoucher voucherToSync, EDSEmailConfiguration emailConfiguration, EDSMasterLite partyMaster, string message)
        {
            try
            {
                MailMessage mail = new MailMessage();
                // MailAddressCollection.Add throws FormatException when the party address is
                // malformed, and that error is rethrown below.
                mail.To.Add(partyMaster.Email);
                // From uses the configured address, with UserName as its display name.
                mail.From = new MailAddress(emailConfiguration.From, emailConfiguration.UserName);
                // The subject is "TypeName-Number", with Number trimmed. For example, TypeName
                // "Sales Order" and Number " SO12 " give "Sales Order-SO12"; a null TypeName or
                // Number leaves that side empty.
                mail.Subject = string.Format("{0}-{1}", voucherToSync.TypeName ?? string.Empty, voucherToSync.Number != null ? voucherToSync.Number.Trim() : string.Empty);
                mail.Body = message;
                // PortNo is cast to int and SSL is always enabled. When SmtpServer is null, a
                // fixed default host is used.
                SmtpClient smtpClient = new SmtpClient
                {
                    Credentials = new System.Net.NetworkCredential(emailConfiguration.From, emailConfiguration.Password),
                    Port = (int)emailConfiguration.PortNo,
                    Host = emailConfiguration.SmtpServer ?? "smtp.gmail.com",
                    EnableSsl = true
                };
                // Sending is synchronous, so the caller waits until the SMTP exchange finishes or
                // throws.
                smtpClient.Send(mail);
            }
            catch (SmtpFailedRecipientException recEx)
            {
                // Recipient, SMTP and other errors are each rethrown, so a failed email also stops
                // the SMS step in SendSmsOrEmail.
                throw recEx;
            }
            catch (SmtpException smtpEx)
            {
                throw smtpEx;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Sends the notifications for one voucher to its party. Email goes out only when the
        /// series has IsSendEmail set and an email format name is configured. SMS goes out only
        /// when the series has IsSendSms set and an SMS format name is configured. Each channel
        /// also needs a non-empty template and a contact value for the party. Email is always
        /// attempted before SMS, and an exception from either one stops the method.
        /// </summary>
        private void SendSmsOrEmail<T>(EDSNotificationConfiguration notificationConfiguration, long PartyCode, long SeriesCode, string username, T t, int voucherType)
        {
           
                 // These lookups run before any check on voucherType, so they happen even when no
                 // case matches.
                 EDSMasterLite partyMaster= this.GetPartyConfiguration(PartyCode);
                 EDSVoucherConfiguation vouherSeries = this.GetVoucherConfiguration(SeriesCode);
                EDSEmailConfiguration emailConfiguration = null;
                string emailValue = string.Empty;
                // Each GetFormatValue call here repoints the shared connection to the
                // GetDatabase(null) database.
                if (vouherSeries.IsSendEmail && !string.IsNullOrWhiteSpace(notificationConfiguration.EmailFormatName))
                {
                    emailConfiguration = GetEmailConfigurationForUser();
                    emailValue = GetFormatValue(notificationConfiguration.RepID, notificationConfiguration.EmailFormatName);
                }
                EDSSMSConfiguration smsConfig = null;
                string smsValue = string.Empty;
                if (vouherSeries.IsSendSms && !string.IsNullOrWhiteSpace(notificationConfiguration.SmsFormatName))
                {
                    // The SMS configuration is looked up by the SMS format name. The object it
                    // returns is changed below, because Message and Receipient are written into it
                    // before sending.
                    smsConfig = GetSmsConfiguration(notificationConfiguration.SmsFormatName);
                    smsValue = this.GetFormatValue(notificationConfiguration.RepID, notificationConfiguration.SmsFormatName);
                }

                string message;
                // Each case casts t, renders the templates with PrepareMessage, and sends. A
                // voucherType with no case sends nothing.
                switch (voucherType)
                {
                    //Receipt Voucher
                    case 14:
                        EDSReceiptVoucher receiptVoucher = t as EDSReceiptVoucher;
                        if (emailConfiguration != null && !string.IsNullOrEmpty(emailValue))
                        {
                            message = PrepareMessage<EDSReceiptVoucher>(emailValue, receiptVoucher, voucherType);
                            // Wraps the body as header, blank line, message, blank line, footer,
                            // because each {2} inserts Environment.NewLine. For example, header
                            // "H", message "M" and footer "F" give "H\n\nM\n\nF" on Unix.
                            message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, message, Environment.NewLine, emailConfiguration.EmailFooter);
                            // A party with no email address skips the email without raising an
                            // error.
                            if (!string.IsNullOrEmpty(partyMaster.Email))
                                SendEmail(receiptVoucher, emailConfiguration, partyMaster, message);
                        }
                        if (smsConfig != null && !string.IsNullOrEmpty(smsValue))
                        {
                            smsConfig.Message = PrepareMessage<EDSReceiptVoucher>(smsValue, receiptVoucher, voucherType);
                            // The party's mobile number becomes the recipient, and SendSms escapes
                            // it into the URL.
                            smsConfig.Receipient = partyMaster.Mobile;
                             if (!string.IsNullOrEmpty(smsConfig.Receipient))
                                SendSms(smsConfig);
                        }
                        break;

                    //PaymentVoucher
                    case 19:
                        // The remaining cases repeat the receipt case step by step, changing only
                        // the cast type and the PrepareMessage type argument.
                        EDSPaymentVoucher paymentVoucher = t as EDSPaymentVoucher;
                        if (emailConfiguration != null && !string.IsNullOrEmpty(emailValue))
                        {
                            message = PrepareMessage<EDSPaymentVoucher>(emailValue, paymentVoucher, voucherType);
                            message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, message, Environment.NewLine, emailConfiguration.EmailFooter);
                            if (!string.IsNullOrEmpty(partyMaster.Email))
                                SendEmail(paymentVoucher, emailConfiguration, partyMaster, message);
                        }
                        if (smsConfig != null && !string.IsNullOrEmpty(smsValue))
                        {
                            smsConfig.Message = PrepareMessage<EDSPaymentVoucher>(smsValue, paymentVoucher, voucherType);
                            smsConfig.Receipient = partyMaster.Mobile;
                            if (!string.IsNullOrEmpty(smsConfig.Receipient))
                                SendSms(smsConfig);
                        }
                        break;

                    //MaterialIssueVoucher
                    case 11:
                        EDSMaterialIssueVoucher materialIssueVoucher = t as EDSMaterialIssueVoucher;
                        if (emailConfiguration != null && !string.IsNullOrEmpty(emailValue))
                        {
                            message = PrepareMessage<EDSMaterialIssueVoucher>(emailValue, materialIssueVoucher, voucherType);
                            message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, message, Environment.NewLine, emailConfiguration.EmailFooter);
                            if (!string.IsNullOrEmpty(partyMaster.Email))
                                SendEmail(materialIssueVoucher, emailConfiguration, partyMaster, message);
                        }
                        if (smsConfig != null && !string.IsNullOrEmpty(smsValue))
                        {
                            smsConfig.Message = PrepareMessage<EDSMaterialIssueVoucher>(smsValue, materialIssueVoucher, voucherType);
                            smsConfig.Receipient = partyMaster.Mobile;
                            if (!string.IsNullOrEmpty(smsConfig.Receipient))
                                SendSms(smsConfig);
                        }
                        break;

                    //MaterialReceiptVoucher
                    case 4:
                        EDSMaterialReceiptVoucher materialReceiptVoucher = t as EDSMaterialReceiptVoucher;
                        if (emailConfiguration != null && !string.IsNullOrEmpty(emailValue))
                        {
                            message = PrepareMessage<EDSMaterialReceiptVoucher>(emailValue, materialReceiptVoucher, voucherType);
                            message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, message, Environment.NewLine, emailConfiguration.EmailFooter);
                            if (!string.IsNullOrEmpty(partyMaster.Email))
                                SendEmail(materialReceiptVoucher, emailConfiguration, partyMaster, message);
                        }
                        if (smsConfig != null && !string.IsNullOrEmpty(smsValue))
                        {
                            smsConfig.Message = PrepareMessage<EDSMaterialReceiptVoucher>(smsValue, materialReceiptVoucher, voucherType);
                            smsConfig.Receipient = partyMaster.Mobile;
                            if (!string.IsNullOrEmpty(smsConfig.Receipient))
                                SendSms(smsConfig);
                        }
                        break;

                    //SaleOrderVoucher
                    case 12:
                        EDSSaleOrderVoucher saleOrderVoucher = t as EDSSaleOrderVoucher;
                        if (emailConfiguration != null && !string.IsNullOrEmpty(emailValue))
                        {
                            message = PrepareMessage<EDSSaleOrderVoucher>(emailValue, saleOrderVoucher, voucherType);
                            message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, message, Environment.NewLine, emailConfiguration.EmailFooter);
                            if (!string.IsNullOrEmpty(partyMaster.Email))
                                SendEmail(saleOrderVoucher, emailConfiguration, partyMaster, message);
                        }
                        if (smsConfig != null && !string.IsNullOrEmpty(smsValue))
                        {
                            smsConfig.Message = PrepareMessage<EDSSaleOrderVoucher>(smsValue, saleOrderVoucher, voucherType);
                            smsConfig.Receipient = partyMaster.Mobile;
                            if (!string.IsNullOrEmpty(smsConfig.Receipient))
                                SendSms(smsConfig);
                        }
                        break;

                    //PurchaseOrderVoucher
                    case 13:
                        EDSPurchaseOrderVoucher purchaseOrderVoucher = t as EDSPurchaseOrderVoucher;
                        if (emailConfiguration != null && !string.IsNullOrEmpty(emailValue))
                        {
                            message = PrepareMessage<EDSPurchaseOrderVoucher>(emailValue, purchaseOrderVoucher, voucherType);
                            message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, message, Environment.NewLine, emailConfiguration.EmailFooter);
                            if (!string.IsNullOrEmpty(partyMaster.Email))
                                SendEmail(purchaseOrderVoucher, emailConfiguration, partyMaster, message);
                        }
                        if (smsConfig != null && !string.IsNullOrEmpty(smsValue))
                        {
                            smsConfig.Message = PrepareMessage<EDSPurchaseOrderVoucher>(smsValue, purchaseOrderVoucher, voucherType);
                            smsConfig.Receipient = partyMaster.Mobile;
                            if (!string.IsNullOrEmpty(smsConfig.Receipient))
                                SendSms(smsConfig);
                        }
                        break;

                    //StockTransferVoucher
                    case 5:
                        EDSStockTransferVoucher stockTransferVoucher = t as EDSStockTransferVoucher;
                        if (emailConfiguration != null && !string.IsNullOrEmpty(emailValue))
                        {
                            message = PrepareMessage<EDSStockTransferVoucher>(emailValue, stockTransferVoucher, voucherType);
                            message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfiguration.EmailHeader, message, Environment.NewLine, emailConfiguration.EmailFooter);
                            if (!string.IsNullOrEmpty(partyMaster.Email))
                                SendEmail(stockTransferVoucher, emailConfiguration, partyMaster, message);
                        }
                        if (smsConfig != null && !string.IsNullOrEmpty(smsValue))
                        {
                            smsConfig.Message = PrepareMessage<EDSStockTransferVoucher>(smsValue, stockTransferVoucher, voucherType);
                            smsConfig.Receipient = partyMaster.Mobile;
                            if (!string.IsNullOrEmpty(smsConfig.Receipient))
                                SendSms(smsConfig);
                        }
                        break;
                }
        }
        /// <summary>
        /// Reports whether the daily-sum inventory query returns any row for the item, godown and
        /// date, and runs inside the caller's transaction.
        /// </summary>
        private bool CheckInventoryEnteryExistInDailySum(long itemCode, long godownCode, DateTime date, SqlTransaction trans)
        {
            SqlCommand command = null;
            bool result = false;
            // The command is bound to trans, so it can read rows that the same transaction has not
            // yet committed.
            command = base.CreateCommand(QueryHelperForSqlServer.CheckInventoryEnteryExistInDailySum(), trans);
            base.AddInParameter(command, "@itemCode", SqlDbType.Int, itemCode);
            base.AddInParameter(command, "@godownCode", SqlDbType.Int, godownCode);
            base.AddInParameter(command, "@date", SqlDbType.Date, date);
            using (SqlDataReader objSqlReader = base.ExecuteReader(command))
            {
                // HasRows checks only whether a row exists; no column values are read.
                result = objSqlReader.HasRows;
            }
            return result;
        }

        /// <summary>
        /// Reports whether the accounting daily-sum query returns any row for the master code and
        /// date, inside the caller's transaction.
        /// </summary>
        private bool CheckAccountingEnteryExistInDailySum(long code, DateTime date, SqlTransaction trans)
        {
            SqlCommand command = null;
            bool result = false;
            command = base.CreateCommand(QueryHelperForSqlServer.CheckAccountingEnteryExistInDailySum(), trans);
            base.AddInParameter(command, "@masterCode1", SqlDbType.Int, code);
            base.AddInParameter(command, "@date", SqlDbType.Date, date);
            using (SqlDataReader objSqlReader = base.ExecuteReader(command))
            {
                result = objSqlReader.HasRows;
            }
            return result;
        }
        /// <summary>
        /// Walks up the parent chain from code and collects each non-zero parent into the
        /// tempParentCodes field, recursing once for each level. For example, if 50's parent is 20,
        /// 20's parent is 5 and 5's parent is 0, the result is [20, 5]. Callers must pass count 0
        /// to start a fresh list. A cycle in the parent data would recurse without end.
        /// </summary>
        private List<long> GetParentGrouplist(long code, int count, SqlTransaction trans)
        {
               
            List<long> result = null;
            SqlCommand command = base.CreateCommand(QueryHelperForSqlServer.GetRootParentGroup(), trans);
            base.AddInParameter(command, "@code", SqlDbType.Int, code);

            // A count of 0 marks the top-level call, which replaces the shared list. Recursive
            // calls pass a count greater than 0, so they append to that same list.
            if (count == 0)
            {
                tempParentCodes = new List<long>();
            }
            long newCode = 0;

            using (SqlDataReader objSqlReader = base.ExecuteReader(command))
            {
                // When several rows come back, the last row's Parent wins. count goes up once for
                // each row read, so it only tells the next call not to reset the list.
                while (objSqlReader.Read())
                {
                    newCode = GetValue<int>(objSqlReader, "Parent");
                    count++;
                }
                // A parent of 0, or no row at all, ends the recursion.
                if (newCode != 0)
                {
                    tempParentCodes.Add(newCode);
                    // The reader is closed before recursing because the nested call opens a new
                    // reader on the same connection. Without MARS, a connection allows only one
                    // open reader at a time.
                    objSqlReader.Close();
                    objSqlReader.Dispose();
                    GetParentGrouplist(newCode, count, trans);
                }
                else
                {
                    result = tempParentCodes;
                }
            }
            // Returns the shared field itself, so the caller gets the same list instance that
            // later calls may replace or extend.
            return tempParentCodes;

        }

        #region Queries
        /// <summary>
        /// Lists the godown masters visible to the user, one EDSMasterFull per row.
        /// </summary>
        public IList<EDSMasterFull> ListGodowns(string username)
        {
            SqlCommand command = null;
            IList<EDSMasterFull> liResult = null;
            try
            {
                // The user's master series group code is read while the connection points at the
                // GetDatabase(null) database. Only after that does the connection switch to the
                // current financial year's database for the listing query.
                SetConnectionString(GetDatabase(null));
                long godownSeriesGroupCode = GetMasterSeriesGroupCode(username);
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // Both the company version and the group code shape the query text, and the group
                // code is embedded in the text instead of being sent as a parameter.
                command = base.CreateCommand(QueryHelperForSqlServer.ListGodowns(Company.Version, godownSeriesGroupCode));
                using (SqlDataReader objSqlReader = base.ExecuteReader(command))
                {
                    // The list is created once the reader opens, so a query with no rows returns
                    // an empty list, not null.
                    liResult = new List<EDSMasterFull>();
                    while (objSqlReader.Read())
                    {
                        EDSMasterFull master = new EDSMasterFull();
                        master.Code = GetValue<int>(objSqlReader, "Code");
                        // Type is read as a short and narrowed to byte; values above 255 wrap
                        // around.
                        master.Type = (byte)GetValue<short>(objSqlReader, "Type");
                        master.Date = GetValue<DateTime>(objSqlReader, "Date");
                        master.Name = GetValue<string>(objSqlReader, "Name");
                        master.Alias = GetValue<string>(objSqlReader, "Alias");
                        master.Print = GetValue<string>(objSqlReader, "Print");
                        master.Group = GetValue<int>(objSqlReader, "Group");
                        // A master counts as enabled only when it is neither blocked nor
                        // deactivated.
                        master.Enabled = !GetValue<bool>(objSqlReader, "BlockedMaster") && !GetValue<bool>(objSqlReader, "DeactiveMaster");

                        master.B2 = GetValue<bool>(objSqlReader, "B2");
                        master.B3 = GetValue<bool>(objSqlReader, "B3");
                        master.B6 = GetValue<bool>(objSqlReader, "B6");
                        master.B9 = GetValue<bool>(objSqlReader, "B9");
                        master.B11 = GetValue<bool>(objSqlReader, "B11");
                        master.B12 = GetValue<bool>(objSqlReader, "B12");
                        master.B13 = GetValue<bool>(objSqlReader, "B13");
                        master.B23 = GetValue<bool>(objSqlReader, "B23");

                        master.C1 = GetValue<string>(objSqlReader, "C1");
                        master.CM1 = GetValue<int>(objSqlReader, "CM1");
                        master.CM2 = GetValue<int>(objSqlReader, "CM2");
                        master.CM3 = GetValue<int>(objSqlReader, "CM3");
                        master.CM4 = GetValue<int>(objSqlReader, "CM4");
                        master.CM7 = GetValue<int>(objSqlReader, "CM7");
                        master.CM11 = GetValue<int>(objSqlReader, "CM11");

                        master.D1 = GetValue<double>(objSqlReader, "D1");
                        master.D2 = GetValue<double>(objSqlReader, "D2");
                        master.D3 = GetValue<double>(objSqlReader, "D3");
                        master.D4 = GetValue<double>(objSqlReader, "D4");

                        master.I1 = GetValue<short>(objSqlReader, "I1");
                        master.I2 = GetValue<short>(objSqlReader, "I2");
                        master.I3 = GetValue<short>(objSqlReader, "I3");
                        master.I5 = GetValue<short>(objSqlReader, "I5");
                        master.I6 = GetValue<short>(objSqlReader, "I6");

                        master.M1 = GetValue<string>(objSqlReader, "M1");

                        // PL1 and PB1 are filled from the DsStructure and ItemDiscount columns.
                        master.PL1 = GetValue<int>(objSqlReader, "DsStructure");
                        master.PB1 = GetValue<bool>(objSqlReader, "ItemDiscount");

                        liResult.Add(master);
                    }
                }
            }
            finally
            {
                // The command is dropped whether or not the read succeeded. An exception still
                // reaches the caller, because there is no catch block.
                DropCommand(command, true);
            }
            return liResult;
        }

        /// <summary>
        /// Lists the voucher series masters visible to the user. It follows the same two-database
        /// steps and the same row mapping as ListGodowns.
        /// </summary>
        public IList<EDSMasterFull> ListSeries(string username)
        {
            SqlCommand command = null;
            IList<EDSMasterFull> liResult = null;
            try
            {
                SetConnectionString(GetDatabase(null));
                // The voucher series group code is read from the GetDatabase(null) database,
                // before the connection switches to the financial year's database.
                long vouchrerSeriesGroupCode = GetVouchrerSeriesGroupCode(username);
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // Uses the series query built from the company version and the user's series group
                // code.
                command = base.CreateCommand(QueryHelperForSqlServer.ListSeries(Company.Version, vouchrerSeriesGroupCode));
                using (SqlDataReader objSqlReader = base.ExecuteReader(command))
                {
                    liResult = new List<EDSMasterFull>();
                    while (objSqlReader.Read())
                    {
                        EDSMasterFull master = new EDSMasterFull();
                        master.Code = GetValue<int>(objSqlReader, "Code");
                        master.Type = (byte)GetValue<short>(objSqlReader, "Type");
                        master.Date = GetValue<DateTime>(objSqlReader, "Date");
                        master.Name = GetValue<string>(objSqlReader, "Name");
                        master.Alias = GetValue<string>(objSqlReader, "Alias");
                        master.Print = GetValue<string>(objSqlReader, "Print");
                        master.Group = GetValue<int>(objSqlReader, "Group");
                        // Enabled is derived from the BlockedMaster and DeactiveMaster columns the
                        // same way as in ListGodowns.
                        master.Enabled = !GetValue<bool>(objSqlReader, "BlockedMaster") && !GetValue<bool>(objSqlReader, "DeactiveMaster");

                        master.B2 = GetValue<bool>(objSqlReader, "B2");
                        master.B3 = GetValue<bool>(objSqlReader, "B3");
                        master.B6 = GetValue<bool>(objSqlReader, "B6");
                        master.B9 = GetValue<bool>(objSqlReader, "B9");
                        master.B11 = GetValue<bool>(objSqlReader, "B11");
                        master.B12 = GetValue<bool>(objSqlReader, "B12");
                        master.B13 = GetValue<bool>(objSqlReader, "B13");
                        master.B23 = GetValue<bool>(objSqlReader, "B23");

                        master.C1 = GetValue<string>(objSqlReader, "C1");
                        master.CM1 = GetValue<int>(objSqlReader, "CM1");
                        master.CM2 = GetValue<int>(objSqlReader, "CM2");
                        master.CM3 = GetValue<int>(objSqlReader, "CM3");
                        master.CM4 = GetValue<int>(objSqlReader, "CM4");
                        master.CM7 = GetValue<int>(objSqlReader, "CM7");
                        master.CM11 = GetValue<int>(objSqlReader, "CM11");

                        master.D1 = GetValue<double>(objSqlReader, "D1");
                        master.D2 = GetValue<double>(objSqlReader, "D2");
                        master.D3 = GetValue<double>(objSqlReader, "D3");
                        master.D4 = GetValue<double>(objSqlReader, "D4");

                        master.I1 = GetValue<short>(objSqlReader, "I1");
                        master.I2 = GetValue<short>(objSqlReader, "I2");
                        master.I3 = GetValue<short>(objSqlReader, "I3");
                        master.I5 = GetValue<short>(objSqlReader, "I5");
                        master.I6 = GetValue<short>(objSqlReader, "I6");

                        master.M1 = GetValue<string>(objSqlReader, "M1");

                        master.PL1 = GetValue<int>(objSqlReader, "DsStructure");
                        master.PB1 = GetValue<bool>(objSqlReader, "ItemDiscount");

                        liResult.Add(master);
                    }
                }
            }
            finally
            {
                DropCommand(command, true);
            }
            return liResult;
        }
#endregion
    }
}
