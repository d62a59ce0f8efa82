/*
 * A settings record for purchase pricing: six boolean switches and three enumeration choices from
 * Zalviria.Data.Store.Enumerations, each a plain get/set property. No member reads another, so
 * this class enforces no combination rules, and any precedence among them falls to the code that
 * consumes the record. A new instance has every flag false and each enum at its zero value.
 */
using Zalviria.Data.Store.Enumerations;

namespace Zalviria.Data.Store.Entities
{
    public class EDSPurchasePriceConfiguration
    {
        #region "Constructor"
        public EDSPurchasePriceConfiguration()
        {
        }
        #endregion

        #region "Properties"
        private bool _DateWisePricing;
        public bool DateWisePricing
        {
            get { return _DateWisePricing; }
            set { _DateWisePricing = value; }
        }

        private bool _CalculateFromPurchasePrice;
        public bool CalculateFromPurchasePrice
        {
            get { return _CalculateFromPurchasePrice; }
            set { _CalculateFromPurchasePrice = value; }
        }

        private bool _UpdateLastPurchasePrice;
        public bool UpdateLastPurchasePrice
        {
            get { return _UpdateLastPurchasePrice; }
            set { _UpdateLastPurchasePrice = value; }
        }

        /// <summary>
        /// PricingMode holds the DSPricingMode value 0 until a caller assigns it, and a reader gets
        /// that value if it is never set.
        /// </summary>
        private DSPricingMode _PricingMode;
        public DSPricingMode PricingMode
        {
            get { return _PricingMode; }
            set { _PricingMode = value; }
        }

        private DSPriceAndDiscountStructure _PriceAndDiscountStructure;
        public DSPriceAndDiscountStructure PriceAndDiscountStructure
        {
            get { return _PriceAndDiscountStructure; }
            set { _PriceAndDiscountStructure = value; }
        }

        /// <summary>
        /// PriceListAfterParty and PriceListAfterItem are separate flags. Both can be true at once,
        /// and nothing here chooses between them.
        /// </summary>
        private bool _PriceListAfterParty;
        public bool PriceListAfterParty
        {
            get { return _PriceListAfterParty; }
            set { _PriceListAfterParty = value; }
        }

        private bool _PriceListAfterItem;
        public bool PriceListAfterItem
        {
            get { return _PriceListAfterItem; }
            set { _PriceListAfterItem = value; }
        }

        private DSPricingModeApplicableOn _PricingModeApplicableOn;
        public DSPricingModeApplicableOn PricingModeApplicableOn
        {
            get { return _PricingModeApplicableOn; }
            set { _PricingModeApplicableOn = value; }
        }

        /// <summary>
        /// LastItemPriceUnitWise is false by default, like every other flag in this class.
        /// </summary>
        private bool _LastItemPriceUnitWise;
        public bool LastItemPriceUnitWise
        {
            get { return _LastItemPriceUnitWise; }
            set { _LastItemPriceUnitWise = value; }
        }
        #endregion
    }
}
