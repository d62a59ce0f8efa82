/*
 * Byte-backed enumeration with two values: Busy is 0 and Tally is 1.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSApplicationType: byte{
		Busy,
		Tally
	}
}
