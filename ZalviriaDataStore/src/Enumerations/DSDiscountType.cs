/*
 * Simple is 0 and Compound 1; NotReqired is pinned to 3, so 2 has no name.
 */
namespace Zalviria.Data.Store.Enumerations{	
	public enum DSDiscountType: byte{
		Simple,
		Compound,
		NotReqired=3		
	}
}
