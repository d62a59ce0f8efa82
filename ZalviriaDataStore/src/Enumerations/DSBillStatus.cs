/*
 * Byte-backed values Pending 0, Due 1, Cleared 2, with All last as 3.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSBillStatus: byte{
		Pending,
		Due,
		Cleared,
		All
	}
}
