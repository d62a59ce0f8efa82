/*
 * The data shape for a purchase, extending EDSInventoryVoucher with party, tax, purchase type,
 * account, godown, amounts, transport, items, settlement, taxes, accounts, cost centres, account
 * references and billing. Every member is a plain get/set pair over a private field, so the class
 * holds no logic and validates nothing. It carries the same members as EDSPurchaseReturnVoucher
 * except OriginalPurchase.
 */
using Zalviria.Data.Store.Enumerations;
using System;
using System.Collections.Generic;

namespace Zalviria.Data.Store.Entities
{
    public class EDSPurchaseVoucher : EDSInventoryVoucher
    {
        #region "Constructor"
        public EDSPurchaseVoucher()
        {
            // This runs after the base constructor, so each new purchase voucher starts with the
            // inherited Type set to 2.
            this.Type = 2;
        }
        #endregion

        #region "Properties"
        /// <summary>
        /// The party code, name and state fields are independent. Setting the code fills in neither
        /// the name nor the state.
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
        /// TaxationType and RegionType keep their enum's zero value until a caller assigns them.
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
        /// The purchase type, the account and the godown are each stored as a code with a name, and
        /// no check ties the name to the code.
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
        /// Both amounts are doubles that are only stored. No member adds up Items or VoucherTaxes
        /// to produce them.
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
        /// The transport and settlement detail objects are null on a new instance.
        /// </summary>
        private EDSTransportDetails _TransportDetails;
        public EDSTransportDetails TransportDetails
        {
            get { return _TransportDetails; }
            set { _TransportDetails = value; }
        }

        /// <summary>
        /// The item lines are held by reference, so edits to the assigned list appear here. The
        /// list is null until set.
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
        /// The tax, account, cost centre and account reference lists start null, so readers must
        /// treat null and empty alike.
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
        /// The billing details object is null until assigned.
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
