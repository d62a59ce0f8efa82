/*
 * Declares the single refresh operation that LicenseServiceAdapter calls on each timer tick.
 */
namespace Zalviria.BAR.Services
{
    internal interface ILicenseService
    {
        void Update();
    }
}
