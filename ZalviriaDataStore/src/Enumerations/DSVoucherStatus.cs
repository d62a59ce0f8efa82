/*
 * Byte-backed states New 0, Failed 1 and Synced 2, numbered the same as DSMasterStatus.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSVoucherStatus: byte{
		New,
		Failed,
		Synced
	}
}
