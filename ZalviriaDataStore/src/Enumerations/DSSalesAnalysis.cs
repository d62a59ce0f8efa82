/*
 * Byte-backed enumeration with Itemwise as 0, the default, and Partywise as 1.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSSalesAnalysis : byte {
		Itemwise,
		Partywise,
	}
}
