/*
 * Gathers sales pricing options into one mutable object. It holds bool flags for date-wise
 * pricing, calculating from purchase price, updating the last sale price, PriceListAfterParty,
 * PriceListAfterItem, unit-wise last item price and treating MRP as sale price, plus three
 * enum-typed choices. Each property is a plain get/set over a private field. The class enforces no
 * combination of options, so any mix of flags can be set together and interpreting them is left to
 * callers.
 */
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSSalesPriceConfiguration
    {
        #region Constructor
        /// <summary>
        /// Sets nothing, so every flag starts false and each enum property starts at its type's
        /// zero value.
        /// </summary>
        public EDSSalesPriceConfiguration()
        {

        }
        #endregion

        #region Properties

        private bool dateWisePricing;
        public bool DateWisePricing
        {
            get
            {
                return dateWisePricing;
            }
            set
            {
                dateWisePricing = value;
            }
        }

        private bool calculateFromPurchasePrice;
        public bool CalculateFromPurchasePrice
        {
            get
            {
                return calculateFromPurchasePrice;
            }
            set
            {
                calculateFromPurchasePrice = value;
            }
        }

        private bool updateLastSalePrice;
        public bool UpdateLastSalePrice
        {
            get
            {
                return updateLastSalePrice;
            }
            set
            {
                updateLastSalePrice = value;
            }
        }

        /// <summary>
        /// PricingMode, PriceAndDiscountStructure and PricingModeApplicableOn accept any value of
        /// their enum's underlying type without checking it against the declared members.
        /// </summary>
        private DSPricingMode pricingMode;
        public DSPricingMode PricingMode
        {
            get
            {
                return pricingMode;
            }
            set
            {
                pricingMode = value;
            }
        }

        private DSPriceAndDiscountStructure priceAndDiscountStructure;
        public DSPriceAndDiscountStructure PriceAndDiscountStructure
        {
            get
            {
                return priceAndDiscountStructure;
            }
            set
            {
                priceAndDiscountStructure = value;
            }
        }

        /// <summary>
        /// PriceListAfterParty and PriceListAfterItem are separate bools, so both can be true, or
        /// both false, at once; nothing here makes them exclusive.
        /// </summary>
        private bool priceListAfterParty;
        public bool PriceListAfterParty
        {
            get
            {
                return priceListAfterParty;
            }
            set
            {
                priceListAfterParty = value;
            }
        }

        private bool priceListAfterItem;
        public bool PriceListAfterItem
        {
            get
            {
                return priceListAfterItem;
            }
            set
            {
                priceListAfterItem = value;
            }
        }

        private DSPricingModeApplicableOn pricingModeApplicableOn;
        public DSPricingModeApplicableOn PricingModeApplicableOn 
        {
            get { return pricingModeApplicableOn; }
            set { pricingModeApplicableOn = value; }
        }

        private bool lastItemPriceUnitWise;
        public bool LastItemPriceUnitWise
        {
            get { return lastItemPriceUnitWise; }
            set { lastItemPriceUnitWise = value; }
        }

        /// <summary>
        /// Defaults to false like every other flag here; setting it does not alter PricingMode or
        /// any other property.
        /// </summary>
        private bool treatMRPasSalePrice;
        public bool TreatMRPasSalePrice
        {
            get { return treatMRPasSalePrice; }
            set { treatMRPasSalePrice = value; }
        }
        #endregion
    }
}
