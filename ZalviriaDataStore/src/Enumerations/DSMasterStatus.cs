/*
 * Byte-backed states New 0, Failed 1 and Synced 2, numbered the same as DSVoucherStatus.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSMasterStatus: byte{
		New,
		Failed,
		Synced
	}
}
