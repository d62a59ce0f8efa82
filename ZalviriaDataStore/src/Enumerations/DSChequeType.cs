/*
 * Byte-backed enumeration where Regular is 0, the default, and PostDated is 1.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSChequeType: byte{
		Regular,
		PostDated		
	}
}
