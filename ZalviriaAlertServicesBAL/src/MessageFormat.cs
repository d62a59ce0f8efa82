/*
 * Fills alert message templates by plain string replacement, turning "<$Name>" placeholders into
 * values taken from report records, contacts, account notes and the current clock. Each public
 * method first turns numbers and dates into strings with Utility (date format, two-decimal
 * rounding, debit/credit form). It then picks the SMS or the escaped e-mail spelling of the
 * placeholders, from the alert type or from the recipient type, and chains Replace calls over the
 * template passed in. Several methods then hand the partly filled text to the private note helper,
 * which always runs as the last step. There are no fields, so no state is kept between calls, and
 * each call returns a new string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalviria.Alert.Common.Enumerations;
using Zalviria.Alert.Common.Entites;
using Zalviria.Alert.Services.Common.Utilities;
using Zalviria.Data.Store.Entities;
using Zalviria.Logging;
using Zalviria.Win.Core.Exceptions;

namespace Zalviria.Alert.Services.BAL
{
    /// <summary>
    /// Fills alert templates with values, one static method per alert kind. E-mail messages (HTML
    /// made from the RTF) carry the HTML-escaped "&amp;lt;$Name&amp;gt;" placeholders while SMS
    /// texts carry the literal "&lt;$Name&gt;" form. Every failure is logged and rethrown as
    /// BusinessException 753.
    /// </summary>
    public class MessageFormat
    {
        /// <summary>
        /// The constructor does nothing. Every other member is static, so callers need no instance.
        /// </summary>
        public MessageFormat()
        {
        }
        /// <summary>
        /// Replaces note placeholders. A single "&lt;$Note&gt;" takes the whole note; otherwise the
        /// note is split on CRLF and line i fills "&lt;$NoteLineI&gt;". Example: "A\r\nB" fills
        /// NoteLine1 with "A" and NoteLine2 with "B", then clears NoteLine2 through NoteLine20.
        /// </summary>
        private static string ReplaceNoteLines(AlertType alertType, string message, string accountNote)
        {
            // There is no catch in this helper. A null message makes Contains throw
            // NullReferenceException, and the public caller's catch turns that into error 753. The
            // local messageBody only receives the trimmed result at the return.
            string messageBody = string.Empty;
            List<string> accountNotes = null;
            // The alert type only chooses how the placeholders are spelled. SMS searches the
            // literal angle-bracket form, and every other alert type searches the escaped
            // "&lt;...&gt;" form.
            if (alertType == AlertType.SMS)
            {
                // When the whole-note placeholder is present, the numbered branch is skipped
                // entirely. A template holding both "<$Note>" and "<$NoteLine1>" therefore keeps
                // the numbered placeholder as it is. A null note passed to Replace removes the
                // placeholder.
                if (message.Contains("<$Note>"))
                {
                    message = message.Replace("<$Note>", accountNote);
                }
                else
                {
                    // Any '#' already in the note also splits, so "Paid #12" becomes two lines. An
                    // account without notes (Tally keeps none) has no lines.
                    accountNotes = (accountNote ?? string.Empty).Replace("\r\n", "#").Split('#').ToList<string>();
                    // Placeholder number i takes list entry i - 1. Example: a null note becomes
                    // "", and splitting "" gives one empty entry, so Count is 1 and "<$NoteLine1>"
                    // is replaced by an empty string.
                    for (int i = 1; i <= accountNotes.Count; i++)
                    {
                        // Each search string ends with '>', so filling "<$NoteLine1>" leaves
                        // "<$NoteLine10>" through "<$NoteLine19>" untouched. Those are handled by
                        // their own numbers.
                        message = message.Replace(string.Format("<$NoteLine{0}>", i), accountNotes[i - 1]);
                    }
                    // Starting at Count rather than Count + 1 is harmless, because that line was
                    // already filled above. Placeholders numbered above 20 are never cleared.
                    for (int i = accountNotes.Count; i <= 20; i++)
                    {
                        // Any numbered placeholder still left after the fill is removed. Example:
                        // a three-line note leaves i running from 3 to 20, which is 18 Replace
                        // calls, and NoteLine4 through NoteLine20 end up empty.
                        message = message.Replace(string.Format("<$NoteLine{0}>", i), string.Empty);
                    }
                }
            }
            else
            {
                // This is the same logic as the SMS branch, but for the escaped spelling that HTML
                // e-mail bodies carry.
                if (message.Contains("&lt;$Note&gt;"))
                {
                    message = message.Replace("&lt;$Note&gt;", accountNote);
                }
                else
                {
                    // The note is split the same way as for SMS. The text is inserted into the
                    // HTML body exactly as stored.
                    accountNotes = (accountNote ?? string.Empty).Replace("\r\n", "#").Split('#').ToList<string>();
                    for (int i = 1; i <= accountNotes.Count; i++)
                    {
                        message = message.Replace(string.Format("&lt;$NoteLine{0}&gt;", i), accountNotes[i - 1]);
                    }
                    for (int i = accountNotes.Count; i <= 20; i++)
                    {
                        message = message.Replace(string.Format("&lt;$NoteLine{0}&gt;", i), string.Empty);
                    }
                }
            }
            // The result is trimmed, so leading or trailing blank lines from empty notes are
            // dropped.
            return messageBody = message.Trim();
        }
        /// <summary>
        /// E-mail variant: the template here is matched in escaped form. The contact is looked up
        /// by the recipient's e-mail address, and an unknown address makes contact null, which
        /// fails with error 753.
        /// </summary>
        public static string Regular(EQueueEmailTo recipient, string message)
        {
            // This stays empty unless the whole Replace chain succeeds. A failure leaves the
            // method by the throw instead.
            string messageBody = string.Empty;
            EContact contact = null;
            try
            {
                // The Contact object is disposed as soon as the lookup returns. Only the EContact
                // it produced is read afterwards.
                using (var bll = new Contact())
                {
                    // Any failure inside Get, or a null result, shows up to the caller only as
                    // error 753.
                    contact = bll.Get(recipient.Email, false);
                }

                // The date is the server's current time in Utility.DateFormat, not a date taken
                // from the data.
                messageBody = message.Replace("&lt;$Company&gt;", contact.Company).Replace("&lt;$ContactName&gt;", recipient.Name).
                Replace("&lt;$CurrentDate&gt;", string.Format("{0}", DateTime.Now.ToString(Utility.DateFormat))).
                Replace("&lt;$MobileNumber&gt;", string.Format("{0}", contact.Mobile));
            }
            catch (Exception ex)
            {
                // The original exception is only written to the log. The BusinessException thrown
                // next carries a fixed message and no inner exception, so the real cause must be
                // read from the log.
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            // The result is returned as filled. Unlike the note helper, no trimming is done here.
            return messageBody;
        }
        /// <summary>
        /// SMS variant: the template here is matched in literal form, and the contact is looked up
        /// by mobile number with the flag set to true.
        /// </summary>
        public static string Regular(EQueueSms recipient, string message)
        {
            string messageBody = string.Empty;
            EContact contact = null;
            try
            {
                using (var bll = new Contact())
                {
                    // The lookup key here is the recipient's mobile number instead of the e-mail
                    // address. The boolean passed differs from the e-mail overload.
                    contact = bll.Get(recipient.Mobile, true);
                }

                // string.Format("{0}", ...) turns a null Mobile into an empty string. A null
                // Company or Name passed straight to Replace removes its placeholder.
                messageBody = message.Replace("<$Company>", contact.Company).Replace("<$ContactName>", recipient.Name).
                Replace("<$CurrentDate>", string.Format("{0}", DateTime.Now.ToString(Utility.DateFormat))).
                Replace("<$MobileNumber>", string.Format("{0}", contact.Mobile));
            }
            catch (Exception ex)
            {
                // As in the e-mail overload, only the log keeps the original exception.
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
        /// <summary>
        /// Only the total quantity is rounded to two decimals. The status date is the moment of
        /// generation.
        /// </summary>
        public static string StockStatus(Zalviria.Alert.Common.Enumerations.AlertType alertType, EDSStockStatus stockStatus, string message)
        {
            string messageBody = string.Empty;
            try
            {
                // The quantity is converted once, before the branch, so both spellings receive the
                // same text. The status date uses DateTime.Now, while the ledger and order alerts
                // take ToDate from the record.
                string totalQuantity = Utility.RoundOff2Decimal(stockStatus.TotalQuantity);
                if (alertType == Zalviria.Alert.Common.Enumerations.AlertType.SMS)
                {
                    // The header is the fixed text "STOCK STATUS". It is not taken from the
                    // record.
                    messageBody = message.Replace("<$Header>", "STOCK STATUS").Replace("<$MaterialCenter>", string.Format("{0}", stockStatus.GodownName)).Replace("<$Company>", stockStatus.CompanyName).
                                  Replace("<$StatusAsOn>", string.Format("{0}", DateTime.Now.ToString(Utility.DateFormat))).Replace("<$TotalQuantity>", string.Format("{0}", totalQuantity));
                }
                else
                {
                    // This holds the same values as the SMS branch, matched against the escaped
                    // placeholder spelling.
                    messageBody = message.Replace("&lt;$Header&gt;", "STOCK STATUS").Replace("&lt;$MaterialCenter&gt;", string.Format("{0}", stockStatus.GodownName)).Replace("&lt;$Company&gt;", stockStatus.CompanyName).
                                  Replace("&lt;$StatusAsOn&gt;", string.Format("{0}", DateTime.Now.ToString(Utility.DateFormat))).Replace("&lt;$TotalQuantity&gt;", string.Format("{0}", totalQuantity));
                }
            }
            catch (Exception ex)
            {
                // Any failure in rounding or replacement ends here and is rethrown as error 753.
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
        /// <summary>
        /// Fills the account ledger template. The status date is the record's ToDate, the four
        /// amounts are turned into debit/credit text, and the placeholders are replaced in the
        /// chosen spelling. The account note lines are filled last.
        /// </summary>
        public static string AccountLedger(Zalviria.Alert.Common.Enumerations.AlertType alertType, EDSAccountLedger accountLedger, string message, string accountNote)
        {
            string messageBody = string.Empty;
            try
            {
                // The date comes from the report's ToDate, formatted with the shared
                // Utility.DateFormat.
                string statusAsOn = accountLedger.ToDate.ToString(Utility.DateFormat);
                // An account name that is exactly empty falls back to the print name, but a null
                // name does not fall back and is written as blank.
                string accountName = accountLedger.AccountName == string.Empty ? accountLedger.AccountPrintName : accountLedger.AccountName;

                // Every balance goes through ConvertoDebitCredit, so signed amounts are written in
                // debit and credit form rather than with a minus sign.
                string openingBalance = Utility.ConvertoDebitCredit(accountLedger.OpeningBalance);
                // Closing balance, total debit and total credit are converted the same way as the
                // opening balance.
                string closingBalance = Utility.ConvertoDebitCredit(accountLedger.ClosingBalance);
                string totalDebit = Utility.ConvertoDebitCredit(accountLedger.TotalDebit);
                string totalCredit = Utility.ConvertoDebitCredit(accountLedger.TotalCredit);
                // Only the SMS value selects the literal spelling. Every other alert type gets the
                // escaped one.
                if (alertType == Zalviria.Alert.Common.Enumerations.AlertType.SMS)
                {
                    // Every search string here ends with '>', so no placeholder matches inside
                    // another. For example, "<$TotalCredit>" cannot hit "<$TotalDebit>" whatever
                    // the order.
                    messageBody = message.Replace("<$Header>", "ACCOUNT LEDGER").Replace("<$Company>", accountLedger.CompanyName).Replace("<$Party>", string.Format("{0}", accountName)).Replace("<$StatusAsOn>", string.Format("{0}", statusAsOn)).
                                  Replace("<$TotalCredit>", string.Format("{0}", totalCredit)).Replace("<$TotalDebit>", string.Format("{0}", totalDebit)).
                                  Replace("<$OpeningBalance>", string.Format("{0}", openingBalance)).Replace("<$ClosingBalance>", string.Format("{0}", closingBalance));
                }
                else
                {
                    // This is the e-mail spelling of the same eight replacements, with the same
                    // values.
                    messageBody = message.Replace("&lt;$Header&gt;", "ACCOUNT LEDGER").Replace("&lt;$Company&gt;", accountLedger.CompanyName).Replace("&lt;$Party&gt;", string.Format("{0}", accountName)).Replace("&lt;$StatusAsOn&gt;", string.Format("{0}", statusAsOn)).
                                  Replace("&lt;$TotalCredit&gt;", string.Format("{0}", totalCredit)).Replace("&lt;$TotalDebit&gt;", string.Format("{0}", totalDebit)).
                                  Replace("&lt;$OpeningBalance&gt;", string.Format("{0}", openingBalance)).Replace("&lt;$ClosingBalance&gt;", string.Format("{0}", closingBalance));
                }

                // Note lines are filled after the fixed placeholders, so note text containing
                // something like "<$Party>" stays literal.
                messageBody = ReplaceNoteLines(alertType, messageBody, accountNote);
            }
            catch (Exception ex)
            {
                // A failure inside the note helper is also caught here, because the helper call
                // sits inside this try.
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
        /// <summary>
        /// Fills a party-level bills receivable alert. PendingAmount takes the record's
        /// TotalAmount, and DueAmount takes its PendingAmount.
        /// </summary>
        public static string PaymentReminder(Zalviria.Alert.Common.Enumerations.AlertType alertType, EDSBillsReceivable1 billreceivable, string message, string accountNote)
        {
            // This receives a value only after the template and the notes are both filled.
            string messageBody = string.Empty;
            try
            {
                // As in the ledger alert, the date is the record's ToDate and not the current
                // time.
                string statusAsOn = billreceivable.ToDate.ToString(Utility.DateFormat);
                // This uses the same empty-only fallback to the print name as the ledger alert.
                string accountName = billreceivable.AccountName == string.Empty ? billreceivable.AccountPrintName : billreceivable.AccountName;

                // TotalAmount feeds "<$PendingAmount>" and PendingAmount feeds "<$DueAmount>". The
                // names are crossed, as the method summary notes.
                string totalPendingAmount = Utility.ConvertoDebitCredit(billreceivable.TotalAmount);
                string dueAmount = Utility.ConvertoDebitCredit(billreceivable.PendingAmount);
                string onAccount = Utility.ConvertoDebitCredit(billreceivable.AccountBalance);
                string ledgerBalance = Utility.ConvertoDebitCredit(billreceivable.LedgerBalance);
                // The branch selects placeholder spelling only. Both branches insert identical
                // values.
                if (alertType == Zalviria.Alert.Common.Enumerations.AlertType.SMS)
                {
                    // Eight placeholders are filled. OnAccount and LedgerBalance are used here,
                    // unlike in the group form.
                    messageBody = message.Replace("<$Header>", "BILLS RECEIVABLE").Replace("<$Company>", billreceivable.CompanyName).Replace("<$Party>", string.Format("{0}", accountName)).Replace("<$StatusAsOn>", string.Format("{0}", statusAsOn)).
                                  Replace("<$PendingAmount>", string.Format("{0}", totalPendingAmount)).Replace("<$DueAmount>", string.Format("{0}", dueAmount)).
                                  Replace("<$OnAccount>", string.Format("{0}", onAccount)).Replace("<$LedgerBalance>", string.Format("{0}", ledgerBalance));
                }
                else
                {
                    messageBody = message.Replace("&lt;$Header&gt;", "BILLS RECEIVABLE").Replace("&lt;$Company&gt;", billreceivable.CompanyName).Replace("&lt;$Party&gt;", string.Format("{0}", accountName)).Replace("&lt;$StatusAsOn&gt;", string.Format("{0}", statusAsOn)).
                                  Replace("&lt;$PendingAmount&gt;", string.Format("{0}", totalPendingAmount)).Replace("&lt;$DueAmount&gt;", string.Format("{0}", dueAmount)).
                                  Replace("&lt;$OnAccount&gt;", string.Format("{0}", onAccount)).Replace("&lt;$LedgerBalance&gt;", string.Format("{0}", ledgerBalance));
                }
                // The account note is applied last, so note text cannot be changed by the fixed
                // replacements above.
                messageBody = ReplaceNoteLines(alertType, messageBody, accountNote);

            }
            catch (Exception ex)
            {
                // Errors from the note helper arrive here as well and are rethrown as error 753.
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
        /// <summary>
        /// Group form of the receivable alert: the account name fills "&lt;$Group&gt;", and
        /// on-account and ledger balance are computed here but not placed in the template.
        /// </summary>
        public static string PaymentReminderGroupWise(Zalviria.Alert.Common.Enumerations.AlertType alertType, EDSBillsReceivable1 billreceivable, string message, string accountNote)
        {
            // This holds the result of the note helper, or stays empty if an exception is raised.
            string messageBody = string.Empty;
            try
            {
                // The status date is the record's ToDate, just as in the party form.
                string statusAsOn = billreceivable.ToDate.ToString(Utility.DateFormat);
                // The group name is read from the account-name fields, with the same fallback to
                // the print name when the name is empty.
                string accountName = billreceivable.AccountName == string.Empty ? billreceivable.AccountPrintName : billreceivable.AccountName;

                // The same field-to-placeholder crossing applies: TotalAmount goes to the pending
                // total and PendingAmount to the due total.
                string totalPendingAmount = Utility.ConvertoDebitCredit(billreceivable.TotalAmount);
                string dueAmount = Utility.ConvertoDebitCredit(billreceivable.PendingAmount);
                string onAccount = Utility.ConvertoDebitCredit(billreceivable.AccountBalance);
                string ledgerBalance = Utility.ConvertoDebitCredit(billreceivable.LedgerBalance);

                // The alert type decides only which spelling of the six placeholders is searched.
                if (alertType == Zalviria.Alert.Common.Enumerations.AlertType.SMS)
                {
                    // The group form uses its own placeholder names, "<$TotalPendingAmount>" and
                    // "<$TotalDueAmount>". Party-form templates using "<$PendingAmount>" are not
                    // filled here.
                    messageBody = message.Replace("<$Header>", "BILLS RECEIVABLE").Replace("<$Company>", billreceivable.CompanyName).Replace("<$Group>", string.Format("{0}", accountName)).Replace("<$StatusAsOn>", string.Format("{0}", statusAsOn)).
                                  Replace("<$TotalPendingAmount>", string.Format("{0}", totalPendingAmount)).Replace("<$TotalDueAmount>", string.Format("{0}", dueAmount));
                }
                else
                {
                    messageBody = message.Replace("&lt;$Header&gt;", "BILLS RECEIVABLE").Replace("&lt;$Company&gt;", billreceivable.CompanyName).Replace("&lt;$Group&gt;", string.Format("{0}", accountName)).Replace("&lt;$StatusAsOn&gt;", string.Format("{0}", statusAsOn)).
                                  Replace("&lt;$TotalPendingAmount&gt;", string.Format("{0}", totalPendingAmount)).Replace("&lt;$TotalDueAmount&gt;", string.Format("{0}", dueAmount));
                }
                // Note lines come last here as well, so leftover NoteLine placeholders are cleared
                // and the result is trimmed.
                messageBody = ReplaceNoteLines(alertType, messageBody, accountNote);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
        /// <summary>
        /// The amounts of all cheques are summed. The date comes from the first cheque, so an empty
        /// list throws when the date is read, giving error 753.
        /// </summary>
        public static string PDCReminder(Zalviria.Alert.Common.Enumerations.AlertType alertType, IList<EDSPDC> cheques, EDSAccountLite1 account, string message)
        {
            // This stays empty until every replacement and the note step succeed.
            string messageBody = string.Empty;
            try
            {
                // The total starts at zero and is a double, so the sum follows double arithmetic
                // before ConvertoDebitCredit formats it.
                double total = 0;
                string chequeNo = string.Empty;
                // One pass both sums the amounts and picks the cheque narration.
                foreach (EDSPDC cheque in cheques)
                {
                    total += cheque.Amount;

                    // The first narration that is not blank is taken, and it is kept only if it
                    // contains "ch-number" in any case; otherwise the cheque number is left empty.
                    if (string.IsNullOrWhiteSpace(chequeNo))
                    {
                        // A whitespace-only narration is overwritten by the next one. Example:
                        // narrations " " and "CH-NUMBER 55" leave chequeNo as "CH-NUMBER 55". That
                        // value passes the case-insensitive check below and is kept whole.
                        chequeNo = cheque.Narration;
                    }
                }
                // If every narration is null, chequeNo becomes null and ToLower throws, which
                // surfaces as error 753.
                if (!chequeNo.ToLower().Contains("ch-number"))
                    chequeNo = string.Empty;

                // The summed amount is converted once and used in both branches.
                string pdcAmount = Utility.ConvertoDebitCredit(total);
                if (alertType == Zalviria.Alert.Common.Enumerations.AlertType.SMS)
                {
                    // The cheque date is read from the first element inside this chain. An empty
                    // list therefore fails here, after the total has already been computed.
                    messageBody = message.Replace("<$Header>", "POST DATED CHEQUE").Replace("<$Company>", account.CompanyName).Replace("<$ChequeNo>", chequeNo).
                                  Replace("<$Party>", string.Format("{0}", account.Name)).Replace("<$Date>", string.Format("{0}", cheques[0].Date.ToString(Utility.DateFormat))).
                                  Replace("<$Amount>", string.Format("{0}", pdcAmount));
                }
                else
                {
                    // This is the e-mail spelling of the same six replacements. The narration text
                    // goes in unchanged.
                    messageBody = message.Replace("&lt;$Header&gt;", "POST DATED CHEQUE").Replace("&lt;$Company&gt;", account.CompanyName).Replace("&lt;$ChequeNo&gt;", chequeNo).
                                  Replace("&lt;$Party&gt;", string.Format("{0}", account.Name)).Replace("&lt;$Date&gt;", string.Format("{0}", cheques[0].Date.ToString(Utility.DateFormat))).
                                  Replace("&lt;$Amount&gt;", string.Format("{0}", pdcAmount));
                }
                // The notes come from the account entity, not from a parameter as in the
                // receivable and ledger alerts.
                messageBody = ReplaceNoteLines(alertType, messageBody, account.Notes);
            }
            catch (Exception ex)
            {
                // Both an empty list and a null narration end here as error 753.
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
        /// <summary>
        /// Group form: only the total and the first cheque's company and group are used. An empty
        /// list yields a total of 0 and fixed fallback text in place of a failure.
        /// </summary>
        public static string PDCReminderGroupWise(Zalviria.Alert.Common.Enumerations.AlertType alertType, IList<EDSPDC> cheques, string message)
        {
            // This is the only value returned, and it is set in one of the two branches below.
            string messageBody = string.Empty;
            try
            {
                double total = 0;
                // Only the amounts are read in the loop. No narration or date is used by the group
                // form.
                foreach (EDSPDC cheque in cheques)
                {
                    total += cheque.Amount;
                }
                // An empty list leaves the total at 0, which is still passed to
                // ConvertoDebitCredit.
                string pdcAmount = Utility.ConvertoDebitCredit(total);
                if (alertType == Zalviria.Alert.Common.Enumerations.AlertType.SMS)
                {
                    // The Count checks guard the index, so an empty list gets the fixed fallback
                    // text instead of an exception.
                    messageBody = message.Replace("<$Header>", "POST DATED CHEQUE").Replace("<$Company>", (cheques.Count > 0) ? cheques[0].Company : "Comp").Replace("<$Group>", (cheques.Count > 0) ? cheques[0].GroupName : "GRp").
                                  Replace("<$TotalPDCAmount>", string.Format("{0}", pdcAmount));
                }
                else
                {
                    // No note helper is called in this method. Any NoteLine or Note placeholder in
                    // the template is left in the output.
                    messageBody = message.Replace("&lt;$Header&gt;", "POST DATED CHEQUE").Replace("&lt;$Company&gt;", (cheques.Count > 0) ? cheques[0].Company : "Comp").Replace("&lt;$Group&gt;", (cheques.Count > 0) ? cheques[0].GroupName : "GRP").
                                  Replace("&lt;$TotalPDCAmount&gt;", string.Format("{0}", pdcAmount));
                }
            }
            catch (Exception ex)
            {
                // Failures here can come only from null inputs or the conversion, since the
                // empty-list case is guarded.
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
        /// <summary>
        /// Fills the pending sale order template with the company, the record's ToDate, the rounded
        /// pending quantity and the pending amount in debit/credit form. No note placeholders are
        /// touched.
        /// </summary>
        public static string PendingSaleOrder(Zalviria.Alert.Common.Enumerations.AlertType alertType, EDSPendingSaleOrders pendingSaleOrders, string message)
        {
            string messageBody = string.Empty;
            try
            {
                // The date is the record's ToDate, not the moment of generation.
                string statusAsOn = pendingSaleOrders.ToDate.ToString(Utility.DateFormat);
                // The quantity goes through RoundOff2Decimal, while the amount below goes through
                // ConvertoDebitCredit. The two values are formatted differently.
                string totalPendingQuantity = Utility.RoundOff2Decimal(pendingSaleOrders.TotalPendingQuantity);
                string totalPendingAmount = Utility.ConvertoDebitCredit(pendingSaleOrders.TotalPendingAmount);

                // Only the placeholder spelling depends on the alert type.
                if (alertType == Zalviria.Alert.Common.Enumerations.AlertType.SMS)
                {
                    // "<$PendingQuantity>" and "<$PendingAmount>" end in '>', so neither matches
                    // the other.
                    messageBody = message.Replace("<$Header>", "PENDING SALE ORDERS").Replace("<$Company>", pendingSaleOrders.CompanyName).Replace("<$StatusAsOn>", string.Format("{0}", statusAsOn)).
                                  Replace("<$PendingQuantity>", string.Format("{0}", totalPendingQuantity)).Replace("<$PendingAmount>", string.Format("{0}", totalPendingAmount));
                }
                else
                {
                    messageBody = message.Replace("&lt;$Header&gt;", "PENDING SALE ORDERS").Replace("&lt;$Company&gt;", pendingSaleOrders.CompanyName).Replace("&lt;$StatusAsOn&gt;", string.Format("{0}", statusAsOn)).
                                 Replace("&lt;$PendingQuantity&gt;", string.Format("{0}", totalPendingQuantity)).Replace("&lt;$PendingAmount&gt;", string.Format("{0}", totalPendingAmount));
                }
            }
            catch (Exception ex)
            {
                // All failures, including a null record, are rethrown as error 753.
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
        /// <summary>
        /// Builds the pending purchase order text exactly as the sale order method does. Only the
        /// header text and the record type differ.
        /// </summary>
        public static string PendingPurchaseOrder(Zalviria.Alert.Common.Enumerations.AlertType alertType, EDSPendingPurchaseOrders pendingPurchaseOrders, string message)
        {
            string messageBody = string.Empty;
            try
            {
                // ToDate supplies the status date, formatted with Utility.DateFormat.
                string statusAsOn = pendingPurchaseOrders.ToDate.ToString(Utility.DateFormat);
                string totalPendingQuantity = Utility.RoundOff2Decimal(pendingPurchaseOrders.TotalPendingQuantity);
                string totalPendingAmount = Utility.ConvertoDebitCredit(pendingPurchaseOrders.TotalPendingAmount);
                // The SMS value selects the literal spelling, and any other type selects the
                // escaped one.
                if (alertType == Zalviria.Alert.Common.Enumerations.AlertType.SMS)
                {
                    messageBody = message.Replace("<$Header>", "PENDING PURCHASE ORDERS").Replace("<$Company>", pendingPurchaseOrders.CompanyName).Replace("<$StatusAsOn>", string.Format("{0}", statusAsOn)).
                                  Replace("<$PendingQuantity>", string.Format("{0}", totalPendingQuantity)).Replace("<$PendingAmount>", string.Format("{0}", totalPendingAmount));
                }
                else
                {
                    // This is the e-mail spelling of the same five replacements.
                    messageBody = message.Replace("&lt;$Header&gt;", "PENDING PURCHASE ORDERS").Replace("&lt;$Company&gt;", pendingPurchaseOrders.CompanyName).Replace("&lt;$StatusAsOn&gt;", string.Format("{0}", statusAsOn)).
                                  Replace("&lt;$PendingQuantity&gt;", string.Format("{0}", totalPendingQuantity)).Replace("&lt;$PendingAmount&gt;", string.Format("{0}", totalPendingAmount));
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and then replaced by error 753.
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
        /// <summary>
        /// Fills the sales analysis template with absolute, rounded totals and the current date.
        /// When showAmount is false, the amount placeholder is filled with the fixed text "0"
        /// instead of the rounded total.
        /// </summary>
        public static string SalesAnalysis(Zalviria.Alert.Common.Enumerations.AlertType alertType, EDSSalesAnalysis saleAnalysisType, string message, bool showAmount)
        {
            string messageBody = string.Empty;
            try
            {
                // Negative totals are made positive before rounding. Example: -12.5 is written as
                // 12.50, assuming RoundOff2Decimal keeps two places.
                string totalQuantity = Utility.RoundOff2Decimal((saleAnalysisType.TotalQuantity < 0) ? saleAnalysisType.TotalQuantity * -1 : saleAnalysisType.TotalQuantity);
                // The amount is rounded even when showAmount is false. In that case the result is
                // computed but then replaced by "0" below.
                string totalAmount = Utility.RoundOff2Decimal((saleAnalysisType.TotalAmount < 0) ? saleAnalysisType.TotalAmount * -1 : saleAnalysisType.TotalAmount);
                if (alertType == Zalviria.Alert.Common.Enumerations.AlertType.SMS)
                {
                    // The status date is the time of generation. EDSSalesAnalysis supplies no date
                    // here.
                    messageBody = message.Replace("<$Header>", "SALES ANALYSIS").Replace("<$Company>", saleAnalysisType.CompanyName).Replace("<$StatusAsOn>", string.Format("{0}", DateTime.Now.ToString(Utility.DateFormat))).
                                  Replace("<$TotalQuantity>", string.Format("{0}", totalQuantity)).Replace("<$TotalAmount>", string.Format("{0}", (showAmount ? totalAmount : "0")));
                }
                else
                {
                    // The same values as in the SMS branch, including the showAmount choice, go
                    // into the escaped placeholders.
                    messageBody = message.Replace("&lt;$Header&gt;", "SALES ANALYSIS").Replace("&lt;$Company&gt;", saleAnalysisType.CompanyName).Replace("&lt;$StatusAsOn&gt;", string.Format("{0}", DateTime.Now.ToString(Utility.DateFormat))).
                                  Replace("&lt;$TotalQuantity&gt;", string.Format("{0}", totalQuantity)).Replace("&lt;$TotalAmount&gt;", string.Format("{0}", (showAmount ? totalAmount : "0")));
                }
            }
            catch (Exception ex)
            {
                // Failures in rounding or replacement end as error 753.
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
        /// <summary>
        /// Fills only the note placeholders. All other placeholders are left as they are.
        /// </summary>
        public static string ServiceReminder(Zalviria.Alert.Common.Enumerations.AlertType alertType, string message, string accountNotes)
        {
            string messageBody = string.Empty;
            try
            {
                // The alert type is passed through only to choose the note placeholder spelling
                // inside the helper.
                messageBody = ReplaceNoteLines(alertType, message, accountNotes);
            }
            catch (Exception ex)
            {
                // The helper's own exceptions, for example from a null message, are caught here
                // and turned into error 753.
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
        /// <summary>
        /// Fills the amount receivable template with the account's company and name, the current
        /// date and the amount, then fills the account's note lines.
        /// </summary>
        public static string AmountReceivable(Zalviria.Alert.Common.Enumerations.AlertType alertType, EDSAccountLite1 account, double? amount, string message)
        {
            string messageBody = string.Empty;
            try
            {
                // The amount is rounded with RoundOff2Decimal rather than ConvertoDebitCredit,
                // unlike the balances in the ledger and reminder alerts.
                if (alertType == Zalviria.Alert.Common.Enumerations.AlertType.SMS)
                {
                    messageBody = message.Replace("<$Header>", "AMOUNT RECEIVABLE").Replace("<$Company>", account.CompanyName).Replace("<$Party>", string.Format("{0}", account.Name)).Replace("<$StatusAsOn>", string.Format("{0}", DateTime.Now.ToString(Utility.DateFormat))).Replace("<$Amount>", string.Format("{0}", Utility.RoundOff2Decimal(Convert.ToDouble(amount))));
                }
                else
                {
                    // This is the same replacements in escaped form, with the same null-to-zero
                    // handling of the amount.
                    messageBody = message.Replace("&lt;$Header&gt;", "AMOUNT RECEIVABLE").Replace("&lt;$Company&gt;", account.CompanyName).Replace("&lt;$Party&gt;", string.Format("{0}", account.Name)).Replace("&lt;$StatusAsOn&gt;", string.Format("{0}", DateTime.Now.ToString(Utility.DateFormat))).Replace("&lt;$Amount&gt;", string.Format("{0}", Utility.RoundOff2Decimal(Convert.ToDouble(amount))));
                }

                // The note source is account.Notes, so a null account fails earlier, at
                // CompanyName, and ends as error 753.
                messageBody = ReplaceNoteLines(alertType, messageBody, account.Notes);
            }
            catch (Exception ex)
            {
                // The log keeps the cause, and the caller sees only error 753.
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;

        }

        /// <summary>
        /// Replaces only the escaped contact-name placeholder, matching the e-mail form used by
        /// Regular.
        /// </summary>
        public static string UpdateContactName(EQueueEmailTo recipient, string message)
        {
            string messageBody = string.Empty;
            try
            {
                // A null recipient.Name removes the placeholder. A null recipient or message
                // throws and ends as error 753.
                messageBody = message.Replace("&lt;$ContactName&gt;", recipient.Name);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
        /// <summary>
        /// Replaces only the literal contact-name placeholder, matching the SMS form used by
        /// Regular.
        /// </summary>
        public static string UpdateContactName(EQueueSms recipient, string message)
        {
            string messageBody = string.Empty;
            try
            {
                // The same rules apply as in the e-mail overload, but for the literal spelling
                // that SMS templates use.
                messageBody = message.Replace("<$ContactName>", recipient.Name);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex);
                throw new BusinessException(753, "Error while generating message.");
            }
            return messageBody;
        }
    }
}
