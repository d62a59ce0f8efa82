/*
 * Models a journal voucher as an accounting voucher with a party code, a total amount, lists of
 * EDSAmount entries, account references and cost-centre rows, and four free-text transport fields.
 * It has the same fields as the credit and debit note classes; only the Type value its constructor
 * sets distinguishes it.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
	public class EDSJournalVoucher : EDSAccountingVoucher 
	{
		#region Member Variables

        private long _PartyCode;
        private double _Amount;
        private IList<EDSAmount> _Journals;
        private IList<EDSAccountReference> _AccountReferences;
        private IList<EDSCostCentre> _CostCentre;
        private string _Transport;
        private string _GrNo;
        private string _VechileNo;
        private string _Station;

		#endregion

		#region Constructor

        /// <summary>
        /// The base constructors run first, and then Type is set to 16. Journals, AccountReferences
        /// and CostCentre are not created here and stay null until a caller assigns them. Because
        /// Type has a public setter, code outside this class can overwrite the 16.
        /// </summary>
        public EDSJournalVoucher()
            : base()
        {
            Type = 16;
        }

		#endregion

		#region Public Properties

        public long PartyCode
        {
            get { return _PartyCode; }
            set { _PartyCode = value; }
        }

        /// <summary>
        /// Amount is stored independently; nothing here derives it from Journals.
        /// </summary>
        public double Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }

        public IList<EDSAmount> Journals
        {
            get { return _Journals; }
            set { _Journals = value; }
        }

        public IList<EDSAccountReference> AccountReferences
        {
            get { return _AccountReferences; }
            set { _AccountReferences = value; }
        }

        public IList<EDSCostCentre> CostCentre
        {
            get { return _CostCentre; }
            set { _CostCentre = value; }
        }

        public string Transport
        {
            get { return _Transport; }
            set { _Transport = value; }
        }

        public string GrNo
        {
            get { return _GrNo; }
            set { _GrNo = value; }
        }

        public string VechileNo
        {
            get { return _VechileNo; }
            set { _VechileNo = value; }
        }

        public string Station
        {
            get { return _Station; }
            set { _Station = value; }
        }

		#endregion
	}
}
