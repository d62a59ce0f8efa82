/*
 * Byte-backed enum of four values; default zero is Un_Registerd.
 */
namespace Zalviria.Data.Store.Enumerations
{
    public enum DSDealerType : byte
    {
        Un_Registerd,
        Registerd,
        Composition,
        UIN_Holder
    }
}
