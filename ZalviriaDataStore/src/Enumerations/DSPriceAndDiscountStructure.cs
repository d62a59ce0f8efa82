/*
 * Int-backed, unlike the other enums here; values run 1 to 4 plus Mix_Mode 30, so default 0 is
 * unnamed.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSPriceAndDiscountStructure{
		Party_Group_Item_Group_Wise =1,
		Party_Group_Item_Wise =2,
		Party_Item_Group_Wise = 3,
		Party_Item_Wise =4,
		Mix_Mode = 30
	}
}
