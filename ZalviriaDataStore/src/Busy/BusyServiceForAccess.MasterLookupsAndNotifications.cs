/*
 * Provides helpers for an Access (OleDb) data store: it climbs a master's parent-group chain,
 * looks up single master values, checks whether daily-summary rows exist, and builds and sends
 * voucher notifications by email and SMS. For notifications, SendSmsOrEmail loads the party and
 * voucher settings and fetches templates through GetFormatValue. It fills each template with
 * PrepareMessage, then passes the result to SendEmail over SMTP or to SendSms, which builds a
 * gateway URL and fetches it through GetSmsResponse. Methods that take an OleDbTransaction run
 * their commands inside the caller's transaction. GetParentGrouplist collects into the shared
 * tempParentCodes field, so two walks must not run at the same time on one instance.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.IO;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Access;
using System.Net.Mail;
using Zalviria.Data.SqlServer;
using System.Net;
namespace Zalviria.Data.Store.Busy
{
    partial class BusyServiceForAccess : AccessBase, IDisposable
    {
        /// <summary>
        /// Collects every ancestor code above the given group, nearest first, into tempParentCodes
        /// and returns that list. Callers pass count 0; the recursive calls pass the running row
        /// count, so the list is reset only once per walk. For example, if 50 has parent 20, 20 has
        /// parent 5 and 5 has parent 0, a call for 50 returns [20, 5].
        /// </summary>
        private List<long> GetParentGrouplist(long code, int count, OleDbTransaction trans)
        {
            List<long> result = null;
            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.GetRootParentGroup(), trans);
            AddInParameter(cmd, "@code", OleDbType.Integer, code);

            // A nonzero count means this is a nested call, so the list started by the outer call
            // is kept and extended.
            if (count == 0)
            {
                tempParentCodes = new List<long>();
            }

            long parentCode = 0;

            using (OleDbDataReader reader = ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    // If the query returns several rows, the last row's Parent wins. If it returns
                    // no rows, parentCode stays 0 and the walk ends here.
                    parentCode = GetValue<int>(reader, "Parent");
                    count++;
                }
                // A parent of 0 marks the top of the chain. Only nonzero parents are added, so the
                // top code itself is recorded only as a parent of the code below it.
                if (parentCode != 0)
                {
                    tempParentCodes.Add(parentCode);
                    // The nested call's return value is not used. The nested call adds to the same
                    // tempParentCodes instance, so the outer return still sees everything found
                    // further up.
                    GetParentGrouplist(parentCode, count, trans);
                }
                else
                {
                    result = tempParentCodes;
                }
            }
            // Every level returns the shared field itself rather than a copy. A later walk
            // starting with count 0 replaces the field, but it does not clear a list that a caller
            // already holds.
            return tempParentCodes;
        }

        /// <summary>
        /// Climbs the parent chain recursively and returns the highest code reached before the
        /// parent becomes 0 or 102. With 50 → 20 → 5 → 0 it returns 5. If 20's parent were 102, it
        /// would return 20. A code with no matching row returns itself.
        /// </summary>
        private long GetRootParentGroup(long code, OleDbTransaction trans)
        {
            long result = 0;
            OleDbCommand cmd = CreateCommand(QueryHelperForAccess.GetRootParentGroup(), trans);
            AddInParameter(cmd, "@code", OleDbType.Integer, code);

            long parentCode = 0;

            using (OleDbDataReader reader = ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    parentCode = GetValue<int>(reader, "Parent");
                }

                // When there are several rows, only the last row's Parent is tested. A missing row
                // leaves parentCode at 0, which ends the climb at the current code.
                if (parentCode == 0 || parentCode == 102)
                {
                    result = code;
                }
                else
                {
                    // Each level issues one query inside the caller's transaction, so the depth of
                    // the hierarchy sets both the number of queries and the recursion depth.
                    result = GetRootParentGroup(parentCode, trans);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one scalar for the master identified by type and code and converts it to bool. It
        /// runs on the instance's current connection without a transaction.
        /// </summary>
        private bool IsMasterDeActivated(byte type, long code)
        {
            OleDbCommand cmd = null;
            bool result;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.IsMasterDeActivated());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@code", OleDbType.Integer, code);
                result = ExecuteScalar<bool>(cmd);
            }
            finally
            {
                // The command is dropped in finally, so it is released whether the scalar read
                // succeeds or throws.
                DropCommand(cmd, true);
            }
            return result;
        }

        /// <summary>
        /// Returns the scalar string for the master identified by type and code. If ExecuteScalar
        /// throws, the exception reaches the caller after the command is dropped.
        /// </summary>
        private string GetMasterPrintName(byte type, long code)
        {
            OleDbCommand cmd = null;
            string result = string.Empty;

            try
            {
                cmd = CreateCommand(QueryHelperForAccess.GetMasterPrintName());
                AddInParameter(cmd, "@type", OleDbType.SmallInt, type);
                AddInParameter(cmd, "@code", OleDbType.Integer, code);
                result = ExecuteScalar<string>(cmd);
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return result;
        }

        /// <summary>
        /// Fills a template by replacing fixed placeholder tokens with values from the voucher. The
        /// voucherType number picks the class that t is cast to. T must match that class: with
        /// `as`, a mismatch gives null, and the first property read then throws
        /// NullReferenceException. A voucherType with no case returns an empty string.
        /// </summary>
        private string PrepareMessage<T>(string smsFormatValue, T t, int voucherType)
        {
            string message = string.Empty;

            // Cases 14, 19, 17, 18 and 16 fill currency, amount, number, date, company name and
            // total amount. Cases 11, 4, 12, 13, 9, 3 and 5 also fill the quantity grand total.
            switch (voucherType)
            {
                case 14:
                    var voucherReceipt = t as EDSReceiptVoucher;
                    // Each whole token, including its width and alignment text, is replaced with
                    // the unformatted value in the current culture. Replace is ordinal and
                    // case-sensitive. Tokens absent from the template are skipped, and a null
                    // replacement value removes the token. For example, with CurrencyName "Rs" and
                    // Amount 1500, the text "<TRAN_CUR_SYMBOL,#4,L> <AMOUNT_GRAND_TOTAL,#11.2,R>"
                    // becomes "Rs 1500". The date value is followed by two CRLF pairs, so text
                    // after it starts after a blank line.
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", voucherReceipt.CurrencyName)
                                             .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", voucherReceipt.Amount.ToString())
                                             .Replace("<VCH/BILL_NO,#25,L>", voucherReceipt.Number.Trim())
                                             .Replace("<VCH/BILL_DATE,10,L>", (voucherReceipt.Date.ToString() + "\r\n\r\n"))
                                             .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                             .Replace("<TOTAL_AMOUNT,#11.2,R>", voucherReceipt.Amount.ToString());
                    break;
                case 19:
                    var voucherPayment = t as EDSPaymentVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", voucherPayment.CurrencyName)
                                            .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", voucherPayment.Amount.ToString())
                                            .Replace("<VCH/BILL_NO,#25,L>", voucherPayment.Number.Trim())
                                            .Replace("<VCH/BILL_DATE,10,L>", (voucherPayment.Date.ToString() + "\r\n\r\n"))
                                            .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                            .Replace("<TOTAL_AMOUNT,#11.2,R>", voucherPayment.Amount.ToString());
                    break;
                case 17:
                    var voucherDebitNote = t as EDSDebitNoteVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", voucherDebitNote.CurrencyName)
                                            .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", voucherDebitNote.Amount.ToString())
                                            .Replace("<VCH/BILL_NO,#25,L>", voucherDebitNote.Number.Trim())
                                            .Replace("<VCH/BILL_DATE,10,L>", (voucherDebitNote.Date.ToString() + "\r\n\r\n"))
                                            .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                            .Replace("<TOTAL_AMOUNT,#11.2,R>", voucherDebitNote.Amount.ToString());
                    break;
                case 18:
                    var voucherCreditNote = t as EDSCreditNoteVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", voucherCreditNote.CurrencyName)
                                            .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", voucherCreditNote.Amount.ToString())
                                            .Replace("<VCH/BILL_NO,#25,L>", voucherCreditNote.Number.Trim())
                                            .Replace("<VCH/BILL_DATE,10,L>", (voucherCreditNote.Date.ToString() + "\r\n\r\n"))
                                            .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                            .Replace("<TOTAL_AMOUNT,#11.2,R>", voucherCreditNote.Amount.ToString());
                    break;
                case 16:
                    var voucherJournal = t as EDSJournalVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", voucherJournal.CurrencyName)
                                            .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", voucherJournal.Amount.ToString())
                                            .Replace("<VCH/BILL_NO,#25,L>", voucherJournal.Number.Trim())
                                            .Replace("<VCH/BILL_DATE,10,L>", (voucherJournal.Date.ToString() + "\r\n\r\n"))
                                            .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                            .Replace("<TOTAL_AMOUNT,#11.2,R>", voucherJournal.Amount.ToString());
                    break;
                // Item-based vouchers add a quantity total from Items.Sum of Quantity. Items with
                // quantities 2, 3.5 and 4 give "9.5". In this group the total-amount token is
                // matched as the bare "<TOTAL_AMOUNT>", not the longer form used by the cases
                // above.
                case 11:
                    var voucherMaterialIssue = t as EDSMaterialIssueVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", voucherMaterialIssue.CurrencyName)
                                            .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", voucherMaterialIssue.Amount.ToString())
                                            .Replace("<VCH/BILL_NO,#25,L>", voucherMaterialIssue.Number.Trim())
                                            .Replace("<VCH/BILL_DATE,10,L>", (voucherMaterialIssue.Date.ToString() + "\r\n\r\n"))
                                            .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                            .Replace("<QTY_GRAND_TOTAL,#11.2,R>", voucherMaterialIssue.Items.Sum(q => q.Quantity).ToString())
                                            .Replace("<TOTAL_AMOUNT>", voucherMaterialIssue.Amount.ToString());
                    break;
                case 4:
                    var voucherMaterialReceipt = t as EDSMaterialReceiptVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", voucherMaterialReceipt.CurrencyName)
                                            .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", voucherMaterialReceipt.Amount.ToString())
                                            .Replace("<VCH/BILL_NO,#25,L>", voucherMaterialReceipt.Number.Trim())
                                            .Replace("<VCH/BILL_DATE,10,L>", (voucherMaterialReceipt.Date.ToString() + "\r\n\r\n"))
                                            .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                            .Replace("<QTY_GRAND_TOTAL,#11.2,R>", voucherMaterialReceipt.Items.Sum(q => q.Quantity).ToString())
                                            .Replace("<TOTAL_AMOUNT>", voucherMaterialReceipt.Amount.ToString());
                    break;
                case 12:
                    var voucherSaleOrder = t as EDSSaleOrderVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", voucherSaleOrder.CurrencyName)
                                            .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", voucherSaleOrder.Amount.ToString())
                                            .Replace("<VCH/BILL_NO,#25,L>", voucherSaleOrder.Number.Trim())
                                            .Replace("<VCH/BILL_DATE,10,L>", (voucherSaleOrder.Date.ToString() + "\r\n\r\n"))
                                            .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                            .Replace("<QTY_GRAND_TOTAL,#11.2,R>", voucherSaleOrder.Items.Sum(q => q.Quantity).ToString())
                                            .Replace("<TOTAL_AMOUNT>", voucherSaleOrder.Amount.ToString());

                    break;
                case 13:
                    var voucherPurchaseOrder = t as EDSPurchaseOrderVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", voucherPurchaseOrder.CurrencyName)
                                            .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", voucherPurchaseOrder.Amount.ToString())
                                            .Replace("<VCH/BILL_NO,#25,L>", voucherPurchaseOrder.Number.Trim())
                                            .Replace("<VCH/BILL_DATE,10,L>", (voucherPurchaseOrder.Date.ToString() + "\r\n\r\n"))
                                            .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                            .Replace("<QTY_GRAND_TOTAL,#11.2,R>", voucherPurchaseOrder.Items.Sum(q => q.Quantity).ToString())
                                            .Replace("<TOTAL_AMOUNT>", voucherPurchaseOrder.Amount.ToString());
                    break;
                case 9:
                    var voucherSale = t as EDSSaleVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", voucherSale.CurrencyName)
                                            .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", voucherSale.Amount.ToString())
                                            .Replace("<VCH/BILL_NO,#25,L>", voucherSale.Number.Trim())
                                            .Replace("<VCH/BILL_DATE,10,L>", (voucherSale.Date.ToString() + "\r\n\r\n"))
                                            .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                            .Replace("<QTY_GRAND_TOTAL,#11.2,R>", voucherSale.Items.Sum(q => q.Quantity).ToString())
                                            .Replace("<TOTAL_AMOUNT>", voucherSale.Amount.ToString());
                    break;
                case 3:
                    var voucherSaleReturn = t as EDSSaleReturnVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", voucherSaleReturn.CurrencyName)
                                            .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", voucherSaleReturn.Amount.ToString())
                                            .Replace("<VCH/BILL_NO,#25,L>", voucherSaleReturn.Number.Trim())
                                            .Replace("<VCH/BILL_DATE,10,L>", (voucherSaleReturn.Date.ToString() + "\r\n\r\n"))
                                            .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                            .Replace("<QTY_GRAND_TOTAL,#11.2,R>", voucherSaleReturn.Items.Sum(q => q.Quantity).ToString())
                                            .Replace("<TOTAL_AMOUNT>", voucherSaleReturn.Amount.ToString());
                    break;
                case 5:
                    var voucherStockTransfer = t as EDSStockTransferVoucher;
                    message = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", voucherStockTransfer.CurrencyName)
                                            .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", voucherStockTransfer.Amount.ToString())
                                            .Replace("<VCH/BILL_NO,#25,L>", voucherStockTransfer.Number.Trim())
                                            .Replace("<VCH/BILL_DATE,10,L>", (voucherStockTransfer.Date.ToString() + "\r\n\r\n"))
                                            .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                                            .Replace("<QTY_GRAND_TOTAL,#11.2,R>", voucherStockTransfer.Items.Sum(q => q.Quantity).ToString())
                                            .Replace("<TOTAL_AMOUNT>", voucherStockTransfer.Amount.ToString());
                    break;
            }

            // message is still empty here when no case matched.
            return message;
        }

        /// <summary>
        /// Returns the ScriptLine template stored for a report ID and format name. When several
        /// rows match, the last one read wins. When no row matches, the result is an empty string.
        /// </summary>
        private string GetFormatValue(long repID, string formatName)
        {
            OleDbCommand cmd = null;
            string result = string.Empty;

            try
            {
                // The connection string is reset to the database from GetDatabase before the
                // command is built, so this lookup and later commands on the instance use that
                // database.
                SetConnectionString(GetDatabase());
                cmd = CreateCommand(QueryHelperForAccess.GetFormatValue());
                AddInParameter(cmd, "@repID", OleDbType.Integer, repID);
                AddInParameter(cmd, "@name", OleDbType.VarChar, formatName);

                using (OleDbDataReader reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // Each row overwrites result, so only the final row's ScriptLine is
                        // returned.
                        result = GetValue<string>(reader, "ScriptLine");
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }

            return result;
        }

        /// <summary>
        /// Performs a GET on the given URL (the HttpWebRequest default method) using the process's
        /// default credentials, and returns the response body decoded as UTF-8.
        /// </summary>
        private string GetSmsResponse(string sURL)
        {
            string strResponse = string.Empty;

            HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(sURL);
            objRequest.Credentials = CredentialCache.DefaultCredentials;

            // GetResponse throws WebException for error status codes or network failures. In that
            // case nothing is read, and the exception goes to the caller.
            HttpWebResponse objResponse = (HttpWebResponse)objRequest.GetResponse();
            Stream receiveStream = objResponse.GetResponseStream();
            StreamReader objReader = new StreamReader(receiveStream, System.Text.Encoding.UTF8);

            // The whole body is read before the response is closed. Closing it first would end the
            // stream.
            strResponse = objReader.ReadToEnd();
            objResponse.Close();
            objReader.Close();

            return strResponse;
        }

        /// <summary>
        /// Builds the gateway URL by swapping each configured placeholder for its value. The values
        /// are URL-encoded before they go in. Every Parameter*
        /// name must be non-empty, because Replace throws on an empty or null search string.
        /// </summary>
        private string SendSms(EDSSMSConfiguration configuration)
        {
            string url = configuration.API;
            // Message is not null-coalesced as the other values are, so it must be set before the
            // call; Uri.EscapeDataString throws on null. For example, with API "u=#U#&m=#M#",
            // UserName "demo" and Message "Hi there", the URL becomes "u=demo&m=Hi%20there".
            url = url.Replace(configuration.ParameterSID, Uri.EscapeDataString(configuration.SID ?? string.Empty))
                     .Replace(configuration.ParameterUsername, Uri.EscapeDataString(configuration.UserName ?? string.Empty))
                     .Replace(configuration.ParameterPassword, Uri.EscapeDataString(configuration.Password ?? string.Empty))
                     .Replace(configuration.ParameterReceipient, Uri.EscapeDataString(configuration.Receipient ?? string.Empty))
                     .Replace(configuration.ParameterMessage, Uri.EscapeDataString(configuration.Message));

            // The gateway's response body is returned as-is and is not checked for success here.
            return GetSmsResponse(url);
        }

        /// <summary>
        /// Sends one plain-text email to the party's Email address through SMTP with SSL. It signs
        /// in with the configured From address and password. Any failure, including an invalid
        /// address or an SMTP error, is thrown back to the caller.
        /// </summary>
        private void SendEmail(EDSVoucher voucherToSync, EDSEmailConfiguration emailConfiguration, EDSMasterLite partyMaster, string message)
        {
            try
            {
                MailMessage mail = new MailMessage();
                // MailAddressCollection.Add throws FormatException for a malformed address. The
                // caller only checks that the address is not empty.
                mail.To.Add(partyMaster.Email);
                // UserName is used as the display name for the From address. The same From address
                // is also the SMTP login.
                mail.From = new MailAddress(emailConfiguration.From, emailConfiguration.UserName);
                // The subject is the voucher type name and the trimmed number joined by a hyphen,
                // such as "Sale-S/001". A null name or number becomes empty, giving for example
                // "-S/001".
                mail.Subject = string.Format("{0}-{1}", voucherToSync.TypeName ?? string.Empty, (voucherToSync.Number != null ? voucherToSync.Number.Trim() : string.Empty));
                mail.Body = message;
                // PortNo is cast to int. The default host applies only when SmtpServer is null,
                // not when it is empty. SSL is always turned on.
                SmtpClient smtp = new SmtpClient
                {
                    Credentials = new NetworkCredential(emailConfiguration.From, emailConfiguration.Password),
                    Port = (int)emailConfiguration.PortNo,
                    Host = emailConfiguration.SmtpServer ?? "smtp.gmail.com",
                    EnableSsl = true
                };
                // Send blocks until the server accepts or rejects the message.
                smtp.Send(mail);
            }
            catch (SmtpFailedRecipientException ex)
            {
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
        /// Sends the notifications for one voucher. It loads the party and the settings for the
        /// voucher's series, fetches the email and SMS templates that are enabled, then for
        /// supported voucher types sends the email first and the SMS second. If SendEmail throws,
        /// the SMS for that voucher is not sent. The SMS gateway response is ignored.
        /// </summary>
        private void SendSmsOrEmail<T>(EDSNotificationConfiguration notificationConfiguration, long PartyCode, long SeriesCode, string username, T t, int voucherType)
        {
            // Both lookups run before any check, so they happen even when neither channel is
            // enabled for the series.
            EDSMasterLite party = GetPartyConfiguration(PartyCode);
            EDSVoucherConfiguration voucherConfiguration = GetVoucherConfiguration(SeriesCode);

            EDSEmailConfiguration userEmailConfiguration = null;

            string messageEmailValue = string.Empty;

            // Email goes out only when the series allows it and an email format name is set.
            // Otherwise userEmailConfiguration stays null and the email branch below is skipped.
            if (voucherConfiguration.IsSendEmail)
            {
                if (!string.IsNullOrWhiteSpace(notificationConfiguration.EmailFormatName))
                {
                    userEmailConfiguration = GetEmailConfigurationForUser();
                    messageEmailValue = GetFormatValue(notificationConfiguration.RepID, notificationConfiguration.EmailFormatName);
                }
            }

            EDSSMSConfiguration smsConfiguration = null;
            string messageSmsValue = string.Empty;

            // The SMS format name is used twice: to pick the gateway settings and to load the
            // message template.
            if (voucherConfiguration.IsSendSms)
            {
                if (!string.IsNullOrWhiteSpace(notificationConfiguration.SmsFormatName))
                {
                    smsConfiguration = GetSmsConfiguration(notificationConfiguration.SmsFormatName);
                    messageSmsValue = GetFormatValue(notificationConfiguration.RepID, notificationConfiguration.SmsFormatName);
                }
            }

            // Only types 14, 19, 11, 4, 12, 13 and 5 send anything. Types 6 to 10, and any value
            // without a case, end without sending, even though PrepareMessage can fill a template
            // for type 9.
            switch (voucherType)
            {
                case 14:
                    var voucherReceipt = t as EDSReceiptVoucher;
                    if (userEmailConfiguration != null && !string.IsNullOrEmpty(messageEmailValue))
                    {
                        string messageEmail = PrepareMessage(messageEmailValue, voucherReceipt, voucherType);
                        // The email body is the header, a blank line, the filled message, a blank
                        // line and the footer. For example, "Dear Sir", "Rs 1500 received" and
                        // "Thanks" become "Dear Sir", blank, "Rs 1500 received", blank, "Thanks",
                        // each separated by Environment.NewLine.
                        messageEmail = string.Format("{0}{1}{1}{2}{1}{1}{3}", userEmailConfiguration.EmailHeader, Environment.NewLine, messageEmail, userEmailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(party.Email))
                            SendEmail(voucherReceipt, userEmailConfiguration, party, messageEmail);
                    }
                    if (smsConfiguration != null && !string.IsNullOrEmpty(messageSmsValue))
                    {
                        // The message and recipient are written onto the fetched SMS settings
                        // object, which SendSms then reads. Both must be set before the call.
                        smsConfiguration.Message = PrepareMessage(messageSmsValue, voucherReceipt, voucherType);
                        smsConfiguration.Receipient = party.Mobile;
                        // A party without a mobile number gets no SMS. The filled message is still
                        // kept on the settings object.
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;
                // Each case below repeats the same email-then-SMS steps for its own voucher class.
                case 19:
                    var voucherPayment = t as EDSPaymentVoucher;
                    if (userEmailConfiguration != null && !string.IsNullOrEmpty(messageEmailValue))
                    {
                        string messageEmail = PrepareMessage(messageEmailValue, voucherPayment, voucherType);
                        messageEmail = string.Format("{0}{1}{1}{2}{1}{1}{3}", userEmailConfiguration.EmailHeader, Environment.NewLine, messageEmail, userEmailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(party.Email))
                            SendEmail(voucherPayment, userEmailConfiguration, party, messageEmail);
                    }

                    if (smsConfiguration != null && !string.IsNullOrEmpty(messageSmsValue))
                    {
                        smsConfiguration.Message = PrepareMessage(messageSmsValue, voucherPayment, voucherType);
                        smsConfiguration.Receipient = party.Mobile;
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;
                case 11:
                    var voucherMaterialIssue = t as EDSMaterialIssueVoucher;

                    if (userEmailConfiguration != null && !string.IsNullOrEmpty(messageEmailValue))
                    {
                        string messageEmail = PrepareMessage(messageEmailValue, voucherMaterialIssue, voucherType);
                        messageEmail = string.Format("{0}{1}{1}{2}{1}{1}{3}", userEmailConfiguration.EmailHeader, Environment.NewLine, messageEmail, userEmailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(party.Email))
                            SendEmail(voucherMaterialIssue, userEmailConfiguration, party, messageEmail);
                    }

                    if (smsConfiguration != null && !string.IsNullOrEmpty(messageSmsValue))
                    {
                        smsConfiguration.Message = PrepareMessage(messageSmsValue, voucherMaterialIssue, voucherType);
                        smsConfiguration.Receipient = party.Mobile;
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;
                case 4:
                    var voucherMaterialReceipt = t as EDSMaterialReceiptVoucher;
                    if (userEmailConfiguration != null && !string.IsNullOrEmpty(messageEmailValue))
                    {
                        string messageEmail = PrepareMessage(messageEmailValue, voucherMaterialReceipt, voucherType);
                        messageEmail = string.Format("{0}{1}{1}{2}{1}{1}{3}", userEmailConfiguration.EmailHeader, Environment.NewLine, messageEmail, userEmailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(party.Email))
                            SendEmail(voucherMaterialReceipt, userEmailConfiguration, party, messageEmail);
                    }

                    if (smsConfiguration != null && !string.IsNullOrEmpty(messageSmsValue))
                    {
                        smsConfiguration.Message = PrepareMessage(messageSmsValue, voucherMaterialReceipt, voucherType);
                        smsConfiguration.Receipient = party.Mobile;
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;
                case 12:
                    var voucherSaleOrder = t as EDSSaleOrderVoucher;

                    if (userEmailConfiguration != null && !string.IsNullOrEmpty(messageEmailValue))
                    {
                        string messageEmail = PrepareMessage(messageEmailValue, voucherSaleOrder, voucherType);
                        messageEmail = string.Format("{0}{1}{1}{2}{1}{1}{3}", userEmailConfiguration.EmailHeader, Environment.NewLine, messageEmail, userEmailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(party.Email))
                            SendEmail(voucherSaleOrder, userEmailConfiguration, party, messageEmail);
                    }

                    if (smsConfiguration != null && !string.IsNullOrEmpty(messageSmsValue))
                    {
                        smsConfiguration.Message = PrepareMessage(messageSmsValue, voucherSaleOrder, voucherType);
                        smsConfiguration.Receipient = party.Mobile;
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;
                case 13:
                    var voucherPurchaseOrder = t as EDSPurchaseOrderVoucher;

                    if (userEmailConfiguration != null && !string.IsNullOrEmpty(messageEmailValue))
                    {
                        string messageEmail = PrepareMessage(messageEmailValue, voucherPurchaseOrder, voucherType);
                        messageEmail = string.Format("{0}{1}{1}{2}{1}{1}{3}", userEmailConfiguration.EmailHeader, Environment.NewLine, messageEmail, userEmailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(party.Email))
                            SendEmail(voucherPurchaseOrder, userEmailConfiguration, party, messageEmail);
                    }

                    if (smsConfiguration != null && !string.IsNullOrEmpty(messageSmsValue))
                    {
                        smsConfiguration.Message = PrepareMessage(messageSmsValue, voucherPurchaseOrder, voucherType);
                        smsConfiguration.Receipient = party.Mobile;
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;
                case 5:
                    var voucherStockTransfer = t as EDSStockTransferVoucher;

                    if (userEmailConfiguration != null && !string.IsNullOrEmpty(messageEmailValue))
                    {
                        string messageEmail = PrepareMessage(messageEmailValue, voucherStockTransfer, voucherType);
                        messageEmail = string.Format("{0}{1}{1}{2}{1}{1}{3}", userEmailConfiguration.EmailHeader, Environment.NewLine, messageEmail, userEmailConfiguration.EmailFooter);
                        if (!string.IsNullOrEmpty(party.Email))
                            SendEmail(voucherStockTransfer, userEmailConfiguration, party, messageEmail);
                    }

                    if (smsConfiguration != null && !string.IsNullOrEmpty(messageSmsValue))
                    {
                        smsConfiguration.Message = PrepareMessage(messageSmsValue, voucherStockTransfer, voucherType);
                        smsConfiguration.Receipient = party.Mobile;
                        if (!string.IsNullOrEmpty(smsConfiguration.Receipient))
                            SendSms(smsConfiguration);
                    }
                    break;
                // These types match a case but do nothing, so no template is filled and nothing is
                // sent.
                case 6:
                    break;
                case 7:
                    break;
                case 8:
                    break;
                case 9:
                    break;
                case 10:
                    break;
            }
        }
        /// <summary>
        /// Returns true when the daily-summary query for this item, godown and date returns at
        /// least one row, running inside the caller's transaction. Only the presence of rows
        /// matters; their contents are not read.
        /// </summary>
        private bool CheckInventoryEnteryExistInDailySum(long itemCode, long godownCode, DateTime date, OleDbTransaction trans)
        {
            OleDbCommand cmd = null;
            bool result = false;
            cmd = CreateCommand(QueryHelperForAccess.CheckInventoryEnteryExistInDailySum(), trans);
            AddInParameter(cmd, "@itemCode", OleDbType.Integer, itemCode);
            AddInParameter(cmd, "@godownCode", OleDbType.Integer, godownCode);
            AddInParameter(cmd, "@date", OleDbType.Date, date);

            using (OleDbDataReader reader = ExecuteReader(cmd))
            {
                // HasRows is checked without calling Read, so no row data is used.
                result = reader.HasRows;
            }
            return result;
        }

        /// <summary>
        /// Returns true when the daily-summary query for this master code and date returns any row,
        /// inside the caller's transaction.
        /// </summary>
        private bool CheckAccountingEnteryExistInDailySum(long code, DateTime date, OleDbTransaction trans)
        {
            OleDbCommand cmd = null;
            bool result = false;
            cmd = CreateCommand(QueryHelperForAccess.CheckAccountingEnteryExistInDailySum(), trans);
            // The code is bound to the parameter named @masterCode1. OleDb binds parameters by
            // position, so the order of the AddInParameter calls must match the placeholders in
            // the query.
            AddInParameter(cmd, "@masterCode1", OleDbType.Integer, code);
            AddInParameter(cmd, "@date", OleDbType.Date, date);

            using (OleDbDataReader reader = ExecuteReader(cmd))
            {
                result = reader.HasRows;
            }
            return result;
        }
    }
}
