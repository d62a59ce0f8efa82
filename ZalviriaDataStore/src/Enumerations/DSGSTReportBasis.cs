/*
 * Int-backed enum with explicit values 0 to 2; default is AskInVoucher.
 */
namespace Zalviria.Data.Store.Enumerations
{
    public enum DSGSTReportBasis
    {
        AskInVoucher = 0,
        AsPerPartyMaster = 1,
        BillingShippingDetails = 2
    }
}
