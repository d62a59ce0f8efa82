/*
 * Byte-backed modes numbered in declared order from Default 0 through Last_Item_Price 5.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSPricingMode : byte{
        Default,
        Show_Party_Last_Prices,
		Party_Item_Wise_Structure,
		Item_Quantity_Wise_Structure,
		Multiple_Price_List,
		Last_Item_Price

	}
}
