/*
 * The data shape for a purchase return, extending EDSInventoryVoucher with party, tax, purchase
 * type, account, godown, amount and detail data. It matches EDSPurchaseVoucher member for member
 * and adds OriginalPurchase. The two classes declare their fields separately, so a change to one
 * is not carried to the other. On a new instance, lists and detail objects are null, codes are 0
 * and amounts are 0.0.
 */
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;

namespace Zalviria.Data.Store.Entities
{
    public class EDSPurchaseReturnVoucher : EDSInventoryVoucher
    {
        #region "Constructor"
        public EDSPurchaseReturnVoucher()
        {
            // The base constructor has already run when this line executes. It therefore sets the
            // inherited Type to 10 on every new instance, replacing anything the base constructor
            // put there.
            this.Type = 10;
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// The party is kept as a code, a name and state data side by side. No setter derives one
        /// from another, so callers must fill each one.
        /// </summary>
        private long _PartyCode;
        public long PartyCode
        {
            get { return _PartyCode; }
            set { _PartyCode = value; }
        }

        private string _PartyName;
        public string PartyName
        {
            get { return _PartyName; }
            set { _PartyName = value; }
        }

        private long _PartyStateCode;
        public long PartyStateCode
        {
            get { return _PartyStateCode; }
            set { _PartyStateCode = value; }
        }

        private string _PartyStateName;
        public string PartyStateName
        {
            get { return _PartyStateName; }
            set { _PartyStateName = value; }
        }

        private string _PartyStateTinDigit;
        public string PartyStateTinDigit
        {
            get { return _PartyStateTinDigit; }
            set { _PartyStateTinDigit = value; }
        }

        /// <summary>
        /// TaxationType and RegionType hold their enum's zero value until set.
        /// </summary>
        private DSTaxationType _TaxationType;
        public DSTaxationType TaxationType
        {
            get { return _TaxationType; }
            set { _TaxationType = value; }
        }

        private DSRegionType _RegionType;
        public DSRegionType RegionType
        {
            get { return _RegionType; }
            set { _RegionType = value; }
        }

        /// <summary>
        /// The purchase type, the purchase account and the godown each pair a long code with a
        /// string name. The code is 0 and the name null until assigned.
        /// </summary>
        private long _PurchaseTypeCode;
        public long PurchaseTypeCode
        {
            get { return _PurchaseTypeCode; }
            set { _PurchaseTypeCode = value; }
        }

        private string _PurchaseTypeName;
        public string PurchaseTypeName
        {
            get { return _PurchaseTypeName; }
            set { _PurchaseTypeName = value; }
        }

        private long _PurchaseAccountCode;
        public long PurchaseAccountCode
        {
            get { return _PurchaseAccountCode; }
            set { _PurchaseAccountCode = value; }
        }

        private string _PurchaseAccountName;
        public string PurchaseAccountName
        {
            get { return _PurchaseAccountName; }
            set { _PurchaseAccountName = value; }
        }

        private long _GodownCode;
        public long GodownCode
        {
            get { return _GodownCode; }
            set { _GodownCode = value; }
        }

        private string _GodownName;
        public string GodownName
        {
            get { return _GodownName; }
            set { _GodownName = value; }
        }

        /// <summary>
        /// Amount and PurchaseAmount are doubles stored exactly as assigned. Nothing here computes
        /// either one from Items, VoucherTaxes or Accounts, so keeping them consistent is up to the
        /// caller.
        /// </summary>
        private double _Amount;
        public double Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }

        private double _PurchaseAmount;
        public double PurchaseAmount
        {
            get { return _PurchaseAmount; }
            set { _PurchaseAmount = value; }
        }

        /// <summary>
        /// The purchase this return refers to. It is null unless a caller sets it, and it is the
        /// one member that EDSPurchaseVoucher does not have.
        /// </summary>
        private EDSOriginalPurchaseDetail _OriginalPurchase;
        public EDSOriginalPurchaseDetail OriginalPurchase
        {
            get { return _OriginalPurchase; }
            set { _OriginalPurchase = value; }
        }

        private EDSTransportDetails _TransportDetails;
        public EDSTransportDetails TransportDetails
        {
            get { return _TransportDetails; }
            set { _TransportDetails = value; }
        }

        /// <summary>
        /// The item lines of the return. The list is held by reference and is null on a new
        /// instance.
        /// </summary>
        private IList<EDSItem> _Items;
        public IList<EDSItem> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        private EDSSettlementDetails _SettlementDetails;
        public EDSSettlementDetails SettlementDetails
        {
            get { return _SettlementDetails; }
            set { _SettlementDetails = value; }
        }

        /// <summary>
        /// The tax, account, cost centre and account reference lists are also null by default. Code
        /// that totals them must handle null as well as empty.
        /// </summary>
        private IList<EDSVoucherTax> _VoucherTaxes;
        public IList<EDSVoucherTax> VoucherTaxes
        {
            get { return _VoucherTaxes; }
            set { _VoucherTaxes = value; }
        }

        private IList<EDSAccount> _Accounts;
        public IList<EDSAccount> Accounts
        {
            get { return _Accounts; }
            set { _Accounts = value; }
        }

        private IList<EDSCostCentre> _CostCentre;
        public IList<EDSCostCentre> CostCentre
        {
            get { return _CostCentre; }
            set { _CostCentre = value; }
        }

        private IList<EDSAccountReference> _AccountReferences;
        public IList<EDSAccountReference> AccountReferences
        {
            get { return _AccountReferences; }
            set { _AccountReferences = value; }
        }

        /// <summary>
        /// The billing details object, null until assigned.
        /// </summary>
        private EDSBillingDetails _BillingDetails;
        public EDSBillingDetails BillingDetails
        {
            get { return _BillingDetails; }
            set { _BillingDetails = value; }
        }
        #endregion
    }
}
