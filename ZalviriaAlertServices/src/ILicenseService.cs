/*
 * Declares a contract whose implementers expose one parameterless, void Update method.
 */
namespace Zalviria.Alert.Services
{
    interface ILicenseService
    {
        void Update();
    }
}
