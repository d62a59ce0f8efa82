/*
 * Byte-backed: GreaterThanZero 0, EqualsToZero 1, LessThanToZero 2, and All last as 3.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSStockQuantity: byte {
		GreaterThanZero,
		EqualsToZero,
		LessThanToZero,
		All
	}
}
