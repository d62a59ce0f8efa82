/*
 * Collects pricing switches: date-wise pricing, calculating from purchase price, and updating last
 * sale or purchase price. It also holds the pricing mode and what it applies to, the price and
 * discount structure, price-list ordering against party and item, unit-wise last item price, and
 * treating MRP as sale price.
 */
namespace Zalviria.Data.Store.Entities
{
	#region CLASS: EDSPricingConfiguration
	public class EDSPricingConfiguration
	{
		#region PROPERTIES
		/// <summary>
		/// Each flag starts false, so a new instance has every option off until it is set.
		/// </summary>
		private bool dateWisePricing;
		private bool calculateFromPurchasePrice;
		private bool updateLastSalePrice;
		private bool updateLastPurchasePrice;
		/// <summary>
		/// The three enum fields are named with their full namespace rather than through a using
		/// directive, and each starts at the value zero.
		/// </summary>
		private Zalviria.Data.Store.Enumerations.DSPricingMode pricingMode;
		private Zalviria.Data.Store.Enumerations.DSPriceAndDiscountStructure priceAndDiscountStructure;
		/// <summary>
		/// These two flags are separate booleans, so both can be true at once, and this class does
		/// not choose between them.
		/// </summary>
		private bool priceListAfterParty;
		private bool priceListAfterItem;
		private Zalviria.Data.Store.Enumerations.DSPricingModeApplicableOn pricingModeApplicableOn;
		private bool lastItemPriceUnitWise;
		private bool treatMRPasSalePrice;

		public bool DateWisePricing
		{
			get { return dateWisePricing; }
			set { dateWisePricing = value; }
		}
		public bool CalculateFromPurchasePrice
		{
			get { return calculateFromPurchasePrice; }
			set { calculateFromPurchasePrice = value; }
		}
		public bool UpdateLastSalePrice
		{
			get { return updateLastSalePrice; }
			set { updateLastSalePrice = value; }
		}
		public bool UpdateLastPurchasePrice
		{
			get { return updateLastPurchasePrice; }
			set { updateLastPurchasePrice = value; }
		}
		public Zalviria.Data.Store.Enumerations.DSPricingMode PricingMode
		{
			get { return pricingMode; }
			set { pricingMode = value; }
		}
		public Zalviria.Data.Store.Enumerations.DSPriceAndDiscountStructure PriceAndDiscountStructure
		{
			get { return priceAndDiscountStructure; }
			set { priceAndDiscountStructure = value; }
		}
		public bool PriceListAfterParty
		{
			get { return priceListAfterParty; }
			set { priceListAfterParty = value; }
		}
		public bool PriceListAfterItem
		{
			get { return priceListAfterItem; }
			set { priceListAfterItem = value; }
		}
		public Zalviria.Data.Store.Enumerations.DSPricingModeApplicableOn PricingModeApplicableOn
		{
			get { return pricingModeApplicableOn; }
			set { pricingModeApplicableOn = value; }
		}
		public bool LastItemPriceUnitWise
		{
			get { return lastItemPriceUnitWise; }
			set { lastItemPriceUnitWise = value; }
		}
		public bool TreatMRPasSalePrice
		{
			get { return treatMRPasSalePrice; }
			set { treatMRPasSalePrice = value; }
		}

		#endregion
	}
	#endregion CLASS: EDSPricingConfiguration
}
