/*
 * Models a sale return as an inventory voucher. It holds the party and its state details, taxation
 * and region kinds, sale type, sale account and godown codes, two amounts, transport text fields,
 * the original sale record, and lists of items, voucher taxes, accounts, cost-centre rows and
 * account references. The constructor fixes Type; every other reference field is left null for
 * callers to fill.
 */
using System;
using System.Collections.Generic;
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
	public class EDSSaleReturnVoucher : EDSInventoryVoucher
	{
		#region Member Variables

		private long _PartyCode;
		private long _PartyStateCode;
		/// <summary>
		/// This value is held as a string, so leading zeros in the digits are kept. Nothing here
		/// checks its length or content.
		/// </summary>
		private string _PartyStateTinDigit;
        /// <summary>
        /// TaxationType and RegionType are enums, so an unset instance holds the underlying value
        /// zero, whichever member that is.
        /// </summary>
        private DSTaxationType _TaxationType;
        private DSRegionType _RegionType;
		private long _SaleTypeCode;
		private long _SaleAccountCode;
		private long _GodownCode;
		/// <summary>
		/// Amount and SaleAmount are separate stored doubles. Nothing here computes either one from
		/// Items, VoucherTaxes or Accounts, or checks one against the other.
		/// </summary>
		private double _Amount;
        private double _SaleAmount;
        private string _Transport;
        private string _GrNo;
        private string _VechileNo;
        private string _Station;
        /// <summary>
        /// OriginalSale is null until assigned, and nothing here requires it to be set.
        /// </summary>
        private EDSOriginalSaleDetail _OriginalSale;
        private IList<EDSItem> _Items;
        private IList<EDSVoucherTax> _VoucherTaxes;
        private IList<EDSAccount> _Accounts;
		private IList<EDSCostCentre> _CostCentre;
		private IList<EDSAccountReference> _AccountReferences;

		#endregion

		#region Constructor

		/// <summary>
		/// The base constructors run first, and then Type is set to 3. Items, VoucherTaxes,
		/// Accounts, CostCentre and AccountReferences are not created, so each one is null until a
		/// caller assigns a list.
		/// </summary>
		public EDSSaleReturnVoucher() : base()
		{
			Type = 3;
		}

		#endregion

		#region Public Properties

		public long PartyCode
		{
			get { return _PartyCode; }
			set { _PartyCode = value; }
		}

		public long PartyStateCode
		{
			get { return _PartyStateCode; }
			set { _PartyStateCode = value; }
		}

		public string PartyStateTinDigit
		{
			get { return _PartyStateTinDigit; }
			set { _PartyStateTinDigit = value; }
		}

        public DSTaxationType TaxationType
        {
            get { return _TaxationType; }
            set { _TaxationType = value; }
        }

        public DSRegionType RegionType
        {
            get { return _RegionType; }
            set { _RegionType = value; }
        }

		public long SaleTypeCode
		{
			get { return _SaleTypeCode; }
			set { _SaleTypeCode = value; }
		}

		public long SaleAccountCode
		{
			get { return _SaleAccountCode; }
			set { _SaleAccountCode = value; }
		}

		public long GodownCode
		{
			get { return _GodownCode; }
			set { _GodownCode = value; }
		}

		public double Amount
		{
			get { return _Amount; }
			set { _Amount = value; }
		}

		public double SaleAmount
		{
			get { return _SaleAmount; }
			set { _SaleAmount = value; }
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

        public EDSOriginalSaleDetail OriginalSale
        {
            get { return _OriginalSale; }
            set { _OriginalSale = value; }
        }

        public IList<EDSItem> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        public IList<EDSVoucherTax> VoucherTaxes
        {
            get { return _VoucherTaxes; }
            set { _VoucherTaxes = value; }
        }

        public IList<EDSAccount> Accounts
        {
            get { return _Accounts; }
            set { _Accounts = value; }
        }

        public IList<EDSCostCentre> CostCentre
        {
            get { return _CostCentre; }
            set { _CostCentre = value; }
        }

        public IList<EDSAccountReference> AccountReferences
        {
            get { return _AccountReferences; }
            set { _AccountReferences = value; }
        }

		#endregion
	}
}
