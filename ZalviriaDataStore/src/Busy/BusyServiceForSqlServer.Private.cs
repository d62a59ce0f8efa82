/*
 * Private helpers for a SQL Server-backed service. They read item, account and master details,
 * work out an account's closing balance across the financial-year boundary, list godowns, walk a
 * group hierarchy, check daily-summary rows inside a caller's transaction, and send voucher
 * notifications by email and SMS. Most database helpers follow one pattern: CreateCommand with a
 * QueryHelperForSqlServer query, add typed parameters, read through ExecuteReader or
 * ExecuteScalar, and call DropCommand in finally. Several methods call SetConnectionString first
 * and switch between GetDatabase() and the per-year GetDatabase(GetFinancialYear()), so later
 * calls inherit whichever database was set last. For notifications, SendSmsOrEmail loads
 * configuration, GetFormatValue fetches templates, PrepareMessage fills placeholders, and
 * SendEmail and SendSms deliver the result.
 */
using Zalviria.Data.Store.Enumerations;
using Zalviria.Data.SqlServer;
using Zalviria.Data.Store.Entities;
using Zalviria.Data.Tally;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Zalviria.Data.Store.Busy
{
    partial class BusyServiceForSqlServer : SqlServerBase
    {
        /// <summary>
        /// Loads a few configuration columns for one item into a new EDSMasterFull.
        /// </summary>
        private EDSMasterFull GetItemConfiguration(long itemCode)
        {
            SqlCommand cmd = null;
            EDSMasterFull config = null;
            try
            {
                cmd = CreateCommand(QueryHelperForSqlServer.GetItemConfiguration());
                AddInParameter(cmd, "@itemCode", SqlDbType.Int, itemCode);
                // The object is created before reading, so when no row matches the caller gets an
                // object with default field values rather than null.
                config = new EDSMasterFull();
                using (var reader = ExecuteReader(cmd))
                {
                    // Each row overwrites the same fields, so if the query returns several rows
                    // the last row's values are kept.
                    while (reader.Read())
                    {
                        config.CM1 = GetValue<int>(reader, "CM1");
                        config.CM2 = GetValue<int>(reader, "CM2");
                        config.CM8 = GetValue<int>(reader, "CM8");
                        config.HsnCode = GetValue<string>(reader, "HSNCode");
                        config.SeNo = GetValue<string>(reader, "SENO");
                        config.I9 = GetValue<short>(reader, "I9");
                    }
                }
            }
            finally
            {
                // Runs whether the query succeeds or throws; cmd is still null here if
                // CreateCommand itself failed.
                DropCommand(cmd, true);
            }
            return config;
        }

        /// <summary>
        /// The closing balance is the opening balance (closing as of the day before the current
        /// financial year starts) plus the sum of the Amount rows from the BalanceOnly query. For
        /// example, an opening balance of 500 with rows of 200 and -50 gives 650.
        /// </summary>
        private double GetAccountClosingBalance(long accCode)
        {
            SqlCommand cmd = null;
            double Balance = 0.00;
            double OpeningBalance = 0.00;
            double result = 0.00;
            try
            {
                var startDate = GetFinancialYearStartDate(GetFinancialYear());
                // Points the connection at the current year's database before the opening-balance
                // lookup and the query run. Callers inherit this setting afterwards.
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // Subtracting one day gives the last day of the previous year, whose closing
                // balance serves as this year's opening balance.
                OpeningBalance = GetAccountClosingBalanceMain(accCode, startDate.AddDays(-1));
                // The account code is passed into the query builder rather than added as a command
                // parameter.
                cmd = CreateCommand(QueryHelperForSqlServer.BalanceOnly(accCode));
                using (var reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // Signs come from the Amount values the query returns. With zero rows,
                        // Balance stays 0 and the result equals the opening balance.
                        Balance = Balance + GetValue<double>(reader, "Amount");
                    }
                    result = OpeningBalance + Balance;
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return result;
        }

        /// <summary>
        /// Asks the database whether the master identified by type and code is deactivated. The
        /// scalar is converted by ExecuteScalar&lt;bool&gt;, and the byte type is bound as
        /// SmallInt.
        /// </summary>
        private bool IsMasterDeActivated(byte type, long code)
        {
            SqlCommand cmd = null;
            bool result;
            try
            {
                cmd = CreateCommand(QueryHelperForSqlServer.IsMasterDeActivated());
                AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                AddInParameter(cmd, "@code", SqlDbType.Int, code);
                // result is assigned only here. If the query throws, the exception propagates
                // after finally, so an unassigned value is never returned.
                result = ExecuteScalar<bool>(cmd);
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return result;
        }

        /// <summary>
        /// Reads the print name of one master as a single scalar.
        /// </summary>
        private string GetMasterPrintName(byte type, long code)
        {
            SqlCommand cmd = null;
            string result = string.Empty;
            try
            {
                cmd = CreateCommand(QueryHelperForSqlServer.GetMasterPrintName());
                AddInParameter(cmd, "@type", SqlDbType.SmallInt, type);
                AddInParameter(cmd, "@code", SqlDbType.Int, code);
                // The empty initial value is always replaced before return, because a failing
                // query propagates its exception instead of returning.
                result = ExecuteScalar<string>(cmd);
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return result;
        }

        /// <summary>
        /// Builds notification text from a template by literal, case-sensitive replacement of
        /// placeholder tokens with voucher fields. t must be of the type that matches voucherType:
        /// otherwise `as` yields null and the first member access throws NullReferenceException.
        /// Types with no case body return an empty string.
        /// </summary>
        private string PrepareMessage<T>(string smsFormatValue, T t, int voucherType)
        {
            string result;

            result = string.Empty;

            switch (voucherType)
            {
                case (int)VoucherType.Receipt:
                    var receipt = t as EDSReceiptVoucher;
                    // Receipt and Payment fill six tokens, and the amount goes into both the
                    // grand-total and total tokens. The width and alignment hints inside the token
                    // text are not applied; values use default ToString formatting. For example,
                    // "Paid <TRAN_CUR_SYMBOL,#4,L>" with CurrencyName "USD" becomes "Paid USD".
                    result = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", receipt.CurrencyName)
                        .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", receipt.Amount.ToString())
                        .Replace("<VCH/BILL_NO,#25,L>", receipt.Number.Trim())
                        .Replace("<VCH/BILL_DATE,10,L>", receipt.Date.ToString() + "\r\n\r\n")
                        .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                        .Replace("<TOTAL_AMOUNT,#11.2,R>", receipt.Amount.ToString());
                    break;
                case (int)VoucherType.Payment:
                    var payment = t as EDSPaymentVoucher;
                    result = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", payment.CurrencyName)
                        .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", payment.Amount.ToString())
                        .Replace("<VCH/BILL_NO,#25,L>", payment.Number.Trim())
                        .Replace("<VCH/BILL_DATE,10,L>", payment.Date.ToString() + "\r\n\r\n")
                        .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                        .Replace("<TOTAL_AMOUNT,#11.2,R>", payment.Amount.ToString());
                    break;
                case (int)VoucherType.MaterialIssue:
                    var materialIssue = t as EDSMaterialIssueVoucher;
                    // Inventory and order vouchers also fill QTY_GRAND_TOTAL with the sum of item
                    // quantities; an empty Items list gives 0. Their total token is the bare
                    // "<TOTAL_AMOUNT>" form, unlike the receipt and payment templates.
                    result = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", materialIssue.CurrencyName)
                        .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", materialIssue.Amount.ToString())
                        .Replace("<VCH/BILL_NO,#25,L>", materialIssue.Number.Trim())
                        .Replace("<VCH/BILL_DATE,10,L>", materialIssue.Date.ToString() + "\r\n\r\n")
                        .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                        .Replace("<QTY_GRAND_TOTAL,#11.2,R>", materialIssue.Items.Sum(q => q.Quantity).ToString())
                        .Replace("<TOTAL_AMOUNT>", materialIssue.Amount.ToString());
                    break;
                case (int)VoucherType.MaterialReceipt:
                    var materialReceipt = t as EDSMaterialReceiptVoucher;
                    result = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", materialReceipt.CurrencyName)
                        .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", materialReceipt.Amount.ToString())
                        .Replace("<VCH/BILL_NO,#25,L>", materialReceipt.Number.Trim())
                        .Replace("<VCH/BILL_DATE,10,L>", materialReceipt.Date.ToString() + "\r\n\r\n")
                        .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                        .Replace("<QTY_GRAND_TOTAL,#11.2,R>", materialReceipt.Items.Sum(q => q.Quantity).ToString())
                        .Replace("<TOTAL_AMOUNT>", materialReceipt.Amount.ToString());
                    break;
                case (int)VoucherType.SaleOrder:
                    var saleOrder = t as EDSSaleOrderVoucher;
                    result = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", saleOrder.CurrencyName)
                        .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", saleOrder.Amount.ToString())
                        .Replace("<VCH/BILL_NO,#25,L>", saleOrder.Number.Trim())
                        .Replace("<VCH/BILL_DATE,10,L>", saleOrder.Date.ToString() + "\r\n\r\n")
                        .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                        .Replace("<QTY_GRAND_TOTAL,#11.2,R>", saleOrder.Items.Sum(q => q.Quantity).ToString())
                        .Replace("<TOTAL_AMOUNT>", saleOrder.Amount.ToString());
                    break;
                case (int)VoucherType.PurchaseOrder:
                    var purchaseOrder = t as EDSPurchaseOrderVoucher;
                    result = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", purchaseOrder.CurrencyName)
                        .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", purchaseOrder.Amount.ToString())
                        .Replace("<VCH/BILL_NO,#25,L>", purchaseOrder.Number.Trim())
                        .Replace("<VCH/BILL_DATE,10,L>", purchaseOrder.Date.ToString() + "\r\n\r\n")
                        .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                        .Replace("<QTY_GRAND_TOTAL,#11.2,R>", purchaseOrder.Items.Sum(q => q.Quantity).ToString())
                        .Replace("<TOTAL_AMOUNT>", purchaseOrder.Amount.ToString());
                    break;
                case (int)VoucherType.StockTransfer:
                    var stockTransfer = t as EDSStockTransferVoucher;
                    result = smsFormatValue.Replace("<TRAN_CUR_SYMBOL,#4,L>", stockTransfer.CurrencyName)
                        .Replace("<AMOUNT_GRAND_TOTAL,#11.2,R>", stockTransfer.Amount.ToString())
                        .Replace("<VCH/BILL_NO,#25,L>", stockTransfer.Number.Trim())
                        .Replace("<VCH/BILL_DATE,10,L>", stockTransfer.Date.ToString() + "\r\n\r\n")
                        .Replace("<COMPANY_SHORT_NAME,#10,L>", Company.Name)
                        .Replace("<QTY_GRAND_TOTAL,#11.2,R>", stockTransfer.Items.Sum(q => q.Quantity).ToString())
                        .Replace("<TOTAL_AMOUNT>", stockTransfer.Amount.ToString());
                    break;
                // These types and any unlisted value leave the result as an empty string.
                case (int)VoucherType.Contra:
                    break;
                case (int)VoucherType.Sales:
                    break;
                case (int)VoucherType.Purchase:
                    break;
                case (int)VoucherType.Journal:
                    break;
                case (int)VoucherType.DayBook:
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Fetches a template text by report ID and format name from the base database, not the
        /// per-year one. The last ScriptLine read wins, and no rows gives an empty string.
        /// </summary>
        private string GetFormatValue(long repID, string formatName)
        {
            SqlCommand cmd = null;
            string result = string.Empty;
            try
            {
                // Switches the shared connection string to the base database. Any later per-year
                // query must set it back, as ListGodowns does.
                SetConnectionString(GetDatabase());
                cmd = CreateCommand(QueryHelperForSqlServer.GetSmsFormatValue());
                AddInParameter(cmd, "@repID", SqlDbType.Int, repID);
                AddInParameter(cmd, "@name", SqlDbType.VarChar, formatName);
                using (var reader = ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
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
        /// Makes a synchronous HTTP request to the prepared gateway URL and returns the response
        /// body decoded as UTF-8.
        /// </summary>
        private string GetSmsResponse(string sURL)
        {
            string responseFromServer = string.Empty;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sURL);
            // Sends the process's default credentials if the server challenges for authentication.
            request.Credentials = CredentialCache.DefaultCredentials;
            // GetResponse throws WebException when the server answers with an error status, so the
            // body below is read only for successful responses.
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            System.IO.Stream dataStream = response.GetResponseStream();
            System.IO.StreamReader reader = new System.IO.StreamReader(dataStream, Encoding.UTF8);
            responseFromServer = reader.ReadToEnd();
            response.Close();
            reader.Close();
            return responseFromServer;
        }

        /// <summary>
        /// Builds the gateway URL by replacing each configured placeholder name in the API template
        /// with its value. Values are URL-escaped before they go in. A null placeholder name throws
        /// ArgumentNullException and an empty one throws ArgumentException. A null value simply
        /// removes its placeholder.
        /// </summary>
        private string SendSms(EDSSMSConfiguration configuration)
        {
            try
            {
                // The API template holds the configured parameter names, which are replaced in the
                // order below.
                string url = configuration.API;

                // Each Replace scans the whole string, including values already inserted. Escaping
                // turns a space into %20, so "Hello world" goes into the URL as "Hello%20world".
                url = url.Replace(configuration.ParameterSID, Uri.EscapeDataString(configuration.SID ?? string.Empty))
                    .Replace(configuration.ParameterUsername, Uri.EscapeDataString(configuration.UserName ?? string.Empty))
                    .Replace(configuration.ParameterPassword, Uri.EscapeDataString(configuration.Password ?? string.Empty))
                    .Replace(configuration.ParameterReceipient, Uri.EscapeDataString(configuration.Receipient ?? string.Empty))
                    .Replace(configuration.ParameterMessage, Uri.EscapeDataString(configuration.Message ?? string.Empty));

                // The gateway's response body is passed back to the caller.
                return GetSmsResponse(url);
            }
            catch (WebException webException)
            {
                // WebException is caught and rethrown as is, so it reaches the caller unchanged.
                throw webException;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends one email to the party's address, using the voucher type and number as the
        /// subject. The sender's address doubles as the SMTP login. partyMaster.Email must be a
        /// valid address: MailAddressCollection.Add throws otherwise, and the caller checks only
        /// that it is non-empty.
        /// </summary>
        private void SendEmail(EDSVoucher voucherToSync, EDSEmailConfiguration emailConfiguration, EDSMasterLite partyMaster, string message)
        {
            try
            {
                MailMessage mailMessage = new MailMessage();
                mailMessage.To.Add(partyMaster.Email);
                // The From address uses UserName as its display name. An invalid From address
                // throws FormatException before anything is sent.
                mailMessage.From = new MailAddress(emailConfiguration.From, emailConfiguration.UserName);
                // The subject is "TypeName-Number" with the number trimmed; for example, TypeName
                // "Receipt" and Number " R12 " give "Receipt-R12". Null parts become empty.
                mailMessage.Subject = string.Format("{0}-{1}", voucherToSync.TypeName ?? string.Empty, voucherToSync.Number != null ? voucherToSync.Number.Trim() : string.Empty);
                mailMessage.Body = message;
                // The parameterless constructor picks up any mailSettings from application
                // configuration, and the properties set below override them.
                SmtpClient smtpClient = new SmtpClient();
                smtpClient.Credentials = new NetworkCredential(emailConfiguration.From, emailConfiguration.Password);
                smtpClient.Port = (int)emailConfiguration.PortNo;
                // A fixed host is used when no SMTP server is configured. SSL is then always
                // enabled, whatever the port.
                smtpClient.Host = emailConfiguration.SmtpServer ?? "smtp.gmail.com";
                smtpClient.EnableSsl = true;
                smtpClient.Send(mailMessage);
            }
            catch (SmtpFailedRecipientException smtEx)
            {
                // SmtpFailedRecipientException derives from SmtpException, so it has to be caught
                // before it. All three handlers rethrow the same exception.
                throw smtEx;
            }
            catch (SmtpException smtEx)
            {
                throw smtEx;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends voucher notifications to a party by email, then by SMS. A channel is used only
        /// when four things hold: the series configuration enables it, a format name is set, a
        /// template text is found, and the party has an address or mobile number. If sending the
        /// email throws, the SMS step is not reached.
        /// </summary>
        private void SendSmsOrEmail<T>(EDSNotificationConfiguration notificationConfiguration, long PartyCode, long SeriesCode, string username, T t, int voucherType)
        {
            // Party contact details and series flags are loaded once and shared by both channels.
            var partyMaster = GetPartyConfiguration(PartyCode);
            var voucherConfig = GetVoucherConfiguration(SeriesCode);
            EDSEmailConfiguration emailConfig = null;
            string emailFormatValue = string.Empty;
            // A blank or whitespace format name disables the email channel even when the series
            // allows email.
            if (voucherConfig.IsSendEmail && !string.IsNullOrWhiteSpace(notificationConfiguration.EmailFormatName))
            {
                emailConfig = GetEmailConfigurationForUser();
                // Reading the template switches the shared connection string to the base database.
                emailFormatValue = GetFormatValue(notificationConfiguration.RepID, notificationConfiguration.EmailFormatName);
            }

            EDSSMSConfiguration smsConfig = null;
            string smsFormatValue = string.Empty;
            if (voucherConfig.IsSendSms && !string.IsNullOrWhiteSpace(notificationConfiguration.SmsFormatName))
            {
                // The SMS gateway configuration is looked up by the SMS format name.
                smsConfig = GetSmsConfiguration(notificationConfiguration.SmsFormatName);
                smsFormatValue = GetFormatValue(notificationConfiguration.RepID, notificationConfiguration.SmsFormatName);
            }

            // Every handled case follows the same flow and differs only in the voucher type it
            // casts to.
            switch (voucherType)
            {
                case (int)VoucherType.Receipt:
                    var receiptVoucher = t as EDSReceiptVoucher;
                    if (emailConfig != null && !string.IsNullOrEmpty(emailFormatValue))
                    {
                        var message = PrepareMessage<EDSReceiptVoucher>(emailFormatValue, receiptVoucher, voucherType);
                        // Lays out the email as header, blank line, body, blank line and footer,
                        // using Environment.NewLine. A null header or footer renders as empty.
                        message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfig.EmailHeader, message, Environment.NewLine, emailConfig.EmailFooter);
                        // The message is built before this check, but nothing is sent when the
                        // party has no email address.
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(receiptVoucher, emailConfig, partyMaster, message);
                    }
                    if (smsConfig != null && !string.IsNullOrEmpty(smsFormatValue))
                    {
                        // Message and recipient are written onto the gateway configuration object,
                        // which carries them into SendSms for URL substitution.
                        smsConfig.Message = PrepareMessage<EDSReceiptVoucher>(smsFormatValue, receiptVoucher, voucherType);
                        smsConfig.Receipient = partyMaster.Mobile;
                        // An empty mobile number skips the SMS silently.
                        if (!string.IsNullOrEmpty(smsConfig.Receipient))
                            SendSms(smsConfig);
                    }
                    break;
                case (int)VoucherType.Payment:
                    var paymentVoucher = t as EDSPaymentVoucher;
                    if (emailConfig != null && !string.IsNullOrEmpty(emailFormatValue))
                    {
                        var message = PrepareMessage<EDSPaymentVoucher>(emailFormatValue, paymentVoucher, voucherType);
                        message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfig.EmailHeader, message, Environment.NewLine, emailConfig.EmailFooter);
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(paymentVoucher, emailConfig, partyMaster, message);
                    }
                    if (smsConfig != null && !string.IsNullOrEmpty(smsFormatValue))
                    {
                        smsConfig.Message = PrepareMessage<EDSPaymentVoucher>(smsFormatValue, paymentVoucher, voucherType);
                        smsConfig.Receipient = partyMaster.Mobile;
                        if (!string.IsNullOrEmpty(smsConfig.Receipient))
                            SendSms(smsConfig);
                    }
                    break;
                case (int)VoucherType.MaterialIssue:
                    var materialIssueVoucher = t as EDSMaterialIssueVoucher;
                    if (emailConfig != null && !string.IsNullOrEmpty(emailFormatValue))
                    {
                        var message = PrepareMessage<EDSMaterialIssueVoucher>(emailFormatValue, materialIssueVoucher, voucherType);
                        message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfig.EmailHeader, message, Environment.NewLine, emailConfig.EmailFooter);
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(materialIssueVoucher, emailConfig, partyMaster, message);
                    }
                    if (smsConfig != null && !string.IsNullOrEmpty(smsFormatValue))
                    {
                        smsConfig.Message = PrepareMessage<EDSMaterialIssueVoucher>(smsFormatValue, materialIssueVoucher, voucherType);
                        smsConfig.Receipient = partyMaster.Mobile;
                        if (!string.IsNullOrEmpty(smsConfig.Receipient))
                            SendSms(smsConfig);
                    }
                    break;
                case (int)VoucherType.MaterialReceipt:
                    var materialReceiptVoucher = t as EDSMaterialReceiptVoucher;
                    if (emailConfig != null && !string.IsNullOrEmpty(emailFormatValue))
                    {
                        var message = PrepareMessage<EDSMaterialReceiptVoucher>(emailFormatValue, materialReceiptVoucher, voucherType);
                        message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfig.EmailHeader, message, Environment.NewLine, emailConfig.EmailFooter);
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(materialReceiptVoucher, emailConfig, partyMaster, message);
                    }
                    if (smsConfig != null && !string.IsNullOrEmpty(smsFormatValue))
                    {
                        smsConfig.Message = PrepareMessage<EDSMaterialReceiptVoucher>(smsFormatValue, materialReceiptVoucher, voucherType);
                        smsConfig.Receipient = partyMaster.Mobile;
                        if (!string.IsNullOrEmpty(smsConfig.Receipient))
                            SendSms(smsConfig);
                    }
                    break;
                case (int)VoucherType.SaleOrder:
                    var saleOrderVoucher = t as EDSSaleOrderVoucher;
                    if (emailConfig != null && !string.IsNullOrEmpty(emailFormatValue))
                    {
                        var message = PrepareMessage<EDSSaleOrderVoucher>(emailFormatValue, saleOrderVoucher, voucherType);
                        message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfig.EmailHeader, message, Environment.NewLine, emailConfig.EmailFooter);
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(saleOrderVoucher, emailConfig, partyMaster, message);
                    }
                    if (smsConfig != null && !string.IsNullOrEmpty(smsFormatValue))
                    {
                        smsConfig.Message = PrepareMessage<EDSSaleOrderVoucher>(smsFormatValue, saleOrderVoucher, voucherType);
                        smsConfig.Receipient = partyMaster.Mobile;
                        if (!string.IsNullOrEmpty(smsConfig.Receipient))
                            SendSms(smsConfig);
                    }
                    break;
                case (int)VoucherType.PurchaseOrder:
                    var purchaseOrderVoucher = t as EDSPurchaseOrderVoucher;
                    if (emailConfig != null && !string.IsNullOrEmpty(emailFormatValue))
                    {
                        var message = PrepareMessage<EDSPurchaseOrderVoucher>(emailFormatValue, purchaseOrderVoucher, voucherType);
                        message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfig.EmailHeader, message, Environment.NewLine, emailConfig.EmailFooter);
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(purchaseOrderVoucher, emailConfig, partyMaster, message);
                    }
                    if (smsConfig != null && !string.IsNullOrEmpty(smsFormatValue))
                    {
                        smsConfig.Message = PrepareMessage<EDSPurchaseOrderVoucher>(smsFormatValue, purchaseOrderVoucher, voucherType);
                        smsConfig.Receipient = partyMaster.Mobile;
                        if (!string.IsNullOrEmpty(smsConfig.Receipient))
                            SendSms(smsConfig);
                    }
                    break;
                case (int)VoucherType.StockTransfer:
                    var stockTransferVoucher = t as EDSStockTransferVoucher;
                    if (emailConfig != null && !string.IsNullOrEmpty(emailFormatValue))
                    {
                        var message = PrepareMessage<EDSStockTransferVoucher>(emailFormatValue, stockTransferVoucher, voucherType);
                        message = string.Format("{0}{2}{2}{1}{2}{2}{3}", emailConfig.EmailHeader, message, Environment.NewLine, emailConfig.EmailFooter);
                        if (!string.IsNullOrEmpty(partyMaster.Email))
                            SendEmail(stockTransferVoucher, emailConfig, partyMaster, message);
                    }
                    if (smsConfig != null && !string.IsNullOrEmpty(smsFormatValue))
                    {
                        smsConfig.Message = PrepareMessage<EDSStockTransferVoucher>(smsFormatValue, stockTransferVoucher, voucherType);
                        smsConfig.Receipient = partyMaster.Mobile;
                        if (!string.IsNullOrEmpty(smsConfig.Receipient))
                            SendSms(smsConfig);
                    }
                    break;
                // These types and any unlisted value send nothing, even when both channels are
                // configured.
                case (int)VoucherType.Contra:
                    break;
                case (int)VoucherType.Sales:
                    break;
                case (int)VoucherType.Purchase:
                    break;
                case (int)VoucherType.Journal:
                    break;
                case (int)VoucherType.DayBook:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reports whether a daily-summary inventory row exists for the item, godown and day. The
        /// command runs inside the caller's transaction, so it also sees rows that transaction has
        /// not yet committed.
        /// </summary>
        private bool CheckInventoryEnteryExistInDailySum(long itemCode, long godownCode, DateTime date, SqlTransaction trans)
        {
            SqlCommand cmd = null;
            bool result = false;

            cmd = CreateCommand(QueryHelperForSqlServer.CheckInventoryEnteryExistInDailySum(), trans);
            AddInParameter(cmd, "@itemCode", SqlDbType.Int, itemCode);
            AddInParameter(cmd, "@godownCode", SqlDbType.Int, godownCode);
            // Bound as Date, so only the calendar day of the given DateTime takes part in the
            // match.
            AddInParameter(cmd, "@date", SqlDbType.Date, date);
            using (var reader = ExecuteReader(cmd))
            {
                // HasRows is true for one or more matching rows; the row contents are not read.
                result = reader.HasRows;
            }

            return result;
        }

        /// <summary>
        /// Same existence check as the inventory version, keyed on one account master code and day,
        /// within the caller's transaction.
        /// </summary>
        private bool CheckAccountingEnteryExistInDailySum(long code, DateTime date, SqlTransaction trans)
        {
            SqlCommand cmd = null;
            bool result = false;

            cmd = CreateCommand(QueryHelperForSqlServer.CheckAccountingEnteryExistInDailySum(), trans);
            AddInParameter(cmd, "@masterCode1", SqlDbType.Int, code);
            AddInParameter(cmd, "@date", SqlDbType.Date, date);
            using (var reader = ExecuteReader(cmd))
            {
                result = reader.HasRows;
            }

            return result;
        }

        /// <summary>
        /// Walks up the group hierarchy from code, collecting each parent code into the field
        /// tempParentCodes, ordered from the immediate parent to the root, with code itself left
        /// out. For example, if 105 has parent 40, 40 has parent 7, and 7 has parent 0, the result
        /// is [40, 7]. Callers must pass count 0 so that the list is reset; otherwise new codes are
        /// appended to the previous contents.
        /// </summary>
        private List<long> GetParentGrouplist(long code, int count, SqlTransaction trans)
        {
            List<long> result = null;

            SqlCommand cmd = CreateCommand(QueryHelperForSqlServer.GetRootParentGroup(), trans);
            AddInParameter(cmd, "@code", SqlDbType.Int, code);
            // Only the first level resets the list. Recursive calls pass a count above zero, so
            // they append to the same list.
            if (count == 0)
            {
                tempParentCodes = new List<long>();
            }

            long parentMasterCode = 0;
            using (var reader = ExecuteReader(cmd))
            {
                while (reader.Read())
                {
                    // If several rows come back, the last Parent read wins. count is raised per
                    // row so that deeper calls skip the reset; if no row is found,
                    // parentMasterCode stays 0 and the walk ends.
                    parentMasterCode = GetValue<int>(reader, "Parent");
                    count = count + 1;
                }

                if (parentMasterCode != 0)
                {
                    tempParentCodes.Add(parentMasterCode);
                    // The reader is closed before recursing because the connection has to run the
                    // next command while this method is still on the stack.
                    reader.Close();
                    reader.Dispose();
                    // The walk ends only when a level yields a parent of 0.
                    GetParentGrouplist(parentMasterCode, count, trans);
                }
                else
                {
                    result = tempParentCodes;
                }
            }
            // Every level returns the same list object, so the top-level caller receives it after
            // all deeper levels have appended to it.
            return tempParentCodes;
        }

        /// <summary>
        /// Lists the godowns under the user's master-series group from the current year's database,
        /// mapping each row into an EDSMasterFull. A query that finds nothing gives an empty list,
        /// not null.
        /// </summary>
        private IList<EDSMasterFull> ListGodowns(string username)
        {
            SqlCommand cmd = null;
            IList<EDSMasterFull> list = null;
            try
            {
                // The user's series group code is read from the base database first, and the
                // connection is then switched to the year database for the godown query. Reversing
                // these two steps would run one of the queries against the wrong database.
                SetConnectionString(GetDatabase());
                var parentGroupCode = GetMasterSeriesGroupCode(username);
                SetConnectionString(GetDatabase(GetFinancialYear()));
                // The query text is built from the company version and the group code, which are
                // passed to the builder rather than bound as parameters.
                cmd = CreateCommand(QueryHelperForSqlServer.ListGodowns(Company.Version, parentGroupCode));
                using (var reader = ExecuteReader(cmd))
                {
                    list = new List<EDSMasterFull>();
                    while (reader.Read())
                    {
                        var entity = new EDSMasterFull();
                        entity.Code = GetValue<int>(reader, "Code");
                        // Type is read as a short and narrowed to a byte.
                        entity.Type = (byte)GetValue<short>(reader, "Type");
                        entity.Date = GetValue<DateTime>(reader, "Date");
                        entity.Name = GetValue<string>(reader, "Name");
                        entity.Alias = GetValue<string>(reader, "Alias");
                        entity.Print = GetValue<string>(reader, "Print");
                        entity.Group = GetValue<int>(reader, "Group");
                        // A godown counts as enabled only when it is neither blocked nor
                        // deactivated; for example, blocked false and deactivated true gives
                        // Enabled false.
                        entity.Enabled = !GetValue<bool>(reader, "BlockedMaster") && !GetValue<bool>(reader, "DeactiveMaster");
                        entity.B2 = GetValue<bool>(reader, "B2");
                        entity.B3 = GetValue<bool>(reader, "B3");
                        entity.B6 = GetValue<bool>(reader, "B6");
                        entity.B9 = GetValue<bool>(reader, "B9");
                        entity.B10 = GetValue<bool>(reader, "B10");
                        entity.B11 = GetValue<bool>(reader, "B11");
                        entity.B12 = GetValue<bool>(reader, "B12");
                        entity.B13 = GetValue<bool>(reader, "B13");
                        entity.B14 = GetValue<bool>(reader, "B14");
                        entity.B23 = GetValue<bool>(reader, "B23");
                        entity.C1 = GetValue<string>(reader, "C1");
                        entity.CM1 = GetValue<int>(reader, "CM1");
                        entity.CM2 = GetValue<int>(reader, "CM2");
                        entity.CM3 = GetValue<int>(reader, "CM3");
                        entity.CM4 = GetValue<int>(reader, "CM4");
                        entity.CM7 = GetValue<int>(reader, "CM7");
                        entity.CM10 = GetValue<int>(reader, "CM10");
                        entity.CM11 = GetValue<int>(reader, "CM11");
                        entity.D1 = GetValue<double>(reader, "D1");
                        entity.D2 = GetValue<double>(reader, "D2");
                        entity.D3 = GetValue<double>(reader, "D3");
                        entity.D4 = GetValue<double>(reader, "D4");
                        entity.I1 = GetValue<short>(reader, "I1");
                        entity.I2 = GetValue<short>(reader, "I2");
                        entity.I3 = GetValue<short>(reader, "I3");
                        entity.I5 = GetValue<short>(reader, "I5");
                        entity.I6 = GetValue<short>(reader, "I6");
                        entity.M1 = GetValue<string>(reader, "M1");
                        // These two properties are filled from the columns DsStructure and
                        // ItemDiscount, whose names differ from the property names.
                        entity.PL1 = GetValue<int>(reader, "DsStructure");
                        entity.PB1 = GetValue<bool>(reader, "ItemDiscount");
                        list.Add(entity);
                    }
                }
            }
            finally
            {
                DropCommand(cmd, true);
            }
            return list;
        }

    }
}
