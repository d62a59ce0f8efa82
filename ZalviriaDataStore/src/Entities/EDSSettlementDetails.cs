/*
 * Records how a settlement is split across payment channels in one mutable object: cash, cheque
 * and three CC channels. Each channel has an amount, a narration string and an account code, and
 * cash also has a separate received amount. The properties come in parallel sets named by channel,
 * such as CashAmount, CashNarr and CashAccCode, so code that walks the channels has to read the
 * matching set for each one. Every property is a plain get/set over a private field; the class
 * computes no total or balance.
 */
namespace Zalviria.Data.Store.Entities
{
    public class EDSSettlementDetails
    {
        #region Constructor
        /// <summary>
        /// Sets nothing, so a channel that is never assigned reads as amount 0.0, narration null
        /// and account code 0.
        /// </summary>
        public EDSSettlementDetails()
        {

        }
        #endregion

        #region Properties

        private double cashAmount;
        public double CashAmount
        {
            get
            {
                return cashAmount;
            }
            set
            {
                cashAmount = value;
            }
        }

        /// <summary>
        /// CashRecdAmount is stored separately from CashAmount with no link between them. Any
        /// difference has to be worked out by the caller; for example, 500 received against a cash
        /// amount of 480 leaves 20. It is also the only amount without its own narration or account
        /// code.
        /// </summary>
        private double cashRecdAmount;
        public double CashRecdAmount
        {
            get
            {
                return cashRecdAmount;
            }
            set
            {
                cashRecdAmount = value;
            }
        }

        private double chequeAmount;
        public double ChequeAmount
        {
            get
            {
                return chequeAmount;
            }
            set
            {
                chequeAmount = value;
            }
        }

        /// <summary>
        /// The three CC channels are fixed separate fields rather than a collection, so code
        /// handling them must treat CC1, CC2 and CC3 one by one.
        /// </summary>
        private double cc1Amount;
        public double CC1Amount
        {
            get
            {
                return cc1Amount;
            }
            set
            {
                cc1Amount = value;
            }
        }

        private double cc2Amount;
        public double CC2Amount
        {
            get
            {
                return cc2Amount;
            }
            set
            {
                cc2Amount = value;
            }
        }

        private double cc3Amount;
        public double CC3Amount
        {
            get
            {
                return cc3Amount;
            }
            set
            {
                cc3Amount = value;
            }
        }

        /// <summary>
        /// Narrations are stored as given; both null and empty strings are allowed.
        /// </summary>
        private string cashNarr;
        public string CashNarr
        {
            get
            {
                return cashNarr;
            }
            set
            {
                cashNarr = value;
            }
        }

        private string chequeNarr;
        public string ChequeNarr
        {
            get
            {
                return chequeNarr;
            }
            set
            {
                chequeNarr = value;
            }
        }

        private string cc1Narr;
        public string CC1Narr
        {
            get
            {
                return cc1Narr;
            }
            set
            {
                cc1Narr = value;
            }
        }

        private string cc2Narr;
        public string CC2Narr
        {
            get
            {
                return cc2Narr;
            }
            set
            {
                cc2Narr = value;
            }
        }

        private string cc3Narr;
        public string CC3Narr
        {
            get
            {
                return cc3Narr;
            }
            set
            {
                cc3Narr = value;
            }
        }

        /// <summary>
        /// Account codes are longs defaulting to 0; nothing checks that a code is set when its
        /// matching amount is non-zero.
        /// </summary>
        private long cashAccCode;
        public long CashAccCode
        {
            get
            {
                return cashAccCode;
            }
            set
            {
                cashAccCode = value;
            }
        }

        private long cc1AccCode;
        public long CC1AccCode
        {
            get
            {
                return cc1AccCode;
            }
            set
            {
                cc1AccCode = value;
            }
        }

        private long cc2AccCode;
        public long CC2AccCode
        {
            get
            {
                return cc2AccCode;
            }
            set
            {
                cc2AccCode = value;
            }
        }

        private long cc3AccCode;
        public long CC3AccCode
        {
            get
            {
                return cc3AccCode;
            }
            set
            {
                cc3AccCode = value;
            }
        }

        private long chequeAccCode;
        public long ChequeAccCode
        {
            get
            {
                return chequeAccCode;
            }
            set
            {
                chequeAccCode = value;
            }
        }

        #endregion
    }
}
