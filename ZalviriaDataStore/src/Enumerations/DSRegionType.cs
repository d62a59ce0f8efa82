/*
 * Byte-backed enumeration where Local is 0, the default, and Inter_State is 1.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSRegionType: byte{
		Local,
		Inter_State
	}
}
