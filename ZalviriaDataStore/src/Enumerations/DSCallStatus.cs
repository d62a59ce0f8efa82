/*
 * Two-state byte enum; Open is 0 and default, Closed is 1.
 */
namespace Zalviria.Data.Store.Enumerations
{
    public enum DSCallStatus : byte
    {
        Open,
        Closed
    }
}
