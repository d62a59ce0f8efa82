/*
 * Byte-backed enumeration with Pending as 0, the default, and Due as 1.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSOrderStatus: byte{
		Pending,
		Due
	}
}
