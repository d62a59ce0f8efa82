/*
 * Byte-backed choices Days, MTD and YTD, numbered 0 to 2; default is Days.
 */
namespace Zalviria.Data.Store.Enumerations{
	public enum DSAnalysisRange : byte {
		Days,
		MTD,
		YTD		
	}
}
