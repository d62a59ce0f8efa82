// Plain stand-in for the Tally host program, which the data store (008, TallyServiceForFile) reaches
// with XML export requests over HTTP (http://localhost:9000/ by default). It is not Tally: it answers
// only the requests that QueryHelperForTally sends (List of Companies, List of Accounts for Groups,
// Ledgers, Godowns, Stock Items and Stock Groups, Ledger Vouchers, Bills Receivable, Post Dated
// Vouchers and Stock Category Summary), building each answer from the data file TallyData.xml.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace TallyStandIn
{
    public class TallyServer : IDisposable
    {
        private readonly XElement data;
        private readonly HttpListener listener = new HttpListener();
        private Thread worker;

        public TallyServer(string dataFile, int port)
        {
            // The data file is read once, here, so later edits to it show only after a restart,
            // whereas Tally answers from its live company data.
            this.data = XElement.Load(dataFile);
            this.listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
            this.listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public void Start()
        {
            this.listener.Start();
            this.worker = new Thread(Serve) { IsBackground = true };
            this.worker.Start();
        }

        public void Dispose()
        {
            if (this.listener.IsListening)
                this.listener.Stop();
            this.listener.Close();
        }

        private void Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                int status = 200;
                string reply;
                try
                {
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        reply = Answer(reader.ReadToEnd());
                }
                catch (Exception ex)
                {
                    status = 400;
                    reply = "<RESPONSE>" + System.Security.SecurityElement.Escape(ex.Message) + "</RESPONSE>";
                }

                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Answers one export request envelope.
        /// </summary>
        public string Answer(string requestXml)
        {
            XElement request = XElement.Parse(requestXml);
            XElement description = request.Descendants("REQUESTDESC").First();
            string report = (string)description.Element("REPORTNAME");
            XElement variables = description.Element("STATICVARIABLES");

            XElement company = FindCompany(Variable(variables, "SVCURRENTCOMPANY"));

            switch (report)
            {
                case "List of Companies":
                    return new XElement("ENVELOPE",
                        new XElement("COMPANYNAME.LIST",
                            this.data.Elements("COMPANY").Select(c => new XElement("COMPANYNAME", (string)c.Attribute("NAME"))))).ToString(SaveOptions.DisableFormatting);

                case "List of Accounts":
                    return Masters(company, Variable(variables, "ACCOUNTTYPE"));

                case "Ledger Vouchers":
                    return LedgerVouchers(company, Variable(variables, "LEDGERNAME"));

                case "Bills Receivable":
                    return BillsReceivable(company, ParseDate(Variable(variables, "SVFROMDATE")), ParseDate(Variable(variables, "SVTODATE")));

                case "Post Dated Vouchers":
                    return PostDatedVouchers(company);

                case "Stock Category Summary":
                    return StockSummary(company);

                default:
                    throw new NotSupportedException("Unknown report: " + report);
            }
        }

        private static string Variable(XElement variables, string name)
        {
            string value = variables == null ? null : (string)variables.Element(name);
            return value == null ? null : value.Trim().Trim('\'');
        }

        /// <summary>
        /// Without a company name the first company answers, as Tally does with its current company.
        /// </summary>
        private XElement FindCompany(string name)
        {
            if (string.IsNullOrEmpty(name))
                return this.data.Elements("COMPANY").FirstOrDefault() ?? new XElement("COMPANY");

            return this.data.Elements("COMPANY").FirstOrDefault(c => (string)c.Attribute("NAME") == name) ?? new XElement("COMPANY");
        }

        private static string Masters(XElement company, string accountType)
        {
            string master;
            switch (accountType)
            {
                case "Groups": master = "GROUP"; break;
                case "Ledgers": master = "LEDGER"; break;
                case "Godowns": master = "GODOWN"; break;
                case "Stock Items": master = "STOCKITEM"; break;
                case "Stock Groups": master = "STOCKGROUP"; break;
                default: throw new NotSupportedException("Unknown account type: " + accountType);
            }

            return new XElement("ENVELOPE",
                new XElement("BODY",
                    new XElement("IMPORTDATA",
                        new XElement("REQUESTDATA",
                            company.Elements(master).Select(m => new XElement("TALLYMESSAGE", new XElement(m))))))).ToString(SaveOptions.DisableFormatting);
        }

        private static string LedgerVouchers(XElement company, string ledgerName)
        {
            XElement envelope = new XElement("ENVELOPE");

            foreach (XElement voucher in company.Elements("VOUCHER"))
            {
                double amount = (double)voucher.Attribute("AMOUNT");
                string other;
                if ((string)voucher.Attribute("PARTY") == ledgerName)
                {
                    other = (string)voucher.Attribute("ACCOUNT");
                }
                else if ((string)voucher.Attribute("ACCOUNT") == ledgerName)
                {
                    other = (string)voucher.Attribute("PARTY");
                    amount = -amount;
                }
                else
                {
                    continue;
                }

                envelope.Add(
                    new XElement("DSPVCHDATE", ((DateTime)voucher.Attribute("DATE")).ToString("d-M-yyyy", CultureInfo.InvariantCulture)),
                    new XElement("DSPVCHLEDACCOUNT", other),
                    new XElement("DSPVCHTYPE", (string)voucher.Attribute("TYPE")),
                    new XElement("DSPVCHDRAMT", amount < 0 ? Number(amount) : string.Empty),
                    new XElement("DSPVCHCRAMT", amount < 0 ? string.Empty : Number(amount)),
                    new XElement("DSPEXPLVCHNUMBER", string.Format("(No.: {0})", (string)voucher.Attribute("NUMBER"))));
            }

            return envelope.ToString(SaveOptions.DisableFormatting);
        }

        private static string BillsReceivable(XElement company, DateTime fromDate, DateTime toDate)
        {
            XElement envelope = new XElement("ENVELOPE");

            foreach (XElement bill in company.Elements("BILL"))
            {
                DateTime date = (DateTime)bill.Attribute("DATE");
                if (date < fromDate.Date || date > toDate.Date)
                    continue;

                DateTime dueDate = (DateTime)bill.Attribute("DUEDATE");
                int overdueDays = (DateTime.Today - dueDate).Days;

                envelope.Add(
                    new XElement("BILLFIXED",
                        new XElement("BILLDATE", date.ToString("d-MMM-yyyy", CultureInfo.InvariantCulture)),
                        new XElement("BILLREF", (string)bill.Attribute("REF")),
                        new XElement("BILLPARTY", (string)bill.Attribute("PARTY"))),
                    new XElement("BILLCL", Number((double)bill.Attribute("AMOUNT"))),
                    new XElement("BILLDUE", dueDate.ToString("d-MMM-yyyy", CultureInfo.InvariantCulture)),
                    new XElement("BILLOVERDUE", overdueDays > 0 ? overdueDays.ToString(CultureInfo.InvariantCulture) : string.Empty));
            }

            return envelope.ToString(SaveOptions.DisableFormatting);
        }

        private static string PostDatedVouchers(XElement company)
        {
            return new XElement("ENVELOPE",
                new XElement("BODY",
                    new XElement("IMPORTDATA",
                        new XElement("REQUESTDATA",
                            company.Elements("PDC").Select(p => new XElement("TALLYMESSAGE",
                                new XElement("VOUCHER",
                                    new XElement("DATE", ((DateTime)p.Attribute("DATE")).ToString("yyyyMMdd", CultureInfo.InvariantCulture)),
                                    new XElement("PARTYLEDGERNAME", (string)p.Attribute("PARTY")),
                                    new XElement("NARRATION", (string)p.Attribute("NARRATION")),
                                    new XElement("ALLLEDGERENTRIES.LIST",
                                        new XElement("AMOUNT", Number((double)p.Attribute("AMOUNT"))))))))))).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Per item: its name, its total closing stock, then one godown name and closing stock pair
        /// for each godown that holds it.
        /// </summary>
        private static string StockSummary(XElement company)
        {
            XElement envelope = new XElement("ENVELOPE");

            foreach (XElement item in company.Elements("STOCKITEM"))
            {
                string unit = (string)item.Element("BASEUNITS");
                envelope.Add(
                    new XElement("DSPACCNAME", (string)item.Attribute("NAME")),
                    StockInfo(item.Elements("STOCK").Sum(s => (double)s.Attribute("QTY")), unit));

                foreach (XElement stock in item.Elements("STOCK"))
                {
                    envelope.Add(
                        new XElement("DSPGODOWNNAME", (string)stock.Attribute("GODOWN")),
                        StockInfo((double)stock.Attribute("QTY"), unit));
                }
            }

            return envelope.ToString(SaveOptions.DisableFormatting);
        }

        private static XElement StockInfo(double quantity, string unit)
        {
            return new XElement("DSPSTKINFO",
                new XElement("DSPSTKCL",
                    new XElement("DSPCLQTY", Number(quantity) + " " + unit)));
        }

        private static DateTime ParseDate(string value)
        {
            return DateTime.ParseExact(value, "d-MMM-yyyy", CultureInfo.InvariantCulture);
        }

        private static string Number(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
