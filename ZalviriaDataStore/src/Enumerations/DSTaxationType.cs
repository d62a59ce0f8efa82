/*
 * Byte-backed: VoucherWise 0 as default, ItemWise 1, Exempt 2 and ZeroRated 3.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSTaxationType : byte {
		VoucherWise,
		ItemWise,
		Exempt,
		ZeroRated
	}
}
