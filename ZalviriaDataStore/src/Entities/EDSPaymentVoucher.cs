/*
 * Extends EDSAccountingVoucher, and the constructor sets the inherited Type to 19. The header
 * region holds party code, cheque type, cheque date and amount. The details region holds three
 * lists: payment amounts, cost centres and account references. Amount is stored on its own and is
 * not summed from Payments.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSPaymentVoucher : EDSAccountingVoucher
    {
        public EDSPaymentVoucher()
        {
            Type = 19;
        }

        #region Header

        private long partyCode;
        public long PartyCode
        {
            get { return partyCode; }
            set { partyCode = value; }
        }

        private DSChequeType chequeType;
        public DSChequeType ChequeType
        {
            get { return chequeType; }
            set { chequeType = value; }
        }

        /// <summary>
        /// An unset cheque date reads DateTime.MinValue, not null.
        /// </summary>
        private DateTime chequeDate;
        public DateTime ChequeDate
        {
            get { return chequeDate; }
            set { chequeDate = value; }
        }

        private double amount;
        public double Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        #endregion

        #region Details
        /// <summary>
        /// This list and the two below stay null until assigned, because the constructor creates
        /// none of them.
        /// </summary>
        private IList<EDSAmount> payments;
        public IList<EDSAmount> Payments
        {
            get { return payments; }
            set { payments = value; }
        }

        private IList<EDSCostCentre> costCentre;
        public IList<EDSCostCentre> CostCentre
        {
            get { return costCentre; }
            set { costCentre = value; }
        }

        private IList<EDSAccountReference> accountReferences;
        public IList<EDSAccountReference> AccountReferences
        {
            get { return accountReferences; }
            set { accountReferences = value; }
        }
        #endregion

    }
}
