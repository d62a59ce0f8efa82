/*
 * Builds the XML request bodies that ask Tally to export a named report, returning each as one
 * complete ENVELOPE string for the caller to send. Every public method appends the same HEADER
 * with an Export Data request, then a BODY whose REQUESTDESC names a report and fills
 * STATICVARIABLES. The methods differ only in the report name and the variables they set.
 * Caller-supplied names pass through Escape and are wrapped in single quotes, and the one
 * date-taking method formats its dates inline. No state is shared: each call creates its own
 * StringBuilder, so the methods can be called in any order and any number of times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalviria.Data.Access;

namespace Zalviria.Peddle.Data.Store.Tally
{
    /// <summary>
    /// This class provides built-in XML export requests for Tally
    /// </summary>
    internal class QueryHelperForTally
    {
        /// <summary>
        /// Replaces the five XML special characters with entity references, so a name cannot break
        /// the element it is placed in. For example, A&amp;B Traders becomes A&amp;amp;B Traders,
        /// and Men's Wear becomes Men&amp;apos;s Wear, which also keeps the surrounding single
        /// quotes balanced. A null value comes back as null, and string concatenation then adds
        /// nothing, leaving just the two quotes.
        /// </summary>
        private static string Escape(string value)
        {
            return System.Security.SecurityElement.Escape(value);
        }

        /// <summary>
        /// Requests the List of Companies report and sets only the export format, so it needs no
        /// company name as input.
        /// </summary>
        public static string GetCompanies()
        {
            // Fragments are appended without line breaks, so the leading spaces only become
            // whitespace between tags in a single-line string. The uneven indentation has no
            // effect on the element structure.
            StringBuilder requestXML = new StringBuilder();
            requestXML.Append("<ENVELOPE>");
            requestXML.Append(" <HEADER>");
            requestXML.Append("   <TALLYREQUEST>Export Data</TALLYREQUEST>");
            requestXML.Append(" </HEADER>");
            requestXML.Append("  <BODY>");
            requestXML.Append("     <EXPORTDATA>");
            requestXML.Append("         <REQUESTDESC>");
            requestXML.Append("             <REPORTNAME>List of Companies</REPORTNAME>");
            requestXML.Append("               <STATICVARIABLES>");
            // Every method in this class sets this same SVEXPORTFORMAT value, so changing the
            // export format means editing each method.
            requestXML.Append("                  <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>");
            requestXML.Append("               </STATICVARIABLES>");
            requestXML.Append("         </REQUESTDESC>");
            requestXML.Append("     </EXPORTDATA>");
            requestXML.Append(" </BODY>");
            requestXML.Append("</ENVELOPE>");
            return requestXML.ToString();
        }

        /// <summary>
        /// Asks the List of Accounts report for the groups of the named company. ACCOUNTTYPE
        /// selects which list that shared report returns: ListAccount, ListMaterialCenter,
        /// ListItems and ListItemGroups reuse the same request shape with Ledgers, Godowns, Stock
        /// Items and Stock Groups.
        /// </summary>
        public static string ListGroupAccount(string companyName)
        {
            StringBuilder requestXML = new StringBuilder();
            requestXML.Append("<ENVELOPE>");
            requestXML.Append(" <HEADER>");
            requestXML.Append("   <TALLYREQUEST>Export Data</TALLYREQUEST>");
            requestXML.Append(" </HEADER>");
            requestXML.Append(" <BODY>");
            requestXML.Append("     <EXPORTDATA>");
            requestXML.Append("         <REQUESTDESC>");
            requestXML.Append("             <REPORTNAME>List of Accounts</REPORTNAME>");
            requestXML.Append("             <STATICVARIABLES>");
            requestXML.Append("                 <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>");
            // The escaped name sits between single quotes inside the element, the same pattern
            // used for every name variable in this class.
            requestXML.Append("                  <SVCURRENTCOMPANY>'" + Escape(companyName) + "'</SVCURRENTCOMPANY>");
            requestXML.Append("                 <ACCOUNTTYPE>Groups</ACCOUNTTYPE>");
            requestXML.Append("             </STATICVARIABLES>");
            requestXML.Append("         </REQUESTDESC>");
            requestXML.Append("     </EXPORTDATA>");
            requestXML.Append(" </BODY>");
            requestXML.Append("</ENVELOPE>");
            return requestXML.ToString();
        }

        /// <summary>
        /// Builds the same groups request as ListGroupAccount but without SVCURRENTCOMPANY, so no
        /// company is named in the request. Only the export format and ACCOUNTTYPE are set.
        /// </summary>
        public static string ListAccountGroup()
        {
            StringBuilder requestXML = new StringBuilder();
            requestXML.Append("<ENVELOPE>");
            requestXML.Append(" <HEADER>");
            requestXML.Append("     <TALLYREQUEST>Export Data</TALLYREQUEST>");
            requestXML.Append(" </HEADER>");
            requestXML.Append(" <BODY>");
            requestXML.Append("     <EXPORTDATA>");
            requestXML.Append("         <REQUESTDESC>");
            requestXML.Append("             <REPORTNAME>List of Accounts</REPORTNAME>");
            requestXML.Append("                 <STATICVARIABLES>");
            requestXML.Append("                 <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>");
            requestXML.Append("             <ACCOUNTTYPE>Groups</ACCOUNTTYPE>");
            requestXML.Append("             </STATICVARIABLES>");
            requestXML.Append("         </REQUESTDESC>");
            requestXML.Append("     </EXPORTDATA>");
            requestXML.Append(" </BODY>");
            requestXML.Append("</ENVELOPE>");
            return requestXML.ToString();
        }

        /// <summary>
        /// Requests the ledger list of the named company through the List of Accounts report with
        /// ACCOUNTTYPE set to Ledgers.
        /// </summary>
        public static string ListAccount(string companyName)
        {
            StringBuilder requestXML = new StringBuilder();
            requestXML.Append("<ENVELOPE>");
            requestXML.Append(" <HEADER>");
            requestXML.Append("     <TALLYREQUEST>Export Data</TALLYREQUEST>");
            requestXML.Append(" </HEADER>");
            requestXML.Append("  <BODY>");
            requestXML.Append("     <EXPORTDATA>");
            requestXML.Append("         <REQUESTDESC>");
            requestXML.Append("             <REPORTNAME>List of Accounts</REPORTNAME>");
            requestXML.Append("               <STATICVARIABLES>");
            requestXML.Append("                  <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>");
            requestXML.Append("                  <SVCURRENTCOMPANY>'" + Escape(companyName) + "'</SVCURRENTCOMPANY>");
            requestXML.Append("                  <ACCOUNTTYPE>Ledgers</ACCOUNTTYPE>");
            requestXML.Append("               </STATICVARIABLES>");
            requestXML.Append("         </REQUESTDESC>");
            requestXML.Append("     </EXPORTDATA>");
            requestXML.Append(" </BODY>");
            requestXML.Append("</ENVELOPE>");
            return requestXML.ToString();
        }

        /// <summary>
        /// Requests the Godowns list of the named company through the shared List of Accounts
        /// request.
        /// </summary>
        public static string ListMaterialCenter(string companyName)
        {
            StringBuilder requestXML = new StringBuilder();
            requestXML.Append("<ENVELOPE>");
            requestXML.Append(" <HEADER>");
            requestXML.Append("     <TALLYREQUEST>Export Data</TALLYREQUEST>");
            requestXML.Append(" </HEADER>");
            requestXML.Append("  <BODY>");
            requestXML.Append("     <EXPORTDATA>");
            requestXML.Append("         <REQUESTDESC>");
            requestXML.Append("             <REPORTNAME>List of Accounts</REPORTNAME>");
            requestXML.Append("               <STATICVARIABLES>");
            requestXML.Append("                  <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>");
            requestXML.Append("                  <SVCURRENTCOMPANY>'" + Escape(companyName) + "'</SVCURRENTCOMPANY>");
            requestXML.Append("                  <ACCOUNTTYPE>Godowns</ACCOUNTTYPE>");
            requestXML.Append("               </STATICVARIABLES>");
            requestXML.Append("         </REQUESTDESC>");
            requestXML.Append("     </EXPORTDATA>");
            requestXML.Append(" </BODY>");
            requestXML.Append("</ENVELOPE>");
            return requestXML.ToString();
        }

        /// <summary>
        /// Requests the Stock Items list of the named company. It is the same request as
        /// ListItemGroups apart from the ACCOUNTTYPE value.
        /// </summary>
        public static string ListItems(string companyName)
        {
            StringBuilder requestXML = new StringBuilder();
            requestXML.Append("<ENVELOPE>");
            requestXML.Append(" <HEADER>");
            requestXML.Append("     <TALLYREQUEST>Export Data</TALLYREQUEST>");
            requestXML.Append(" </HEADER>");
            requestXML.Append(" <BODY>");
            requestXML.Append("     <EXPORTDATA>");
            requestXML.Append("         <REQUESTDESC>");
            requestXML.Append("             <REPORTNAME>List of Accounts</REPORTNAME>");
            requestXML.Append("                 <STATICVARIABLES>");
            requestXML.Append("                 <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>");
            requestXML.Append("                  <SVCURRENTCOMPANY>'" + Escape(companyName) + "'</SVCURRENTCOMPANY>");
            requestXML.Append("             <ACCOUNTTYPE>Stock Items</ACCOUNTTYPE>");
            requestXML.Append("             </STATICVARIABLES>");
            requestXML.Append("         </REQUESTDESC>");
            requestXML.Append("     </EXPORTDATA>");
            requestXML.Append(" </BODY>");
            requestXML.Append("</ENVELOPE>");
            return requestXML.ToString();
        }


        /// <summary>
        /// Requests the Stock Groups list of the named company through the shared List of Accounts
        /// request.
        /// </summary>
        public static string ListItemGroups(string companyName)
        {
            StringBuilder requestXML = new StringBuilder();
            requestXML.Append("<ENVELOPE>");
            requestXML.Append(" <HEADER>");
            requestXML.Append("     <TALLYREQUEST>Export Data</TALLYREQUEST>");
            requestXML.Append(" </HEADER>");
            requestXML.Append(" <BODY>");
            requestXML.Append("     <EXPORTDATA>");
            requestXML.Append("         <REQUESTDESC>");
            requestXML.Append("             <REPORTNAME>List of Accounts</REPORTNAME>");
            requestXML.Append("                 <STATICVARIABLES>");
            requestXML.Append("                 <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>");
            requestXML.Append("                  <SVCURRENTCOMPANY>'" + Escape(companyName) + "'</SVCURRENTCOMPANY>");
            requestXML.Append("             <ACCOUNTTYPE>Stock Groups</ACCOUNTTYPE>");
            requestXML.Append("             </STATICVARIABLES>");
            requestXML.Append("         </REQUESTDESC>");
            requestXML.Append("     </EXPORTDATA>");
            requestXML.Append(" </BODY>");
            requestXML.Append("</ENVELOPE>");
            return requestXML.ToString();
        }
        /// <summary>
        /// Requests the Ledger Vouchers report for one ledger within one company. Both names go
        /// through Escape, so a null ledger name yields an empty quoted LEDGERNAME rather than an
        /// exception.
        /// </summary>
        public static string AccountLedgerReport(string companyName, string ledgerName)
        {
            StringBuilder requestXML = new StringBuilder();
            requestXML.Append("<ENVELOPE>");
            requestXML.Append(" <HEADER>");
            requestXML.Append("   <TALLYREQUEST>Export Data</TALLYREQUEST>");
            requestXML.Append(" </HEADER>");
            requestXML.Append(" <BODY>");
            requestXML.Append("     <EXPORTDATA>");
            requestXML.Append("         <REQUESTDESC>");
            requestXML.Append("             <REPORTNAME>Ledger Vouchers</REPORTNAME>");
            requestXML.Append("             <STATICVARIABLES>");
            requestXML.Append("                 <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>");
            requestXML.Append("                  <SVCURRENTCOMPANY>'" + Escape(companyName) + "'</SVCURRENTCOMPANY>");
            // LEDGERNAME follows SVCURRENTCOMPANY inside the same STATICVARIABLES block, and
            // BillsReceivableReport repeats this pair before adding its dates.
            requestXML.Append("                 <LEDGERNAME>'" + Escape(ledgerName) + "'</LEDGERNAME>");
            requestXML.Append("             </STATICVARIABLES>");
            requestXML.Append("         </REQUESTDESC>");
            requestXML.Append("     </EXPORTDATA>");
            requestXML.Append(" </BODY>");
            requestXML.Append("</ENVELOPE>");
            return requestXML.ToString();
        }
        /// <summary>
        /// Requests the Bills Receivable report for a company and ledger over a date range. It is
        /// the only method here that adds SVFROMDATE and SVTODATE.
        /// </summary>
        public static string BillsReceivableReport(string companyName, string ledgerName, DateTime fromDate, DateTime toDate)
        {
            StringBuilder requestXML = new StringBuilder();
            requestXML.Append("<ENVELOPE>");
            requestXML.Append(" <HEADER>");
            requestXML.Append("   <TALLYREQUEST>Export Data</TALLYREQUEST>");
            requestXML.Append(" </HEADER>");
            requestXML.Append(" <BODY>");
            requestXML.Append("     <EXPORTDATA>");
            requestXML.Append("         <REQUESTDESC>");
            requestXML.Append("             <REPORTNAME>Bills Receivable</REPORTNAME>");
            requestXML.Append("             <STATICVARIABLES>");
            requestXML.Append("                 <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>");
            requestXML.Append("                  <SVCURRENTCOMPANY>'" + Escape(companyName) + "'</SVCURRENTCOMPANY>");
            requestXML.Append("                 <LEDGERNAME>'" + Escape(ledgerName) + "'</LEDGERNAME>");
            // Dates are written as the day without a leading zero, the abbreviated month name and
            // a four-digit year, and the time of day is dropped. No format provider is given, so
            // the month abbreviation comes from the current thread culture, and a non-English
            // culture changes the text sent.
            requestXML.Append("                 <SVFROMDATE>'" + fromDate.ToString("d-MMM-yyyy") + "'</SVFROMDATE>");
            // toDate uses the same pattern as fromDate, and the two values are written as given
            // with no ordering check between them.
            requestXML.Append("                 <SVTODATE>'" + toDate.ToString("d-MMM-yyyy") + "'</SVTODATE>");
            requestXML.Append("             </STATICVARIABLES>");
            requestXML.Append("         </REQUESTDESC>");
            requestXML.Append("     </EXPORTDATA>");
            requestXML.Append(" </BODY>");
            requestXML.Append("</ENVELOPE>");
            return requestXML.ToString();
        }

        /// <summary>
        /// Requests the Post Dated Vouchers report for the named company, setting only the export
        /// format and the company.
        /// </summary>
        public static string PDCReport(string companyName)
        {
            StringBuilder requestXML = new StringBuilder();
            requestXML.Append("<ENVELOPE>");
            requestXML.Append(" <HEADER>");
            requestXML.Append("   <TALLYREQUEST>Export Data</TALLYREQUEST>");
            requestXML.Append(" </HEADER>");
            requestXML.Append(" <BODY>");
            requestXML.Append("     <EXPORTDATA>");
            requestXML.Append("         <REQUESTDESC>");
            requestXML.Append("             <REPORTNAME>Post Dated Vouchers</REPORTNAME>");
            requestXML.Append("             <STATICVARIABLES>");
            requestXML.Append("                 <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>");
            requestXML.Append("                  <SVCURRENTCOMPANY>'" + Escape(companyName) + "'</SVCURRENTCOMPANY>");
            requestXML.Append("             </STATICVARIABLES>");
            requestXML.Append("         </REQUESTDESC>");
            requestXML.Append("     </EXPORTDATA>");
            requestXML.Append(" </BODY>");
            requestXML.Append("</ENVELOPE>");
            return requestXML.ToString();
        }
        /// <summary>
        /// Requests the Stock Category Summary report for the named company with EXPLODEFLAG set to
        /// Yes. It is the only request in this class that carries that flag.
        /// </summary>
        public static string StockStatusReportMcWise(string companyName)
        {
            StringBuilder requestXML = new StringBuilder();
            requestXML.Append("<ENVELOPE>");
            requestXML.Append(" <HEADER>");
            requestXML.Append("     <TALLYREQUEST>Export Data</TALLYREQUEST>");
            requestXML.Append(" </HEADER>");
            requestXML.Append(" <BODY>");
            requestXML.Append("     <EXPORTDATA>");
            requestXML.Append("         <REQUESTDESC>");
            requestXML.Append("             <REPORTNAME>Stock Category Summary</REPORTNAME>");
            requestXML.Append("                 <STATICVARIABLES>");
            requestXML.Append("                 <SVEXPORTFORMAT>$$SysName:XML</SVEXPORTFORMAT>");
            requestXML.Append("                  <SVCURRENTCOMPANY>'" + Escape(companyName) + "'</SVCURRENTCOMPANY>");
            // The trailing space after the element only adds whitespace between tags and does not
            // change the variables sent.
            requestXML.Append("               <EXPLODEFLAG>Yes</EXPLODEFLAG> ");
            requestXML.Append("             </STATICVARIABLES>");
            requestXML.Append("         </REQUESTDESC>");
            requestXML.Append("     </EXPORTDATA>");
            requestXML.Append(" </BODY>");
            requestXML.Append("</ENVELOPE>");
            return requestXML.ToString();
        }
    }
}
