/*
 * Default is 0 and LastPartyPrice 1; LastSalePrice is pinned to 5, leaving 2 to 4 unnamed.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSItemSalePrice: byte{
		Default,
		LastPartyPrice,
		LastSalePrice = 5
	}
}
