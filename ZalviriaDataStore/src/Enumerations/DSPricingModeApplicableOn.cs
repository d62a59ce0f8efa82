/*
 * Byte-backed: Both is 0 and the default, then Discount_Markup 1 and Price_MRP 2.
 */
namespace Zalviria.Data.Store.Enumerations{
    public enum DSPricingModeApplicableOn : byte
    {
        Both,
        Discount_Markup,
        Price_MRP
    }
}
